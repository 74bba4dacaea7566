using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boxer. Its actions (punches, guard, weaving, mega punch) run through its own StateMachine of
/// athlete states, which GameMode.UpdateBoxers drives with UpdateState; an action that the current
/// state can not be cancelled by waits in a queue of at most maxActionCount actions. It holds the
/// boxer's stats, skills, health (HP, and DP which knocks the boxer down at zero), rage, and the
/// opponent AI that runs on its aiStats.
/// </summary>
public class Athlete : MonoBehaviour
{
	public enum ActionID
	{
		IDLE = 0,
	}

	public enum ActionType
	{
		JAB = 0,
		HOOK,
		UPPERCUT,
	}

	public enum SideType
	{
		LEFT = 0,
		RIGHT,
	}

	public enum StateID
	{
		IDLE = 0,
		READY,
		ATTACK,
		GUARD,
		GUARD_OFF,
		WEEVING,
		DOWN,
		RECOVER,
		GROGGY,
		MEGAPUNCH,
	}

	/// <summary>
	/// Also the index of MatchRecord's action counts. The DO_ commands are the older names of the
	/// punches, which Attack maps.
	/// </summary>
	public enum NewActionID
	{
		IDLE = 0,
		JAB_LEFT,
		JAB_RIGHT,
		HOOK_LEFT,
		HOOK_RIGHT,
		UPPERCUT_LEFT,
		UPPERCUT_RIGHT,
		GUARD,
		WEAVING_L,
		WEAVING_R,
		MEGAPUNCH,
		DOWN,
		GROGGY,
		DO_JAB_L,
		DO_JAB_R,
		DO_HOOK_L,
		DO_HOOK_R,
		DO_UPPERCUT_L,
		DO_UPPERCUT_R,

		JAB_L = JAB_LEFT,
	}

	protected enum AISituation
	{
		DEFAULT,
		GET_HIT,
		HIT_FAIL,
		ATTACK_SUCCESS,
		WEEVING_SUCCESS,
		GUARD,
	}

	// Set in the prefab.
	public Transform _trailLeft;
	public Transform _trailRight;
	public GameObject _rageEffect;

	public GameObject gameObj;
	public Transform TM;
	public Vector3 vDir = Vector3.forward;

	public StateMachine stateMachine = new StateMachine();
	public MatchRecord record = new MatchRecord();
	public StatUpgradeInfo upgrades = new StatUpgradeInfo();
	public AttackAIStats aiStats;
	public MegaPunchData megaPunchData;
	public AttackAttribute curAttack;
	public NewActionID curAction = NewActionID.IDLE;

	public string curAnimName = string.Empty;
	// An enemy's shown name is set with its data; the player's is its name (the player ID), as the selectors show it.
	public string displayName { get { return 0 < _displayName.Length ? _displayName : name; } set { _displayName = value; } }
	string _displayName = string.Empty;
	public string country = string.Empty;

	public float maxHP = 100f;
	public float orgHP = 100f;
	public float curHP = 100f;
	public float curDP = 100f;
	public float rageGauge;
	public float[] damages = new float[(int)GameManager.DamageType.DAMAGE_TYPE_COUNT];

	public int downCount;
	public int curAttackLevel = 1;
	public int maxActionCount = 1;
	public int megaPunchLevel;

	public bool activeLookAt;
	public bool down;
	public bool groggy;
	public bool isRage;
	public bool megaPunch;
	public bool perfect = true;
	public bool runAI = true;
	public bool fastBlocking;

	protected Animation _anim;
	protected AI _ai = new AI();
	protected Queue<NewActionID> _reserved = new Queue<NewActionID>();
	protected bool _forceAction;

	protected float _baseHP = 100f;
	protected float _levelHP = 1f;
	protected float _levelPower = 1f;
	protected int _condition = 100;

	protected int[] _passiveLevels = new int[(int)ePassiveSkillType.COUNT];
	protected SkillAttribute _extraAttack;
	protected int _extraAttackLevel;
	protected SuperArmor _superArmor;
	protected float _regenTime;

	protected float _lastRageTime;
	protected float _shownRage = -1f;
	protected bool _rageEffectStopped;
	protected float _downStartHP;
	protected float _groggyEndTime;

	protected bool _paused;
	protected float _pauseEndTime;
	protected bool _animPaused;
	protected float _animPauseEndTime;
	protected float _animSpeed = 1f;

	protected string _expression = string.Empty;
	protected float _expressionEndTime;
	protected bool _shown = true;
	protected Dictionary<string, Transform> _hitTargets = new Dictionary<string, Transform>();

	protected AISituation _situation = AISituation.DEFAULT;
	protected float _nextThinkTime;
	protected float _guardEndTime;
	protected float _opponentDP;

