using UnityEngine;

/// <summary>
/// Drives the player model's animation state, loop sounds, stamina drain and the sweat effect.
/// </summary>
public class CharacterWrapper : MonoBehaviour, CharacterInterface
{
	
    // Variables for managing animation state
    public const int CHARANIMSTATE_IDLE     = 0;
    public const int CHARANIMSTATE_WALK     = 1;
    public const int CHARANIMSTATE_RUN      = 2;
    public const int CHARANIMSTATE_DOWN     = 3;
    public const int CHARANIMSTATE_FALL     = 4;
    public const int CHARANIMSTATE_HITWALL  = 5;
    public const int CHARANIMSTATE_HAPPY    = 6;
	public const int CHARANIMSTATE_ITEMGET	= 7;

	// Stamina drop gage
	public const float STAMINA_DECREMENT_INTERVAL = 0.1f;
    
    private int charAnimState;
	private float cumulativeTime;
	
	public PanelAbstractObject crntPanel;
	private int crntRouteType;

    // Displayed model
    private GameObject model;

    // Textures and materials of the model
    public Texture     texture;
    public Material    material;
	public Texture     textureCommon;
    public Material    materialCommon;

    // Animation name	
    public string collideAnimName;
    public string downAnimName;
    public string enjoyAnimName;
    public string fallAnimName;
    public string idleAnimName;
    public string walk0AnimName;
    public string walk1AnimName;
	public string itemgetAnimName;

	// 汗エフェクト汗-オブジェクト
	private GameObject sweatObject;
	/// <summary>
	/// Percentage of the starting stamina at or below which sweat is shown.
	/// </summary>
	private const float SWEAT_STARTAT = 20.0f; // スタミナ残量が全体の20%以下だったら呼ぶ

	/**
	 * 初期化処理
	 */
	private void Start(){
		cumulativeTime = 0;

		// 汗エフェクトオブジェクトをインスタンス化
		sweatObject = EffectController.GetInstance().sweat();
		if ( sweatObject != null ){
			// Sweat is hidden until updateSweatRotation sees low stamina.
			sweatObject.SetActiveRecursively(false);
		}
	}

	/**
	 * タイマー計時を行う
	 */
	private void Update(){
		// Stamina drains only while a character exists and the game is unpaused, not stopped and
		// not over.
		if ( GameData.currentCharacterData != null && 
			 !PauseEventController.isPause &&
			 !GameData.stopStaminaReduction &&
			 !GameData.isGameOver )
		{
			decrementStamina();
			if (sweatObject != null) {
				updateSweatRotation();
			}
		}
	}

    /**
     * スタミナをタイマーで減らす
     */
	private void decrementStamina(){
		cumulativeTime += Time.deltaTime;
		// The leftover time is dropped on reset, so the real tick is slightly longer than 0.1 s.
		// Running drains 2 per tick.
		if(cumulativeTime > STAMINA_DECREMENT_INTERVAL){
			// ゲーム側のスタミナデータも減らしておく
			if(!GameData.isRunning){
				// 通常時のスタミナ減少は1
				(GameData.currentCharacterData.stamina)--;
			}else{
				// ダッシュ中のスタミナ減少は2
				(GameData.currentCharacterData.stamina) -= 2;
			}
			
			// スタミナがなくなった場合、ダウンモーションを再生して
			// 呼び出し側の対応をキックする
			if(GameData.currentCharacterData.stamina <= 0){
				// Down sets isGameOver, which stops Update from calling this again.
				OnStaminaEmpty();
			}
			
			// Reset happens after the empty check, so the check runs once per tick.
			cumulativeTime = 0;
		}
	}


    // getter
    public void setModel(GameObject model){
        this.model = model;
    }
    public GameObject getModel(){
        return this.model;
    }

    public void unloadCharacter(){
        if(texture != null){
            texture = null;
        }
        if(textureCommon != null){
            textureCommon = null;
        }
        if(sweatObject != null){
            Destroy(sweatObject);
        }
        if(model != null){
            Destroy(model);
        }
        if(gameObject != null){
            Destroy(gameObject);
        }
		
        // SoundPool解放
        SoundPool.StopLoopSEAll();
		
        // オブジェクト解放
        Resources.UnloadUnusedAssets();
    }

