/*
 * Turns touch drags into sliding a row or column of maze panels toward an empty cell. On touch
 * begin a raycast picks the touched panel. On each move OnMouseMove gathers the line of panels
 * from that panel toward the first hole and drags them visually. Once the touched panel has
 * shifted far enough, OnMouseEnd commits the slide by changing each panel's xPos or yPos, the
 * shared map from MazeLogicInterface and MazeInitiator's panel grid; lifting the finger snaps the
 * panels to their grid positions. The fields rayHit, touchBeginRayPoint, originXPos, originYPos
 * and hasHole carry state between these calls, so a getPanels method must run before the matching
 * move method. Tutorial lessons and some stages restrict or block input.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : EL_Singleton<InputManager>
{
    public const string LAYERMASK_TOUCHINGOBJECTS = "touchObjectLayer";
    public const int MOVE_RIGHT = 0;
    public const int MOVE_LEFT = 1;
    public const int MOVE_UP = 2;
    public const int MOVE_DOWN = 3;
    public const int HORIZONTAL_MOVEMENT = 0;
    public const int VERTICAL_MOVEMENT = 1;
    /// <summary>
    /// A committed move changes a panel's grid index only if the finger's ray-origin delta exceeds
    /// this.
    /// </summary>
    public const float MOVEMENT_THRESHOLD = 0.01f;
    /// <summary>
    /// Once the touched panel has been dragged more than this many world units from its start
    /// position, the move is committed.
    /// </summary>
    public const float PANELMOVEMENT_THRESHOLD = 0.3f;
    /// <summary>
    /// Scales the ray-origin delta into world units of drag; for example, a delta of 0.02 adds 0.6
    /// before clamping.
    /// </summary>
    public const float MOVEMENT_DRAGMULTIPLIER = 30.0f;
    public const float PANELMOVEMENT_TIME = 0.1f;

    private Ray ray;
    private RaycastHit rayHit;
    /// <summary>
    /// World position of the touched panel at touch begin. Its displacement since then decides when
    /// a drag is committed or abandoned.
    /// </summary>
    private Vector3 rayHitOriginalPos;
    /// <summary>
    /// Origin of the touch-begin ray. Later deltas are measured from it, in x for rows and in y for
    /// columns.
    /// </summary>
    private Vector3 touchBeginRayPoint;
    /// <summary>
    /// True once a drag has been committed or cancelled, so further Moved events of the same touch
    /// are ignored until a Began raycast hits something again.
    /// </summary>
    private bool isTouchEnded = false;
    /// <summary>
    /// Set by each getPanels method when its scan reached an empty cell; a line without a hole in
    /// that direction cannot slide.
    /// </summary>
    private bool hasHole = false;
    /// <summary>
    /// Grid cell of the touched panel as read by the most recent getPanels call. After a committed
    /// move this cell is emptied in the map.
    /// </summary>
    private int originXPos;
    private int originYPos;
    public bool isInputLocked = false;
    /// <summary>
    /// Set when a move is committed, so that OnPanelAnimationEnded plays the slide sound once for
    /// the whole line.
    /// </summary>
    private bool playSound = false;
    protected override void Initialize() { }

    void Start()
    {
        // During the tutorial input starts locked, and OnMouseEnd unlocks it.
        if( TutorialManager.IsTutorial() ){
            isInputLocked = true;
        }
    }

	/// <summary>
	/// Nothing happens outside game mode. If panel moves are disabled in the middle of a drag, the
	/// touched panel's lines are snapped back and the touch is marked ended once.
	/// </summary>
	void Update() {
        if (GameManager.GetCurrentMode() != GameManager.Mode.Game)
        {
            return;
        }

		if(GameData.isPanelMoveEnabled){
	        UpdateTouch();
		}
		else
		{
			if(!isTouchEnded)
			{
				if(rayHit.transform != null)
				{
					if(rayHit.transform.GetComponent<PanelAbstractObject>() != null)
					{
						resetPanelPositions();
						isTouchEnded = true;
					}
				}
			}
		}
    }

    /// <summary>
    /// Input is ignored in three cases: during the tutorial unless lesson L32_MovePanel is current
    /// and unlocked, in Stage005 while the phase-2 tutorial is at L91_AppearEnemy, and in Stage002
    /// while the drag-panel popup refuses input. Touches are also ignored while a fall event is in
    /// progress.
    /// </summary>
    void UpdateTouch()
    {
        if( TutorialManager.IsTutorial() ){
            if (!TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel)
                || (TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel) && isInputLocked)
            ) {
                return;
            }
        }else if( !TutorialManager.IsTutorial() 
            && TutorialManagerPhase2.IsTutorial() 	//000013260.Stage5チュトリアルフェーズ
            && (GameData.currentStageData.id=="Stage005") ){
        	if (TutorialManagerPhase2.IsCurrent(TutorialManagerPhase2.Lesson2.L91_AppearEnemy)
            ) {
                return;
            }
        }else if(GUIManager.GetPopup("Popup_DragPanel") != null) {
            if( GameData.currentStageData != null 
                && GameData.currentStageData.id == "Stage002" 
                && !GUIManager.GetPopup("Popup_DragPanel").GetComponent<Popup_DragPanel>().checkEnableInput()
                ){
                return;
            }
        }

        EL_InputManager.Touch aTouch;

        if (EL_InputManager.GetTouch(out aTouch) == true)
        {
            if(EL_Singleton<FallEventController>.GetInstance().getIsFalling() == true)
            {
                return;
            }
            ray = Camera.main.ScreenPointToRay(new Vector3(aTouch.position.x, aTouch.position.y, 0));

            if (aTouch.phase == TouchPhase.Began)
            {
                // The layer mask inverts the touch-object layer's bit, so that layer is skipped,
                // and the ray reaches 1000 units. On a miss isTouchEnded is not reset, so Moved
                // events stay ignored if the previous touch had ended.
                if (Physics.Raycast(ray, out rayHit, 1000f, ~(1 << LayerMask.NameToLayer(LAYERMASK_TOUCHINGOBJECTS))))
                {
                    touchBeginRayPoint = ray.origin;
                    isTouchEnded = false;
                    rayHitOriginalPos = rayHit.transform.position;
                }

            }
            else if (aTouch.phase == TouchPhase.Moved)
            {
                if(isTouchEnded == false)
                {
                    OnMouseMove(aTouch);
                }
            }
            else if(aTouch.phase == TouchPhase.Ended)
            {
                // Lifting the finger animates the touched lines to the grid positions of each
                // panel's current xPos and yPos. An uncommitted drag is thus undone, and a
                // committed one settles in place before the tutorial check runs.
                resetPanelPositions();
                checkL32Finished();
            }
        }
    }

    /// <summary>
    /// True when the touched panel's row has at least one empty (0) cell anywhere. getPanelsRight
    /// and getPanelsLeft then decide whether that hole lies in the chosen direction.
    /// </summary>
    private bool check4SpaceInRow()
    {
        if (rayHit.transform == null)
        {
            return false;
        }

        if (rayHit.transform.GetComponent<PanelAbstractObject>() == null)
        {
            return false;
        }

        int yPos = rayHit.transform.GetComponent<PanelAbstractObject>().yPos;

        int[,] crntMap = MazeLogicInterface.getCrntMap();

        for (int x = 0; x < MazeLogicInterface.MAX_X; x++)
        {
            if (crntMap[x, yPos] == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects panels from the touched cell rightward, up to but not including the first empty
    /// cell, and sets hasHole if it found one. For example, the row [P1,P2,0,P3] touched at x=0
    /// gives P1 and P2 with hasHole true; touched at x=3 it gives P3 with hasHole false. While
    /// lesson L32 is current only the panel with id 2 may move, and any other panel returns an
    /// empty list.
    /// </summary>
    private List<GameObject> getPanelsRight()
    {
        hasHole = false;

        List<GameObject> selectedPanels = new List<GameObject>();

        originXPos = rayHit.transform.GetComponent<PanelAbstractObject>().xPos;
        originYPos = rayHit.transform.GetComponent<PanelAbstractObject>().yPos;

        if( limitTutorialInput() && rayHit.transform.GetComponent<PanelAbstractObject>().id != 2 ){
            return selectedPanels;
        }

        for (int x = originXPos; x < MazeLogicInterface.MAX_X; x++)
        {
            if (MazeLogicInterface.getCrntMap()[x, originYPos] == 0)
            {
                hasHole = true;
                break;
            }
            else
            {
                GameObject panel = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(x, originYPos);

                if (panel != null)
                {
                    selectedPanels.Add(panel);
                }
            }
        }

        return selectedPanels;
    }

    /// <summary>
    /// The mirror of getPanelsRight, scanning toward x = 0.
    /// </summary>
    private List<GameObject> getPanelsLeft()
    {
        hasHole = false;

        List<GameObject> selectedPanels = new List<GameObject>();

        originXPos = rayHit.transform.GetComponent<PanelAbstractObject>().xPos;
        originYPos = rayHit.transform.GetComponent<PanelAbstractObject>().yPos;

        if( limitTutorialInput() && rayHit.transform.GetComponent<PanelAbstractObject>().id != 2 ){
            return selectedPanels;
        }

        for (int x = originXPos; x >= 0; x--)
        {
            if (MazeLogicInterface.getCrntMap()[x, originYPos] == 0)
            {
                hasHole = true;
                break;
            }
            else
            {
                GameObject panel = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(x, originYPos);

                if (panel != null)
                {
                    selectedPanels.Add(panel);
                }
            }
        }

        return selectedPanels;
    }

    /// <summary>
    /// Commits a row slide by one cell. Each panel's xPos moves only if it is not at the edge and
    /// the finger moved more than MOVEMENT_THRESHOLD. The panel is then animated to its grid
    /// position and written into the map. A line containing a wall is left alone.
    /// </summary>
    private void movePanelsRow(List<GameObject> panelList, float deltaX, int rightOrLeft)
    {
        if(containsWallPanel(panelList) == true)
        {
            return;
        }

        playSound = true;

        bool bUpdateCrntMap = false;

        foreach (GameObject panel in panelList)
        {
            PanelAbstractObject panelData = panel.GetComponent<PanelAbstractObject>();

            float movedPos = 0;

            switch (rightOrLeft)
            {
                case MOVE_RIGHT:

                    if (panelData.xPos < MazeLogicInterface.MAX_X - 1 && Mathf.Abs(deltaX) > MOVEMENT_THRESHOLD)
                    {
                        panelData.xPos++;
                        bUpdateCrntMap = true;
                    }

                    movedPos = panelData.getXByXId();

                    break;
                case MOVE_LEFT:

                    if (0 < panelData.xPos && Mathf.Abs(deltaX) > MOVEMENT_THRESHOLD)
                    {
                        panelData.xPos--;
                        bUpdateCrntMap = true;
                    }

                    movedPos = panelData.getXByXId();

                    break;

            }

            Vector3 finalPos = new Vector3((int)movedPos, panel.transform.position.y, panelData.getYByYId());
            iTween.MoveTo(panel, iTween.Hash(
                    "islocal", false,
                    "position", finalPos,
                    "time", PANELMOVEMENT_TIME,
                    "easetype", iTween.EaseType.linear,
					"oncompletetarget", this.gameObject, "oncomplete", "OnPanelAnimationEnded"
                ));

            // The write order works because the list runs from the touched panel outward, so each
            // write lands on the cell the next panel is leaving. For example, [P1,P2,0] slid right
            // writes P1 to x=1 and P2 to x=2, and the origin x=0 is emptied below.
            updateCrntMap(panelData.xPos, panelData.yPos, panelData.gameObject);
        }

        // The touched panel's old cell is emptied only when some index changed; otherwise the map
        // already matches.
        if (bUpdateCrntMap == true)
        {
            updateCrntMap(originXPos, originYPos, null);
        }
    }

    /// <summary>
    /// The column counterpart of check4SpaceInRow, checking the touched panel's column for any
    /// empty cell.
    /// </summary>
    private bool check4SpaceInColumn()
    {
        if (rayHit.transform == null)
        {
            return false;
        }

        if (rayHit.transform.GetComponent<PanelAbstractObject>() == null)
        {
            return false;
        }

        int xPos = rayHit.transform.GetComponent<PanelAbstractObject>().xPos;

        int[,] crntMap = MazeLogicInterface.getCrntMap();

        for (int y = 0; y < MazeLogicInterface.MAX_Y; y++)
        {
            if (crntMap[xPos, y] == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Scans toward larger y from the touched cell. It is used when the finger moves down the
    /// screen (negative y delta), which increases yPos.
    /// </summary>
    private List<GameObject> getPanelsDown()
    {
        hasHole = false;

        List<GameObject> selectedPanels = new List<GameObject>();

        originXPos = rayHit.transform.GetComponent<PanelAbstractObject>().xPos;
        originYPos = rayHit.transform.GetComponent<PanelAbstractObject>().yPos;

        if( limitTutorialInput() && rayHit.transform.GetComponent<PanelAbstractObject>().id != 2 ){
            return selectedPanels;
        }

        for (int y = originYPos; y < MazeLogicInterface.MAX_Y; y++)
        {
            if (MazeLogicInterface.getCrntMap()[originXPos, y] == 0)
            {
                hasHole = true;
                break;
            }
            else
            {
                GameObject panel = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(originXPos, y);

                if (panel != null)
                {
                    selectedPanels.Add(panel);
                }
            }
        }

        return selectedPanels;
    }

    /// <summary>
    /// Scans toward y = 0 from the touched cell, for an upward finger move.
    /// </summary>
    private List<GameObject> getPanelsUp()
    {
        hasHole = false;

        List<GameObject> selectedPanels = new List<GameObject>();

        originXPos = rayHit.transform.GetComponent<PanelAbstractObject>().xPos;
        originYPos = rayHit.transform.GetComponent<PanelAbstractObject>().yPos;

        if( limitTutorialInput() && rayHit.transform.GetComponent<PanelAbstractObject>().id != 2 ){
            return selectedPanels;
        }

        for (int y = originYPos; y >= 0; y--)
        {
            if (MazeLogicInterface.getCrntMap()[originXPos, y] == 0)
            {
                hasHole = true;
                break;
            }
            else
            {
                GameObject panel = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(originXPos, y);

                if (panel != null)
                {
                    selectedPanels.Add(panel);
                }
            }
        }

        return selectedPanels;
    }

    /// <summary>
    /// The column counterpart of movePanelsRow: MOVE_DOWN increases yPos, MOVE_UP decreases it, and
    /// the map is updated in the same order.
    /// </summary>
    private void movePanelsColumn(List<GameObject> panelList, float deltaY, int upOrDown)
    {

        if (containsWallPanel(panelList) == true)
        {
            return;
        }

        playSound = true;

        bool bUpdateCrntMap = false;

        foreach (GameObject panel in panelList)
        {
            PanelAbstractObject panelData = panel.GetComponent<PanelAbstractObject>();

            float movedPos = 0;

            switch (upOrDown)
            {
                case MOVE_DOWN:

                    if (panelData.yPos < MazeLogicInterface.MAX_Y - 1 && Mathf.Abs(deltaY) > MOVEMENT_THRESHOLD)
                    {
                        panelData.yPos++;
                        bUpdateCrntMap = true;
                    }

                    movedPos = panelData.getYByYId();

                    break;
                case MOVE_UP:

                    if (0 < panelData.yPos && Mathf.Abs(deltaY) > MOVEMENT_THRESHOLD)
                    {
                        panelData.yPos--;
                        bUpdateCrntMap = true;
                    }

                    movedPos = panelData.getYByYId();

                    break;

            }

            Vector3 finalPos = new Vector3(panelData.getXByXId(), panel.transform.position.y, movedPos);
            iTween.MoveTo(panel, iTween.Hash(
                    "islocal", false,
                    "position", finalPos,
                    "time", PANELMOVEMENT_TIME,
                    "easetype", iTween.EaseType.linear,
					"oncompletetarget", this.gameObject, "oncomplete", "OnPanelAnimationEnded"
                ));

            updateCrntMap(panelData.xPos, panelData.yPos, panelData.gameObject);
        }

        if (bUpdateCrntMap == true)
        {
            updateCrntMap(originXPos, originYPos, null);
        }    
    }

    /// <summary>
    /// Keeps the logic map and MazeInitiator's panel grid in step. A panel writes its type into the
    /// cell, and null marks the cell empty (0), which the getPanels scans treat as a hole.
    /// </summary>
    private void updateCrntMap(int nextXId, int nextYId, GameObject panel)
    {
        int[,] crntMap = MazeLogicInterface.getCrntMap();

        if (panel != null)
        {
            crntMap[nextXId, nextYId] = panel.GetComponent<PanelAbstractObject>().type;
        }
        else
        {
            crntMap[nextXId, nextYId] = 0; //empty
        }

        EL_Singleton<MazeInitiator>.GetInstance().updateCrntPanel(nextXId, nextYId, panel);
    }

    /// <summary>
    /// Handles one Moved event. The touched panel's displacement in world x and z is checked first,
    /// and more than one unit ends the drag at once. Otherwise the finger delta picks the dominant
    /// axis and direction, and the matching line is dragged if it has a hole and no wall.
    /// </summary>
    private void OnMouseMove(EL_InputManager.Touch aTouch)
    {
        if (rayHit.transform == null)
        {
            return;
        }

        Vector3 transformPos = rayHit.transform.position;

        float rayxDiff = transformPos.x - rayHitOriginalPos.x;
        float rayzDiff = transformPos.z - rayHitOriginalPos.z;
        if (Mathf.Abs(rayxDiff) > 1.0f || Mathf.Abs(rayzDiff) > 1.0f)
        {
            OnMouseEnd(aTouch);
            return;
        }

        Ray currentRay = Camera.main.ScreenPointToRay(new Vector3(aTouch.position.x, aTouch.position.y, 0));
        float xDiff = currentRay.origin.x - touchBeginRayPoint.x;
        float yDiff = currentRay.origin.y - touchBeginRayPoint.y;

        int panelMove = HORIZONTAL_MOVEMENT;

        // Ties go horizontal; for example, xDiff 0.05 and yDiff -0.05 count as a row move.
        if (Mathf.Abs(yDiff) > Mathf.Abs(xDiff))
        {
            panelMove = VERTICAL_MOVEMENT;
        }

        if (panelMove == HORIZONTAL_MOVEMENT)
        {
            if (xDiff > 0)
            {
                if (check4SpaceInRow() == true)
                {
                    List<GameObject> movingPanelList = getPanelsRight();

                    if (hasHole == true)
                    {
                        if (containsWallPanel(movingPanelList) == false)
                        {
                            dragPanelsRow(movingPanelList, xDiff);
                        }
                    }
                }

            }
            else if (xDiff < 0)
            {
                if (check4SpaceInRow() == true)
                {
                    List<GameObject> movingPanelList = getPanelsLeft();

                    if (hasHole == true)
                    {
                        if (containsWallPanel(movingPanelList) == false)
                        {
                            dragPanelsRow(movingPanelList, xDiff);
                        }
                    }
                }
            }
        }
        else
        {
            if (yDiff > 0)
            {
                if (check4SpaceInColumn() == true)
                {
                    List<GameObject> movingPanelList = getPanelsUp();

                    if (hasHole == true)
                    {
                        if (containsWallPanel(movingPanelList) == false)
                        {
                            dragPanelsColumn(movingPanelList, yDiff);
                        }
                    }
                }
            }
            else if (yDiff < 0)
            {
                if (check4SpaceInColumn() == true)
                {
                    List<GameObject> movingPanelList = getPanelsDown();

                    if (hasHole == true)
                    {
                        if (containsWallPanel(movingPanelList) == false)
                        {
                            dragPanelsColumn(movingPanelList, yDiff);
                        }
                    }
                }
            }
        }

        // This uses the displacement read before this event's drag, so the commit happens on the
        // Moved event after the panel crossed 0.3 units.
        if (Mathf.Abs(rayxDiff) > PANELMOVEMENT_THRESHOLD || Mathf.Abs(rayzDiff) > PANELMOVEMENT_THRESHOLD)
        {
            if (isTouchEnded == false)
            {
                OnMouseEnd( aTouch );
            }
        }

    }


    /// <summary>
    /// Places each panel at its grid x plus the scaled finger delta, clamped to within one unit of
    /// its current local x, and pins local y to 0. For example, grid x 2 with delta 0.05 gives 3.5;
    /// with a current local x of 2 it is clamped to 3.
    /// </summary>
    private void dragPanelsRow(List<GameObject> movingPanelList, float deltaX)
    {
        foreach (GameObject panel in movingPanelList)
        {
            float x = panel.GetComponent<PanelAbstractObject>().getXByXId() + deltaX * MOVEMENT_DRAGMULTIPLIER;

            x = getDraggedPanelPos(panel.transform.localPosition.x, x);

			float y = 0;

			float z = panel.GetComponent<PanelAbstractObject>().getYByYId();

            panel.transform.localPosition = new Vector3(x, y, z);
        }
    }

    private void dragPanelsColumn(List<GameObject> movingPanelList, float deltaY)
    {
        foreach (GameObject panel in movingPanelList)
        {
            float x = panel.GetComponent<PanelAbstractObject>().getXByXId();

			float y = 0;

            float z = panel.GetComponent<PanelAbstractObject>().getYByYId() + deltaY * MOVEMENT_DRAGMULTIPLIER;

            z = getDraggedPanelPos(panel.transform.localPosition.z, z);

            panel.transform.localPosition = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// The (int) casts truncate toward zero, so originalPos 2.4 allows 1 to 3, and -0.5 allows -1
    /// to 0.
    /// </summary>
    private float getDraggedPanelPos(float originalPos, float nextPos)
    {
        float lowerLimit = originalPos - 1;
        float upperLimit = originalPos + 1;

        return Mathf.Clamp(nextPos, (int)lowerLimit, (int)upperLimit);
    }


    /// <summary>
    /// Commits the drag once. It repeats OnMouseMove's choice of axis and direction from the
    /// current finger position and slides the line one cell if the hole lies that way. It then
    /// marks the touch ended and unlocks input even when nothing moved.
    /// </summary>
    private void OnMouseEnd( EL_InputManager.Touch aTouch)
    {
        if(isTouchEnded == true)
        {
            return;
        }

        Ray currentRay = Camera.main.ScreenPointToRay(new Vector3(aTouch.position.x, aTouch.position.y, 0));
        float xDiff = currentRay.origin.x - touchBeginRayPoint.x;
        float yDiff = currentRay.origin.y - touchBeginRayPoint.y;

        int panelMove = HORIZONTAL_MOVEMENT;

        if (Mathf.Abs(yDiff) > Mathf.Abs(xDiff))
        {
            panelMove = VERTICAL_MOVEMENT;
        }

        if (panelMove == HORIZONTAL_MOVEMENT)
        {
            if (xDiff > 0)
            {
                if (check4SpaceInRow() == true)
                {
                    List<GameObject> movingPanelList = getPanelsRight();

                    if (hasHole == true)
                    {
                        movePanelsRow(movingPanelList, xDiff, MOVE_RIGHT);
                    }
                }

            }
            else if (xDiff < 0)
            {
                if (check4SpaceInRow() == true)
                {
                    List<GameObject> movingPanelList = getPanelsLeft();

                    if (hasHole == true)
                    {
                        movePanelsRow(movingPanelList, xDiff, MOVE_LEFT);
                    }
                }
            }
        }
        else
        {
            if (yDiff > 0)
            {
                if (check4SpaceInColumn() == true)
                {
                    List<GameObject> movingPanelList = getPanelsUp();

                    if (hasHole == true)
                    {
                        movePanelsColumn(movingPanelList, yDiff, MOVE_UP);
                    }
                }
            }
            else if (yDiff < 0)
            {
                if (check4SpaceInColumn() == true)
                {
                    List<GameObject> movingPanelList = getPanelsDown();

                    if (hasHole == true)
                    {
                        movePanelsColumn(movingPanelList, yDiff, MOVE_DOWN);
                    }
                }
            }
        }

        isTouchEnded = true;

		isInputLocked = false;
    }

	/// <summary>
	/// Gathers all four lines through the touched panel and animates each panel back to the
	/// position of its current xPos and yPos. A panel listed more than once gets the same target
	/// each time. These scans overwrite originXPos, originYPos and hasHole.
	/// </summary>
	public void resetPanelPositions()
	{
		if(rayHit.transform != null && rayHit.transform.GetComponent<PanelAbstractObject>() != null)
		{
			List<GameObject> panel = new List<GameObject>();
			panel.AddRange(getPanelsRight());
			panel.AddRange(getPanelsLeft());
			panel.AddRange(getPanelsUp());
			panel.AddRange(getPanelsDown());
			
			back2OriginalPos(panel);
		}
	}

    private void back2OriginalPos(GameObject panelObject)
    {
        PanelAbstractObject panel = panelObject.GetComponent<PanelAbstractObject>();
        Vector3 originalPos = new Vector3(panel.getXByXId(), panelObject.transform.position.y, panel.getYByYId());
        
        iTween.MoveTo(panelObject, iTween.Hash(
            "islocal", false,
            "position", originalPos, // original
            "time", PANELMOVEMENT_TIME,
            "easetype", iTween.EaseType.linear
            ));
    }

    /// <summary>
    /// The extra tween on this object has no position argument and is used for its oncomplete
    /// callback, which calls OnPanelAnimationEnded after PANELMOVEMENT_TIME.
    /// </summary>
    private void back2OriginalPos(List<GameObject> panelObjectList)
    {
        foreach (GameObject panelObject in panelObjectList)
        {
            back2OriginalPos(panelObject);
        }

        if (panelObjectList.Count > 0)
        {
            iTween.MoveTo(this.gameObject, iTween.Hash(
                "time", PANELMOVEMENT_TIME,
				"oncompletetarget", this.gameObject, "oncomplete", "OnPanelAnimationEnded"
            ));
        }
    }

    /// <summary>
    /// Each panel tween calls this when it completes. Clearing playSound means only the first call
    /// after a committed move plays the sound.
    /// </summary>
    public void OnPanelAnimationEnded()
    {
        if (playSound)
        {
            SoundPool.PlaySE("SE06_PANELMOVE");
            this.playSound = false;
        }
    }

    /// <summary>
    /// Stops at the first wall and returns true; an empty list gives false.
    /// </summary>
    private bool containsWallPanel(List<GameObject> selectedPanels)
    {
        bool containsWall = false;

        for (int i = 0; i < selectedPanels.Count; i++)
        {
            PanelAbstractObject panelObject = selectedPanels[i].GetComponent<PanelAbstractObject>();

            // A wall panel cannot slide; a line containing one does not move.
            if (panelObject.type == MazeLogicInterface.PANELTYPE_WALL)
            {
                containsWall = true;
                break;
            }
        }

        return containsWall;
    }

    /// <summary>
    /// True only while lesson L32_MovePanel is current, and then the getPanels methods allow only
    /// the panel with id 2.
    /// </summary>
    private bool limitTutorialInput()
    {
        if (TutorialManager.IsTutorial() && TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lesson L32 counts as done once the original panel with id 2 reaches grid row 2. Characters
    /// then resume, the message is hidden, HideContents(1) is called, the next lesson is requested
    /// and touch guarding is enabled.
    /// </summary>
    private void checkL32Finished()
    {
        if (TutorialManager.IsTutorial() && TutorialManager.IsCurrent(TutorialManager.Lesson.L32_MovePanel) )
        {
            PanelAbstractObject panel = EL_Singleton<MazeInitiator>.GetInstance().getOriginalPanelById(2).GetComponent<PanelAbstractObject>();
            if( panel.yPos == 2 )
            {
                EL_Singleton<PauseEventController>.GetInstance().pauseOnlyCharacters( false );
                TutorialManager.HideMessage();
                TutorialManager.HideContents(1);
                TutorialManager.SetNext();
                TutorialManager.RequestLesson();
                TutorialManager.GuardTouchEnabled(true);
            }
        }
    }




}