	#region Properties
	public bool superArmor
	{
		get { return null != _superArmor && _superArmor.enabled; }
	}

	/// <summary>
	/// Only a boxer with a mega punch gathers rage.
	/// </summary>
	public bool isRagable
	{
		get { return null != megaPunchData; }
	}

	public bool isMegaPunchActive
	{
		get { return isRage && null != megaPunchData && !megaPunch; }
	}

	public int reservedActionCount
	{
		get { return _reserved.Count; }
	}

	protected AthleteState curState
	{
		get { return stateMachine.CurState as AthleteState; }
	}

	protected Athlete opponent
	{
		get { return GameManager.instance.GetOpponent( this ); }
	}
	#endregion

	#region Unity
	void Awake()
	{
		gameObj = gameObject;
		TM = transform;
		_anim = GetComponentInChildren<Animation>();

		vDir = TM.forward;
		vDir.y = 0f;
		vDir.Normalize();

		_ai.athlete = this;

		stateMachine.AddState( new ExhaustedState( this, (int)StateID.IDLE ) );
		stateMachine.AddState( new ReadyState( this, (int)StateID.READY ) );
		stateMachine.AddState( new AttackState( this, (int)StateID.ATTACK ) );
		stateMachine.AddState( new GuardState( this, (int)StateID.GUARD ) );
		stateMachine.AddState( new GuardOffState( this, (int)StateID.GUARD_OFF ) );
		stateMachine.AddState( new ReadyState( this, (int)StateID.WEEVING ) );
		stateMachine.AddState( new DownState( this, (int)StateID.DOWN ) );
		stateMachine.AddState( new RecoverState( this, (int)StateID.RECOVER ) );
		stateMachine.AddState( new GroggyState( this, (int)StateID.GROGGY ) );
		stateMachine.AddState( new AttackState( this, (int)StateID.MEGAPUNCH ) );
	}

	/// <summary>
	/// Runs the timers: the pause, the hit stop, groggy and the facial expression.
	/// </summary>
	void Update()
	{
		float now = Time.time;

		if( _paused && now >= _pauseEndTime )
			Resume();

		if( _animPaused && now >= _animPauseEndTime )
			ResumeAnim();

		if( groggy && now >= _groggyEndTime )
			groggy = false;

		if( 0 < _expression.Length && now >= _expressionEndTime )
			Expression( string.Empty, 0f );
	}
	#endregion

	#region State
	public void UpdateState()
	{
		if( _paused )
			return;

		stateMachine.Update();
		UpdateSkills();
		UpdateRage();
	}

	public bool CheckState( StateID id )
	{
		return null != stateMachine.CurState && stateMachine.CurState.ID == (int)id;
	}

	public void StateInputForce( StateID id )
	{
		stateMachine.ChangeState( stateMachine.GetState( (int)id ) );
	}

	/// <summary>
	/// The time the current state waits for (the hit of an attack), or float.MaxValue.
	/// </summary>
	public float GetStateEventTime()
	{
		AthleteState state = curState;
		return null != state ? state.GetEventTime() : float.MaxValue;
	}

	public float GetLeftTime()
	{
		AthleteState state = curState;
		return null != state ? state.GetLeftTime() : 0f;
	}

	public float GetHitTime()
	{
		AttackState state = stateMachine.CurState as AttackState;
		return null != state ? state.hitTime : Time.time;
	}
	#endregion

	#region Actions
	/// <summary>
	/// Starts the action now when the boxer is idle or the current state may be cancelled by it,
	/// otherwise queues it if the state allows. Ignored while forced actions or a pause run.
	/// </summary>
	public void DoAction( NewActionID command )
	{
		if( _forceAction || _paused )
			return;

		AthleteState state = curState;
		if( null == state || CheckState( StateID.IDLE ) || state.CanCancel( (int)command ) )
		{
			Execute( command );
			return;
		}

		if( state.CanReserve( (int)command ) )
			ReserveAction( command );
	}

	/// <summary>
	/// Takes the older DO_ command names as well.
	/// </summary>
	public void Attack( NewActionID command )
	{
		switch( command )
		{
		case NewActionID.DO_JAB_L: command = NewActionID.JAB_LEFT; break;
		case NewActionID.DO_JAB_R: command = NewActionID.JAB_RIGHT; break;
		case NewActionID.DO_HOOK_L: command = NewActionID.HOOK_LEFT; break;
		case NewActionID.DO_HOOK_R: command = NewActionID.HOOK_RIGHT; break;
		case NewActionID.DO_UPPERCUT_L: command = NewActionID.UPPERCUT_LEFT; break;
		case NewActionID.DO_UPPERCUT_R: command = NewActionID.UPPERCUT_RIGHT; break;
		}

		DoAction( command );
	}

	public void Guard()
	{
		DoAction( NewActionID.GUARD );
	}

