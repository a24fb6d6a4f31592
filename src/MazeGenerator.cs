using UnityEngine;

/// <summary>
/// Maze generator.
/// </summary>
public class MazeGenerator : MazeLogicInterface
{
	
	public MazeGenerator ()
	{
	}

    /// <summary>
    /// Generates the maze.
    /// </summary>
    public override void generate()
    {
        // Ids start at 1 because 0 marks an empty cell in the freshly cleared map.
        int panelId = 1;
        int panelCnt = 0;

        /* The first few elements to be generated at irregular intervals at random positions */
        while (panelId < PANEL_TYPE_NUM && panelCnt < MAX_X * MAX_Y)
        {
            //panel x position
            int panelXPos = UnityEngine.Random.Range(0, MAX_X);

            //panel y position
            int panelYPos = UnityEngine.Random.Range(0, MAX_Y);

            // Retries on an occupied cell; panelCnt counts only placed panels.
            if (map[panelXPos, panelYPos] != 0)
            {
                continue;
            }

            map[panelXPos, panelYPos] = panelId;
            panelId++;
            panelCnt++;
        }

        //The subsequent elements are regurally generated randomly
        for (int y = 0; y < MAX_Y; y++)
        {
            for (int x = 0; x < MAX_X; x++)
            {
                if (map[x, y] == 0)
                {
                    // Fills the remaining cells with random types 1 to 10; the upper bound is
                    // exclusive.
                    panelId = UnityEngine.Random.Range(1, PANEL_TYPE_NUM);
                    map[x, y] = panelId;
                }
            }
        }

        // The start cell 0,0 is forced to a cross when its random type is vertical, wall, or a
        // right-hand curve.
        if (map[0, 0] == PANELTYPE_VERTICAL || map[0, 0] == PANELTYPE_WALL || map[0, 0] == PANELTYPE_CURVRIGHTUP || map[0, 0] == PANELTYPE_CURVRIGHTDOWN)
        {
            map[0, 0] = PANELTYPE_CROSS;
        }
		// The goal corner is always a hole.
		map[MAX_X - 1, MAX_Y - 1] = PANELTYPE_HOLE;

        // The working map starts as a copy of the generated map.
        MazeLogicInterface.copyMap2CrntMap();
    }
}
