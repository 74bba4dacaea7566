/*
 * Runs the short pause after an enemy is beaten. The beaten athlete is tweened away along a blow
 * direction. A replacement enemy is spawned on the spot where the beaten one stood, facing the
 * player. Any DP or rage change queued through SetHealthRecovery or SetRageGauge is lerped on the
 * gauges over the regen time. OnEnterState reads its timings from Constants and switches off input
 * and the old enemy's control. Update drives the tween and the gauges, then calls StateToFight
 * once the leave time passes. OnLeaveState hides the beaten athlete, snaps any unfinished gauge
 * change to its end and stops the scoring sound.
 */
using System;
using UnityEngine;

public class EnemyRegenState : GameState
{
	protected int BlowTweenType;
	protected float RegenTime = 0.5f;
	protected float BlowTime  = 1.0f;
	
	protected float _beginTime  = float.MaxValue;
	protected float _regenTime  = float.MaxValue;
	protected float _leaveTime  = float.MaxValue;	

	protected Vector3 _startPos;
	protected Vector3 _endPos;
	protected Vector3 _blowStart;
	protected Vector3 _blowDelta;

	protected bool _scoringSound;

	protected Athlete enemy  = null;
	protected Athlete player = null;
	protected Athlete dead   = null;

	public EnemyRegenState( int ID ) : base(ID)
	{
	}
	
	public override bool pausable{ get{ return true; } }
	
	protected float? _fromRage;
	protected float? _toRage;
	/// <summary>
	/// Queues a rage change for UpdateRage to animate. The call is dropped when the gauge already
	/// holds the target or the player is in rage, so any pair queued earlier stays as it was.
	/// </summary>
	public void SetRageGauge( float to )
	{
		Athlete p = GameManager.instance.player;
		if( p.rageGauge == to || p.isRage )
			return;
		
		_fromRage = p.rageGauge;
		_toRage = to;
	}

	protected float? _fromDP;
	protected float? _toDP;
	protected float? _fromHP;
	protected float? _toHP;
	/// <summary>
	/// HP is written at once and only DP is animated, from its current value to dp capped by the
	/// new HP. Example: dp 80 and hp 60 give a DP lerp toward 60. Nothing is queued when both
	/// values already match.
	/// </summary>
	public void SetHealthRecovery( float dp, float hp )
	{
		Athlete p = GameManager.instance.player;
		if( dp == p.curDP && hp == p.curHP)
			return;

		_fromDP = p.curDP;
		
		p.curHP = hp;
		_toDP = Mathf.Min(dp, p.curHP);
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		RegenParameter param = Constants.instance._regenParams;

		RegenTime     = param.RegenTime;
		BlowTime      = param.RegenTime;
		BlowTweenType = param.BlowTweenType;

		_beginTime  = Time.time;
		_leaveTime  = _beginTime + RegenTime;

		// The beaten athlete must be read before RegenEnemy. After that call,
		// GameManager.instance.enemy refers to the new one.
		dead   = GameManager.instance.enemy;
		player = GameManager.instance.player;
		player.ResetReservedActions();

		_blowStart  = dead.transform.position;
		_blowDelta  = GetRandomDir( player ) * Constants.instance._regenParams.BlowSpeed * BlowTime;
		_startPos   = dead.transform.position;
		_endPos     = _startPos;

		// stop controls
		dead.runAI = false;
		dead.activeLookAt = false;

		// camera control.
		GameCamera.instance.followToPlayer = true;

		// create enemy.
		GameManager.instance.RegenEnemy();
		enemy = GameManager.instance.enemy;
		enemy.transform.position = _endPos;
		enemy.LookAt(player.transform.position);
		enemy.activeLookAt = true;

		// prevent pausing.
		InputManager.instance.inputEnabled = false;

		// standby anim.
		enemy.PlayAnim("BlowStraight", 1f, 0f);
		enemy.SetAnimTime("BlowStraight", 1f, true);
		enemy.PlayAnim("UpFront", 1f);
		enemy.StateInputForce(Athlete.StateID.READY);
	}
	
	/// <summary>
	/// Takes the hitter's facing and turns it about the vertical axis by a random angle between 0
	/// and the current attack's blowAngle. With no attack or a zero angle, the facing is returned
	/// unchanged. Example: blowAngle -30 gives a turn between -30 and 0.
	/// </summary>
	Vector3 GetRandomDir( Athlete hitter ) 
	{
		if(hitter.curAttack == null) {
			return hitter.vDir;
		}

		float angle = hitter.curAttack.blowAngle;
		if (angle == 0){
			return hitter.vDir;
		}
		
		if (angle > 0){
			angle = UnityEngine.Random.Range( 0, angle);
		}else{
			angle = UnityEngine.Random.Range(angle, 0);
		}

		if( angle == 0){
			return hitter.vDir;
		}else{
			return Quaternion.Euler(0, angle, 0) * hitter.vDir;
		}
	}