	public void Weaving( bool left )
	{
		DoAction( left ? NewActionID.WEAVING_L : NewActionID.WEAVING_R );
	}

	public void MegaPunch()
	{
		DoAction( NewActionID.MEGAPUNCH );
	}

	public void Relax()
	{
		Relax( false );
	}

	/// <summary>
	/// Forced, the boxer goes idle at once and then starts a queued action. Otherwise it goes idle
	/// only where the current state allows it; a guard is lowered first.
	/// </summary>
	public void Relax( bool force )
	{
		if( force )
		{
			GoIdle();
			if( 0 < _reserved.Count )
				DoNextAction();
			return;
		}

		AthleteState state = curState;
		if( null == state || CheckState( StateID.IDLE ) || state.CanCancel( (int)NewActionID.IDLE ) )
			Execute( NewActionID.IDLE );
	}

	public void ReserveAction( NewActionID act )
	{
		if( _reserved.Count < maxActionCount )
			_reserved.Enqueue( act );
	}

	public void ResetReservedActions()
	{
		_reserved.Clear();
	}

	/// <summary>
	/// Starts the next queued action, or goes idle when none is left.
	/// </summary>
	public void DoNextAction()
	{
		if( CheckState( StateID.ATTACK ) || CheckState( StateID.MEGAPUNCH ) )
			_situation = ( opponent.curDP < _opponentDP ) ? AISituation.ATTACK_SUCCESS : AISituation.HIT_FAIL;

		if( 0 == _reserved.Count )
		{
			GoIdle();
			return;
		}

		Execute( _reserved.Dequeue() );
	}

	/// <summary>
	/// While forced actions run, input is ignored and the queue is played out (the mega punch
	/// combo, the skill preview).
	/// </summary>
	public void EnableForceAction()
	{
		EnableForceAction( true );
	}

	public void EnableForceAction( bool enable )
	{
		_forceAction = enable;
	}

	protected void GoIdle()
	{
		curAction = NewActionID.IDLE;
		megaPunch = false;
		StateInputForce( StateID.IDLE );
	}

	protected void Execute( NewActionID command )
	{
		// Any action but the combo's forced ones ends a mega punch, so a missed one's next punch lands plain.
		if( !_forceAction && NewActionID.MEGAPUNCH != command )
			megaPunch = false;

		switch( command )
		{
		case NewActionID.IDLE:
			if( CheckState( StateID.GUARD ) )
			{
				curAction = NewActionID.IDLE;
				StateInputForce( StateID.GUARD_OFF );
			}
			else
			{
				GoIdle();
			}
			return;
		case NewActionID.GUARD:
			curAction = command;
			StateInputForce( StateID.GUARD );
			return;
		case NewActionID.WEAVING_L:
		case NewActionID.WEAVING_R:
			curAction = command;
			PlayAnim( NewActionID.WEAVING_L == command ? "WeevingLeft" : "WeevingRight" );
			StateInputForce( StateID.WEEVING );
			return;
		case NewActionID.MEGAPUNCH:
			StartMegaPunch();
			return;
		}

		AttackAttribute attack = Constants.GetAttackAttribute( command );
		if( null == attack )
			return;

		curAction = command;
		StartAttack( attack, StateID.ATTACK );

		// The extra attack skill may queue a follow-up punch.
		if( null != _extraAttack && !_forceAction && 0 == _reserved.Count
			&& null != _extraAttack.extraAttacks && 0 < _extraAttack.extraAttacks.Length
			&& CommonAction.RandomValue( 0, 99 ) < GameEventHandler.CalcExtraAttackChance( _extraAttack.extraChance, _extraAttackLevel ) )
		{
			int index = CommonAction.RandomValue( 0, _extraAttack.extraAttacks.Length - 1 );
			ReserveAction( _extraAttack.extraAttacks[index] );
		}
	}

	protected void StartAttack( AttackAttribute attack, StateID state )
	{
		curAttack = attack;
		curAttackLevel = megaPunch ? 3 : ( isRage ? 2 : 1 );
		AddClip( attack._Anim );
		record.OnAttack( attack );
		StateInputForce( state );
	}

	/// <summary>
	/// Spends the rage. A super armor mega punch turns the armor on; the others throw their first
	/// command, and a hit with it starts the mega punch combo (GameManager.ProcMegaPunchSuccess).
	/// </summary>
	protected void StartMegaPunch()
	{
		if( !isMegaPunchActive )
			return;

		megaPunch = true;
		rageGauge = 0f;
		SetRage( false );
		GameManager.eventHandler.OnTryMegaPunch( this );

		if( MegaPunchData.eMegaPunchType.SUPER_ARMOR == megaPunchData.type && null != _superArmor )
		{
			_superArmor.Activate( true );
			return;
		}

		AttackAttribute attack = Constants.GetAttackAttribute( megaPunchData.start );
		if( null == attack )
		{
			megaPunch = false;
			return;
		}

		curAction = NewActionID.MEGAPUNCH;
		StartAttack( attack, StateID.MEGAPUNCH );
	}

