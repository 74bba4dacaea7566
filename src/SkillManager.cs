using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every skill (its id is its index in _skills), the levels the player bought (SaveData), the
/// equipped mega punch and the one-day event skill, and hands the player's skills to the player's
/// Athlete. It also queues skills whose stat requirements the player has newly met.
/// </summary>
public class SkillManager : MonoBehaviour
{
	public SkillAttribute[] _skills;

	public List<SkillAttribute> megapunches = new List<SkillAttribute>();
	public int totalLevel;

	protected Athlete _player;
	protected Queue<SkillAttribute> _unlocked = new Queue<SkillAttribute>();

	protected static readonly string EVENT_SKILL_KEY = "EventSkill/ID";
	protected static readonly string EVENT_EXPIRE_KEY = "EventSkill/Expired";
	protected static readonly string EVENT_LAST_USE_KEY = "EventSkill/LastUse";

	void Awake()
	{
		megapunches.Clear();
		for( int i = 0; i < _skills.Length; ++i )
		{
			_skills[i].id = i;
			if( eSkillType.MEGAPUNCH == _skills[i].type )
				megapunches.Add( _skills[i] );
		}
	}

	public SkillAttribute GetSkillAttribute( int id )
	{
		if( id < 0 || id >= _skills.Length )
			return null;
		return _skills[id];
	}

	/// <summary>
	/// The skill level the player fights with: an event skill gives at least its event level.
	/// </summary>
	protected int GetPlayerLevel( SkillAttribute skill )
	{
		int level = SaveData.GetSkillLevel( skill.id );
		if( skill.IsEventSkill )
			level = Mathf.Max( level, skill.EventSkillLevel );
		return level;
	}

	/// <summary>
	/// Gives the player every owned skill except the mega punches, and the equipped mega punch.
	/// </summary>
	public void ApplyPlayer( Athlete player )
	{
		_player = player;
		if( null == player )
			return;

		List<SkillData> owned = new List<SkillData>();
		totalLevel = 0;
		foreach( SkillAttribute skill in _skills )
		{
			totalLevel += SaveData.GetSkillLevel( skill.id );
			if( eSkillType.MEGAPUNCH == skill.type )
				continue;

			AddSkillData( owned, skill );
		}

		SkillAttribute megaPunch = GetSkillAttribute( SaveData.GetMegaPunchSkill() );
		if( null != megaPunch && eSkillType.MEGAPUNCH == megaPunch.type )
			AddSkillData( owned, megaPunch );

		player.SetSkills( owned.ToArray() );
	}

	protected void AddSkillData( List<SkillData> list, SkillAttribute skill )
	{
		int level = GetPlayerLevel( skill );
		if( 0 >= level )
			return;

		SkillData data = new SkillData();
		data.id = skill.id;
		data.level = level;
		list.Add( data );
	}

	/// <summary>
	/// Raises the skill one level; the first mega punch bought is equipped at once.
	/// </summary>
	public void Buy( int id )
	{
		SkillAttribute skill = GetSkillAttribute( id );
		if( null == skill )
			return;

		int level = Mathf.Min( SaveData.GetSkillLevel( id ) + 1, skill.maxLevel );
		SaveData.SetSkillLevel( id, level );

		if( eSkillType.MEGAPUNCH == skill.type && -1 == SaveData.GetMegaPunchSkill() )
			SaveData.SetMegaPunchSkill( id );

		ApplyPlayer( _player );
	}

	public void Select( Athlete player, int id )
	{
		SaveData.SetMegaPunchSkill( id );
		ApplyPlayer( player );
	}

	/// <summary>
	/// Queues skills with stat requirements that the player's stats now meet and that were not
	/// announced before.
	/// </summary>
	public void OnStatusChanged()
	{
		if( null == _player )
			return;

		StatUpgradeInfo stats = _player.upgrades;
		foreach( SkillAttribute skill in _skills )
		{
			if( skill.hide || skill.IsEventSkill || skill.noticed || _unlocked.Contains( skill ) )
				continue;

			StatUpgradeInfo require = skill.GetRequireStatus( 0 );
			if( null == require || 0 == require.GetTotalPoint() )
				continue;

			if( !skill.IsLocked( stats, 0 ) )
				_unlocked.Enqueue( skill );
		}
	}

	public SkillAttribute DequeueUnlocked()
	{
		if( 0 == _unlocked.Count )
			return null;

		SkillAttribute skill = _unlocked.Dequeue();
		skill.noticed = true;
		return skill;
	}

	/// <summary>
	/// The effect text of the skill at curLevel and at the next level.
	/// </summary>
	public string[] GetUpgradeEffectString( SkillAttribute skill, int curLevel )
	{
		return new string[] { GetEffectString( skill, curLevel ), GetEffectString( skill, curLevel + 1 ) };
	}