    // Action related characters
    public void runCharacter(){
        // Play the run animation
        Animation animation = model.GetComponent<Animation>();
		// Running reuses the walk clip at double speed; walk() restores the speed to 1.
		if(GameData.currentCharacterData.gender == 0){
			model.GetComponent<AnimationController>().animate(walk0AnimName);
			animation[walk0AnimName].speed = 2.0f;
		}else{
        	model.GetComponent<AnimationController>().animate(walk1AnimName);
			animation[walk1AnimName].speed = 2.0f;
		}
        charAnimState = CHARANIMSTATE_RUN;
		
		// STOPSE = Walking
		SoundPool.StopLoopSE( "SE22_MOVE" );
		
		// STARTSE = Running
		SoundPool.PlayLoopSE( "SE27_RUN" );
		
    }

    // Walking process
    public void walk(){
		if ( model == null ){ return; }
        walk(true);
    }
    public void walk(bool playSound){
        if ( model == null ){ return; }
        // Replay the walking animation in the normal mode
        resetWalkAnimationSpeed();
        if(GameData.currentCharacterData.gender == 0){
            model.GetComponent<AnimationController>().animate(walk0AnimName);
        }else{
            model.GetComponent<AnimationController>().animate(walk1AnimName);
        }
        // Keeps the hit-wall state until the turn callback sets it to walk.
        if(charAnimState != CHARANIMSTATE_HITWALL){
            charAnimState = CHARANIMSTATE_WALK;
        }
		
		// STOP = Running
		SoundPool.StopLoopSE( "SE27_RUN" );
		
		// STARTSE = Walking
		if ( playSound ){
			SoundPool.PlayLoopSE( "SE22_MOVE" );
		}
    }

	// Fall processing
    public void fall(){
		// Setting this first stops stamina drain and the sweat updates in Update.
		GameData.isGameOver = true;
		
		// 汗エフェクトオブジェクトを非表示にする
		if ( sweatObject != null ){
			sweatObject.SetActiveRecursively(false);
		}
		
        // Play fall animation.
        model.GetComponent<AnimationController>().animate(fallAnimName, "OnFallAnimationEnd");
        charAnimState = CHARANIMSTATE_FALL;
		
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
		
		// SE
		SoundPool.PlaySE( "SE20" );
    }

	public void hitWall(int crntRouteType){
		this.crntRouteType = crntRouteType;
		// モーションを再生して、完了延長上での対応
		EL_Singleton<PanelContainerController>.GetInstance().OnCharacterHitWall(this.gameObject);
		// OnHitWallAnimationEnd walks and turns 180 degrees, then OnHitWallTurnAnimationEnd
		// reverses the route with the stored crntRouteType.
		model.GetComponent<AnimationController>().animate(collideAnimName, "OnHitWallAnimationEnd");
		charAnimState = CHARANIMSTATE_HITWALL;
		
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
		
		// SE
		SoundPool.PlaySE( "SE18_HITWALL" );
	}

	// Plays the knocked-down animation
    public void down(){
		GameData.isGameOver = true;
		
		// 汗エフェクトオブジェクトを非表示にする
		if ( sweatObject != null ){
			sweatObject.SetActiveRecursively(false);
		}
		
        // Loss
        model.GetComponent<AnimationController>().animate(downAnimName, "OnDownAnimationEnd");
        charAnimState = CHARANIMSTATE_DOWN;
		
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
    }

    // Play animation of character happy
	public void happyOnce(){
		// 汗エフェクトオブジェクトを非表示にする
		if ( sweatObject != null ){
			sweatObject.SetActiveRecursively(false);
		}
		
        model.GetComponent<AnimationController>().animate(enjoyAnimName, null);
        charAnimState = CHARANIMSTATE_HAPPY;
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
	}
	public void happyRepeat(){
		// 汗エフェクトオブジェクトを非表示にする
		if ( sweatObject != null ){
			sweatObject.SetActiveRecursively(false);
		}
		
        model.GetComponent<AnimationController>().animate(enjoyAnimName);
        charAnimState = CHARANIMSTATE_HAPPY;
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
	}
	
	public void happyToWait(){
		// 汗エフェクトオブジェクトを非表示にする
		if ( sweatObject != null ){
			sweatObject.SetActiveRecursively(false);
		}
		
		// OnHappyCollection then switches to idle.
		model.GetComponent<AnimationController>().animate(enjoyAnimName, "OnHappyCollection");
        charAnimState = CHARANIMSTATE_HAPPY;
		
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
	}

