using UnityEngine;

public class MazeGeneratorFromDataList : MazeLogicInterface
{
	
	public MazeGeneratorFromDataList ()
	{
	}

	/// <summary>
	/// Does not rebuild map here; setMap supplies it.
	/// </summary>
	public override void init(int maxX, int maxY)
	{
		MAX_X = maxX;
		MAX_Y = maxY;
		crntMap = new int[maxX,maxY];
	}

	public void setMap(int[,] map)
	{
		// Stores the reference as is; generate then changes this same array.
		MazeLogicInterface.map = map;
	}

	public override void generate()
	{
        /* Making sure if the first panel is start panel */
        if (map[0, 0] == PANELTYPE_VERTICAL)
        {
            map[0, 0] = PANELTYPE_CROSS;
        }

        /* Making sure if the last panel is goal panel */
        if (GameData.currentMazeData.isRandom)
        {
            // Unreachable from MazeInitiator, which uses this class only when isRandom is false.
            map[MAX_X - 1, MAX_Y - 1] = PANELTYPE_HOLE;
        }

        MazeLogicInterface.copyMap2CrntMap();
			
	}
}
