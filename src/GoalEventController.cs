/*
 * Plays the goal sequence as a chain of iTween completion callbacks. startEvent stops the run
 * sounds, switches music, stops stamina loss, places the camera for the maze width, and starts two
 * chains at once. In one, the character walks one unit, turns, celebrates and, after a 5-second
 * timer, brings in a fader. In the other, the camera flies a path to the goal point, turning and
 * widening its view, then shows the goal logo. When the fader reports its middle point,
 * OnFilledFader sets isFinished, drops the logo texture, destroys the game objects and opens the
 * result popup.
 */
using UnityEngine;

public class GoalEventController : EL_Singleton<GoalEventController> {
	public const float CAMERAFIELDVIEW_INIT = 30f;
	public const float CAMERAFIELDVIEW_LAST = 100f;
	public const string CAMERAPATH_NAME = "CameraPathEnd";

	public Transform focusObject;
	public GameObject goalLogo;
	/// <summary>
	/// True while no goal sequence runs: false from startEvent until OnFilledFader.
	/// </summary>
	public bool	isFinished =	true;

	private GameObject goalObject;
	/// <summary>
	/// Set once the fader has been started, so the timer and skipGoalDemo together start it at most
	/// once.
	/// </summary>
	public bool isSkipped;

	protected override void Initialize()
	{
	}

	public void startEvent ()
	{
		isFinished = false;
		isSkipped = false;

		SoundPool.StopLoopSE("SE27_RUN");
		SoundPool.StopLoopSE("SE22_MOVE");
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM05");

		GameData.stopStaminaReduction = true;


		// Set defaultCamera
		Camera.mainCamera.fieldOfView = CAMERAFIELDVIEW_INIT;
		Camera.mainCamera.transform.position = getStartCameraPos();
		Camera.mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(42f, 0f, 0f));


		DynamicTextureLoader.LoadTexture("LOGOALL");