	public void GetHit()
	{
		if( down )
			return;

		_situation = AISituation.GET_HIT;
		_ai.OnGetHit();
		_reserved.Clear();

		string animName = "Hit";
		float speed = 1f;
		AttackAttribute attack = opponent.curAttack;
		if( null != attack && null != attack._HitAnim )
		{
			AddClip( attack._HitAnim );
			animName = attack._HitAnim.name;
			speed = attack.hitAnimSpeed;
		}
		PlayAnim( animName, speed );

		// A groggy boxer stays groggy and only shows the hit.
		if( groggy )
			return;

		curAction = NewActionID.IDLE;
		StateInputForce( StateID.READY );
	}

	public void Down()
	{
		if( down )
			return;

		down = true;
		groggy = false;
		megaPunch = false;
		++downCount;
		record.OnDown();
		_downStartHP = curHP;
		_reserved.Clear();

		if( superArmor )
			_superArmor.OnDown();

		if( null != opponent.curAttack )
			AddClip( opponent.curAttack._DownAnim );

		curAction = NewActionID.DOWN;
		StateInputForce( StateID.DOWN );
	}

	public void Recover()
	{
		down = false;
		groggy = false;

		if( null != opponent.curAttack )
			AddClip( opponent.curAttack._UpAnim );

		curAction = NewActionID.IDLE;
		StateInputForce( StateID.RECOVER );
	}

	/// <summary>
	/// Stuns the boxer for the given time; zero or less ends a stun.
	/// </summary>
	public void Groggy( float extraGroggyTime )
	{
		if( 0f >= extraGroggyTime )
		{
			groggy = false;
			return;
		}

		if( down )
			return;

		if( !groggy )
			record.OnGroggy();

		groggy = true;
		_groggyEndTime = Time.time + extraGroggyTime;
		_reserved.Clear();

		if( !CheckState( StateID.GROGGY ) )
		{
			curAction = NewActionID.GROGGY;
			StateInputForce( StateID.GROGGY );
		}
	}

	/// <summary>
	/// Plays the idle again, which picks the tired idle for the saved condition.
	/// </summary>
	public void Exhaust()
	{
		if( null == stateMachine.CurState || CheckState( StateID.IDLE ) )
			StateInputForce( StateID.IDLE );
	}

	public void Provoke()
	{
		if( CheckState( StateID.IDLE ) )
			PlayAnim( "Provoke" );
	}

	public void Ceremony()
	{
		PlayAnim( "Ceremony" );
	}

	/// <summary>
	/// Stops the boxer (its state and animation) for the duration; Resume ends it early.
	/// </summary>
	public void Pause( float duration )
	{
		_paused = true;
		_pauseEndTime = Time.time + duration;
		SetAnimSpeed( 0f );

		AthleteState state = curState;
		if( null != state )
			state.OnPaused( duration );
	}

	public void Resume()
	{
		_paused = false;
		ResumeAnim();
	}
	#endregion

	#region Animation
	public void PlayAnim( string name )
	{
		PlayAnim( name, 1f );
	}

	public void PlayAnim( string animName, float animSpeed )
	{
		PlayAnim( animName, animSpeed, 0.1f );
	}

	/// <summary>
	/// Cross-fades over fadeLength; zero plays the clip at once.
	/// </summary>
	public void PlayAnim( string animName, float animSpeed, float fadeLength )
	{
		curAnimName = animName;
		_animSpeed = animSpeed;

		AnimationState state = GetAnimState( animName );
		if( null == state )
			return;

		if( 0f < fadeLength )
			_anim.CrossFade( animName, fadeLength );
		else
			_anim.Play( animName );

		state.speed = ( _paused || _animPaused ) ? 0f : animSpeed;
	}

	public bool IsPlaying( string anim )
	{
		return null != _anim && _anim.IsPlaying( anim );
	}

	public float GetAnimationClipLength( string curAnimName )
	{
		AnimationState state = GetAnimState( curAnimName );
		return null != state ? state.length : 0f;
	}

	/// <summary>
	/// Moves the clip to normalizedTime (0..1); with play set the clip is also made the playing one.
	/// </summary>
	public void SetAnimTime( string animName, float normalizedTime, bool play )
	{
		AnimationState state = GetAnimState( animName );
		if( null == state )
			return;

		if( play && !state.enabled )
			_anim.Play( animName );

		state.normalizedTime = normalizedTime;
	}

