/*
 * Runs the count over a downed athlete. On entry it fixes how long the count lasts, using the game
 * mode's recovery count capped at 10 seconds, and the HP the athlete will have afterwards. Update
 * shows one count number per second until that time, then either records a knockout or makes the
 * athlete stand up. Leaving the state applies the new HP and the down damage.
 */
using UnityEngine;

public class WaitingState : GameState {
	protected float _enterTime;
	protected float _leaveTime;
	protected float _lastUpdatedTime;
	protected GameObject _countEffect;
	protected Athlete _downer;

	protected float _startHP;
	protected float _destHP;

	protected int _count = 1;

	public WaitingState(int ID) : base(ID) {
	}

	private static readonly float COUNT_TIME = 10f;

	public override void Update() {
		if (Time.time >= _leaveTime) {
			// A knockout happens when the full 10 seconds elapsed or HP is zero; whose side the
			// downer is on decides between loss and win.
			if (_leaveTime - _enterTime >= COUNT_TIME || _downer.curHP == 0f) {
				GameManager.instance.OnKnockOut( _downer );
				if (GameManager.instance.IsPlayer( _downer )) {
					GameManager.instance.StateInput( GameManager.GameStateID.GAME_OVER );
				} else {
					GameManager.instance.StateInput( GameManager.GameStateID.GAME_WIN );
				}
			} else {
				StandUp();
			}
		} else {
			GameManager.instance.ProcCountDown( _downer, Time.time - _enterTime, _startHP );
			UpdateDownCount();
		}
	}

	public override void OnEnterState() {
		base.OnEnterState();
		InputManager.instance.inputEnabled = true;

		_downer = GameManager.instance.GetDowner();
		// Example: a recovery count of 4 with a curve value of 0.5 at 0.4 turns 80 HP into 40, and
		// the count ends after 4 seconds with a stand-up.
		float time = Mathf.Min( GameManager.instance.curGameMode.GetRecoveryCount(_downer), WaitingState.COUNT_TIME );
		AnimationCurve healthCurve = Constants.instance._DownSystem._HealthCurve;
		_startHP = _downer.curHP;
		_destHP = _downer.curHP * Mathf.Max( 0f, healthCurve.Evaluate( time / WaitingState.COUNT_TIME ) );
		// A zero target HP stretches the count to the full 10 seconds, which Update treats as a
		// knockout.
		if (0f == _destHP) {
			time = WaitingState.COUNT_TIME;
		}

		_enterTime = Time.time;
		_leaveTime = _enterTime + time;
		_lastUpdatedTime = 0f;
		_count = 1;
		UpdateDownCount();

		GameManager.instance.GetOpponent( _downer ).PlayAnim( "Waiting" );

		GameManager.instance.enemy.EnableAI( false );
		GameManager.instance.player.RageEffectStop();
		GameManager.instance.enemy.RageEffectStop();
	}

	protected void StandUp() {
		GameManager.instance.GetOpponent( _downer ).Relax( true );
		_downer.EnableAI( false );
		GameManager.instance.TryToStandUp( _downer );

		GameManager.instance.player.RageEffectResume();
		GameManager.instance.enemy.RageEffectResume();
	}

	public override void OnLeaveState() {
		_downer.curHP = _destHP;
		_downer.ProcDownDamage( _startHP );
		CommonAction.SafeDestroy( _countEffect );
		_countEffect = null;
	}

	protected bool UpdateDownCount() {
		// At most one count step per second.
		if (Time.time - _lastUpdatedTime < 1f) {
			return false;
		}

		CreateCountEffect();
		SoundManager.instance.PlaySound( "DownCount", _count - 1 );

		_lastUpdatedTime = Time.time;
		// The shown number and sound index are taken before this step, and the count stays at 10
		// once it gets there.
		_count = Mathf.Clamp( _count + 1, 1, 10 );

		// 4,7,9,10
		switch (_count) {
		// Checked after incrementing, so vibration comes on the ticks that show 3, 6, 8 and 9, and
		// on every tick once the count stays at 10.
		case 4: case 7: case 9: case 10:
			CommonAction.Vibrate();
			break;
		}

		return true;
	}

	protected void CreateCountEffect() {
		GameObject prefab = Constants.instance._EffectInGame._CountDown;
		if ( null == prefab ) {
			return;
		}
		// Each tick creates a new effect and overwrites _countEffect; every SpriteText child gets
		// the current number.
		_countEffect = CommonAction.CreateGameObjectAndAttach( prefab, Constants.instance.guiCamera );
		if (null == _countEffect) {
			return;
		}
		string text = _count.ToString();
		foreach (SpriteText sprtext in _countEffect.GetComponentsInChildren<SpriteText>() ) {
			sprtext.Text = text;
		}
	}
}
