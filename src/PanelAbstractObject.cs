/*
 * Base behaviour for a maze panel that carries the character along one of its routes and hands it
 * to the neighbouring panel. Awake lets each subclass fill a table from route type to RouteObject;
 * setCharacterOnPanel turns the side of entry into a route type, sets the facing and starts that
 * route's move. When the move ends, RouteObject calls detectNextPanel, which passes the character
 * to the next panel or starts a fall, the goal or a wall hit. The character and its current route
 * are held per panel between those calls.
 */
using UnityEngine;
using System.Collections;

public abstract class PanelAbstractObject : MonoBehaviour {
	
	/// <summary>
	/// Sides the character enters from; subclasses also use these four values, 0 to 3, as indexes
	/// into their routeObjects arrays.
	/// </summary>
	public const int CHARACTERENTERING_FROM_UP 		 = 0;
	public const int CHARACTERENTERING_FROM_DOWN 	     = 1;
	public const int CHARACTERENTERING_FROM_LEFT 		 = 2;
	public const int CHARACTERENTERING_FROM_RIGHT 		 = 3;
	/// <summary>
	/// Panel type codes compared against type in detectRouteType; PANELTYPE_WALL matches no branch
	/// there, so a wall panel yields -1 from every side.
	/// </summary>
	public const int PANELTYPE_CROSS 					 = 1;
	public const int PANELTYPE_HORIZONTAL 				 = 2;
	public const int PANELTYPE_VERTICAL 				 = 5;
	public const int PANELTYPE_LEFTUP 					 = 4;
	public const int PANELTYPE_LEFTDOWN 				 = 3;
	public const int PANELTYPE_WALL 					 = 6;
	public const int PANELTYPE_CURVLEFTUP 				 = 7;
	public const int PANELTYPE_CURVLEFTDOWN 			 = 8;
	public const int PANELTYPE_CURVRIGHTUP 				 = 9;
	public const int PANELTYPE_CURVRIGHTDOWN		 	 = 10;
	
	public int type;	
	/// <summary>
	/// Keyed by a RouteObject.ROUTETYPE value and filled by setupRouteObjects during Awake.
	/// </summary>
	protected Hashtable routeObjectHashtable;	
	public int id;
	/// <summary>
	/// Grid column and row; detectNextPanel treats yPos + 1 as the panel below and xPos + 1 as the
	/// panel to the right.
	/// </summary>
	public int xPos;
	public int yPos;
	private GameObject character;
	private RouteObject crntRouteObject;
	
	public bool hasEnemy = false;	
	public bool hasCharacter = false;	
	public ItemAbstractObject containingItem;	
	/// <summary>
	/// Shown while the character is on this panel and hidden when it leaves; setCharacterOnPanel
	/// and detectNextPanel use it without a null check, so enterable panels need one.
	/// </summary>
	public GameObject panelOnFrame;
	
	void Awake() {
		// Created before setupRouteObjects because the subclass adds straight into it.
		routeObjectHashtable = new Hashtable();
		setupRouteObjects();
		if (panelOnFrame != null) {
			panelOnFrame.SetActiveRecursively(false);
		}
	}
	
	protected abstract void setupRouteObjects();	
	
	public float getXByXId() {
		return xPos;
	}
	public float getYByYId() {
		// Negated so that rows count downward: row 2 gives -2.
		return -yPos;
	}
	public void displayInfo() { }
	
	public void setCharacterOnPanel(GameObject character, int enteringDirection) {
		// Each entry resets this, undoing the true that PanelContainerController sets on game over
		// and on stage finish.
		GameData.stopStaminaReduction = false;
		
		this.character = character;		
		// Reparenting comes first so that the route move's localPosition writes are relative to
		// this panel.
		this.character.transform.parent = transform;
		this.character.GetComponent<CharacterWrapper>().crntPanel = this;
		hasCharacter = true;
		panelOnFrame.SetActiveRecursively(true);
        // Lets the container trigger tutorial lessons tied to particular panel ids.
        EL_Singleton<PanelContainerController>.GetInstance().OnNextPanel(this);
		
		// For example, entering a PANELTYPE_LEFTUP panel from the left gives ROUTETYPE_LEFTUP,
		// which is then both the facing case and the table key.
		int enteringRouteType = detectRouteType(enteringDirection);
		setCharacterInitialRotation( character, enteringRouteType );
		
		// Callers must pass a side this panel opens to, as detectNextPanel does by checking for -1
		// first; otherwise the lookup finds no route.
		crntRouteObject = (RouteObject) routeObjectHashtable[enteringRouteType];
		crntRouteObject.startCharacterMove(character);
	}
	