	/// <summary>
	/// The hit stop: the animation and the state's times hold still for the duration.
	/// </summary>
	public void PauseAnim( float hitStopTime )
	{
		_animPaused = true;
		_animPauseEndTime = Time.time + hitStopTime;
		SetAnimSpeed( 0f );

		AthleteState state = curState;
		if( null != state )
			state.OnPaused( hitStopTime );
	}

	public void ResumeAnim()
	{
		_animPaused = false;
		if( !_paused )
			SetAnimSpeed( _animSpeed );
	}

	protected AnimationState GetAnimState( string animName )
	{
		if( null == _anim || string.IsNullOrEmpty( animName ) )
			return null;
		return _anim[animName];
	}

	protected void SetAnimSpeed( float speed )
	{
		AnimationState state = GetAnimState( curAnimName );
		if( null != state )
			state.speed = speed;
	}

	/// <summary>
	/// The punch clips come with the attack data; they join the boxer's Animation when first used.
	/// </summary>
	protected void AddClip( AnimationClip clip )
	{
		if( null == clip || null == _anim || null != _anim[clip.name] )
			return;
		_anim.AddClip( clip, clip.name );
	}

	public void Expression( string exp, float duration )
	{
		_expression = exp;
		_expressionEndTime = Time.time + duration;
	}

	public void Cry()
	{
		Cry( Constants.instance.expressionTime );
	}

	public void Cry( float maxValue )
	{
		Expression( "Cry", maxValue );
	}
	#endregion

	#region Look
	public void Show( bool show )
	{
		_shown = show;
		CommonAction.Show( gameObject, show );
	}

	/// <summary>
	/// Called after the parts changed: new parts follow the shown state and bones are looked up
	/// again.
	/// </summary>
	public void OnDressUp()
	{
		_hitTargets.Clear();
		CommonAction.Show( gameObject, _shown );
	}

	/// <summary>
	/// Turns to the position on the ground plane.
	/// </summary>
	public void LookAt( Vector3 position )
	{
		Vector3 dir = position - TM.position;
		dir.y = 0f;
		if( 0f == dir.sqrMagnitude )
			return;

		dir.Normalize();
		vDir = dir;
		CommonAction.SetRotationByPos( TM.position, position, TM );
	}

	/// <summary>
	/// The bone the current attack hits with (its hit target name), where hit effects appear.
	/// </summary>
	public Transform GetHitTargetTransform()
	{
		string targetName = ( null != curAttack ) ? curAttack.hitTargetName : string.Empty;

		Transform target = null;
		if( _hitTargets.TryGetValue( targetName, out target ) && null != target )
			return target;

		target = TM;
		if( 0 < targetName.Length )
		{
			foreach( Transform tm in GetComponentsInChildren<Transform>() )
			{
				if( tm.name == targetName )
				{
					target = tm;
					break;
				}
			}
		}

		_hitTargets[targetName] = target;
		return target;
	}

	public void ShowGroggyEffect( bool show )
	{
		GroggyEffect effect = GetComponent<GroggyEffect>();
		if( null != effect )
			effect.Show( show );
	}

	public void Bruise()
	{
		BruiseEffect effect = GetComponent<BruiseEffect>();
		if( null != effect )
			effect.Bruise();
	}

	public void RageEffectStop()
	{
		_rageEffectStopped = true;
		ShowRageEffect();
	}

	public void RageEffectResume()
	{
		_rageEffectStopped = false;
		ShowRageEffect();
	}

	protected void ShowRageEffect()
	{
		if( null != _rageEffect )
			_rageEffect.SetActiveRecursively( isRage && !_rageEffectStopped );
	}
	#endregion

	#region Stats and health
	public void SetStats( CommonStats stats )
	{
		if( null == stats )
			return;

		_baseHP = stats._HP;
		RefreshHealth();
	}

	public void SetStats( StatUpgradeInfo stat )
	{
		if( null == stat )
			return;

		upgrades = stat.Clone();
		RefreshHealth();
	}

	public void SetStats( AttackAIStats aiStats )
	{
		this.aiStats = aiStats;
		if( null != aiStats )
			_ai.updateInterval = aiStats.aiUpdateTime;
	}

	/// <summary>
	/// The league level scales HP and attack power; null sets both back to 1.
	/// </summary>
	public void ApplyLeagueLevel( LeagueLevelData level )
	{
		LeagueLevelHandler handler = ( null != level ) ? level.handlers : null;
		_levelHP = ( null != handler && 0f < handler.HP ) ? handler.HP : 1f;
		_levelPower = ( null != handler && 0f < handler.attackPower ) ? handler.attackPower : 1f;
		RefreshHealth();
	}

	/// <summary>
	/// The condition (percent) sets how much of maxHP the boxer starts a bout with.
	/// </summary>
	public void SetCondition( int condition )
	{
		_condition = condition;
		RefreshHealth();
	}

