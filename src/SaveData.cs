/*
 * Stores player progress, currencies, items, skills, records and league state through static
 * accessors over a key-value preference store, mostly PlayerPrefsX, with one flag using Unity's
 * PlayerPrefs directly. Each getter builds a string key, often a fixed prefix plus a name, id or
 * mode, and reads it with a fallback; each setter writes the same key. Several setters delete the
 * key instead of storing a false, zero or empty value, so a missing key and the default mean the
 * same thing. Coins, cash and the Graves best score are also cached in static fields that start at
 * -1 and fill on the first read, so writes must go through the setters to keep the cache and
 * storage in step. Some records are arrays that are read, changed and written back, and the save
 * and read methods share their slot layout, as with match results indexed by eMatchResultSave.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Maldives.Security;

/// <summary>
/// Game Save and Load Class 
/// </summary>
public class SaveData
{
	/// <summary>
	/// Cached coin balance; -1 marks it as not yet read from storage, so GetCoin loads it once and
	/// SetCoin keeps it current.
	/// </summary>
	protected static ev_int sCurGold = -1;
	/// <summary>
	/// Cached cash balance with the same -1 not-loaded rule, filled by GetTallenor and updated by
	/// SetTallenor.
	/// </summary>
	protected static ev_int sCurCash = -1;
	/// <summary>
	/// Cached Graves best score, -1 until GetGravesBestScore first reads it; SetGravesBestScore
	/// writes both this field and the stored record.
	/// </summary>
	protected static ev_int sZombieBestScore = -1;
	
	/// <summary>
	/// Empty body; calling it has no effect.
	/// </summary>
	public static void CheckUnique() { }
	
	/// <summary>
	/// tallenor true selects the premium "Cash" balance; false selects "GameMoney" coins.
	/// </summary>
	public static int GetMoney( bool tallenor ) { return tallenor ? GetTallenor() : GetCoin(); }
	/// <summary>
	/// Routes on the same flag as GetMoney: true writes the Cash balance, false writes the
	/// GameMoney balance.
	/// </summary>
	public static void SetMoney( bool tallenor, int money ) { if ( tallenor ) SetTallenor( money ); else SetCoin( money ); }

	#region Money System

	/// <summary>
	/// The configured starting amount is only the fallback for a missing GameMoney key; once the
	/// cache holds a value of zero or more, storage is not read again.
	/// </summary>
	public static int GetCoin()
	{
		int def = Setting.instance.GetIntValue( "/setting/game/money" );

		if ( sCurGold < 0 )
			sCurGold = PlayerPrefsX.GetInt( "GameMoney", def );
		
		// Clamps the result to zero or more, so a negative stored value still reads as 0.
		return Mathf.Max( (int)sCurGold, 0 );
	}

	public static void SetCoin( int money )
	{
		// Negative input is clamped to 0, e.g. SetCoin(-50) stores 0; the cache is updated before
		// the write, so the next GetCoin returns the new value without a storage read.
		sCurGold = Mathf.Clamp( money, 0, int.MaxValue );
		PlayerPrefsX.SetInt( "GameMoney", (int)sCurGold );
	}

	/// <summary>
	/// Same load-once pattern as GetCoin, but over the Cash key with its own configured default.
	/// </summary>
	public static int GetTallenor()
	{
		int def = Setting.instance.GetIntValue( "/setting/game/cash" );

		if ( sCurCash < 0 )
			sCurCash = PlayerPrefsX.GetInt( "Cash", def );

		return Mathf.Max( (int)sCurCash, 0 );
	}

	public static void SetTallenor( int cash )
	{
		// Clamps to zero or more and refreshes the cache before persisting.
		sCurCash = Mathf.Clamp( cash, 0, int.MaxValue );
		PlayerPrefsX.SetInt( "Cash", (int)sCurCash );
	}
	#endregion
	
	#region ----Boollan----
	/// <summary>
	/// ±¸¸Å¿©ºÎ¸¦ °¡Á®¿È
	/// </summary>
	public static bool IsPaidApp()
	{
		// The build parameter is the default while the PaidApp key has never been written;
		// PurchasedApp overrides it.
		var def = BuildParam.paid;
		
		// Any nonzero stored value counts as paid.
		return 0 != PlayerPrefsX.GetInt( "PaidApp", def ) ? true : false;
	}

	/// <summary>
	/// °ÔÀÓ ÀÌ¿ë ¹æ¹ý Ä³¸¯À» ÇÑ¹ø ´õ Ãâ·ÂÇß´ÂÁö¿©ºÎ¸¦ °¡Á®¿È.    
	/// </summary>
	public static bool IsShowTutorial()
	{
		var def = true;
		
		// Defaults to true, so it reads true until SetShowTutorial stores false.
		return PlayerPrefsX.GetBool( "ShowTutorial", def );
	}

	public static void SetShowTutorial( bool show )
	{
		PlayerPrefsX.SetBool( "ShowTutorial", show );
	}
	
	/// <summary>
	/// ·Î±×ÀÎÀ» ÇßÀ»¶§ À¯·á ±¸¸ÅÀÚÀÎ°¡¸¦ °¡Á®¿È.
	/// </summary>
	public static void PurchasedApp( bool purchased )
	{
		// Stored as 1 or 0, matching the nonzero test in IsPaidApp.
		PlayerPrefsX.SetInt( "PaidApp", purchased ? 1 : 0 );
	}

	/// <summary>
	/// 64±Ç Á¦ÇÑÀ» ÇØÁ¦ÇÒ °ÍÀÎ°¡¸¦ °¡Á®¿È.
	/// </summary>
	public static bool GetUnlockBoxerLimit()
	{
		return PlayerPrefsX.GetBool( "UnlockBoxerLimit", false );
	}

	public static void SetUnlockBoxerLimit( bool enable )
	{
		PlayerPrefsX.SetBool( "UnlockBoxerLimit", enable );
	}

	/// <summary>
	/// ¼±¹°ÇÑ ¹Ú¼­°¡ ÀÖ´ÂÁö °¡Á®¿È.
	/// </summary>
	public static bool DidRewardUnlockBoxerAll()
	{
		return PlayerPrefsX.GetBool( "UnlockBoxerAll", false );
	}

	public static void SetRewardUnlockBoxerAll( bool reward )
	{
		PlayerPrefsX.SetBool( "UnlockBoxerAll", reward );
	}

	/// <summary>
	/// ±¼¸² Å°¹æÇâ¼³Á¤ °¡Á®¿È.
	/// </summary>
	public static bool GetInvertWeavingKey()
	{
		return PlayerPrefsX.GetBool( "InvertWeavingKey", false );
	}

	public static void SetInvertWeavingKey( bool revert )
	{
		PlayerPrefsX.SetBool( "InvertWeavingKey", revert );
	}
	#endregion

	#region ----Login----
	/// <summary>
	/// Registration is judged only by whether the Country key exists, which SetPlayerCountry
	/// creates; the fallback in GetPlayerCountry does not count.
	/// </summary>
	public static bool IsPlayerRegistered() { return PlayerPrefsX.HasKey( "Country" ); }

	public static bool IsGameCenterOn()
	{
		// Uses Unity's PlayerPrefs directly rather than PlayerPrefsX; a missing key reads as 0,
		// meaning off.
		return 0 != PlayerPrefs.GetInt( "GameCenter/Enable" ) ? true : false;
	}

	public static void EnableGameCenter( bool enable )
	{
		PlayerPrefs.SetInt( "GameCenter/Enable", enable ? 1 : 0 );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ID
	/// </summary>
	public static void SetPlayerName( string name )
	{
		// Writes the ID key, which both GetPlayerID and GetPlayerName read.
		PlayerPrefsX.SetString( "ID", name );
	}

	/// <summary>
	/// Same key as GetPlayerName but with an empty-string default, so callers can test for an unset
	/// ID.
	/// </summary>
	public static string GetPlayerID()
	{
		return PlayerPrefsX.GetString( "ID", string.Empty );
	}

	public static string GetPlayerName()
	{
		// Same key as GetPlayerID, but falls back to "Unknown" for display.
		return PlayerPrefsX.GetString( "ID", "Unknown" );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ¿øÁ¤´ë ±¹°¡
	/// </summary>
	public static string GetPlayerCountry()
	{
		// The configured country is used only when the Country key is missing, and a null or empty
		// setting is replaced by the literal below.
		string def = Setting.instance.GetStringValue( "/setting/game/country" );

		if ( null == def ||
			0 == def.Length )
		{
			def = "wd";
		}
		
		return PlayerPrefsX.GetString( "Country", def );
	}

	public static void SetPlayerCountry( string country )
	{
		PlayerPrefsX.SetString( "Country", country );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ¿øÁ¤´ë
	/// </summary>
	public static int GetExp()
	{
		return PlayerPrefsX.GetInt( "Exp", 0 );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ¿øÁ¤´ë
	/// </summary>
	public static void SetExp( int exp )
	{
		// Negative experience is stored as 0.
		PlayerPrefsX.SetInt( "Exp", Mathf.Max( 0, exp ) );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ·¹º§
	/// </summary>
	public static int GetLevel()
	{
		// Level defaults to 1, matching the lower bound that SetLevel enforces.
		return PlayerPrefsX.GetInt( "Level", 1 );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ·¹º§
	/// </summary>
	public static void SetLevel( int level )
	{
		int max = Constants.instance.maxLevel;
		// Clamps into 1..maxLevel; with a maxLevel of 50, a request of 0 stores 1 and a request of
		// 60 stores 50.
		PlayerPrefsX.SetInt( "Level", Mathf.Clamp( level, 1, max ) );
	}

	/// <summary>
	/// ½ºÅ×¹Ì³ª Äðµµ == ÇÇ°ÝÄðµµ
	/// </summary>
	public static int GetCondition()
	{
		return PlayerPrefsX.GetInt( "Condition", 100 );
	}

	public static void SetCondition( int condition )
	{
		// Stored as given with no range check, unlike Exp and Level; the read default is 100.
		PlayerPrefsX.SetInt( "Condition", condition );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾î ¸®°Á
	/// </summary>
	public static string GetPlayerLeague()
	{
		return PlayerPrefsX.GetString( "League", "kr" );
	}

	public static void SetPlayerLeague( string league )
	{
		PlayerPrefsX.SetString( "League", league );
	}
	#endregion

	#region ----Item----
	public static void SetWearedItemID( int wearPos, int itemID )
	{
		// One key per wear position, e.g. position 2 uses "WearedItem2"; -1 marks an empty slot.
		PlayerPrefsX.SetInt( "WearedItem" + wearPos, itemID );
	}

	public static int GetWearedItemID( int wearPos )
	{
		return PlayerPrefsX.GetInt( "WearedItem" + wearPos, -1 );
	}

	/// <summary>
	/// Returns one entry per equip position in position order, with -1 for empty slots.
	/// </summary>
	public static int[] GetWearingItems()
	{
		int count = ShopItemInfo.EquipPosCount;
		int[] itemIDs = new int[count];
		for ( int i = 0; i < count; ++i )
			itemIDs[i] = GetWearedItemID( i );
		return itemIDs;
	}

	/// <summary>
	/// Linear scan over every equip position; passing -1 returns true whenever any slot is empty.
	/// </summary>
	public static bool IsWearedItem( int itemID ) 
	{
		int itemCount = ShopItemInfo.EquipPosCount;
		for ( int i = 0; i < itemCount; ++i )
		{
			if ( GetWearedItemID( i ) == itemID )
				return true;
		}
		return false;
	}

	public static void SetItemUpgrade( int itemID, int upgradeCount )
	{
		// Upgrade count per item; items never upgraded read as 0.
		var save = string.Format( "itemUpgrade{0}", itemID );
		PlayerPrefsX.SetInt( save, upgradeCount );
	}

	public static int GetItemUpgrade( int itemID )
	{
		var save = string.Format( "itemUpgrade{0}", itemID );
		return PlayerPrefsX.GetInt( save, 0 );
	}

	/// <summary>
	/// A purchase is stored as a key set to 1; un-buying deletes the key rather than storing 0.
	/// </summary>
	public static void SetItemPurchased( int itemID, bool bBuy )
	{
		string key = string.Format( "ItemBuy{0}", itemID );
		if ( bBuy )
			PlayerPrefsX.SetInt( key, 1 );
		else
			PlayerPrefsX.DeleteKey( key );
	}

	public static bool IsItemPurchased( int itemID )
	{
		string key = string.Format( "ItemBuy{0}", itemID );
		// Returns false early when the key is absent; otherwise any nonzero value counts as
		// bought.
		if ( !PlayerPrefsX.HasKey( key ) )
			return false;

		bool isBuy = PlayerPrefsX.GetInt( key, 0 ) != 0 ? true : false;
		return isBuy;
	}

	/// <summary>
	/// Null or empty input deletes the key, so GetNewItems then returns an empty array rather than
	/// null.
	/// </summary>
	public static void SetNewItems( int[] items )
	{
		string key = "NewItems";
		if ( null == items || 0 == items.Length )
			PlayerPrefsX.DeleteKey( key );
		else
			PlayerPrefsX.SetIntArray( key, items );
	}

	/// <summary>
	/// Returns a new empty array when the key is absent, so the missing case never yields null.
	/// </summary>
	public static int[] GetNewItems()
	{
		string key = "NewItems";
		if ( PlayerPrefsX.HasKey( key ) )
			return PlayerPrefsX.GetIntArray( key );

		return new int[0];
	}

	/// <summary>
	/// Same delete-on-empty rule as SetNewItems, over a separate key.
	/// </summary>
	public static void SetNewSetItems( int[] items )
	{
		string key = "NewSetItems";
		if ( null == items || 0 == items.Length )
			PlayerPrefsX.DeleteKey( key );
		else
			PlayerPrefsX.SetIntArray( key, items );
	}

	public static int[] GetNewSetItems()
	{
		string key = "NewSetItems";
		if ( PlayerPrefsX.HasKey( key ) )
			return PlayerPrefsX.GetIntArray( key );

		return new int[0];
	}

	/// <summary>
	/// Clears purchase flags for item ids 0 through 998 by a fixed range, then marks every equip
	/// slot empty with -1.
	/// </summary>
	public static void ResetPurchase()
	{
		int itemCount = 999;
		for ( int i = 0; i < itemCount; ++i )
			PlayerPrefsX.DeleteKey( "ItemBuy" + i );

		itemCount = ShopItemInfo.EquipPosCount;
		for ( int i = 0; i < itemCount; ++i )
			SetWearedItemID( i, -1 );
	}

	public static int GetSkillLevel( int id )
	{
		// A missing key means level 0, since SetSkillLevel deletes the key when given 0.
		string key = string.Format( "Skills/{0}", id );
		if ( !PlayerPrefsX.HasKey( key ) )
			return 0;

		return PlayerPrefsX.GetInt( key, 0 );
	}

	public static void SetSkillLevel( int id, int level )
	{
		string key = string.Format( "Skills/{0}", id );
		// Level 0 is stored as absence, so only learned skills stay in storage.
		if ( 0 == level )
		{
			PlayerPrefsX.DeleteKey( key );
			return;
		}

		PlayerPrefsX.SetInt( key, level );
	}

	/// <summary>
	/// False when the key is missing; true only after SetSkillNoticed has stored true.
	/// </summary>
	public static bool IsSkillNoticed( int id )
	{
		string key = string.Format( "SkillNotice/{0}", id );
		if ( !PlayerPrefsX.HasKey( key ) )
			return false;

		return PlayerPrefsX.GetBool( key, false );
	}

	/// <summary>
	/// ½ºÅ³ÀÇ ¼³¸í ÆËÀÎÀ» º¸¿©ÁÙÁö¸¦ °¡Á®¿È.
	/// </summary>
	public static void SetSkillNoticed( int id, bool noticed )
	{
		string key = string.Format( "SkillNotice/{0}", id );
		PlayerPrefsX.SetBool( key, noticed );
	}

	/// <summary>
	/// int ¸Þ°¡ÆÝÄªÀÇ ¿ø»ó º¹±¸.
	/// </summary>
	public static void RestoreMegaPunchSkill()
	{
		// Restores the value saved by BackupMegaPunchSkill and then deletes the backup, so a
		// second restore does nothing; with no backup the current value stays.
		string key = "Skills/MegaPunch_BAK";
		if ( !PlayerPrefsX.HasKey( key ) )
			return;

		SetMegaPunchSkill( PlayerPrefsX.GetInt( key ) );
		PlayerPrefsX.DeleteKey( key );
	}

	public static void BackupMegaPunchSkill()
	{
		string key = "Skills/MegaPunch_BAK";
		// Copies the current value, including -1 when none is set, and restoring -1 later deletes
		// the key through SetMegaPunchSkill.
		PlayerPrefsX.SetInt( key, GetMegaPunchSkill() );
	}

	/// <summary>
	/// -1 means no MegaPunch skill is selected; it is returned both for a missing key and as the
	/// read default.
	/// </summary>
	public static int GetMegaPunchSkill()
	{
		string key = "Skills/MegaPunch";
		if ( !PlayerPrefsX.HasKey( key ) )
			return -1;

		return PlayerPrefsX.GetInt( key, -1 );
	}

	public static void SetMegaPunchSkill( int id )
	{
		string key = "Skills/MegaPunch";
		// -1 is stored as absence, mirroring the -1 that GetMegaPunchSkill returns for a missing
		// key.
		if ( -1 == id )
		{
			PlayerPrefsX.DeleteKey( key );
			return;
		}

		PlayerPrefsX.SetInt( key, id );
	}

	public static bool IsFirstTimeBuyItem()
	{
		// Reads the HaveDoneBuyItem flag, which stays false until FirstTimeBuyItem(true) is
		// called.
		return PlayerPrefsX.GetBool( "HaveDoneBuyItem", false );
	}

	public static void FirstTimeBuyItem( bool done )
	{
		PlayerPrefsX.SetBool( "HaveDoneBuyItem", done );
	}

	public static void SetItemPurchaseCount( int count )
	{
		PlayerPrefsX.SetInt( "ItemPurchaseCount", count );
	}
	#endregion

	#region ----Event----
	/// <summary>
	/// ±â·Ï. ÀÌº¥Æ® ¸ðÀ½.
	/// </summary>
	public static void SetEventCount( string name, int count )
	{
		// Keys are "EventCount/" plus the name; GetMatchLeaveCount and GetEventMatchLeaveCount
		// also keep their counts under this prefix.
		string key = string.Format( "EventCount/{0}", name );
		PlayerPrefsX.SetInt( key, count );
	}

	/// <summary>
	/// ±â·Ï. ÀÌº¥Æ® ¸ðÀ½ Ãß°¡.
	/// </summary>
	public static void AddEventCount( string name, int add )
	{
		// Reads the count with a default of 0, adds, and writes it back; a stored 4 plus an add of
		// 3 stores 7, and a negative add lowers the count.
		string key = string.Format( "EventCount/{0}", name );

		int count = PlayerPrefsX.GetInt( key, 0 ) + add;

		PlayerPrefsX.SetInt( key, count );
	}

	/// <summary>
	/// ±â·Ï. ÀÌº¥Æ® ¸ðÀ½ ºÒ·¯¿À±â.
	/// </summary>
	public static int GetEventCount( string name )
	{
		string key = string.Format( "EventCount/{0}", name );

		return PlayerPrefsX.GetInt( key, 0 );
	}

	public static void SetNoticeNew( string name, bool set )
	{
		string key = string.Format( "Notice/{0}", name );

		// Clearing deletes the key instead of storing false.
		if ( set )
			PlayerPrefsX.SetBool( key, set );
		else
			PlayerPrefsX.DeleteKey( key );
	}

	public static bool GetNoticeNew( string name )
	{
		string key = string.Format( "Notice/{0}", name );

		// Reads without a default argument, so a cleared notice falls back to the default of
		// PlayerPrefsX.GetBool.
		return PlayerPrefsX.GetBool( key );
	}

	public static int GetBoostCount( eBoosterType type )
	{
		// The key uses the enum member's name, so renaming a member changes its key and stored
		// counts under the old name are no longer read.
		return PlayerPrefsX.GetInt( string.Format( "Boost/{0}", type.ToString() ), 0 );
	}

	public static void SetBoostCount( eBoosterType type, int count )
	{
		// Negative counts are stored as 0.
		PlayerPrefsX.SetInt( string.Format( "Boost/{0}", type.ToString() ), Mathf.Max( 0, count ) );
	}

	/// <summary>
	/// Builds a fresh StatUpgradeInfo and loads it under the "Level" prefix; GetUpgrade does the
	/// same with "Player".
	/// </summary>
	public static StatUpgradeInfo GetLevelStatus()
	{
		var stat = new StatUpgradeInfo();
		stat.Load( "Level" );

		return stat;
	}

	public static void SetLevelStatus( StatUpgradeInfo status )
	{
		status.Save( "Level" );
	}

	/// <summary>
	/// ÇÃ·¹ÀÌ¾îÀÇ ¾÷±×·¹ÀÌµå
	/// </summary>
	public static StatUpgradeInfo GetUpgrade()
	{
		var stat = new StatUpgradeInfo();
		stat.Load( "Player" );

		return stat;
	}

	public static void SetUpgrade( StatUpgradeInfo upgrade )
	{
		upgrade.Save( "Player" );
	}

	/// <summary>
	/// Saving a newly constructed StatUpgradeInfo overwrites the stored Player values with that
	/// object's initial state.
	/// </summary>
	public static void ResetUpgrade()
	{
		var stat = new StatUpgradeInfo();
		stat.Save( "Player" );
	}

	/// <summary>
	/// Same as ResetUpgrade, but under the Level prefix.
	/// </summary>
	public static void ResetLevelUpgrade()
	{
		var stat = new StatUpgradeInfo();
		stat.Save( "Level" );
	}
	#endregion

	#region ----Match----
	public static void SetLeagueBestMoney( string name, int money )
	{
		// Only raises the stored best: with 500 stored, 400 is ignored and 600 is saved; an equal
		// value is not rewritten.
		int _money = GetLeagueBestMoney( name );
		if ( money > _money )
			PlayerPrefsX.SetInt( "WorldSeries/BestMoney/" + name, money );
	}

	public static int GetLeagueBestMoney( string name )
	{
		return PlayerPrefsX.GetInt( "WorldSeries/BestMoney/" + name, 0 );
	}

	public static void SetLeagueLosingStreaks( int count )
	{
		PlayerPrefsX.SetInt( "WorldSeries/LosingStreaks", count );
	}

	public static int GetLeagueLosingStreaks()
	{
		return PlayerPrefsX.GetInt( "WorldSeries/LosingStreaks", 0 );
	}

	/// <summary>
	/// ½ÃÇèÀÌ ³¡³ª±â Àü¿¡ ³ª°£ È½¼ö
	/// </summary>
	public static int GetMatchLeaveCount() { return GetEventCount( "LeaveMatch" ); }
	public static void SetMatchLeaveCount( int count ) { SetEventCount( "LeaveMatch", count ); }
	
	public static void SetNewestLeague( string name )
	{
		string key = "NewestLeague";

		// An empty name deletes the key; name must not be null because its Length is read
		// directly.
		if ( name.Length == 0 )
			PlayerPrefsX.DeleteKey( key );
		else
			PlayerPrefsX.SetString( key, name );
	}

	public static string GetNewestLeague()
	{
		string key = "NewestLeague";

		return PlayerPrefsX.GetString( key );
	}

	/// <summary>
	/// Null or empty names are ignored. The league counts as newly unlocked unless its key already
	/// exists and reads true; that test uses only the prior state, whatever value of unlocked is
	/// passed.
	/// </summary>
	public static void SetLeagueUnlocked( string name, bool unlocked )
	{
		if ( null == name ||
			0 == name.Length )
		{
			return;
		}

		string key = "UnlockedLeague/" + name;
		bool newUnlocked = true;
		if ( PlayerPrefsX.HasKey( key ) && GetLeagueUnlocked( name ) )
			newUnlocked = false;

		PlayerPrefsX.SetBool( key, unlocked );

		// Because the check uses the state read before the write, setting a league that already
		// reads true leaves NewestLeague unchanged.
		if ( newUnlocked )
			SetNewestLeague( name );
	}

	public static bool GetLeagueUnlocked( string name )
	{
		string key = "UnlockedLeague/" + name;

		return PlayerPrefsX.GetBool( key, false );
	}

	public static void SetLeagueLevel( string name, int level )
	{
		string key = "LeagueLevel/" + name;

		// Keeps the higher of the stored and requested levels, so this setter never lowers a
		// level; with 3 stored, a request of 2 keeps 3.
		int _level = PlayerPrefsX.GetInt( key );
		PlayerPrefsX.SetInt( key, Mathf.Max( level, _level ) );
	}

	public static int GetLeagueLevel( string name )
	{
		string key = "LeagueLevel/" + name;

		return PlayerPrefsX.GetInt( key, 0 );
	}
	
	#region Boxer Unlock
	/// <summary>
	/// ¿ÜÀüÀÚ ÇØ±Ý ° È°¼ºÈ­
	/// ÇØ±Ý½ÃÄÑ ÁÜ.
	/// </summary>
	public static void SetBoxerUnlocked( string name, bool unlocked )
	{
		// Sets or deletes the boxer's flag and moves the NumUnlockedBoxer counter one step in the
		// same direction. The counter changes on every call, whatever the flag held before, so it
		// stays consistent only if callers call this on actual changes.
		string _key = "UnlockedBoxer/" + name;

		if ( unlocked )
		{
			PlayerPrefsX.SetInt( _key, 1 );
			_key = "NumUnlockedBoxer";
			PlayerPrefsX.SetInt( _key, GetUnlockedBoxerCount() + 1 );
		}
		else
		{
			PlayerPrefsX.DeleteKey( _key );
			_key = "NumUnlockedBoxer";
			PlayerPrefsX.SetInt( _key, GetUnlockedBoxerCount() - 1 );
		}
	}

	/// <summary>
	/// ÇØ±ÝµÈ ¿ÜÀüÀÚ ÀÎÁö °¡Á®¿È
	/// </summary>
	public static bool GetBoxerUnlocked( string name )
	{
		string _key = "UnlockedBoxer/" + name;

		// Only the exact stored value 1 counts as unlocked.
		return PlayerPrefsX.GetInt( _key, 0 ) == 1 ? true : false;
	}

	/// <summary>
	/// ÇØ±ÝµÈ ¿ÜÀüÀÚ ¼ö °¡Á®¿È
	/// </summary>
	public static int GetUnlockedBoxerCount()
	{
		string _key = "NumUnlockedBoxer";

		return PlayerPrefsX.GetInt( _key, 0 );
	}
	#endregion
	
	#region Boxer Mission
	public static void SetLastSelectedBoxer( string name )
	{
		string key = "Exhibition/LastBoxer";

		PlayerPrefsX.SetString( key, name );
	}

	public static string GetLastSelectedBoxer()
	{
		string key = "Exhibition/LastBoxer";

		// Returns an empty string when no boxer has been saved.
		return PlayerPrefsX.GetString( key, string.Empty );
	}

	public static void SetCurrentMission( string name )
	{
		string key = "Mission/Current";

		PlayerPrefsX.SetString( key, name );
	}

	public static string GetCurrentMission()
	{
		string key = "Mission/Current";

		return PlayerPrefsX.GetString( key, string.Empty );
	}

	public static void SetMatchCountNoMission( int count )
	{
		string key = "Mission/NoMission";

		PlayerPrefsX.SetInt( key, count );
	}

	public static int GetMatchCountNoMission()
	{
		string key = "Mission/NoMission";

		return PlayerPrefsX.GetInt( key, 0 );
	}

	/// <summary>
	/// Record slot 0 counts completions and slot 1 counts attempts, and every call adds an attempt;
	/// [2,5] becomes [3,6] on success and [2,6] on failure.
	/// </summary>
	public static void SetMissionComplete( string name, bool complete )
	{
		string key = string.Format( "Mission/Record/{0}", name );
		int[] record = GetMissionRecord( name );

		if ( complete ) { record[0]++; }
		record[1]++;

		PlayerPrefsX.SetIntArray( key, record );
	}

	public static int[] GetMissionRecord( string name )
	{
		string key = string.Format( "Mission/Record/{0}", name );

		// Callers index slots 0 and 1 of this array, so it must hold at least two entries; the
		// extra arguments give the fill value and size used when the key is missing.
		return PlayerPrefsX.GetIntArray( key, 0, 2 );
	}

	public static void SetLastMissionComplete( bool complete )
	{
		string key = "Mission/Last/Complete";

		PlayerPrefsX.SetBool( key, complete );
	}

	public static bool GetLastMissionComplete()
	{
		string key = "Mission/Last/Complete";

		return PlayerPrefsX.GetBool( key, false );
	}
	#endregion

	#region ÀÏÀÏ¹°¹° °ü·Ã
	public static void SetAchievementComplete( string name, bool complete )
	{
		string key = string.Format( "Achievements/Clear/{0}", name );

		// Clearing deletes the key, and a missing key reads as false.
		if ( complete )
			PlayerPrefsX.SetBool( key, complete );
		else
			PlayerPrefsX.DeleteKey( key );
	}

	public static bool GetAchievementComplete( string name )
	{
		string key = string.Format( "Achievements/Clear/{0}", name );
		return PlayerPrefsX.GetBool( key, false );
	}

	public static void SetAchievementCount( string name, int count )
	{
		string key = string.Format( "Achievements/Count/{0}", name );
		PlayerPrefsX.SetInt( key, count );
	}

	public static int GetAchievementCount( string name )
	{
		string key = string.Format( "Achievements/Count/{0}", name );
		// Passes no default argument, so an unset count uses the default of PlayerPrefsX.GetInt.
		return PlayerPrefsX.GetInt( key );
	}
	#endregion

	#region ±âº» ±â·Ï
	/// <summary>
	/// The mode/type overloads share the "Records/" prefix with the single-type overloads, so
	/// ("Graves","BestScore") builds "Records/Graves/BestScore", the same key as the single-type
	/// call with "Graves/BestScore".
	/// </summary>
	public static void SetRecord( string mode, string type, int record )
	{
		string key = string.Format( "Records/{0}/{1}", mode, type );
		PlayerPrefsX.SetInt( key, record );
	}
	public static int GetRecord( string mode, string type )
	{
		string key = string.Format( "Records/{0}/{1}", mode, type );
		return PlayerPrefsX.GetInt( key, 0 );
	}
	public static void SetRecord( string type, int record )
	{
		string key = string.Format( "Records/{0}", type );
		PlayerPrefsX.SetInt( key, record );
	}
	public static int GetRecord( string type )
	{
		string key = string.Format( "Records/{0}", type );
		return PlayerPrefsX.GetInt( key, 0 );
	}
	/// <summary>
	/// Array records use the same key scheme as the int overloads, so an int record and an array
	/// record with the same type name share one key.
	/// </summary>
	public static void SetRecord( string type, int[] records )
	{
		string key = string.Format( "Records/{0}", type );
		PlayerPrefsX.SetIntArray( key, records );
	}
	public static int[] GetRecordArray( string type )
	{
		string key = string.Format( "Records/{0}", type );
		return PlayerPrefsX.GetIntArray( key );
	}
	/// <summary>
	/// Loads the stored best score once; later calls return the cached value until
	/// SetGravesBestScore replaces it.
	/// </summary>
	public static int GetGravesBestScore()
	{
		if ( sZombieBestScore < 0 )
			sZombieBestScore = GetRecord( "Graves", "BestScore" );
		return (int)sZombieBestScore;
	}

	public static int GetGravesBestDownCount() { return GetRecord( "Graves", "BestDownCount" ); }

	public static void SetGravesBestDownCount( int downCount )
	{
		int _downCount = GetGravesBestDownCount();
		// Keeps the higher value; an equal count is rewritten with the same number.
		if ( downCount < _downCount ) { return; }
		
		SetRecord( "Graves", "BestDownCount", downCount );
	}

	public static void SetGravesBestScore( long score )
	{
		// Unlike the down-count setter, this stores the score unconditionally, narrowing the long
		// to int for storage.
		sZombieBestScore = score;
		SetRecord( "Graves", "BestScore", (int)sZombieBestScore );
	}

	public static void SetMatchRecord( string enemyName, int win, int lose )
	{
		// Per-opponent win and lose tallies go under "Records/Arcade/Win/" and
		// "Records/Arcade/Lose/" plus the opponent name.
		SetRecord( "Arcade", string.Format( "Win/{0}", enemyName ), win );
		SetRecord( "Arcade", string.Format( "Lose/{0}", enemyName ), lose );
	}

	public static void GetMatchRecord( string enemyName, out int win, out int lose )
	{
		win = GetRecord( "Arcade", string.Format( "Win/{0}", enemyName ) );
		lose = GetRecord( "Arcade", string.Format( "Lose/{0}", enemyName ) );
	}

	/// <summary>
	/// Only a strictly greater value replaces the stored maximum.
	/// </summary>
	public static void SetMaxComboHit( int combo )
	{
		int _combo = GetMaxComboHit();
		if ( _combo < combo )
			SetRecord( "MaxComboHit", combo );
	}

	public static int GetMaxComboHit() { return GetRecord( "MaxComboHit" ); }

	/// <summary>
	/// Á÷È÷Áö °ÔÀÓ¿¡¼­ »ç¿ëµÊ
	/// </summary>
	public static void SetHitCount( string type, int count )
	{
		// Stored through SetRecord, so the final key is "Records/Hit/" plus the type.
		string key = string.Format( "Hit/{0}", type );
		SetRecord( key, count );
	}

	public static int GetHitCount( string type )
	{
		string key = string.Format( "Hit/{0}", type );
		return GetRecord( key );
	}
	#endregion

	#region ¸ÅÄ¡ °á°ú
	/// <summary>
	/// Each member is a slot index in the per-mode match-result array, and MATCH_RESULT_SAVE_COUNT
	/// is that array's length. A perfect result is counted in addition to its KO or TKO slot.
	/// </summary>
	public enum eMatchResultSave
	{
		KO_WIN,
		KO_LOSE,
		TKO_WIN,
		TKO_LOSE,
		// ÆÛÆåÆ® ½ÂÇÃ
		PERFECT_WIN,
		PERFECT_LOSE,
	
		MATCH_RESULT_SAVE_COUNT
	}

	/// <summary>
	/// Through GetRecordArray the key becomes "Records/MatchResult/" plus the mode plus
	/// "/KoWinRound".
	/// </summary>
	public static int[] GetWinRound( string mode )
	{
		string key = string.Format( "MatchResult/{0}/KoWinRound", mode );
		return GetRecordArray( key );
	}

	public static void SetWinRound( string mode, int[] records )
	{
		string key = string.Format( "MatchResult/{0}/KoWinRound", mode );
		SetRecord( key, records );
	}

	/// <summary>
	/// Sums only the first four slots, the KO and TKO wins and losses, because perfect results are
	/// already counted there; [3,1,2,4,1,0] gives 10.
	/// </summary>
	public static int GetMatchCount( string mode )
	{
		var results = GetMatchResults( mode );
		if ( null == results || 0 == results.Length ) { return 0; }
		
		var total = 0;

		for ( int i = 0; i < Mathf.Min(4, results.Length); i++ )
			total += results[i];

		return total;
	}
	
	public static int GetArcadeMatchCount( string opponentName )
	{
		string key = string.Format( "Arcade/MatchCount/{0}", opponentName );
		return PlayerPrefsX.GetInt( key );
	}
	
	public static void SetArcadeMatchCount( string opponentName, int count )
	{
		string key = string.Format( "Arcade/MatchCount/{0}", opponentName );
		PlayerPrefsX.SetInt( key, count );
	}
	
	public static int GetArcadeCompleteGrade( string opponentName )
	{
		string key = string.Format( "Arcade/Complete/{0}", opponentName );
		// -1 means no grade is stored for this opponent.
		return PlayerPrefsX.GetInt( key, -1 );
	}
	
	public static void SetArcadeCompleteGrade( string opponentName, int grade )
	{
		string key = string.Format( "Arcade/Complete/{0}", opponentName );

		// A negative grade deletes the key, which GetArcadeCompleteGrade then reads back as -1.
		if ( 0 > grade )
		{
			PlayerPrefsX.DeleteKey( key );
		}
		else
		{
			PlayerPrefsX.SetInt( key, grade );
		}
	}

	public static float GetFastestKO()
	{
		string key = "Records/FastestKO";
		// float.MaxValue stands for no KO yet, so any real time beats it.
		return PlayerPrefsX.GetFloat( key, float.MaxValue );
	}

	protected static void SetFastestKO( float time )
	{
		string key = "Records/FastestKO";
		PlayerPrefsX.SetFloat( key, time );
	}

	public static float GetFastestKO( string name )
	{
		string key = string.Format( "Records/FastestKO/{0}", name );
		return PlayerPrefsX.GetFloat( key, float.MaxValue );
	}

	/// <summary>
	/// Updates the overall and per-opponent fastest times independently; with 30 overall, 45 for
	/// this opponent and a time of 40, only the opponent record changes.
	/// </summary>
	public static void SetFastestKO( string name, float time )
	{
		float fastest = GetFastestKO();
		float fastestEnemy = GetFastestKO( name );

		if ( time < fastest ) { SetFastestKO( time ); }

		if ( time < fastestEnemy )
		{
			string key = string.Format( "Records/FastestKO/{0}", name );
			PlayerPrefsX.SetFloat( key, time );
		}
	}

	/// <summary>
	/// Reads the mode's result array, or creates a zeroed one of MATCH_RESULT_SAVE_COUNT entries
	/// when absent. It bumps one outcome slot and, for a perfect match, a perfect slot, saves the
	/// array, then bumps the per-round tally.
	/// </summary>
	public static void SaveMatchResult( string mode, bool win, bool ko, bool perfect, int round )
	{
		int[] results = GetMatchResults( mode );
		if ( null == results || 0 == results.Length )
			results = new int[(int)eMatchResultSave.MATCH_RESULT_SAVE_COUNT];

		// KO versus TKO picks the slot pair and win picks within it; a perfect TKO win increments
		// TKO_WIN and then PERFECT_WIN.
		int key = 0;
		if ( ko )
		{
			key = win ? (int)eMatchResultSave.KO_WIN : (int)eMatchResultSave.KO_LOSE;
		}
		else
		{
			key = win ? (int)eMatchResultSave.TKO_WIN : (int)eMatchResultSave.TKO_LOSE;
		}

		results[key]++;
		
		if ( perfect )
		{
			key = win ? (int)eMatchResultSave.PERFECT_WIN : (int)eMatchResultSave.PERFECT_LOSE;
			
			results[key]++;
		}

		SetMatchResults( mode, results );


		// ¶ó¿îµåº°·Î win, lose, draw´Â ÀÚµ¿À¸·Î °è»êµè.
		int[] winRound = GetWinRound( mode );
		// A missing tally starts with three slots, so round must index inside the stored array, 0
		// to 2 for a new one.
		if ( null == winRound || 0 == winRound.Length ) { winRound = new int[3]; }

		winRound[round]++;

		SetWinRound( mode, winRound );
	}

	public static int[] GetMatchResults( string mode )
	{
		string key = string.Format( "MatchResult/{0}", mode );
		return GetRecordArray( key );
	}

	public static void SetMatchResults( string mode, int[] records )
	{
		string key = string.Format( "MatchResult/{0}", mode );
		SetRecord( key, records );
	}

	public static int GetMatchResult( string mode, eMatchResultSave type )
	{
		int[] results = GetMatchResults( mode );
		int _type = (int)type;

		// Returns 0 when nothing is stored or the stored array is too short for the requested
		// slot.
		if ( null != results &&
			results.Length > _type )
		{
			return results[_type];
		}
		return 0;
	}
				
	public static int GetKoCount( string mode ) { return GetMatchResult( mode, eMatchResultSave.KO_WIN ); }
	public static int GetTkoCount( string mode ) { return GetMatchResult( mode, eMatchResultSave.TKO_WIN ); }
	/// <summary>
	/// Losses sum the KO and TKO loss slots; perfect losses are already included in those.
	/// </summary>
	public static int GetLoseCount( string mode )
	{
		int count = 0;
		count += GetMatchResult( mode, eMatchResultSave.KO_LOSE );
		count += GetMatchResult( mode, eMatchResultSave.TKO_LOSE );

		return count;
	}
	public static int GetPerfectCount( string mode ) { return GetMatchResult( mode, eMatchResultSave.PERFECT_WIN ); }

	public static int[] GetLeagueResult( string league )
	{
		string key = string.Format( "LeagueRanking/{0}", league );

		return GetRecordArray( key );
	}

	/// <summary>
	/// Keeps four ranking buckets and clamps out-of-range rankings, so 7 lands in slot 3 and -1 in
	/// slot 0.
	/// </summary>
	public static void SaveLeagueResult( string league, int ranking )
	{
		string key = string.Format( "LeagueRanking/{0}", league );

		int[] results = GetLeagueResult( league );
		if ( null == results || 0 == results.Length )
			results = new int[4];

		int _key = Mathf.Clamp( ranking, 0, 3 );

		results[_key]++;

		SetRecord( key, results );
	}

	/// <summary>
	/// _ref Recover Class°¡ »ç¿ëÇÔ. ÇØ°Å ¿©ºÎ
	/// </summary>
	public static void SetCureCount( int count ) { SetRecord( "Cure", count ); }
	/// <summary>
	/// These counts use the single-type record keys, e.g. "Records/Cure".
	/// </summary>
	public static int GetCureCount() { return GetRecord( "Cure" ); }

	public static void SetRegisterBoxerCount( int count ) { SetRecord( "RegisterBoxer", count ); }
	public static int GetRegisterBoxerCount() { return GetRecord( "RegisterBoxer" ); }
	#endregion

	#region Review
	/// <summary>
	/// ¾Ïº¹±Ç Ç¥½Ã È½¼ö(°áÁ¤¿Ü, ÃëÀÎ¿Ü)
	/// </summary>
	public static int GetReviewShowCount()
	{
		string key = "Review/Showed";

		return PlayerPrefsX.GetInt( key, 0 );
	}

	public static void SetReviewShowCount( int count )
	{
		string key = "Review/Showed";

		PlayerPrefsX.SetInt( key, count );
	}

	/// <summary>
	/// ¾Ïº¹±Ç Ç¥½Ã ÁÖ±â(»ý¼ºÀÚ¿Ü ¹«½Ã °¡ ±âº»ÀÌ 0ÀÎ °æ¿ì)
	/// </summary>
	public static int GetReviewPeriod()
	{
		string key = "Review/Period";

		return PlayerPrefsX.GetInt( key, 0 );
	}

	public static void SetReviewPeriod( int period )
	{
		string key = "Review/Period";

		PlayerPrefsX.SetInt( key, Mathf.Max( 0, period ) );
	}

	/// <summary>
	/// ¼³¹®Ä«µå¸¦ ´õÀÌ»ó º¸¿©ÁÖ¸é ¾ÈµÈ´Ù.
	/// </summary>
	public static bool IsReviewDone()
	{
		// Review is done once the shown count reaches the configured limit; OnReviewDone forces
		// this by setting the count to that limit.
		return SaveData.GetReviewShowCount() >= Constants.reviewCount;
	}

	/// <summary>
	/// ¼³¹®Ä«µå¸¦ º¸¿©ÁÖ´Â ½ÃÁ¡ÀÎÁö.
	/// </summary>
	public static bool IsReviewTime()
	{
		// The stored period is a countdown: 0 means show now and restart the count, and any other
		// value is decremented. With a reviewPeriod of 3, calls return true, false, false, true,
		// as the stored period goes 2, 1, 0.
		if ( IsReviewDone() ) { return false; }

		// º¸¿©ÁÙ ½ÃÁ¡ÀÎÁö.
		var period = SaveData.GetReviewPeriod();
		// ½ÃÁ¡ÀÌ¶ó¸é
		if ( 0 == period )
		{
			// ½ÃÁ¡À» ¼³Á¤ÇÑ´Ù.
			SaveData.SetReviewPeriod( Constants.reviewPeriod - 1 );
			return true;
		}

		// ¾Æ´Ï¸é ½ÃÁ¡ÀÌ ¾Æ´Ï´Ù.
		SaveData.SetReviewPeriod( period - 1 );
		return false;
	}

	/// <summary>
	/// ¼³¹®Ä«µå°¡ ÀÌ¹Ì ³ª¿Â »óÅÂ¸é Ãß°¡·Î º¸¿©ÁÙ ÇÊ¿ä ¾øÀ½.
	/// </summary>
	public static void OnReviewDone() { SaveData.SetReviewShowCount( Constants.reviewCount ); }

	/// <summary>
	/// Each call adds one showing, moving toward the IsReviewDone limit.
	/// </summary>
	public static void OnReviewShowed() { SaveData.SetReviewShowCount( SaveData.GetReviewShowCount() + 1 ); }
	#endregion

	#region Product Gift
	/// <summary>
	/// Gifts form a first-in, first-out queue kept as two parallel arrays, indexes and amounts,
	/// which must stay the same length; a push appends to both.
	/// </summary>
	public static void PushGiftItem( int itemIndex, int itemAmount )
	{
		List<int> indexes = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemIndexes", 0, 0 ) );
		List<int> amounts = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemAmounts", 0, 0 ) );

		indexes.Add( itemIndex );
		amounts.Add( itemAmount );

		PlayerPrefsX.SetIntArray( "GiftItemIndexes", indexes.ToArray() );
		PlayerPrefsX.SetIntArray( "GiftItemAmounts", amounts.ToArray() );
	}

	/// <summary>
	/// Takes the oldest entry from the front of both arrays; on an empty queue both outputs are set
	/// to -1 and nothing is written.
	/// </summary>
	public static void PopGiftItem( ref int itemIndex, ref int itemAmount )
	{
		List<int> indexes = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemIndexes", 0, 0 ) );
		List<int> amounts = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemAmounts", 0, 0 ) );

		if ( indexes.Count < 1 )
		{
			itemIndex = -1;
			itemAmount = -1;
			return;
		}

		itemIndex = indexes[0];
		itemAmount = amounts[0];

		indexes.RemoveAt( 0 );
		amounts.RemoveAt( 0 );

		PlayerPrefsX.SetIntArray( "GiftItemIndexes", indexes.ToArray() );
		PlayerPrefsX.SetIntArray( "GiftItemAmounts", amounts.ToArray() );
	}

	public static int GetGiftItemCount()
	{
		List<int> indexes = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemIndexes", 0, 0 ) );
		List<int> amounts = new List<int>( PlayerPrefsX.GetIntArray( "GiftItemAmounts", 0, 0 ) );

		// A length mismatch clears both stored arrays; the returned count is the length of the
		// index list read before that reset.
		if ( indexes.Count != amounts.Count )
		{
			PlayerPrefsX.SetIntArray( "GiftItemIndexes", new int[0] );
			PlayerPrefsX.SetIntArray( "GiftItemAmounts", new int[0] );
		}

		return indexes.Count;
	}
	#endregion
	#endregion
	#region ----Gacha----
	/// <summary>
	/// Only raises the stored best, like SetLeagueBestMoney, but under the EventLeague prefix.
	/// </summary>
	public static void SetEventLeagueBestMoney( string name, int money )
	{
		int _money = GetEventLeagueBestMoney( name );
		if ( money > _money )
			PlayerPrefsX.SetInt( "EventLeague/BestMoney/" + name, money );
	}
    #region ÀÌº¥Æ® ¸®±×»ý¼º Å¸ÀÓÀ» ¿©±â¼­ ÄÁÆ®·Ñ On/Off
	public static void SetEventLeagueTerm( int level,DateTime date)
	{        
        // The date is stored as DateTime.ToString() text, so readers of GetEventLeagueTerm must
        // parse that format; an absent term reads as an empty string.
        PlayerPrefsX.SetString("EventLeague/Term/" + level,date.ToString());
	}

    public static string GetEventLeagueTerm(int level)
    {
        return PlayerPrefsX.GetString("EventLeague/Term/" + level,string.Empty);
    }

    public static void DeleteEventLeagueTerm(int level)
    {
        PlayerPrefsX.DeleteKey("EventLeague/Term/" + level);
    }
    #endregion

	public static int GetEventLeagueBestMoney( string name )
	{
		return PlayerPrefsX.GetInt( "EventLeague/BestMoney/" + name, 0 );
	}

    /// <summary>
    /// One fixed key holds a single pending reward id, so a new call replaces any earlier one.
    /// </summary>
    public static void SetChampionReward(string GachaID)
    {
        PlayerPrefsX.SetString("EventLeague/haveReward/", GachaID);
    }

    public static void DeleteChampionReward(string GachaID)
    {
        // Deletes the single fixed key; the argument does not affect which entry is removed.
        PlayerPrefsX.DeleteKey("EventLeague/haveReward/");
    }

    public static string GetChampionReward()
    {
        // Returns null rather than an empty string when no reward is stored.
        return PlayerPrefsX.GetString("EventLeague/haveReward/", null);
    }



	public static void SetEventLeagueLosingStreaks( int count )
	{
		PlayerPrefsX.SetInt( "EventLeague/LosingStreaks", count );
	}

	public static int GetEventLeagueLosingStreaks()
	{
		return PlayerPrefsX.GetInt( "EventLeague/LosingStreaks", 0 );
	}

	/// <summary>
	/// ½ÃÇèÀÌ ³¡³ª±â Àü¿¡ ³ª°£ È½¼ö
	/// </summary>
	public static int GetEventMatchLeaveCount() { return GetEventCount( "LeaveEventMatch" ); }
	public static void SetEventMatchLeaveCount( int count ) { SetEventCount( "LeaveEventMatch", count ); }

	public static int GetEventLeagueRankPts()
	{
		return PlayerPrefsX.GetInt( "EventLeague/RankPts", 0 );
	}

	public static void SetEventLeagueRankPts( int count )
	{
		PlayerPrefsX.SetInt( "EventLeague/RankPts", count );
	}

	public static void SetNewestEventLeague( string name )
	{
		string key = "NewestEventLeague";

		// Same empty-deletes rule as SetNewestLeague; name must not be null.
		if ( name.Length == 0 )
			PlayerPrefsX.DeleteKey( key );
		else 
			PlayerPrefsX.SetString( key, name );
	}

    public static void SetLastleagueChampionLevel(int level)
    {
        PlayerPrefsX.SetInt("LastChampionLevel", level);
    }

    public static int GetLastleagueChampionLevel()
    {
        // Returns -1 when no champion level has been stored.
        return PlayerPrefsX.GetInt("LastChampionLevel", -1);
    }

	public static string GetNewestEventLeague()
	{
		string key = "NewestEventLeague";

		return PlayerPrefsX.GetString( key );
	}

	/// <summary>
	/// Mirrors SetLeagueUnlocked over the UnlockedEventLeague keys, updating NewestEventLeague when
	/// the prior state was missing or false.
	/// </summary>
	public static void SetEventLeagueUnlocked( string name, bool unlocked )
	{
		if ( null == name ||
			0 == name.Length )
		{
			return;
		}

		string key = "UnlockedEventLeague/" + name;
		bool newUnlocked = true;
		if ( PlayerPrefsX.HasKey( key ) && GetEventLeagueUnlocked( name ) )
			newUnlocked = false;

		PlayerPrefsX.SetBool( key, unlocked );

		if ( newUnlocked )
			SetNewestEventLeague( name );
	}

	public static bool GetEventLeagueUnlocked( string name )
	{
		string key = "UnlockedEventLeague/" + name;

		return PlayerPrefsX.GetBool( key, false );
	}

	public static void SetEventLeagueLevel( string name, int level )
	{
		string key = "EventLeagueLevel/" + name;

		// Keeps the higher of the stored and requested levels, as SetLeagueLevel does.
		int _level = PlayerPrefsX.GetInt( key );
		PlayerPrefsX.SetInt( key, Mathf.Max( level, _level ) );
	}

	public static int GetEventLeagueLevel( string name )
	{
		string key = "EventLeagueLevel/" + name;

		return PlayerPrefsX.GetInt( key, 0 );
	}
	#endregion
}
