/*
 * Plays the stage-start sequence as a chain of iTween completion callbacks. startEvent locks panel
 * moves, sets a fixed camera and loads the character, which walks from x −2 to −0.5 over 4 s.
 * Meanwhile a 2 s timer opens the gate and shows the ready logo, whose end starts a 1.5 s
 * "StartLogo" timer that shows the start logo. When the walk ends, the camera flies to the panel
 * view. On arrival, panels unlock, the character is put on the first panel, the game UI opens and
 * isFinished is set, and a 1.5 s timer closes the gate and may open tutorial or drag-panel popups.
 * isSkipped marks that the camera flight has started.
 */
using UnityEngine;

public class StartEventController : EL_Singleton<StartEventController> {
	public const float CAMERAFIELDVIEW_MAX = 100f;
	public const string CAMERASTARTPATH_NAME = "CameraPathStart";
	
	public Transform focusObject;
	public GameObject ready;
	public GameObject start;
	public bool isSkipped;

	/// <summary>
	/// True while idle: false from startEvent until the camera reaches the panel view.
	/// </summary>
	public bool	isFinished =	true;
	private GameObject readyObject;

	protected override void Initialize(){

	}

	public void startEvent () {
		GameData.isPanelMoveEnabled	=	false;
		isFinished = false;
		isSkipped = false;

		// Set defaultCamera
		Camera.mainCamera.fieldOfView = CAMERAFIELDVIEW_MAX;
		Camera.mainCamera.transform.position = new Vector3(0.51f, 0.85f, -0.61f);
		Camera.mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(3.44f, 297f, 359.7f));

		DynamicTextureLoader.LoadTexture("LOGOALL");