    public void resetWalkAnimationSpeed(){
        if ( model == null ){ return; }
        // Speed of the walk animation restored in the normal mode
        Animation animation = model.GetComponent<Animation>();
        if(GameData.currentCharacterData.gender == 0){
            animation[walk0AnimName].speed = 1.0f;
        }else{
            animation[walk1AnimName].speed = 1.0f;
        }
    
    }

	public void itemget(){
		model.GetComponent<AnimationController>().animate(itemgetAnimName, "OnItemGetAnimationEnd");
		charAnimState = CHARANIMSTATE_ITEMGET;
		
		// STOPSE ALL
		SoundPool.StopLoopSEAll();
	}
	

    protected void OnStaminaEmpty(){
        // Scene transition is done in down
		down();
    }

    // End processing of the fall animation
    protected void OnFallAnimationEnd(){
        // Transition to the next scene by notifying the controller
        EL_Singleton<PanelContainerController>.GetInstance().OnCharacterGameOver(this.gameObject);
		EL_Singleton<FallEventController>.GetInstance().resetIsFalling();
    }

    // End processing of the hit-wall animation
    protected void OnHitWallAnimationEnd(){
        walk();
		// The rotation helper is taken from the main character controller's object, and the turn
		// callback is named by string.
		CharacterRotateOnPanel rotateOnPanel = MainCharacterController.GetInstance().gameObject.GetComponent<CharacterRotateOnPanel>();	//回転。
		rotateOnPanel.startRotateFromTo( this.gameObject, this.transform.eulerAngles, new Vector3( 0.0F, this.transform.eulerAngles.y + 180, 0.0F), 1.0f, this.gameObject, "OnHitWallTurnAnimationEnd" );
    }
	
	protected void OnHitWallTurnAnimationEnd(){
		//進行方向の制御
		crntPanel.reverseCharacterMotion(crntRouteType);
		charAnimState = CHARANIMSTATE_WALK;
	}

    // End processing of the downward animation
    protected void OnDownAnimationEnd(){
        // Transition to the next scene by notifying the controller
        EL_Singleton<PanelContainerController>.GetInstance().OnCharacterGameOver(this.gameObject);
    }

    // End processing of item get animation
    protected void OnItemGetAnimationEnd(){
		charAnimState = CHARANIMSTATE_WALK;
		walk();
    }
	// Idle after playing happy animation
	protected void OnHappyCollection(){
		model.GetComponent<AnimationController>().animate(idleAnimName);
		charAnimState = CHARANIMSTATE_IDLE;
	}

    // Update the sweat effect sweat rotation
    // SweatオブジェクトをキャラクターObjectの子にしない理由は、回転オブジェクトにしたくないため
    // のため、このメソッドでキャラクターとの距離・回転を調整する
    // 
    //  +Y Sweat effect
    //   |
    //   |   up  /
    //   |      /
    //   |     /
    //   |    {char-}
    //   |   Object
    //   +------------- +X
    // 
    // @result : in the if else statement, updates the sweat objects rotation, either left or right
    private void updateSweatRotation()
	{
        // Sweat is shown only while the character walks, runs or turns
        if(charAnimState == CHARANIMSTATE_DOWN ||
           charAnimState == CHARANIMSTATE_FALL ||
           charAnimState == CHARANIMSTATE_HAPPY){
            // In these states sweat was already hidden by the state's own method.
            return;
        }

        // Display the sweat
        // Whether stamina is at or below 20%
        if(GameData.currentCharacterData.stamina >
		   GameData.currentCharacterData.staminaOriginal * (SWEAT_STARTAT * 0.01f)){
            // Nondisplay
            sweatObject.SetActiveRecursively(false);
            return;
        }else{
            sweatObject.SetActiveRecursively(true);
        }
        
        // The character's rotation about the Y axis
        float angle = transform.rotation.eulerAngles.y;
        sweatObject.transform.localPosition = new Vector3(-0.3f, 1.3f, 0.3f);
				
        // Between 30 and 150 degrees the sprite faces one way; between 210 and 330 it is mirrored
        // on X. Other angles keep the last facing.
        if(angle > 30 && angle < 150)
		{
			sweatObject.GetComponent<exSprite>().scale = new Vector2(0.01f, 0.01f);
        }else if(angle > 210 && angle < 330)
		{
			sweatObject.GetComponent<exSprite>().scale = new Vector2(-0.01f, 0.01f);
        }
    }


    // The character's animation state; the sweat and the pause controller read it.
    public int getCharacterAnimationState(){
        return this.charAnimState;
    }
} // end class
