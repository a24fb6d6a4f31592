using UnityEngine;
using System.Collections;

/// <summary>
/// Maze initiator //Game Initializer
/// </summary>
public class MazeInitiator : EL_Singleton<MazeInitiator>
{

    /// <summary>
    /// The panels.
    /// </summary>
    private GameObject[] panels;

    /// <summary>
    /// The panel container.
    /// </summary>
    public GameObject panelContainerObject;

    /// <summary>
    /// The panel identifiers.
    /// </summary>
    private Hashtable originalPanelIdHashList;

    /// <summary>
    /// The current panel identifier hash list.
    /// </summary>
    private Hashtable crntPanelIdHashList;

    /// <summary>
    /// The identifier count.
    /// </summary>
    private int idCnt;

    /// <summary>
    /// The x count.
    /// </summary>
    private int xCnt;

    /// <summary>
    /// The y count.
    /// </summary>
    private int yCnt;

    /// <summary>
    /// The active panel identifier list.
    /// </summary>
    private ArrayList activePanelIdList = new ArrayList();

    /// <summary>
    /// Must carry MazeGenerator and MazeGeneratorFromDataList components; initMaze uses the one the
    /// maze data calls for.
    /// </summary>
    public GameObject mazeLogic;

    /// <summary>
    /// Camera positions for grids 3, 4 or 5 panels wide; any other width uses the width-5 position.
    /// </summary>
    public static UnityEngine.Vector3 CAMERAPOS_PANEL3 = new UnityEngine.Vector3(1.06f, 8.67f, -9.3f);
    public static UnityEngine.Vector3 CAMERAPOS_PANEL4 = new UnityEngine.Vector3(1.64f, 11.37f, -12.63f);
    public static UnityEngine.Vector3 CAMERAPOS_PANEL5 = new UnityEngine.Vector3(2.23f, 14.08f, -15.82f);

    /// <summary>
    /// Initializes a new instance of the <see cref="MazeInitiator"/> class.
    /// </summary>
    public MazeInitiator()
    {
    }

    /// <summary>
    /// Initialize the specified instance.
    /// </summary>
	protected override void Initialize()
	{
	}

    /// <summary>
    /// For Memory Saving. Loads the resources.
    /// </summary>
    private void loadResources()
    {
        // The index is panel type minus 1; instantiatePanels depends on this order matching the
        // PANELTYPE constants.
        panels = new GameObject[10];
        panels[0] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_Cros", typeof(GameObject)); // Asset Name Same as PrefabName
        panels[1] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_Hori", typeof(GameObject));
        panels[2] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_LeftDown", typeof(GameObject));
        panels[3] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_LeftUp", typeof(GameObject));
        panels[4] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_Vert", typeof(GameObject));
        panels[5] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_Wall", typeof(GameObject));
        panels[6] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_CurvLeftUp", typeof(GameObject));
        panels[7] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_CurvLeftDown", typeof(GameObject));
        panels[8] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_CurvRightUp", typeof(GameObject));
        panels[9] = (GameObject)Resources.Load("Prefabs/Objects/Panels/Panel_CurvRightDown", typeof(GameObject));
    }

    /// <summary>
    /// Initializes the maze.
    /// </summary>
    public void initMaze()
    {
        //For Memory Saving, Resources are Loaded in Here Explicitely
        this.loadResources();

        //Generating Maze Datas
        GameData.currentMazeData = EL_Singleton<MazeDataList>.GetInstance().getData(GameData.currentStageData.id);

        // Random mazes are generated; the others are built from the stage's map data.
        if (GameData.currentMazeData.isRandom)
        {
            this.mazeLogic.GetComponent<MazeGenerator>().init(GameData.currentMazeData.xPanelNum, GameData.currentMazeData.yPanelNum); 
            this.mazeLogic.GetComponent<MazeGenerator>().generate();                                                                    
        }
        else
        {
            this.mazeLogic.GetComponent<MazeGeneratorFromDataList>().init(GameData.currentMazeData.xPanelNum, GameData.currentMazeData.yPanelNum);
            // Must be called after init, which does not create the map for this generator.
            this.mazeLogic.GetComponent<MazeGeneratorFromDataList>().setMap(GameData.currentMazeData.generateMap());
            this.mazeLogic.GetComponent<MazeGeneratorFromDataList>().generate();
        }

	    if(GameData.currentMazeData.xPanelNum == 3)
		{
	    	Camera.mainCamera.transform.position = CAMERAPOS_PANEL3;
		}
		else if(GameData.currentMazeData.xPanelNum == 4 )
		{
	    	Camera.mainCamera.transform.position = CAMERAPOS_PANEL4;
		}
		else
		{
	    	Camera.mainCamera.transform.position = CAMERAPOS_PANEL5;
		}

        // Panels are built only after the map exists, and the prefabs are dropped after building.
        EL_Singleton<BackgroundController>.GetInstance().loadBackground(GameData.currentStageStructure.worldId);
        
        //Generating Maze Map Objects
        this.resetMazeMapObjects();

        //For Memory Saving, Resources are Unloaded in Here Explicitely
        this.destroyResources();
    }