	protected void RefreshHealth()
	{
		maxHP = GameEventHandler.CalcStatHealth( _baseHP, upgrades.health ) * _levelHP;
		ResetHealth();
	}

	protected void ResetHealth()
	{
		curHP = GameEventHandler.CalcHealth( maxHP, _condition );
		curDP = curHP;
		orgHP = curHP;
	}

	/// <summary>
	/// Power of the current attack: its stat, rage and the league level.
	/// </summary>
	public float GetAttackPower()
	{
		AttackAttribute.eCategory category = ( null != curAttack ) ? curAttack.category : AttackAttribute.eCategory.JAB;
		int stat = upgrades.jab;
		if( AttackAttribute.eCategory.HOOK == category )
			stat = upgrades.hook;
		else if( AttackAttribute.eCategory.UPPERCUT == category )
			stat = upgrades.uppercut;

		float power = GameEventHandler.CalcStatusPower( category, stat, Constants.instance._statusPointMax );
		if( isRage )
			power *= GameEventHandler.CalcRagePower( upgrades.mental );

		return power * _levelPower;
	}

	/// <summary>
	/// Speed of a punch category from the matching speed skill.
	/// </summary>
	public float GetAttackSpeed( AttackAttribute.eCategory category )
	{
		ePassiveSkillType type = ePassiveSkillType.SPEED_JAB;
		if( AttackAttribute.eCategory.HOOK == category )
			type = ePassiveSkillType.SPEED_HOOK;
		else if( AttackAttribute.eCategory.UPPERCUT == category )
			type = ePassiveSkillType.SPEED_UPPERCUT;

		return GameEventHandler.CalcAttackSpeed( _passiveLevels[(int)type] );
	}

	/// <summary>
	/// A hit costs DP and HP; DP never exceeds HP. The DP lost is kept per damage type.
	/// </summary>
	public void ProcHitDamage( float dp, float hp, GameManager.DamageType type )
	{
		curHP = Mathf.Max( 0f, curHP - hp );
		curDP = Mathf.Clamp( curDP - dp, 0f, curHP );
		damages[(int)type] += dp;

		if( 0f < dp || 0f < hp )
			perfect = false;
	}

	/// <summary>
	/// Counts the HP lost since the boxer went down as down damage.
	/// </summary>
	public void ProcDownDamage()
	{
		ProcDownDamage( _downStartHP );
	}

	public void ProcDownDamage( float hp )
	{
		damages[(int)GameManager.DamageType.DOWN_DAMAGE] += Mathf.Max( 0f, hp - curHP );
		_downStartHP = curHP;
	}

	public float GetTotalDamagePoint()
	{
		float total = 0f;
		foreach( float damage in damages )
		{
			total += damage;
		}
		return total;
	}

	/// <summary>
	/// Gets the boxer ready for a new bout; stats, skills and the league level stay.
	/// </summary>
	public void Reset()
	{
		ResetHealth();

		for( int i = 0; i < damages.Length; ++i )
		{
			damages[i] = 0f;
		}
		record.Reset();

		downCount = 0;
		down = false;
		groggy = false;
		perfect = true;
		megaPunch = false;
		curAttack = null;
		curAttackLevel = 1;

		int earlyRage = _passiveLevels[(int)ePassiveSkillType.EARLY_RAGE];
		rageGauge = ( 0 < earlyRage ) ? GameEventHandler.CalcEarlyRagePoint( earlyRage ) : 0f;
		isRage = false;
		ShowRageEffect();
		_shownRage = -1f;
		_lastRageTime = 0f;
		_regenTime = 0f;

		if( superArmor )
			_superArmor.Activate( false );

		_reserved.Clear();
		_forceAction = false;
		maxActionCount = 1;
		_paused = false;
		_animPaused = false;
		_situation = AISituation.DEFAULT;

		Expression( string.Empty, 0f );
		ShowGroggyEffect( false );

		BruiseEffect bruise = GetComponent<BruiseEffect>();
		if( null != bruise )
			bruise.Reset();

		GoIdle();
	}
	#endregion

	#region Rage
	/// <summary>
	/// While raging, the gauge drains over the rage time (longer with more mental), measured on
	/// match time; an empty gauge ends the rage.
	/// </summary>
	public void ConsumeRage( float matchTime )
	{
		float deltaTime = Mathf.Max( 0f, matchTime - _lastRageTime );
		_lastRageTime = matchTime;

		if( !isRage )
			return;

		float consume = 1f / GameEventHandler.CalcRageTime( upgrades.mental );
		rageGauge -= GameEventHandler.CalcRageGauge( deltaTime, consume );
		if( 0f >= rageGauge )
		{
			rageGauge = 0f;
			SetRage( false );
		}
	}