	protected string GetEffectString( SkillAttribute skill, int level )
	{
		if( 0 >= level )
			return "-";

		switch( skill.type )
		{
		case eSkillType.PASSIVE:
			switch( skill._PassiveType )
			{
			case ePassiveSkillType.EARLY_RAGE:
				return string.Format( "RAGE {0}%", Mathf.RoundToInt( GameEventHandler.CalcEarlyRagePoint( level ) * 100f ) );
			case ePassiveSkillType.REGENERATION:
				return string.Format( "DP +{0} / {1}s", GameEventHandler.CalcRegenerationPoint( level ), GameEventHandler.CalcRegenerationTerm( level ) );
			}
			return string.Format( "SPEED x{0:0.00}", GameEventHandler.CalcAttackSpeed( level ) );
		case eSkillType.ACTIVE:
			return string.Format( "{0}%", GameEventHandler.CalcExtraAttackChance( skill.extraChance, level ) );
		case eSkillType.MEGAPUNCH:
			MegaPunchData data = Constants.instance.GetMegaPunchData( skill.megapunchID );
			if( null != data && MegaPunchData.eMegaPunchType.SUPER_ARMOR == data.type )
				return string.Format( "{0}s", GameEventHandler.CalcSuperArmorTime( level ) );
			return string.Format( "POWER x{0:0.00}", GameEventHandler.CalcLevelPower( level ) );
		}

		return "ON";
	}

	/// <summary>
	/// Plays the skill's moves on the player (the mega punch combo or the extra attacks) as
	/// forced actions, so input does not break in.
	/// </summary>
	public void Preview( SkillAttribute skill )
	{
		Athlete player = GameManager.instance.player;
		if( null == skill || null == player )
			return;

		Athlete.NewActionID[] commands = skill.extraAttacks;
		if( eSkillType.MEGAPUNCH == skill.type )
		{
			MegaPunchData data = Constants.instance.GetMegaPunchData( skill.megapunchID );
			commands = ( null != data ) ? data.commands : null;
		}

		if( null == commands || 0 == commands.Length )
			return;

		player.ResetReservedActions();
		player.EnableForceAction( true );
		player.maxActionCount = commands.Length;
		foreach( Athlete.NewActionID act in commands )
		{
			player.ReserveAction( act );
		}
		player.DoNextAction();
	}

	#region Event skill
	/// <summary>
	/// The attendance reward: the skill is lent at its event level until end. A mega punch is
	/// equipped for that time, the player's own choice is backed up.
	/// </summary>
	public void SetEventSkill( int id, DateTime start, DateTime end )
	{
		SkillAttribute skill = GetSkillAttribute( id );
		if( null == skill )
			return;

		SkillAttribute old = GetEventSkill();
		if( null != old )
			old.IsEventSkill = false;

		skill.IsEventSkill = true;
		skill.LastUsingTime = start;
		skill.ExpiredTime = end;

		PlayerPrefsX.SetInt( EVENT_SKILL_KEY, id );
		PlayerPrefsX.SetLong( EVENT_EXPIRE_KEY, end.Ticks );
		PlayerPrefsX.SetLong( EVENT_LAST_USE_KEY, start.Ticks );

		if( eSkillType.MEGAPUNCH == skill.type )
		{
			SaveData.BackupMegaPunchSkill();
			SaveData.SetMegaPunchSkill( id );
		}

		ApplyPlayer( _player );
	}

	public SkillAttribute GetEventSkill()
	{
		foreach( SkillAttribute skill in _skills )
		{
			if( skill.IsEventSkill )
				return skill;
		}
		return null;
	}

	public void RemoveEventSkill( int id )
	{
		SkillAttribute skill = GetSkillAttribute( id );
		if( null == skill )
			return;

		skill.IsEventSkill = false;

		PlayerPrefsX.DeleteKey( EVENT_SKILL_KEY );
		PlayerPrefsX.DeleteKey( EVENT_EXPIRE_KEY );
		PlayerPrefsX.DeleteKey( EVENT_LAST_USE_KEY );

		if( eSkillType.MEGAPUNCH == skill.type )
			SaveData.RestoreMegaPunchSkill();

		ApplyPlayer( _player );
	}

	/// <summary>
	/// Keeps the last time the event skill was in use, so the time left survives a restart.
	/// </summary>
	public void SaveRemainEvent( SkillAttribute skill )
	{
		if( null == skill )
			return;

		PlayerPrefsX.SetLong( EVENT_LAST_USE_KEY, skill.LastUsingTime.Ticks );
	}

	/// <summary>
	/// Restores the saved event skill at start; one whose time ran out is removed.
	/// </summary>
	public void CheckEventSkill()
	{
		if( !PlayerPrefsX.HasKey( EVENT_SKILL_KEY ) )
			return;

		SkillAttribute skill = GetSkillAttribute( PlayerPrefsX.GetInt( EVENT_SKILL_KEY ) );
		if( null == skill )
			return;

		skill.IsEventSkill = true;
		skill.ExpiredTime = new DateTime( PlayerPrefsX.GetLong( EVENT_EXPIRE_KEY, 0 ) );
		skill.LastUsingTime = new DateTime( PlayerPrefsX.GetLong( EVENT_LAST_USE_KEY, 0 ) );

		if( skill.LastUsingTime.CompareTo( skill.ExpiredTime ) >= 0 )
		{
			RemoveEventSkill( skill.id );
			return;
		}

		ApplyPlayer( _player );
	}
	#endregion
}