		loadCharacter();
	}

	private void loadCharacter() {
		string characterId = GameData.currentStageStructure.charId;

		MainCharacterController.GetInstance().loadCharacter(characterId);
		GameManager.GetInstance().initCharacterStatus();
		GameData.currentCharacterWrapper.transform.position = new Vector3(-2, 0.05f, 0);	
		GameData.currentCharacterWrapper.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90, 0f));
		GameData.currentCharacterWrapper.walk();

		// 1.5 units in 4 s at constant speed.
		iTween.MoveTo(
			GameData.currentCharacterWrapper.gameObject,
			iTween.Hash("position", new Vector3(-0.5f, 0.05f, 0), "time",  4f, "easetype", iTween.EaseType.linear,
						"oncompletetarget", gameObject, "oncomplete", "OnCharacterMoveEnd"));
		// An empty 2 s tween used as a timer, so the gate opens halfway through the walk.
		iTween.MoveTo(
			gameObject,
			iTween.Hash("time", 2f, "oncompletetarget", gameObject, "oncomplete", "OnOpenGate"));
	}

	private void loadCameraAnimation() {
		Vector3[] path = getPathList();
		iTween.MoveTo(
			Camera.mainCamera.gameObject,
			iTween.Hash("movetopath", false, "path", path, "time", 2f, "easetype", iTween.EaseType.easeInOutQuad,
						"oncompletetarget", gameObject, "oncomplete", "OnStartCameraMoveEnd"));
		// The turn and the view change from 100 to 30 each take 1 s, half the 2 s flight.
		iTween.RotateTo(
			Camera.mainCamera.gameObject,
			iTween.Hash("rotation", new Vector3(42f, 0f, 0f), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
		iTween.ValueTo(
			Camera.mainCamera.gameObject,
			iTween.Hash("from", CAMERAFIELDVIEW_MAX, "to", 30f, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "OnFieldValueChange", "onupdatetarget", gameObject));
	}

	private Vector3[] getPathList(){
		Vector3 camEndPanelPos;
		if (GameData.currentMazeData.xPanelNum == 3) {
			camEndPanelPos = MazeInitiator.CAMERAPOS_PANEL3;
		} else if (GameData.currentMazeData.xPanelNum == 4) {
			camEndPanelPos = MazeInitiator.CAMERAPOS_PANEL4;
		}else {
			camEndPanelPos = MazeInitiator.CAMERAPOS_PANEL5;
		}

		Vector3[] path = iTweenPath.GetPath(CAMERASTARTPATH_NAME);
		
		// The named points plus one end point: 4 named points give 5. The last point is the camera
		// position for maze width 3, width 4, or any other width.
		Vector3[] pathList = new Vector3[path.Length+1];
		for(int i=0;i<path.Length;i++) {
			pathList[i] = path[i]; 
		}
		pathList[path.Length] = camEndPanelPos;
		return pathList;
	}


	
	protected void OnFieldValueChange(float changedValue) {
		Camera.mainCamera.fieldOfView = changedValue;
	}

	protected void OnCharacterMoveEnd() {
		// The flight starts once, whether the walk tween or skipStartDemo calls this first.
		if (!isSkipped) {
			loadCameraAnimation();
			isSkipped = true;
		}
	}

	protected void OnOpenGate() {
		// Once the flight has started, the gate and the ready logo are not brought up.
		if (isSkipped) return;
		
		BackgroundController.GetInstance().openStartGate();

		readyObject = Instantiate(ready) as GameObject;
		readyObject.transform.parent = GUIManager.GetInstance().GameMain.transform;
		readyObject.transform.localPosition = Vector3.zero;
		// The LogoWrapper sends OnReadyAnimEnd here when the ready animation stops.
		readyObject.GetComponent<LogoWrapper> ().endMethodObject = gameObject;
		readyObject.GetComponent<LogoWrapper> ().endMethodName = "OnReadyAnimEnd";

		SoundPool.PlaySE("SE13_DOOR");
	}

	protected void OnReadyAnimEnd() {
		// Named so that skipStartDemo can cancel this timer with StopByName.
		iTween.MoveTo(
			gameObject,
			iTween.Hash("time", 1.5f, "name", "StartLogo", "oncompletetarget", gameObject, "oncomplete", "OnStartLogoAnim"));
	}

	protected void OnStartLogoAnim() {
		GameObject startObj = Instantiate(start) as GameObject;
		startObj.transform.parent = GUIManager.GetInstance().GameMain.transform;
		startObj.transform.localPosition = Vector3.zero;

		SoundPool.PlaySE("SE03");
	}

	protected void OnStartCameraMoveEnd() {
		// Panel moves unlock only when the camera arrives, matching the lock set in startEvent.
		GameData.isPanelMoveEnabled = true;

		PanelContainerController.GetInstance().setCharacterOnFirstPanel(GameData.currentCharacterWrapper.gameObject);
		iTween.MoveTo(gameObject,
		              iTween.Hash("time", 1.5f, "oncompletetarget", gameObject, "oncomplete", "OnCloseStartGate"));
		EnemyController.GetInstance().setInitialPosition();

		GUIManager.OpenGameUI();
		isFinished =	true;
		DynamicTextureLoader.UnloadTexture("LOGOALL");
	}


	protected void OnCloseStartGate() {
		BackgroundController.GetInstance().closeStartGate();	
		
		// The lesson is requested only in tutorial mode, on Stage005, at the L91_AppearEnemy
		// lesson.
		if (TutorialManagerPhase2.IsTutorial() && GameData.currentStageData.id == "Stage005"
			&& TutorialManagerPhase2.IsCurrent(TutorialManagerPhase2.Lesson2.L91_AppearEnemy)) {
			TutorialManagerPhase2.GetInstance().loadTexture();
			TutorialManagerPhase2.RequestLesson();
		}

		if (GameData.currentStageData.id == "Stage002" && GUIManager.GetPopup("Popup_DragPanel") != null
		    && GUIManager.GetPopup("Popup_DragPanel").GetComponent<Popup_DragPanel>().checkPopupOpen()) {
			GUIManager.GetPopup("Popup_DragPanel").Open("Default");
		}
	}

	public void skipStartDemo() {
		// Before the flight starts, the gate may not be open yet, and the OnCharacterMoveEnd call
		// below makes OnOpenGate return early, so the gate is opened here.
		if (!isSkipped) {
			BackgroundController.GetInstance().openStartGateImmediately();
		}
		// Stopping the walk tween means its OnCharacterMoveEnd callback never comes, so the
		// character is snapped to the walk's end and the call is made below.
		iTween.Stop(GameData.currentCharacterWrapper.gameObject);
		GameData.currentCharacterWrapper.transform.position = new Vector3(-0.5f, 0.05f, 0);	
	
		// The start logo shows now, its pending timer stopped, while the walk goes on or the ready
		// logo still plays; once both are over, that timer shows it instead.
		if (!isSkipped || readyObject != null) {
			iTween.StopByName(gameObject, "StartLogo");
			OnStartLogoAnim();
		}
		// Starts the camera flight unless it is already running.
		OnCharacterMoveEnd();
		// Destroying the ready logo keeps its OnReadyAnimEnd from starting a second start logo.
		if (readyObject != null) {
			iTween.Stop(readyObject);
			Destroy(readyObject);
		}
	}
}