	/// <summary>
	/// Route types are named entry side then exit side. Straight and cross panels pass straight
	/// through, two-curve panels turn, and a side the panel type has no opening on returns -1, as
	/// when entering a PANELTYPE_HORIZONTAL panel from above.
	/// </summary>
	protected int detectRouteType(int enteringDirection) {
		switch(enteringDirection) {
			case (CHARACTERENTERING_FROM_UP):
				if(type == PANELTYPE_CROSS) {					
					return RouteObject.ROUTETYPE_UPDOWN;
					
				} else if(type == PANELTYPE_LEFTDOWN) {					
					return RouteObject.ROUTETYPE_UPRIGHT;
					
				} else if(type == PANELTYPE_LEFTUP) {				
					return RouteObject.ROUTETYPE_UPLEFT;
					
				} else if(type == PANELTYPE_VERTICAL) {					
					return RouteObject.ROUTETYPE_UPDOWN;
					
				} else if(type == PANELTYPE_CURVLEFTUP) {					
					return RouteObject.ROUTETYPE_UPLEFT;
					
				}  else if(type == PANELTYPE_CURVRIGHTUP) {					
					return RouteObject.ROUTETYPE_UPRIGHT;
				}
				break;
				
			case (CHARACTERENTERING_FROM_DOWN):
				if(type == PANELTYPE_CROSS) {					
					return RouteObject.ROUTETYPE_DOWNUP;
					
				} else if(type == PANELTYPE_LEFTDOWN) {					
					return RouteObject.ROUTETYPE_DOWNLEFT;
					
				} else if(type == PANELTYPE_LEFTUP) {					
					return RouteObject.ROUTETYPE_DOWNRIGHT;
					
				} else if(type == PANELTYPE_VERTICAL) {					
					return RouteObject.ROUTETYPE_DOWNUP;
					
				} else if(type == PANELTYPE_CURVLEFTDOWN) {					
					return RouteObject.ROUTETYPE_DOWNLEFT;
					
				}  else if(type == PANELTYPE_CURVRIGHTDOWN) {					
					return RouteObject.ROUTETYPE_DOWNRIGHT;
				}
				break;

			case (CHARACTERENTERING_FROM_LEFT):
				if(type == PANELTYPE_CROSS) {					
					return RouteObject.ROUTETYPE_LEFTRIGHT;
					
				} else if(type == PANELTYPE_LEFTDOWN) {					
					return RouteObject.ROUTETYPE_LEFTDOWN;
					
				} else if(type == PANELTYPE_LEFTUP) {					
					return RouteObject.ROUTETYPE_LEFTUP;
					
				} else if(type == PANELTYPE_HORIZONTAL) {					
					return RouteObject.ROUTETYPE_LEFTRIGHT;
					
				} else if(type == PANELTYPE_CURVLEFTUP) {					
					return RouteObject.ROUTETYPE_LEFTUP;
					
				}  else if(type == PANELTYPE_CURVLEFTDOWN) {					
					return RouteObject.ROUTETYPE_LEFTDOWN;
				}
				break;

			case (CHARACTERENTERING_FROM_RIGHT):
				if(type == PANELTYPE_CROSS) {					
					return RouteObject.ROUTETYPE_RIGHTLEFT;
					
				} else if(type == PANELTYPE_LEFTDOWN) {					
					return RouteObject.ROUTETYPE_RIGHTUP;
					
				} else if(type == PANELTYPE_LEFTUP) {					
					return RouteObject.ROUTETYPE_RIGHTDOWN;
					
				} else if(type == PANELTYPE_HORIZONTAL) {					
					return RouteObject.ROUTETYPE_RIGHTLEFT;
					
				} else if(type == PANELTYPE_CURVRIGHTUP) {					
					return RouteObject.ROUTETYPE_RIGHTUP;
					
				}  else if(type == PANELTYPE_CURVRIGHTDOWN) {					
					return RouteObject.ROUTETYPE_RIGHTDOWN;
				}
				break;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Snaps the character to the facing for its entry side (-90 from the left, 0 from above, 90
	/// from the right, 180 from below) and, for a turning route, starts a 90 degree turn lasting as
	/// long as the move.
	/// </summary>
	public void setCharacterInitialRotation(GameObject character, int enteringRouteType) {
			
		// One rotator component on the main character controller's object is reused for every
		// panel.
		CharacterRotateOnPanel characterRotateOnPanel = EL_Singleton<MainCharacterController>.GetInstance().gameObject.GetComponent<CharacterRotateOnPanel>();
		switch( enteringRouteType ) {
			case(RouteObject.ROUTETYPE_LEFTRIGHT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
				break;
				
			case(RouteObject.ROUTETYPE_LEFTDOWN):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
				// eulerAngles reads -90 back as 270, so the target 360 gives a 90 degree turn
				// rather than a 270 degree one. speed is passed as the duration, and the empty
				// endMethod means no callback.
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 360, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_LEFTUP):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 180, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_UPDOWN):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
				break;
				
			case(RouteObject.ROUTETYPE_UPRIGHT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, -90, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_UPLEFT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 90, 0), GameData.currentCharacterData.speed, null, "");
				break;
			 
			case(RouteObject.ROUTETYPE_RIGHTLEFT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				break;
				
			case(RouteObject.ROUTETYPE_RIGHTDOWN):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 0, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_RIGHTUP):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 180, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_DOWNUP):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
				break;
				
			case(RouteObject.ROUTETYPE_DOWNRIGHT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 270, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
			case(RouteObject.ROUTETYPE_DOWNLEFT):
				character.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
				characterRotateOnPanel.startRotateFromTo(character, character.transform.rotation.eulerAngles, new Vector3(0, 90, 0), GameData.currentCharacterData.speed, null, "");
				break;
				
		}
	}
	
	/// <summary>
	/// Called with the route type that has just finished, whose exit side picks the neighbour. An
	/// empty grid slot next to the panel starts a fall; the maze edge, or a neighbour with no
	/// opening on the shared side, leads to the goal check and otherwise a wall hit.
	/// </summary>
	public void detectNextPanel(int endedRouteType) {
		PanelAbstractObject nextPanel = null;
		int nextPanelDirection = -1;
		
		switch(endedRouteType) {
			case (RouteObject.ROUTETYPE_UPDOWN):
			case (RouteObject.ROUTETYPE_LEFTDOWN):				
			case (RouteObject.ROUTETYPE_RIGHTDOWN):
				// Only rows above the last have a panel beneath; on the last row nextPanel stays
				// null.
				if( yPos < MazeLogicInterface.MAX_Y - 1) {			
					GameObject belowPanelObject = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(xPos, yPos + 1);	
					if(belowPanelObject != null) {
				    	nextPanel = belowPanelObject.GetComponent<PanelAbstractObject>();
				    	nextPanelDirection = CHARACTERENTERING_FROM_UP;
				    	
					} else {
						// The return skips the goal and wall handling below.
						dropping2Hole();
						return;
					}
				}
				break;
				
			case (RouteObject.ROUTETYPE_DOWNUP):				
			case (RouteObject.ROUTETYPE_RIGHTUP):		
			case (RouteObject.ROUTETYPE_LEFTUP):
				if( yPos > 0 ) {
					GameObject abovePanelObject = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(xPos, yPos - 1);	
					if(abovePanelObject != null) {
				    	nextPanel = abovePanelObject.GetComponent<PanelAbstractObject>();
				    	nextPanelDirection = CHARACTERENTERING_FROM_DOWN;
				    	
					} else {
						dropping2Hole();
						return;
					}
				}
				break;
				
			case (RouteObject.ROUTETYPE_LEFTRIGHT):							
			case (RouteObject.ROUTETYPE_UPRIGHT):	
			case (RouteObject.ROUTETYPE_DOWNRIGHT):
				if( xPos < MazeLogicInterface.MAX_X - 1) {
					GameObject rightPanelObject = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(xPos + 1, yPos);
					if(rightPanelObject != null) {
				    	nextPanel = rightPanelObject.GetComponent<PanelAbstractObject>();
				    	nextPanelDirection = CHARACTERENTERING_FROM_LEFT;
				    	
					} else {
						dropping2Hole();
						return;
					}
				}
				break;
				
			case (RouteObject.ROUTETYPE_RIGHTLEFT):	
			case (RouteObject.ROUTETYPE_DOWNLEFT):
			case (RouteObject.ROUTETYPE_UPLEFT):	
				if( xPos > 0 ) {
					GameObject leftPanelObject = EL_Singleton<MazeInitiator>.GetInstance().getCrntPanelByXY(xPos - 1, yPos);
					if(leftPanelObject != null) {
				    	nextPanel = leftPanelObject.GetComponent<PanelAbstractObject>();
				    	nextPanelDirection = CHARACTERENTERING_FROM_RIGHT;				    	
					} else {
						dropping2Hole();
						return;
					}
				}
				break;
		}
		
		// This panel clears its own flag and frame; the next panel's setCharacterOnPanel then
		// takes over the character, reparenting it.
		if(nextPanel != null) {
			
			int newEnteringRouteType = nextPanel.detectRouteType(nextPanelDirection);
			if(newEnteringRouteType > -1) {
				
				this.hasCharacter = false;
				this.panelOnFrame.SetActiveRecursively(false);
				nextPanel.setCharacterOnPanel(character, nextPanelDirection);
				
			} else if(detectGoal( endedRouteType ) && EL_Singleton<KeyController>.GetInstance().checkAllCollected() ) {					
				goalReached(endedRouteType);
				
			} else {
				hittingWall(endedRouteType);
			}
			
		} else if(detectGoal( endedRouteType ) && EL_Singleton<KeyController>.GetInstance().checkAllCollected() ) {			
			// The goal exit is to the right of the bottom-right panel, where no neighbour is
			// looked up, so goal handling happens here once KeyController reports all collected.
			goalReached(endedRouteType);
			
		} else {			
			hittingWall(endedRouteType);
		}
	}
	
	protected void dropping2Hole() {
		EL_Singleton<FallEventController>.GetInstance().startFallEvent();
	}
	
	/// <summary>
	/// Passes only the character on; the container ends the stage.
	/// </summary>
	protected void goalReached(int endedRouteType) {
		//notify container class
		EL_Singleton<PanelContainerController>.GetInstance().OnFinishStage(character);
	}
	
	protected void hittingWall(int crntRouteType) {
		//notify to character to reflect it's moving direction
		character.GetComponent<CharacterWrapper>().hitWall(crntRouteType);
	}
	
	/// <summary>
	/// Re-enters this same panel from the side the character was heading for, so it runs the
	/// reverse route: a finished ROUTETYPE_LEFTRIGHT gives entry from the right and, on a
	/// horizontal panel, ROUTETYPE_RIGHTLEFT. The full setCharacterOnPanel runs again, facing and
	/// tutorial notice included.
	/// </summary>
	public void reverseCharacterMotion(int crntRouteType) {
		
		//check entering direction of character reflecting motion
		int direction = detectReversedEnteringType(crntRouteType);
		setCharacterOnPanel(character, direction);
	}
	
	protected int detectReversedEnteringType(int crntRouteType) {
		
		switch(crntRouteType) {
			case (RouteObject.ROUTETYPE_UPDOWN):
			case (RouteObject.ROUTETYPE_LEFTDOWN):
			case (RouteObject.ROUTETYPE_RIGHTDOWN):
				return CHARACTERENTERING_FROM_DOWN;

			case (RouteObject.ROUTETYPE_DOWNUP):
			case (RouteObject.ROUTETYPE_RIGHTUP):
			case (RouteObject.ROUTETYPE_LEFTUP):
				return CHARACTERENTERING_FROM_UP;
				
			case (RouteObject.ROUTETYPE_LEFTRIGHT): 
			case (RouteObject.ROUTETYPE_UPRIGHT): 
			case (RouteObject.ROUTETYPE_DOWNRIGHT):
				return CHARACTERENTERING_FROM_RIGHT;
				
			case (RouteObject.ROUTETYPE_RIGHTLEFT):
			case (RouteObject.ROUTETYPE_DOWNLEFT):
			case (RouteObject.ROUTETYPE_UPLEFT):
				return CHARACTERENTERING_FROM_LEFT;
		}
		return -1;
	}
	
	/// <summary>
	/// True only on the bottom-right panel (MAX_X - 1, MAX_Y - 1) for a route that exits rightward.
	/// </summary>
	protected bool detectGoal(int endedRouteType) {
		if(xPos == MazeLogicInterface.MAX_X - 1 && yPos == MazeLogicInterface.MAX_Y - 1) {
			if(endedRouteType == RouteObject.ROUTETYPE_LEFTRIGHT || 
					endedRouteType == RouteObject.ROUTETYPE_UPRIGHT || 
					endedRouteType == RouteObject.ROUTETYPE_DOWNRIGHT) {

				return true;
				
			}
		}
		return false;
	}
	
    private void OnCollisionEnter(Collision collision) {
		// Only an object named exactly Healing is reparented, so it then follows this panel's
		// transform.
		if(collision.gameObject.name == "Healing") {
			collision.gameObject.transform.parent = this.transform;
		}
	}
	
	public RouteObject getCrntRoute() {
		return crntRouteObject;
	}
}
