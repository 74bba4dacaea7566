/*
 * Describes one fighter, either built-in (made from an EnemyAttribute, with an empty realName) or
 * custom (made from a name, with its attribute set later). The custom flag comes from realName
 * being non-empty. Most getters return the fighter's own value when one was set and fall back to
 * the attribute otherwise. The win and lose setters save the match record for built-in fighters
 * only.
 */
using UnityEngine;

public class BoxerData
{
	public BoxerData( EnemyAttribute attr )
	{
		_attribute = attr;
	}
	
	public BoxerData( string realname )
	{
		_realName = realname;
	}
	
	#region property

	// 본명. null이거나 size 0이면 attribute.name으로 판단하도록한다.
	protected string _realName = string.Empty;
	public string realName
	{
		get{ return _realName;}
	}
		
	public string name
	{
		// A custom fighter uses realName. A built-in fighter uses its attribute's name, so the
		// attribute must be set.
		get { return realName.Length > 0 ? realName : attribute.name;  }
	}
	
	protected string _faceFileName = string.Empty;
	public string faceFileName
	{
		get{ return _faceFileName;}
	}
	
	protected EnemyAttribute _attribute = null;
	public EnemyAttribute attribute
	{
		get{ return _attribute;}
	}
	
	public BoxerUnlockCondition unlockCondition
	{
		get { return null != attribute ? attribute.unlockCondition : null;  }
	}

	public int rankingPoint
	{
		get { return null != attribute ? attribute.rankingPoint : 0; }
	}

	public bool custom
	{
		get { return realName.Length > 0 ? true : false;}
	}
	
	public bool hide
	{
		// Custom fighters are never hidden or retired. For built-in fighters the flag is read from
		// the attribute.
		get { return custom ? false : attribute.hide;}
	}
	
	public bool retired
	{
		get { return custom ? false : attribute.retired;}
	}
	
	protected StatUpgradeInfo _upgrades = null;
	public StatUpgradeInfo upgrades
	{
		get
		{
			// Returns the fighter's own upgrades when set, and otherwise the upgrades in the
			// attribute's common stats.
			if( null == _upgrades && null != attribute)
				return attribute.commonStats.upgrades;
			else
				return _upgrades;
		}
	}
	
	protected bool _deleted = false;
	public bool deleted
	{
		get { return _deleted; }
		set { _deleted = value; }
	}
	
	protected bool _Unlocked = true;
	public bool unlocked
	{
		get{ return _Unlocked;}
		set{_Unlocked = value;}
	}

	protected int _win = 0;
	public int win
	{
		get { return _win; }
		set 
		{
			_win = value;
			// Both counters are written together, so either setter saves the whole pair.
			if (!custom) SaveData.SetMatchRecord (name, _win, _lose);
		}
	}
	
	protected int _lose = 0;
	public int lose
	{
		get { return _lose; }
		set 
		{
			_lose = value;
			if (!custom) SaveData.SetMatchRecord (name, _win, _lose);
		}
	}
	
	public int skin
	{
		get 
		{ 
			int index = 0;	// body category
			// Index 0 is the body slot. The getter returns -1 when there is no item array.
			if( null != items && index < items.Length ) 
				return items[index];
			return -1;	// 당장 리턴할 필요는 없지만 혹시 모르니까...
		}
	}
	
	protected int[] _items = null;
	public int[] items
	{
		get
		{
			if( null != _items )
				return _items;
			else if( null != attribute )
				return attribute.items;
			return null;
		}
	}

	public AttackAIStats aiStats
	{
		get { return null != attribute ? attribute._AI : null;}
	}

	public CommonStats commonStats
	{
		get { return null != attribute ? attribute._Common : null; }
	}	
	#endregion property

	#region method
	public void SetAttribute( EnemyAttribute attr )
	{
		_attribute = attr;
	}
	
	public void SetUpgrades( StatUpgradeInfo up )
	{
		_upgrades = up;
	}
	
	public void SetFaceFileName( string filename )
	{
		_faceFileName = filename;
	}
	
	public void SetItems( int[] itms )
	{
		_items = itms;
	}
	
	public void Load()
	{
		if( custom )
			return;
		
		// Loads straight into the backing fields, so loading does not trigger the save in the
		// setters.
		SaveData.GetMatchRecord( name, out _win, out _lose );
	}
	#endregion method
}
