/*
 * Turns touch gestures and button input into fighter commands on GameManager. Update handles the
 * back key and then polled buttons each frame. LateUpdate reads touches only while input is
 * enabled and touch use is on, and it picks a handler by game mode and state. The touch handlers
 * share _touchPositions, which records where each finger began, so that a release can be
 * classified by slide length and direction as a jab, hook or uppercut. Pressing the Guard button
 * turns touch reading off until the button is released.
 */
using UnityEngine;
using System;
using System.Collections;

using Object = UnityEngine.Object;

public class InputManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake and read by other scripts to reach this component.
	/// </summary>
	public static InputManager instance;

	protected Vector3 _lastMousePos;
	protected Vector3 _aimDir = new Vector3( 0f, 0f, 1f );
	protected Vector3 _baseArrowRot;
	protected Vector3 _baseAccelDir = new Vector3( -1f, 0f, -1.5f );
	protected Vector3 _accelDir = new Vector3( -1f, 0f, 0f );

	protected bool _inputEnabled;
	protected bool _usingTouches = true;

	/// <summary>
	/// Maps a finger ID to the screen position where that touch began; an entry is removed when its
	/// release is classified and otherwise stays until ResetTouches.
	/// </summary>
	protected Hashtable _touchPositions = new Hashtable();
	protected float THUMB_PIXEL_SIZE = 64f;
	/// <summary>
	/// Squared slide threshold set in Awake: a 64 pixel thumb at sensitivity 1 gives 64 × 64 =
	/// 4096, which is compared against squared slide lengths so no square root is needed.
	/// </summary>
	protected float _slideLength = 32;
	public float _slideSensitivity = 1;
	/// <summary>
	/// Half the longer side of the screen resolution, e.g. 960 for 1920×1080; a short tap released
	/// left of this x coordinate is a left jab.
	/// </summary>
	protected float _verticalCenter;
	/// <summary>
	/// Threshold on the y component of the normalized slide direction, not an angle; 0.6 splits
	/// hooks from uppercuts at about 37 degrees from horizontal.
	/// </summary>
	public float _uppercutAngle = 0.6f;
	protected Vector2 _slideDir = new Vector2(0, 0);
	protected bool _multiTouched = false;
	
	protected bool _ignoreTouches = false;
	
	protected bool _inputEnabledWeeving = true;

	protected float _lastAccelWeeving = 0;
	
	public Vector3 aimDir {
		get { return _aimDir; }
	}
	
	public bool inputEnabled {
		get { return _inputEnabled; }
		set { _inputEnabled = value; }
	}

	public bool usingTouches {
		get { return _usingTouches; }
		set { _usingTouches = value; }
	}

	void Awake() {
		instance = this;
		_baseAccelDir.Normalize();
		float maxPixels = Mathf.Max (Screen.currentResolution.width, Screen.currentResolution.height);
		_verticalCenter = maxPixels * 0.5f;

		// Sensitivity scales the thumb size before squaring, so doubling it quadruples the stored
		// threshold.
		_slideLength = THUMB_PIXEL_SIZE * _slideSensitivity;
		_slideLength *= _slideLength;
	}

	void Start() {
		if(Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.Android) {
			_usingTouches = true;
		}
	}

	/// <summary>
	/// Drops every recorded start position, including those of touches whose release was never
	/// classified.
	/// </summary>
	public void ResetTouches() {
		_touchPositions.Clear();
	}
	
	/// <summary>
	/// The first touch released in a frame starts the ceremony; any further releases in that frame
	/// are ignored.
	/// </summary>
	void AnalyzeTouchesInWonGame()
	{
		if (0 == Input.touchCount) {
			return;
		}

		
		foreach( Touch touch in Input.touches ) {
			if (touch.phase == TouchPhase.Ended) {
				GameManager.instance.DoCeremony();
				break;
			}
		}
	}
    /// <summary>
    /// Same shape as the won-game handler: the first touch released in a frame triggers a provoke.
    /// </summary>
    private void AnalyzeTouchesInWinning()
    {
        if (0 == Input.touchCount)
        {
            return;
        }


        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                GameManager.instance.DoProvoke();
                break;
            }
        }
    }
	/// <summary>
	/// Classifies gestures the same way as AnalyzeTouchesInFighting, without guarding, and sends
	/// the attack to GachaMode only when the mode ID is GACHA; in other modes the gesture is
	/// consumed and no attack is sent.
	/// </summary>
	void AnalyzeTouchesInGacha() {
		int numTouches = Input.touchCount;
		if ( 0 == numTouches ) {
			return;
		}

		// Only the first ended touch in a frame is classified; later releases in that frame are
		// skipped and keep their start entries.
		bool firstTouch = false;

		foreach( Touch touch in Input.touches ) {
			Debug.Log("1");
			if ( touch.phase == TouchPhase.Began ) {
				Debug.Log("2");
				_touchPositions[ touch.fingerId ] = touch.position;
			} else if ( touch.phase == TouchPhase.Ended && !firstTouch ) {
				Debug.Log("3");
				firstTouch = true;

				Athlete.NewActionID actionID = Athlete.NewActionID.IDLE;

				// A release with no recorded start, such as a touch that began while LateUpdate
				// was not reading touches, is skipped but still counts as the frame's first
				// release.
				if (!_touchPositions.ContainsKey( touch.fingerId )) {
					Debug.Log("4");
					continue;
				}
				object value = _touchPositions[ touch.fingerId ];
				if (null == value) {
					Debug.Log("5");
					continue;
				}
				_slideDir = touch.position - (Vector2)value;
				float sqrMagnitude = _slideDir.SqrMagnitude();
				if (sqrMagnitude < _slideLength) {
					actionID = (touch.position.x < _verticalCenter) ? Athlete.NewActionID.JAB_LEFT : Athlete.NewActionID.JAB_RIGHT;
				} else {
					_slideDir.Normalize();
					if (_slideDir.y < -_uppercutAngle) {
					} else if (Mathf.Abs( _slideDir.y ) < _uppercutAngle) {
						actionID = (_slideDir.x > 0f) ? Athlete.NewActionID.HOOK_RIGHT : Athlete.NewActionID.HOOK_LEFT;
					} else {
						actionID = (_slideDir.x > 0f) ? Athlete.NewActionID.UPPERCUT_RIGHT : Athlete.NewActionID.UPPERCUT_LEFT;
					}
				}
				Debug.Log("6");
				if( actionID != Athlete.NewActionID.IDLE && GameManager.instance.curGameMode.modeID.Equals( GameModeID.GACHA )){
					
					print("from inputmanager : " + actionID );
					((GachaMode)GameManager.instance.curGameMode).DoAttack( actionID );
				}
				_touchPositions.Remove( touch.fingerId );
			}
		}
	}
	
	/// <summary>
	/// Guard starts when two or more fingers are down with none lifted, and ends when every finger
	/// leaves the screen; otherwise each release is classified into an attack.
	/// </summary>
	void AnalyzeTouchesInFighting() {
		int numTouches = Input.touchCount;
		// While guarding, no gestures are read; only the lifting of every finger matters.
		bool guarding = GameManager.instance.player.CheckState( Athlete.StateID.GUARD );
		if (guarding) {
			if (0 == numTouches) {
				GameManager.instance.DoRelax();
			}
		} else {
			if ( 0 == numTouches ) {
				return;
			}
			
			bool firstTouch = false;
			
			foreach( Touch touch in Input.touches ) {
				if ( touch.phase == TouchPhase.Began ) {
					_touchPositions[ touch.fingerId ] = touch.position;
				} else if ( touch.phase == TouchPhase.Ended && !firstTouch ) {
					firstTouch = true;

					Athlete.NewActionID actionID = Athlete.NewActionID.IDLE;
					
					if (!_touchPositions.ContainsKey( touch.fingerId )) {
						continue;
					}
					object value = _touchPositions[ touch.fingerId ];
					if (null == value) {
						continue;
					}
					// Slide from start to release, e.g. (130,140) − (100,100) = (30,40), with
					// squared length 2500.
					_slideDir = touch.position - (Vector2)value;
					float sqrMagnitude = _slideDir.SqrMagnitude();
					// Below the threshold (2500 < 4096) the release is a jab, and the side is
					// chosen by where the finger lifted relative to _verticalCenter.
					if (sqrMagnitude < _slideLength) {
						actionID = (touch.position.x < _verticalCenter) ? Athlete.NewActionID.JAB_LEFT : Athlete.NewActionID.JAB_RIGHT;
					} else {
						// For example, (100,20) normalizes to about (0.98,0.20), a right hook
						// since |y| < 0.6; (30,100) normalizes to about (0.29,0.96), a right
						// uppercut.
						_slideDir.Normalize();
						// A mostly downward slide, with y below −0.6, leaves the action IDLE, so
						// no attack is sent.
						if (_slideDir.y < -_uppercutAngle) {
						} else if (Mathf.Abs( _slideDir.y ) < _uppercutAngle) {
							actionID = (_slideDir.x > 0f) ? Athlete.NewActionID.HOOK_RIGHT : Athlete.NewActionID.HOOK_LEFT;
						} else {
							// A slide straight up, with x = 0, picks the left uppercut.
							actionID = (_slideDir.x > 0f) ? Athlete.NewActionID.UPPERCUT_RIGHT : Athlete.NewActionID.UPPERCUT_LEFT;
						}
					}
					if (actionID != Athlete.NewActionID.IDLE) {
						GameManager.instance.DoAttack( actionID );
					}
					// Frees the finger ID so it can begin a new gesture.
					_touchPositions.Remove( touch.fingerId );
				}
			}
			
			// A frame in which a release was handled never starts a guard.
			if (2 <= numTouches && !firstTouch) {
				GameManager.instance.DoGuard();
			}
		}
	}

	/// <summary>
	/// Touches are read here, after every script's Update in the frame, and only while input is
	/// enabled and touch use is on.
	/// </summary>
	void LateUpdate() {
		if (!_inputEnabled || !_usingTouches ) {
			return;
		}
		
		// event league !
		if( GameManager.instance.curGameMode.modeID == GameModeID.GACHA )
			AnalyzeTouchesInGacha();

		// Once an event league has finished, the award mode reuses the gacha handler.
		if( GameManager.instance.curGameMode.modeID == GameModeID.EVENT_AWARD && GameManager.eventLeagueManager.finished)
			AnalyzeTouchesInGacha();
		
		// The state switch runs whatever the mode checks above have done.
		GameManager.GameStateID state = (GameManager.GameStateID)GameManager.instance.stateMachine.CurState.ID;
		switch( state ) {
		case GameManager.GameStateID.TUTORIAL:
		case GameManager.GameStateID.FIGHTING:
			AnalyzeTouchesInFighting();
			break;
        case GameManager.GameStateID.WAITING:
            AnalyzeTouchesInWinning();
            break;

		case GameManager.GameStateID.GAME_WIN:
			AnalyzeTouchesInWonGame();
			break;
		}
	}

	/// <summary>
	/// Gacha mode is treated as the fighting state, so its attacks go through the same branch. The
	/// branches form one else-if chain, so only one fires per frame and a Guard press or release
	/// takes precedence over weaving and attacks.
	/// </summary>
	void AnaylizeKeyboardInputs() {
		GameManager.GameStateID state = (GameManager.GameStateID)GameManager.instance.stateMachine.CurState.ID;
		if( GameManager.instance.curGameMode.modeID == GameModeID.GACHA ) {
			state = GameManager.GameStateID.FIGHTING;
		}
		
		// event league !
		if( GameManager.instance.curGameMode.modeID == GameModeID.GACHA )
			state = GameManager.GameStateID.FIGHTING;
		
		
		switch( state ) {
        case GameManager.GameStateID.WAITING:
            if (Input.GetMouseButtonDown(0))
            {
                GameManager.instance.DoProvoke();
            }
			break;
		case GameManager.GameStateID.GAME_WIN:
			if (Input.GetMouseButtonDown(0)) {
				GameManager.instance.DoCeremony();
			}
			break;

		case GameManager.GameStateID.TUTORIAL:
		case GameManager.GameStateID.FIGHTING:
			// Holding Guard turns touch reading off, which also stops AnalyzeTouchesInFighting
			// from relaxing the guard while no finger is on the screen; releasing Guard relaxes
			// only if the player is still guarding and turns touch reading back on.
			if (Input.GetButtonDown( "Guard" )) {
				GameManager.instance.DoGuard();
				_usingTouches = false;
			} else if ( Input.GetButtonUp( "Guard" )) {
				bool is_guawrd = GameManager.instance.player.CheckState(Athlete.StateID.GUARD);
				if( is_guawrd == true ) {
					GameManager.instance.DoRelax();
				}		
				_usingTouches = true;
				
			// weaving system
			} else if( Input.GetButtonUp("WeevingLeft") ) {
				GameManager.instance.DoWeaving(false);
			} else if( Input.GetButtonUp("WeevingRight") ) {
				GameManager.instance.DoWeaving(true);
			} else if (Input.GetButtonUp( "PlayerJab" )) {
				// The axis sign picks the side: negative is left, zero or positive is right.
				bool isLeft = Input.GetAxis( "PlayerJab" ) < 0f;
				Athlete.NewActionID actionID = isLeft ? 
					Athlete.NewActionID.JAB_LEFT : 
					Athlete.NewActionID.JAB_RIGHT;
	
				// This compares the exact type, so a subclass of GachaMode goes to
				// GameManager.DoAttack instead.
				if( GameManager.instance.curGameMode.GetType() == typeof(GachaMode) ){
					((GachaMode)GameManager.instance.curGameMode).DoAttack( actionID );
				} else {
					GameManager.instance.DoAttack( actionID );
				}
			} else if (Input.GetButtonUp( "PlayerHook" )) {
				bool isLeft = Input.GetAxis( "PlayerHook" ) < 0f;
				Athlete.NewActionID actionID = isLeft ? 
					Athlete.NewActionID.HOOK_LEFT : 
					Athlete.NewActionID.HOOK_RIGHT;
				
				if( GameManager.instance.curGameMode.GetType() == typeof(GachaMode) ){
					((GachaMode)GameManager.instance.curGameMode).DoAttack( actionID );
				} else {
					GameManager.instance.DoAttack( actionID );
				}
			} else if (Input.GetButtonUp( "PlayerUppercut" )) {
				bool isLeft = Input.GetAxis( "PlayerUppercut" ) < 0f;
				Athlete.NewActionID actionID = isLeft ? 
					Athlete.NewActionID.UPPERCUT_LEFT : 
					Athlete.NewActionID.UPPERCUT_RIGHT;

				if( GameManager.instance.curGameMode.GetType() == typeof(GachaMode) ){
					((GachaMode)GameManager.instance.curGameMode).DoAttack( actionID );
				} else {
					GameManager.instance.DoAttack( actionID );
				}
			} else if (Input.GetButtonUp( "PlayerMegaPunch" )) {
				GameManager.instance.DoMegaPunch();
			}
			break;

		}
	}

	void Update() {

		// The back key is checked before the input-enabled test, so it works while input is
		// disabled, and it skips keyboard handling for that frame.
		if (Input.GetKeyDown( KeyCode.Escape ) || Input.GetKeyDown( KeyCode.Menu )) {
			GUIEventHandler.instance.OnBackButton();
			return;
		}

		if (!_inputEnabled) {
			return;
		}

		AnaylizeKeyboardInputs();
	}

	public void ResetAimDir() {
	}

	protected void RotateArrowAndCamera( float rotX, float rotY, Vector3 baseRot ) {
	}
}
