using UnityEngine;

/// <summary>
/// Maze logic interface.
/// Common methods of the classes below:
/// * MazeGenerator
/// * MazeGeneratorFromDataList
/// </summary>
public abstract class MazeLogicInterface : MonoBehaviour
{
    /// <summary>
    /// Panels with hole.
    /// </summary>
    public const int PANELTYPE_HOLE = 0;

    /// <summary>
    /// Cross type panels.
    /// </summary>
    public const int PANELTYPE_CROSS = 1;

    /// <summary>
    /// Horizontal type panels.
    /// </summary>
    public const int PANELTYPE_HORIZONTAL = 2;

    /// <summary>
    /// Left down type panels.
    /// </summary>
    public const int PANELTYPE_LEFTDOWN = 3;

    /// <summary>
    /// Left up type panels.
    /// </summary>
    public const int PANELTYPE_LEFTUP = 4;

    /// <summary>
    /// Vertical type panels.
    /// </summary>
    public const int PANELTYPE_VERTICAL = 5;

    /// <summary>
    /// Wall type panels.
    /// </summary>
    public const int PANELTYPE_WALL = 6;

    /// <summary>
    /// Curv left up type panels.
    /// </summary>
    public const int PANELTYPE_CURVLEFTUP = 7;

    /// <summary>
    /// Curv left down type panels.
    /// </summary>
    public const int PANELTYPE_CURVLEFTDOWN = 8;

    /// <summary>
    /// Curv right up type panels.
    /// </summary>
    public const int PANELTYPE_CURVRIGHTUP = 9;

    /// <summary>
    /// Curv right down type panels.
    /// </summary>
    public const int PANELTYPE_CURVRIGHTDOWN = 10;

    /// <summary>
    /// Number of types.
    /// </summary>
    public const int PANEL_TYPE_NUM = 11;

    /// <summary>
    /// The map.
    /// </summary>
    protected static int[,] map;

    /// <summary>
    /// The current map.
    /// </summary>
    protected static int[,] crntMap;

    /// <summary>
    /// The MAX x.
    /// </summary>
    public static int MAX_X = 4;

    /// <summary>
    /// The MAX y.
    /// </summary>
    public static int MAX_Y = 4;

    /// <summary>
    /// Init the specified maxX and maxY.
    /// </summary>
    /// <param name="maxX">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="maxY">
    /// A <see cref="System.Int32"/>
    /// </param>
    public virtual void init(int maxX, int maxY)
    {
        // The size is shared statically by both generators and by MazeInitiator.
        MazeLogicInterface.MAX_X = maxX;
        MazeLogicInterface.MAX_Y = maxY;
        // The zero fill below is already the default for a new int array; 0 also equals
        // PANELTYPE_HOLE.
        MazeLogicInterface.map = new int[maxX, maxY];
        MazeLogicInterface.crntMap = new int[maxX, maxY];
        for (int y = 0; y < maxY; y++)
        {
            for (int x = 0; x < maxX; x++)
            {
                MazeLogicInterface.map[x, y] = 0;
            }
        }
    }

    /// <summary>
    /// Gets the map.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Int32"/>
    /// </returns>
    public static int[,] getMap()
    {
        return MazeLogicInterface.map;
    }

    /// <summary>
    /// Gets the current map.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Int32"/>
    /// </returns>
    public static int[,] getCrntMap()
    {
        return MazeLogicInterface.crntMap;
    }

    /// <summary>
    /// Copies the map2 current map.
    /// </summary>
    public static void copyMap2CrntMap()
    {
        // A flat element copy; crntMap must be at least as large as map.
        System.Array.Copy(MazeLogicInterface.map, MazeLogicInterface.crntMap, MazeLogicInterface.map.Length);
    }

    /// <summary>
    /// Displays the map.
    /// </summary>
    public static void displayMap()
    {
        for (int y = 0; y < MazeLogicInterface.MAX_Y; y++)
        {
            string strBuf = string.Empty;
            for (int x = 0; x < MazeLogicInterface.MAX_X; x++)
            {
                // The row string is built but never output.
                strBuf = strBuf + string.Empty + MazeLogicInterface.map[x, y];
            }
        }
    }

    /// <summary>
    /// Displays the current map.
    /// </summary>
    public static void displayCrntMap()
    {
        for (int y = 0; y < MazeLogicInterface.MAX_Y; y++)
        {
            string strBuf = string.Empty;
            for (int x = 0; x < MazeLogicInterface.MAX_X; x++)
            {
                strBuf = strBuf + string.Empty + MazeLogicInterface.crntMap[x, y];
            }
        }
    }

    /// <summary>
    /// Generate this instance.
    /// </summary>
    public abstract void generate();
}
