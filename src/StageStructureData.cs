using UnityEngine;

/// <summary>
/// Row of structure master data: the stages of one structure of a world and the animal it holds.
/// </summary>
[System.Serializable]
public class StageStructureData {

	public string id;
	public string worldId;
	public string charId;
	public string[] stageIds;

	/// <summary>
	/// Marks whether the stage is the last one of this structure.
	/// </summary>
	public void checkStageIsLastOfStructure(StageData stage){
		stage.isLastOfStageStructure = stageIds.Length > 0 && stageIds[stageIds.Length - 1] == stage.id;
	}
}
