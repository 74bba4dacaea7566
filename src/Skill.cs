/*
 * Holds a skill's configured data together with its per-player state. Names, descriptions and the
 * notice flag are read lazily from StringTable and SaveData, and the notice flag is written back
 * whenever it is set. Locking compares current stats against the stat requirement for a level, and
 * prices come from GameEventHandler. SkillData is a bare id/level pair.
 */
using System;
using UnityEngine;

[Serializable]
public class SkillAttribute : IComparable
{
	public String _Name;
	public String _DisplayName;
	public StringTable.StringId _DisplayNameID;
	protected String _DisplayNameReal;
	public String _Desc;
	public StringTable.StringId _DescID;
	public String _UpgradeDesc;
	public StringTable.StringId _UpgradeDescID;
	public eSkillType _Type;
	public int _MaxLevel;
	public int priority;
	public int cost;
	public bool tallenor;
	public bool _Hide;
	public string _IconName;
	public bool _Preview;
	public StatUpgradeInfo[] _Requires;
	
	public ePassiveSkillType _PassiveType;
	public eBasicSkillType _BasicType;
	public eActiveSkillType _ActiveType;
	public Athlete.NewActionID[] extraAttacks;
	public int extraChance;
	public int _MegaPunchID;
	public bool _isAttendanceEvent;
	public int _eventSkillLevel;
	
	protected DateTime _lastUseTime;
	protected DateTime _expiredTime;
	public DateTime LastUsingTime { get { return _lastUseTime; } set { _lastUseTime = value; } }
	public DateTime ExpiredTime { get { return _expiredTime; } set { _expiredTime = value; } }
	public bool IsEventSkill { get { return _isAttendanceEvent; } set { _isAttendanceEvent = value; } }
	public int EventSkillLevel { get { return _eventSkillLevel; } set { _eventSkillLevel = value; } }

	protected int _ID;
	/// <summary>
	/// A null value means the flag has not yet been loaded from SaveData.
	/// </summary>
	protected bool? _UnlockNoticed;
	
	public String name { get {return _Name;} }
	public String displayName { get
	{
		// The string is looked up once and cached; an ID of 0 caches an empty string.
		if( _DisplayNameReal == null )
			_DisplayNameReal = _DisplayNameID == 0 ? string.Empty : StringTable.instance.GetItem(_DisplayNameID);
		return _DisplayNameReal; 
	} }
	public bool noticed 
	{
		get
		{ 
			if(_UnlockNoticed == null)
				_UnlockNoticed = SaveData.IsSkillNoticed(id);

			return (bool) _UnlockNoticed;
		}
		set
		{
			_UnlockNoticed = value;
			SaveData.SetSkillNoticed(id, value);
		}
	}
	public string desc { get{ return _DescID == 0 ? string.Empty : StringTable.instance.GetItem(_DescID); } }
	public string upgradeDesc { get{ return _UpgradeDescID == 0 ? string.Empty : StringTable.instance.GetItem(_UpgradeDescID); } }
	public eSkillType type { get {return _Type;} }
	public int maxLevel { get {return _MaxLevel;} }
	public bool hide { get { return _Hide; } }
	public bool preview { get { return _Preview; } }
	public int id { get { return _ID; } set { _ID = value; } }
	public int megapunchID { get { return _MegaPunchID; } }
	
	
	/// <summary>
	/// Sorts by ascending priority and breaks ties by display name. Any object that is not a
	/// SkillAttribute throws an exception.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj is SkillAttribute)
		{
			SkillAttribute other = obj as SkillAttribute;
			if (this.priority < other.priority) 
				return -1;
			else if (this.priority > other.priority) 
				return 1;
			else
				return this.displayName.CompareTo( other.displayName );
		}
		else
		{
			throw new ArgumentException("Object is not a SkillAttribute");
		}
	}
	
	public bool IsLocked(StatUpgradeInfo stats)
	{
		int level = SaveData.GetSkillLevel(id);
		
		return IsLocked(stats, level);	
	}
	
	/// <summary>
	/// The skill is locked if any single stat from HEALTH up to, but not including, TOTAL is below
	/// its requirement. With no requirements, the skill is never locked.
	/// </summary>
	public bool IsLocked(StatUpgradeInfo stats, int level)
	{
		StatUpgradeInfo info = GetRequireStatus(level);
		if( info == null )
			return false;
		
		for(StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH; type < StatUpgradeInfo.Type.TOTAL; ++type )
		{
			if( stats.GetValue(type) < info.GetValue(type) )
				return true;
		}
		
		return false;
	}
	
	public GameObject GetIconPrefab()
	{
		GameObject prefab = null;
		if( _IconName != null && 0 < _IconName.Length )
		{
			prefab = Resources.Load(_IconName, typeof(GameObject)) as GameObject;
		}
		
		return prefab;
	}
	
	public int GetCost( int level )
	{
		return GameEventHandler.CalcSkillPrice(type, tallenor, cost, level);
	}
	
	/// <summary>
	/// The level is clamped into the array's range, so with 3 entries, level 5 uses entry 2 and
	/// level -1 uses entry 0. This means levels beyond the table reuse its last requirement.
	/// </summary>
	public StatUpgradeInfo GetRequireStatus( int level )
	{
		if( _Requires == null || _Requires.Length == 0 )
			return null;
		
		int clampedLevel = Mathf.Clamp(level, 0, _Requires.Length-1);
		
		return _Requires[clampedLevel];
	}
	
	public string GetSkillDescString( int level )
	{
		StatUpgradeInfo require = GetRequireStatus( level );
		string retVal = string.Empty;
		
		// The requirement text is left out at max level and for event skills, so only the effect
		// text remains.
		if( (level < maxLevel) && (require != null) && !IsEventSkill)
			retVal += GameEventHandler.GetSkillRequireString( require );
		
		retVal += GameEventHandler.GetSkillEffectString( this );

		return retVal;
	}
}

[Serializable]
public class SkillData
{
	public SkillData()
	{}
	public int id;
	public int level;
}