		loadCharacter();
	}

	private void loadCharacter() {
		GameData.currentCharacterWrapper.transform.parent = null;
		// With MAX_X = 5 and MAX_Y = 5, the walk runs from x 4.5 to 5.5 at z −4 over 2 s.
		float startX = MazeLogicInterface.MAX_X - 1.0f + 0.5f;
		float z = -MazeLogicInterface.MAX_Y + 1.0f;
		GameData.currentCharacterWrapper.transform.position = new Vector3(startX, 0.05f, z);
		GameData.currentCharacterWrapper.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
		GameData.currentCharacterWrapper.walk(false);

		iTween.MoveTo(
			GameData.currentCharacterWrapper.gameObject,
			iTween.Hash("position", new Vector3(startX+1.0f, 0.05f, z), "time",  2f, "easetype", iTween.EaseType.linear,
						"oncompletetarget", gameObject, "oncomplete", "OnCharacterMoveEnd"));

		loadCameraAnimation();
	}

	private void loadCameraAnimation() {
		// The path takes 2 s, like the walk, so both chains move side by side.
		Vector3[] path = getPathList();
		iTween.MoveTo(
			Camera.mainCamera.gameObject,
			iTween.Hash("movetopath", false, "path", path, "time", 2f, "easetype", iTween.EaseType.linear,
						"oncompletetarget", gameObject, "oncomplete", "OnGoalCameraMoveEnd"));
		iTween.RotateTo(
			Camera.mainCamera.gameObject, iTween.Hash("rotation", new Vector3(0f, 90f, 0f), "time", 2f, "easetype", iTween.EaseType.linear));
		// The view widens from 30 to 100 in 1 s, half the camera flight, then holds.
		iTween.ValueTo(
			Camera.mainCamera.gameObject,
			iTween.Hash("from", CAMERAFIELDVIEW_INIT, "to", CAMERAFIELDVIEW_LAST, "time", 1f, "onupdate", "OnFieldValueChange", "onupdatetarget", gameObject));
	}

	private Vector3[] getPathList(){
		Vector3 startCamPos = getStartCameraPos();

		Vector3 endCamPos = new Vector3(MazeLogicInterface.MAX_X - 1, 0.78f, -MazeLogicInterface.MAX_Y + 1);
		Vector3[] path = iTweenPath.GetPath(CAMERAPATH_NAME);
		
		// The start position, the named path's points, then the end point: 3 named points give a
		// 5-point path.
		Vector3[] pathList = new Vector3[path.Length+2];
		pathList[0] = startCamPos;
		for(int i=0;i<path.Length;i++) {
			pathList[i+1] = path[i]; 
		}
		pathList[path.Length+1] = endCamPos;
		return pathList;
	}

	private Vector3 getStartCameraPos() {
		// Widths 3 and 4 have their own positions; any other width uses the width-5 position.
		if (GameData.currentMazeData.xPanelNum == 3) {
			return MazeInitiator.CAMERAPOS_PANEL3;
		}
		else if (GameData.currentMazeData.xPanelNum == 4) {
			return MazeInitiator.CAMERAPOS_PANEL4;
		}else {
			return MazeInitiator.CAMERAPOS_PANEL5;
		}
	}
	
	protected void OnFieldValueChange(float changedValue) {
		Camera.mainCamera.fieldOfView = changedValue;
	}

	protected void OnCharacterMoveEnd() {
		iTween.RotateTo(
			GameData.currentCharacterWrapper.gameObject, iTween.Hash("rotation", new Vector3(0f, 90f, 0f), "time", 0.5f, "easetype", iTween.EaseType.linear,
					    "oncompletetarget", gameObject, "oncomplete", "OnCharacterTurnEnd"));
	}

	protected void OnCharacterTurnEnd() {
		GameData.currentCharacterWrapper.happyRepeat();

		SoundPool.PlaySE("SE26_YAPPY");
		// A MoveTo with no target position acts as a 5-second timer on this object.
		iTween.MoveTo(
			gameObject,
			iTween.Hash("time", 5f,
						"loopType", iTween.LoopType.none, 
						"isLocal", true, 
						"oncompletetarget", gameObject, "oncomplete", "OnHappyAnimEnd"));
	}

	protected void OnHappyAnimEnd() {
		// The timer and skipGoalDemo both lead here, and only the first one starts the fader.
		if (isSkipped) return;
		isSkipped = true;
		GameObject faderObj = Instantiate(Resources.Load("Prefabs/GUI/Menu/PersonaFader")) as GameObject;
		faderObj.transform.parent = GUIManager.GetGameUI().gameObject.transform;
        faderObj.transform.localPosition = new Vector3(0f, 0f, -600f);

        PersonaFader fader = faderObj.GetComponent<PersonaFader>();
        // Only the middle callback is set, so the results open while the fader still covers the
        // screen.
        fader.MiddleCallBackClass = gameObject;
        fader.MiddleCallBackMethod = "OnFilledFader";
		fader.StartFade();
	}

	public void OnFilledFader() {
		isFinished = true;
		DynamicTextureLoader.UnloadTexture("LOGOALL");
		if (goalObject != null) {
			Destroy(goalObject);
		}
		// The goal logo is destroyed first, because it exists only if the camera flight finished.
		GameManager.GetInstance().destroyAllGameObjects();
		GUIManager.OpenPopup("GameUI_Result","Default");
	}

	protected void OnGoalCameraMoveEnd() {
		// goalObject stays null if the fader comes before the flight ends, which is why
		// OnFilledFader checks it.
		goalObject = Instantiate(goalLogo) as GameObject;
		goalObject.transform.parent = GUIManager.GetInstance().GameMain.transform;
		goalObject.transform.localPosition = Vector3.zero;

		SoundPool.PlaySE("SE04");
	}

	public void skipGoalDemo() {
		if (isSkipped) return;
		OnHappyAnimEnd();
		isSkipped = true;
	}

}
