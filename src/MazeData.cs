using UnityEngine;

/// <summary>
/// Row of maze master data, keyed by the stage id. panels holds the panel types row by row, from
/// y = 0, each row xPanelNum long.
/// </summary>
[System.Serializable]
public class MazeData {

	public string id;
	public bool isRandom;
	public int xPanelNum;
	public int yPanelNum;
	public int capsulPanelId;
	public int[] panels;

	/// <summary>
	/// A fresh map indexed [x, y].
	/// </summary>
	public int[,] generateMap(){
		int[,] map = new int[xPanelNum, yPanelNum];
		for (int y = 0; y < yPanelNum; y++)
		{
			for (int x = 0; x < xPanelNum; x++)
			{
				map[x, y] = panels[y * xPanelNum + x];
			}
		}
		return map;
	}
}