    /// <summary>
    /// Resets the maze map objects.
    /// (Called When The Scene is Reloaded)
    /// </summary>
    public void resetMazeMapObjects()
    {
		// New tables; the panel ids restart from 0 each time.
		originalPanelIdHashList = new Hashtable();
		crntPanelIdHashList = new Hashtable();
		//Logic //Syncronizing Maze Logic
		this.idCnt = 0;
		// xCnt, yCnt and idCnt follow x, y and row-major order, so the id of x,y equals getId(x,
		// y).
		this.yCnt = 0;		

		//Obtaining Reference Data
			int[,] verifyDataMap = MazeLogicInterface.getMap();

        // The working map is reset from the map before panels are built.
        MazeLogicInterface.copyMap2CrntMap();

		for (int y = 0; y < MazeLogicInterface.MAX_Y; y++)
		{
			this.xCnt = 0;
			for (int x = 0; x < MazeLogicInterface.MAX_X; x++)
			{
                // The random maze's goal cell is left without a panel and set to 0 in both maps.
                // idCnt does not advance there, which is harmless only because it is the last
                // cell.
                if (GameData.currentMazeData.isRandom && x == MazeLogicInterface.MAX_X - 1 && y == MazeLogicInterface.MAX_Y - 1)
				{
					verifyDataMap[MazeLogicInterface.MAX_X - 1, MazeLogicInterface.MAX_Y - 1] = 0;
                    MazeLogicInterface.getCrntMap()[MazeLogicInterface.MAX_X - 1, MazeLogicInterface.MAX_Y - 1] = 0;
					break;
				}
				// Hole cells (0) create no panel and leave no entry in either table.
				switch (verifyDataMap[x, y])
				{
				    case MazeLogicInterface.PANELTYPE_CROSS:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_CROSS);
					    break;
				    case MazeLogicInterface.PANELTYPE_HORIZONTAL:
    					this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_HORIZONTAL);
					    break; 
				    case MazeLogicInterface.PANELTYPE_WALL:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_WALL);
					    break;
				    case MazeLogicInterface.PANELTYPE_LEFTUP:
    					this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_LEFTUP);
					    break;
				    case MazeLogicInterface.PANELTYPE_LEFTDOWN:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_LEFTDOWN);
					    break;
				    case MazeLogicInterface.PANELTYPE_VERTICAL:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_VERTICAL);
					    break;
				    case MazeLogicInterface.PANELTYPE_CURVLEFTUP:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_CURVLEFTUP);
					    break;
				    case MazeLogicInterface.PANELTYPE_CURVLEFTDOWN:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_CURVLEFTDOWN);
					    break;
				    case MazeLogicInterface.PANELTYPE_CURVRIGHTUP:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_CURVRIGHTUP);
					    break;
				    case MazeLogicInterface.PANELTYPE_CURVRIGHTDOWN:
					    this.instantiatePanels(x, y, MazeLogicInterface.PANELTYPE_CURVRIGHTDOWN);
					    break;
				}
				this.xCnt++;
				this.idCnt++;
			}

			this.yCnt++;

		}

		this.detectActivePanels();
    }

    /// <summary>
    /// Instantiates the panels.
    /// </summary>
    /// <param name="x">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="y">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="panelType">
    /// A <see cref="System.Int32"/>
    /// </param>
    private void instantiatePanels(int x, int y, int panelType)
    {
        // The type is shifted by 1 for the prefab index, so a type of 0 must never reach here.
        GameObject panel = GameObject.Instantiate(this.panels[panelType - 1]) as GameObject;
        // Rows go toward negative Z, so y 2 lands at z = -2.
        panel.transform.position = new Vector3(x, 0, -y);
        panel.transform.parent = this.panelContainerObject.transform;
        panel.GetComponent<PanelAbstractObject>().id = this.idCnt;
        panel.GetComponent<PanelAbstractObject>().xPos = this.xCnt;
        panel.GetComponent<PanelAbstractObject>().yPos = this.yCnt;
        // Both tables start with the same panel; updateCrntPanel later changes only the current
        // one.
        this.originalPanelIdHashList.Add(this.idCnt, panel);
        this.crntPanelIdHashList.Add(this.idCnt, panel);
    }

    /// <summary>
    /// Gets the original panel by identifier.
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="GameObject"/>
    /// </returns>
    public GameObject getOriginalPanelById(int id)
    {
        // Returns null for holes or unknown ids, because a Hashtable gives null for a missing key.
        return (GameObject)this.originalPanelIdHashList[id];
    }

    /// <summary>
    /// Gets the original panel by xy.
    /// </summary>
    /// <param name="xId">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="yId">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="GameObject"/>
    /// </returns>
    public GameObject getOriginalPanelByXY(int xId, int yId)
    {
        return this.getOriginalPanelById(MazeInitiator.getId(xId, yId));
    }

    /// <summary>
    /// Gets the current panel by identifier.
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="GameObject"/>
    /// </returns>
    public GameObject getCrntPanelById(int id)
    {
        return (GameObject)this.crntPanelIdHashList[id];
    }

    /// <summary>
    /// Gets the current panel by xy.
    /// </summary>
    /// <param name="xId">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="yId">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="GameObject"/>
    /// </returns>
    public GameObject getCrntPanelByXY(int xId, int yId)
    {
        return (GameObject)this.crntPanelIdHashList[MazeInitiator.getId(xId, yId)];
    }

    /// <summary>
    /// Updates the current panel.
    /// </summary>
    /// <param name='xId'>
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name='yId'>
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name='panel'>
    /// A <see cref="GameObject"/>
    /// </param>
    public void updateCrntPanel(int xId, int yId, GameObject panel)
    {
        // Only the current table changes; the original table keeps the panels as first built.
        this.crntPanelIdHashList[MazeInitiator.getId(xId, yId)] = panel;
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Int32"/>
    /// </returns>
    /// <param name='x'>
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name='y'>
    /// A <see cref="System.Int32"/>
    /// </param>
    public static int getId(int x, int y)
    {
        // Row-major: on a 4-wide grid, x 1, y 2 gives id 9. This uses the MAX_X in effect at the
        // time of the call.
        return y * MazeLogicInterface.MAX_X + x;
    }

    /// <summary>
    /// Detects the active panels.
    /// </summary>
    private void detectActivePanels()
    {
        //Panel identifier are saved in panel.
        this.activePanelIdList = new ArrayList();
        int panelNum = MazeLogicInterface.MAX_X * MazeLogicInterface.MAX_Y;
        for (int id = 0; id < panelNum; id++)
        {
            GameObject panelObj = this.getOriginalPanelById(id);
            // Holes have no panel object, so they are skipped.
            if (panelObj != null)
            {
                PanelAbstractObject panel = panelObj.GetComponent<PanelAbstractObject>();
                // Walls are skipped, so no item can be placed on a wall panel.
                if (panel.type == MazeLogicInterface.PANELTYPE_WALL)
                {
                    continue;
                }
                this.activePanelIdList.Add(panel.id);
            }
        }
    }

    /// <summary>
    /// Gets the active panel list.
    /// </summary>
    /// <returns>
    /// A <see cref="ArrayList"/>
    /// </returns>
    public ArrayList getActivePanelList()
    {
        return this.activePanelIdList;
    }

    /// <summary>
    /// Destroys the resources.
    /// </summary>
    public void destroyResources()
    {
        // Only clears the references; initMaze loads the prefabs again the next time it runs.
        for (int i = 0; i < panels.Length; i++)
        {
            this.panels[i] = null;
        }
    }
}
