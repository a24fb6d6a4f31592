using UnityEngine;

/// <summary>
/// Row of stage master data. isLastOfStageStructure is not data: StageStructureData sets it when
/// the stage is loaded.
/// </summary>
[System.Serializable]
public class StageData {

	public string id;
	public string name;
	public int requiredEnergy;
	public int enemyNum;
	/// <summary>
	/// Seconds the enemy stays before it hides and reappears elsewhere.
	/// </summary>
	public float enemyMoveInterval;
	public int rankBScore;
	public int rankAScore;
	public int rankSScore;
	public int clearBonus;
	/// <summary>
	/// Points that a point capsule adds.
	/// </summary>
	public int givenPoint;
	/// <summary>
	/// The furniture id ("Room...") that the capsule holds; empty when it drops a random item.
	/// </summary>
	public string dropFurnId;
	public int healingItemRatio;
	public int destroyerItemRatio;
	public int vaccumeItemRatio;
	public int pointItemRatio;
	public int noneItemRatio;
	public bool isLastOfStageStructure;

	public bool hasFurniture(){
		return !string.IsNullOrEmpty(dropFurnId);
	}

	/// <summary>
	/// The stage after this one in table order, or null for the last stage.
	/// </summary>
	public StageData getNextStage(){
		return EL_Singleton<StageDataList>.GetInstance().getNextStage(id);
	}

	public string getStructId(){
		return EL_Singleton<StageStructureDataList>.GetInstance().getStructureByStageId(id);
	}

	public string getStageName(){
		return name;
	}
}
