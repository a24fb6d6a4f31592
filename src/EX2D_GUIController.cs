/*
 * Base class for a touch-driven GUI screen. Each frame, while ControllerEnabled is set and the
 * game mode equals enabledMode, CheckTouch reads the first touch or emulates one from the left
 * mouse button. It raycasts from GUICamera on press and on release, and fires an EX2D_Button only
 * if a button with the same name was hit both times. Subclasses hook in through
 * OnTouchBegan/Moved/Ended, OnUpdateSub and OnButtonPressed. Open and Close switch between the
 * Closed and Opened states directly when the animation name is "None"; otherwise they set Opening
 * or Closing, and OnOpened or OnClosed finish the change.
 */
using UnityEngine;


public class EX2D_GUIController : MonoBehaviour
{
	// state
    public enum State
	{
	    Idle,
	    Opening,
	    Opened,
	    Closing,
	    Closed
	};
	
	/// <summary>
	/// A new controller counts as closed until Open or OnOpened runs.
	/// </summary>
	private State currentState = State.Closed;

    public Camera		GUICamera;
    public LayerMask	GUILayerMask;
    public bool			BackKeyEnabled;
    public bool			ControllerEnabled = true;
    public GameManager.Mode	enabledMode = GameManager.Mode.Menu;


    private GameObject	dummyBackKeyButton;
	protected Object		payloadObject = null;

	protected Vector3	mBeginInputPosition;
	protected Vector3	mPrevInputPosition;
    protected string		mBeginInputButton;

	public State GetState()
	{
		return currentState;
	}

	void Start()
	{
		// Escape presses hand this child's button to OnButtonPressed, so a subclass can tell the
		// back key by the name "ButtonBack".
		dummyBackKeyButton	=	new GameObject("ButtonBack");
		dummyBackKeyButton.AddComponent<EX2D_Button>();
		dummyBackKeyButton.transform.parent = gameObject.transform;
	}
	

	void Update()
	{
		if(!ControllerEnabled) return;

        CheckTouch();

		OnUpdateSub();
	}

    protected void CheckTouch()
	{
		//Why? it's hack
		if (GameManager.GetCurrentMode() != enabledMode) {
			return;
		}

        // With no touch and an idle mouse, the phase stays Ended, so the Ended branch runs on idle
        // frames too.
        TouchPhase phase = TouchPhase.Ended;
		Vector3	touchPos;
		if( Input.touchCount > 0){
			touchPos = Input.GetTouch (0).position;
			phase = Input.GetTouch(0).phase;
		}else{
			// Emulate touch
		    if(Input.GetMouseButtonDown(0)){
		        phase = TouchPhase.Began;
				mPrevInputPosition = Input.mousePosition;
			}
		    if(Input.GetMouseButtonUp(0)){
		        phase = TouchPhase.Ended;
		    }
			// On the press frame mPrevInputPosition was just set to the cursor, so Began holds. A
			// release frame with motion is reported as Moved, and the next still frame acts as the
			// release.
			if(mPrevInputPosition != Input.mousePosition){
				phase = TouchPhase.Moved;
			}

			touchPos = Input.mousePosition;
		}

		if(phase == TouchPhase.Began) {
			mBeginInputPosition = touchPos;
			mBeginInputButton = string.Empty;

			// Collider checking
			Ray ray = GUICamera.ScreenPointToRay(touchPos);
			RaycastHit hit;

			// Only colliders on GUILayerMask layers within 1000 units count.
			if(Physics.Raycast(ray, out hit, 1000.0f, GUILayerMask.value)){
				EX2D_Button button  = hit.collider.gameObject.GetComponent<EX2D_Button>();
				if(button != null){
					// The match on release compares GameObject names, not instances.
					mBeginInputButton = button.name;
				 }
			}

			OnTouchBegan();
		}else if(phase == TouchPhase.Moved) {
			mPrevInputPosition = touchPos;
			OnTouchMoved();
		}else if(phase == TouchPhase.Ended) {
            // A subclass that returns false here blocks button callbacks for this release; the
            // return values of OnTouchBegan and OnTouchMoved are ignored.
            bool  bDone = OnTouchEnded();

			if(bDone){
				Ray ray = GUICamera.ScreenPointToRay(touchPos);
				RaycastHit hit;
				
				if(Physics.Raycast(ray, out hit, 1000.0f, GUILayerMask.value)){
					EX2D_Button button  = hit.collider.gameObject.GetComponent<EX2D_Button>();
	                if(button != null && button.name == mBeginInputButton){
	                    // invoking button callback.
	                    button.InvokeCallBack();
	                    // Forgotten once fired, so the idle frames after the release do not fire it again.
	                    mBeginInputButton = string.Empty;
	                }
				}
			}
		}

		// check dummyBackKeyButton
		if(ControllerEnabled && BackKeyEnabled && Input.GetKeyUp(KeyCode.Escape) ){
            // The back key goes straight to OnButtonPressed, bypassing InvokeCallBack, its
            // ButtonEnable check and its sound.
            OnButtonPressed(dummyBackKeyButton.GetComponent<EX2D_Button>());
		}
	}

	private void CheckTransition()
	{
		switch(currentState) {
		case State.Opening:
		    break;
		case State.Closing:
		    break;
		}
	}

	public virtual void Open(string animationName)
	{
	    gameObject.SetActiveRecursively(true);
		AssignLocalizedStrings();

		// animationName must not be null; "None" means open at once with no animation.
		if(animationName.Equals("None")){
		    gameObject.transform.localPosition = Vector3.zero;
	        currentState = State.Opened;
	        ControllerEnabled = true;
	        OnOpened();
		}else{
	       PlayOpenAnimation(animationName);
		}
	}

	public virtual void Open(string animationName, Object payload)
	{
		// The screen takes ownership of the payload: Close destroys it.
		payloadObject = payload;
		Open (animationName);
	}

	public virtual void Close(string animationName)
	{
		// Done before either close path, so the payload is released even when a close animation is
		// still to play.
		if(payloadObject != null){
			Destroy(payloadObject);
			payloadObject = null;
		}


		if(animationName.Equals("None")){
			currentState = State.Closed;
			ControllerEnabled = false;
			OnClosed();
			gameObject.SetActiveRecursively(false);
		}else{
		   PlayCloseAnimation(animationName);
		}
	}

    protected virtual void AssignLocalizedStrings()
	{
	}


    /// <summary>
    /// The base version only marks the transition; OnOpened must still run to reach Opened.
    /// </summary>
    protected virtual void PlayOpenAnimation(string animationName)
	{
	    currentState = State.Opening;
	}

    protected virtual void PlayCloseAnimation(string animationName)
	{
	    currentState = State.Closing;
	}

	public virtual void OnOpened()
	{
	    currentState = State.Opened;
		gameObject.transform.localPosition = Vector3.zero;
	    ControllerEnabled = true;
	}

	public virtual void OnClosed()
	{
	    currentState = State.Closed;
	    ControllerEnabled = false;
	    gameObject.SetActiveRecursively(false);
	}

	public virtual void OnButtonPressed(EX2D_Button iButton)
	{
	}


	protected virtual void OnUpdateSub()
	{
	}

	protected virtual bool OnTouchBegan()
	{
	    return true;
	}

	protected virtual bool OnTouchMoved()
	{
	    return true;
	}

	protected virtual bool OnTouchEnded()
	{
	    return true;
	}
}