	/// <summary>
	/// A full gauge starts the rage during a fight; the gauge shown follows the value.
	/// </summary>
	protected void UpdateRage()
	{
		GameManager gm = GameManager.instance;
		rageGauge = Mathf.Clamp01( rageGauge );

		if( !isRage && isRagable && !megaPunch && 1f <= rageGauge && gm.CheckGameState( GameManager.GameStateID.FIGHTING ) )
			SetRage( true );

		if( gm.isPlaying && _shownRage != rageGauge )
		{
			_shownRage = rageGauge;
			GUIEventHandler.instance.UpdateRageGauge( this );
		}
	}

	protected void SetRage( bool rage )
	{
		if( isRage == rage )
			return;

		isRage = rage;
		if( rage )
		{
			rageGauge = 1f;
			GameManager.instance.OnRage( this );
		}

		ShowRageEffect();
		GUIEventHandler.instance.UpdateRage( this );
	}
	#endregion

	#region Skills
	/// <summary>
	/// Replaces the boxer's skills with these (skill id and level).
	/// </summary>
	public void SetSkills( SkillData[] skills )
	{
		for( int i = 0; i < _passiveLevels.Length; ++i )
		{
			_passiveLevels[i] = 0;
		}
		fastBlocking = false;
		_extraAttack = null;
		_extraAttackLevel = 0;
		megaPunchData = null;
		megaPunchLevel = 0;
		_superArmor = null;

		SkillManager manager = GameManager.instance.skillManager;
		if( null == skills || null == manager )
			return;

		foreach( SkillData data in skills )
		{
			SkillAttribute skill = manager.GetSkillAttribute( data.id );
			if( null == skill || 0 >= data.level )
				continue;

			switch( skill.type )
			{
			case eSkillType.PASSIVE:
				if( skill._PassiveType < ePassiveSkillType.COUNT )
					_passiveLevels[(int)skill._PassiveType] = data.level;
				break;
			case eSkillType.BASICS:
				if( eBasicSkillType.FAST_BLOCKING == skill._BasicType )
					fastBlocking = true;
				break;
			case eSkillType.ACTIVE:
				_extraAttack = skill;
				_extraAttackLevel = data.level;
				break;
			case eSkillType.MEGAPUNCH:
				megaPunchData = Constants.instance.GetMegaPunchData( skill.megapunchID );
				megaPunchLevel = data.level;
				if( null != megaPunchData && MegaPunchData.eMegaPunchType.SUPER_ARMOR == megaPunchData.type )
				{
					_superArmor = new SuperArmor( this );
					_superArmor.SetLevel( data.level );
				}
				break;
			}
		}
	}

	/// <summary>
	/// The super armor timer, and the regeneration skill which gives back DP every few seconds of
	/// a fight.
	/// </summary>
	protected void UpdateSkills()
	{
		if( null != _superArmor )
			_superArmor.Update();

		int regeneration = _passiveLevels[(int)ePassiveSkillType.REGENERATION];
		GameManager gm = GameManager.instance;
		if( 0 == regeneration || down || !gm.CheckGameState( GameManager.GameStateID.FIGHTING ) )
			return;

		float now = gm.elapsedMatchTime;
		if( now < _regenTime )
			return;

		if( 0f < _regenTime )
		{
			curDP = Mathf.Min( curHP, curDP + GameEventHandler.CalcRegenerationPoint( regeneration ) );
			GUIEventHandler.instance.UpdateHealthGauge( this );
		}
		_regenTime = now + GameEventHandler.CalcRegenerationTerm( regeneration );
	}
	#endregion

	#region AI
	public void EnableAI( bool enable )
	{
		_ai.enabled = enable;
		if( !enable )
			return;

		_ai.enemy = opponent;
		_situation = AISituation.DEFAULT;
		_nextThinkTime = Time.time + _ai.updateInterval;
	}

	public void OnAttack()
	{
		_ai.OnAttack();
		_opponentDP = opponent.curDP;
	}

	/// <summary>
	/// The opponent began a punch: the AI decides at once.
	/// </summary>
	public void OnTargetAttack()
	{
		_ai.OnTargetAttack();
		if( !CheckState( StateID.GUARD ) )
			_nextThinkTime = Time.time;
	}

	public void OnDodge()
	{
		_ai.OnDodge();
		_situation = AISituation.WEEVING_SUCCESS;
		_nextThinkTime = Time.time;
	}

	/// <summary>
	/// Every aiUpdateTime (and when something happens) the AI rolls 0..99 against the ranges of
	/// aiStats for the last situation: attack (by the punch preference), defend (guard or weave
	/// for a while) or wait.
	/// </summary>
	public void UpdateAI()
	{
		if( !runAI || !_ai.enabled || null == aiStats )
			return;

		_ai.Update();

		if( Time.time < _nextThinkTime )
			return;

		_nextThinkTime = Time.time + _ai.updateInterval;
		Think();
	}