	/// <summary>
	/// Builds a point a little ahead of the player along its facing, clamped in x and z to the ring
	/// bounds. It turns that offset both ways by a random angle derived from RotMin and RotMax, and
	/// clamps each result to the ring. If both turned points were inside, one is picked at random;
	/// otherwise the one farther from the player wins.
	/// </summary>
	Vector3 GetRandomPos()
	{
		

		Bounds bound   = GameManager.instance.boundRing;
		Vector3 vDir   = (player.vDir * UnityEngine.Random.Range(0.14f,0.17f));

		Vector3 oldPos = player.TM.position;
		Vector3 basePos= oldPos + vDir;

		// check out of range & fix
		if(bound.Contains(basePos) == false)
		{ 
			// fix random position roudn the bound..
			basePos.x = Mathf.Clamp( basePos.x, bound.min.x, bound.max.x );
			basePos.z = Mathf.Clamp( basePos.z, bound.min.z, bound.max.z );

			vDir = basePos - oldPos; 
		}
		
		// convert radian..
		float RotMin = (0.0174532924f*Constants.instance._regenParams.RotMin);
		float RotMax = (0.0174532924f*Constants.instance._regenParams.RotMax);
		
		float RotRadian = UnityEngine.Random.Range(RotMin, RotMax);
		
		Quaternion rotQuat = Quaternion.Euler(0,  RotRadian, 0);
		Quaternion inverseQuat = Quaternion.Euler(0, -RotRadian, 0);
		
		// calc random position.
		Vector3 rndDir = oldPos + rotQuat * vDir;
		Vector3 inverseDir = oldPos + inverseQuat * vDir;
		
		// check bound..
		bool bContains = bound.Contains(rndDir);
		bool bInverseContains = bound.Contains(inverseDir);

		// position limit.
		if( !bContains )
		{
			rndDir.x = Mathf.Clamp( rndDir.x, bound.min.x, bound.max.x );
			rndDir.z = Mathf.Clamp( rndDir.z, bound.min.z, bound.max.z );
		}

		if( !bInverseContains )
		{
			inverseDir.x = Mathf.Clamp( inverseDir.x, bound.min.x, bound.max.x );
			inverseDir.z = Mathf.Clamp( inverseDir.z, bound.min.z, bound.max.z );
		}
	
		if(bContains && bInverseContains)
			return (UnityEngine.Random.Range(0,100) < 50 ) ? rndDir : inverseDir;
		
		return ( Vector3.Distance(oldPos, rndDir) > Vector3.Distance(oldPos, inverseDir) ) ? rndDir : inverseDir;
	}

	public override void Update ()
	{
		float t = 0f;
		if( null != dead )
		{
			// The body tween runs over BlowTime, while the gauges below use the whole span from
			// _beginTime to _leaveTime. With RegenTime 0.5, both gauges are halfway at 0.25 s.
			t = Mathf.Clamp01( (Time.time - _beginTime) / BlowTime);

			Vector3 pos = new Vector3();
			pos.x = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.x, _blowDelta.x, 1f);
			pos.y = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.y, _blowDelta.y, 1f);
			pos.z = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.z, _blowDelta.z, 1f);
			dead.transform.position = pos;
		}

		t = Mathf.Clamp01( (Time.time - _beginTime) / (_leaveTime - _beginTime) );
		UpdateDP(t);
		UpdateRage(t);

		if( Time.time >= _leaveTime )
		{
			StateToFight();
			return;
		}
	}
	
	/// <summary>
	/// Acts only when the requested state differs from the current one, so calling it every frame
	/// starts the looping sound once. It is stopped only from OnLeaveState.
	/// </summary>
	void PlayScoringSound( bool play )
	{
		if(play == _scoringSound)
			return;
		
		if( play )
			SoundManager.instance.PlaySound("scoring", true);
		else
			SoundManager.instance.StopSound("scoring");
		
		_scoringSound = play;
	}
	
	void UpdateDP( float t )
	{
		if( !_fromDP.HasValue )
			return;

		Athlete player = GameManager.instance.player;
		player.curDP = Mathf.Lerp(_fromDP.Value, _toDP.Value, t);

		GUIEventHandler.instance.UpdateHealthGauge( player );

		if( t >= 1f )
		{
			_fromDP = null;
			_toDP = null;
		}
		else
		{
			PlayScoringSound( true );
		}
	}
	
	void UpdateRage( float t )
	{
		if( !_fromRage.HasValue )
			return;
		
		Athlete player = GameManager.instance.player;
		player.rageGauge = Mathf.Lerp(_fromRage.Value, _toRage.Value, t);
		GUIEventHandler.instance.UpdateRageGauge( player );
		
		if( t >= 1f )
		{
			_fromRage = null;
			_toRage = null;
		}
		else
		{
			PlayScoringSound( true );
		}
	}
	
	protected void StateToFight()
	{
		GameManager.instance.StateToFight();
		enemy.Relax();
		enemy.runAI = true;
		GameCamera.instance.followToPlayer = true;
		InputManager.instance.inputEnabled = true;
	}

	public override void OnLeaveState()
	{
		base.OnLeaveState();

		if( null != dead )
			dead.gameObject.SetActiveRecursively(false);

		// Forcing t to 1 writes the final DP and rage values even if the state is left before the
		// regen time ends. Each call then clears its pair.
		UpdateDP(1f);
		UpdateRage(1f);
		
		PlayScoringSound( false );
	}
}
