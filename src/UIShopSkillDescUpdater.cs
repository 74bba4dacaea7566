/*
 * The skill variant of the description block shows a SkillAttribute's name with its level and a
 * description at the saved level. Below that it shows the next cost, a max-level text or, for
 * event skills, a countdown. The countdown re-arms itself every second through Invoke and sends
 * Refresh to the parent once the last use time reaches the expiry time. Refresh and OnDisable
 * cancel pending Invokes, so only one countdown runs.
 */
using UnityEngine;
using System;

[AddComponentMenu( "Updater/Skill Desc" )]
public class UIShopSkillDescUpdater : UIShopItemDescUpdater
{
	protected SkillAttribute _curSkill = null;
	
	public override void Reset()
	{
		base.Reset();
	
		UpdateRequires( null );
	}

	public override void Refresh( UIListItem item )
	{
		SkillAttribute skill = null;
		if( null != item && item.data != null )
			skill = (SkillAttribute)item.data;

		Refresh( skill );
	}

	public void Refresh( SkillAttribute skill )
	{
		if( skill == null )
		{
			Reset();
			return;
		}

		_curSkill = skill;

		CancelInvoke();

		// The saved level is used for both cost and description, and compared with maxLevel to
		// decide whether more can be bought.
		int nextLevel = SaveData.GetSkillLevel( skill.id );
		UpdateName( skill );
		AutoTuneDesc( skill );
		
		if (skill.IsEventSkill == false)
		{
			// E.g. saved level 4 with maxLevel 5 shows GetCost(4) at the normal price spot, while
			// level 5 hides the coin and shows the max-level text at the alternate spot.
			if( nextLevel < skill.maxLevel )
			{
				if( null != _coin )
				{
					_coin.Hide( false );
					_coin.PlayAnim( GetCoinAnimIndex( true, skill.tallenor ) );
				}
				
				if( null != _price )
				{
					_price.Text = skill.GetCost( nextLevel ).ToString();
					_price.transform.localPosition = _pricePos;
				}
			}
			else
			{
				if( null != _coin ) _coin.Hide( true );
				
				if( null != _price )
				{
					_price.Text = StringTable.instance.GetItem( StringTable.StringId.Shop_Skill_MaxLevel );
					_price.transform.localPosition = _priceAlterPos;
				}
			}
		}
		else
			Timer_ExpiredSkill();
		

		if( null != _desc ) _desc.Text = skill.GetSkillDescString( nextLevel );
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void Timer_ExpiredSkill()
	{
		// Only the Hours, Minutes and Seconds parts of the span are shown, so whole days are not
		// displayed.
		TimeSpan dif = _curSkill.ExpiredTime - _curSkill.LastUsingTime;
		string expiredText = string.Format(StringTable.instance.GetItem(StringTable.StringId.EventService_RewardSkill_ExpiredTime_Message), dif.Hours,dif.Minutes,dif.Seconds);

		_expired.Text = expiredText;

		// When the last use time has reached the expiry time, the parent is asked to refresh and
		// the timer stops; otherwise it runs again in one second.
		if ( _curSkill.LastUsingTime.CompareTo(_curSkill.ExpiredTime) >= 0 )
		{
			transform.parent.SendMessage("Refresh");
		}
		else
		{
			Invoke("Timer_ExpiredSkill", 1.0f);
		}
	}

	protected void UpdateName( SkillAttribute skill )
	{
		string nameString = String.Empty;
		if( skill != null )
		{
			int curLevel = SaveData.GetSkillLevel( skill.id );
			nameString = GameEventHandler.GetSkillNameString( skill.displayName, curLevel, skill.maxLevel );
		}
		
		if( null != _name ) _name.Text = nameString;
	}
	
	protected void UpdateRequires( SkillAttribute skill )
	{		
		string requiredInfoString = string.Empty;
		int numReqInfo = 0, value = 0;
		
		if( skill != null )
		{
			int nextLevel = SaveData.GetSkillLevel( skill.id );
			StatUpgradeInfo requiredInfo = skill.GetRequireStatus( nextLevel );
			if( requiredInfo != null )
			{
				// Walks stat types from HEALTH up to COUNT and lists each positive requirement;
				// e.g. a HEALTH requirement of 3 adds HEALTH3.
				for( StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH ; type < StatUpgradeInfo.Type.COUNT ; ++type )
				{
					value = requiredInfo.GetValue( type );
					if( value > 0 )
					{
						if( requiredInfoString.Length == 0 )
							requiredInfoString += string.Format( "Required : {0}{1}", type.ToString(), value );
						else
							requiredInfoString += string.Format( ",{0}{1}", type.ToString(), value );
						
						++numReqInfo;
					}	// if( value > 0 )
				}	// for( type )
			}	// if( requiredInfo != null )
		}	// if( skill != null )
	
		if( numReqInfo == 0 )
		{
			requiredInfoString = string.Format( "Required : {0}", "None" );
		}
		else if( numReqInfo == 5 )
		{
			requiredInfoString = string.Format( "Required : {0}{1}", "All", value );
		}
	}
	
	private void AutoTuneDesc(SkillAttribute skill)
	{
		// Event skills show the expiry text and hide price and coin by scaling them to zero; other
		// skills do the reverse.
		if (skill.IsEventSkill)
		{
			_expired.transform.localScale = Vector3.one;
			_price.transform.localScale = Vector3.zero;
			_coin.transform.localScale = Vector3.zero;
		}
		else
		{
			_expired.transform.localScale = Vector3.zero;
			_price.transform.localScale = Vector3.one;
			_coin.transform.localScale = Vector3.one;
		}
	}
}