	protected void Think()
	{
		AISituation situation = _situation;
		_situation = AISituation.DEFAULT;

		if( CheckState( StateID.GUARD ) )
		{
			situation = AISituation.GUARD;
			Relax();
		}

		int roll = CommonAction.RandomValue( 0, 99 );

		if( AISituation.ATTACK_SUCCESS == situation && null != aiStats._AttackSuccess )
		{
			if( InRange( aiStats._AttackSuccess._Combo, roll ) && null != curAttack )
			{
				DoAction( curAttack.GetComboAttack() );
				return;
			}
			if( InRange( aiStats._AttackSuccess._Attack, roll ) )
			{
				AIAttack();
				return;
			}
		}

		if( AISituation.WEEVING_SUCCESS == situation && null != aiStats._WeevingSuccess )
		{
			if( InRange( aiStats._WeevingSuccess._Special, roll ) && isMegaPunchActive )
			{
				MegaPunch();
				return;
			}
			if( InRange( aiStats._WeevingSuccess._Attack, roll ) )
			{
				AIAttack();
				return;
			}
		}

		AIStatsDefault stats = aiStats._Default;
		if( AISituation.GET_HIT == situation )
			stats = aiStats._GetHit;
		else if( AISituation.HIT_FAIL == situation )
			stats = aiStats._HitFail;
		else if( AISituation.GUARD == situation )
			stats = aiStats._Guard;

		if( null == stats )
			return;

		if( InRange( stats._Attack, roll ) )
		{
			AIAttack();
		}
		else if( InRange( stats._Defend, roll ) )
		{
			AIDefend();
		}
		else if( InRange( stats._Idle, roll ) )
		{
			Relax();
			_nextThinkTime = Time.time + RandomTime( aiStats.idleTimeRange );
		}
	}

	protected void AIAttack()
	{
		AttackPreference preference = aiStats.attackPreference;
		int jab = ( null != preference ) ? preference._Jab : 1;
		int hook = ( null != preference ) ? preference._Hook : 0;
		int uppercut = ( null != preference ) ? preference._Uppercut : 0;

		int roll = CommonAction.RandomValue( 0, Mathf.Max( 1, jab + hook + uppercut ) - 1 );
		bool left = 0 == CommonAction.RandomValue( 0, 1 );

		if( roll < jab )
			DoAction( left ? NewActionID.JAB_LEFT : NewActionID.JAB_RIGHT );
		else if( roll < jab + hook )
			DoAction( left ? NewActionID.HOOK_LEFT : NewActionID.HOOK_RIGHT );
		else
			DoAction( left ? NewActionID.UPPERCUT_LEFT : NewActionID.UPPERCUT_RIGHT );
	}

	/// <summary>
	/// Weaves when the roll falls in the weaving range, otherwise guards for the guard time.
	/// </summary>
	protected void AIDefend()
	{
		int roll = CommonAction.RandomValue( 0, 99 );
		DefendPreference preference = aiStats.defendPreference;

		if( null != preference && InRange( preference.weeving, roll ) )
		{
			Weaving( 0 == CommonAction.RandomValue( 0, 1 ) );
			_nextThinkTime = Time.time + RandomTime( aiStats.weavingTimeRange );
			return;
		}

		Guard();
		_guardEndTime = Time.time + RandomTime( aiStats.guardTimeRange );
		_nextThinkTime = _guardEndTime;
	}

	protected float RandomTime( TimeRange range )
	{
		if( null == range )
			return _ai.updateInterval;
		return CommonAction.RandomValue( range.Begin, range.End );
	}

	protected static bool InRange( RangeBeginEnd range, int value )
	{
		return null != range && range.Contains( value );
	}
	#endregion

	#region Static
	public static CommonDefine.ActionSide GetSide( NewActionID id )
	{
		switch( id )
		{
		case NewActionID.JAB_LEFT:
		case NewActionID.HOOK_LEFT:
		case NewActionID.UPPERCUT_LEFT:
		case NewActionID.WEAVING_L:
		case NewActionID.DO_JAB_L:
		case NewActionID.DO_HOOK_L:
		case NewActionID.DO_UPPERCUT_L:
			return CommonDefine.ActionSide.LEFT;
		}

		return CommonDefine.ActionSide.RIGHT;
	}

	/// <summary>
	/// The string table id of an enemy's name, as BoxerAssociation.GetDisplayName builds it.
	/// </summary>
	public static string EnemyNameToStringId( string name )
	{
		return string.Format( "UIText_Enemy_{0}", name.Replace( ' ', '_' ).Replace( '-', '_' ).ToUpper() );
	}
	#endregion
}
