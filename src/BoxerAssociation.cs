/*
 * Keeps the roster of fighters. Built-in fighters come from the enemy attribute table, and custom
 * fighters are stored in PlayerPrefsX under keys shaped like
 * BoxerAssociation/CustomBoxers/<name>/<field>. Load must run first: it fills a dictionary keyed
 * by name, builds the ranking list, sets lock states and picks the challenger. Later calls for
 * match results, unlocks, registration and deletion keep the ranking list, the locked and cleared
 * counts and the challenger in step. Lookups by name ignore case because the dictionary keys are
 * lowercased, and custom fighters are first soft-deleted with a flag and purged later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class BoxerAssociation
{
	/// <summary>
	/// These key parts are joined with "/" to form PlayerPrefsX keys. For example, list entry 2 is
	/// stored under "BoxerAssociation/NameList/2".
	/// </summary>
	protected static string keyCount = "NumCustomBoxer";
	protected static string keyList = "NameList";
	protected static string keyRoot = "BoxerAssociation";
	protected static string keyBoxer = "CustomBoxers";
	protected static string keyFace = "Face";
	protected static string keyRef = "Reference";
	protected static string keySkin = "Skin";
	protected static string keyDelete = "Deleted";
	
	#region property
	/// <summary>
	/// Makes a second Load call return without touching the loaded roster or its counters.
	/// </summary>
	protected bool _Loaded = false;
	
	/// <summary>
	/// Keyed by lowercased name. Built-in and custom fighters share this map.
	/// </summary>
	protected Dictionary<string, BoxerData> _boxers = new Dictionary<string, BoxerData>();
	public Dictionary<string, BoxerData> boxers
	{
		get{ return _boxers;}
	}
	
	/// <summary>
	/// Custom names in their original casing and in save order. This list is persisted as the
	/// NameList entries.
	/// </summary>
	protected List<string> _customboxers = new List<string>();
	
	/// <summary>
	/// Hidden fighters and removed custom fighters are kept out. The list is sorted with
	/// BoxerDataComparer.
	/// </summary>
	protected List<BoxerData> _rankingList = new List<BoxerData>();	// only for unlocked boxer
	
	/// <summary>
	/// Holds only the names unlocked by the most recent UnlockBoxer call, because it is cleared at
	/// the start of that call.
	/// </summary>
	protected List<string> _unlockedBoxers = new List<string>();
	public List<string> unlockedBoxers
	{
		get{ return _unlockedBoxers;}
	}
	
	/// <summary>
	/// Increased in UpdateUnlockState and decreased by UnlockBoxer.
	/// </summary>
	protected int _NumLockedBoxer = 0;
	public int lockedCount
	{
		get{ return _NumLockedBoxer;}
	}
	
	/// <summary>
	/// Counts built-in fighters with at least one win. Custom fighters never count, because
	/// OnGameOver returns early for them.
	/// </summary>
	protected int _NumCleared = 0;
	public int clearCount
	{
		get{ return _NumCleared;}
	}
	
	public int boxerCount
	{
		get{ return _rankingList.Count;}
	}
	
	public int customBoxerCount
	{
		get{ return _customboxers.Count;}
	}
		
	protected BoxerData _challenger = null;
	public BoxerData challenger
	{
		get{ return _challenger;}
	}
	
	/// <summary>
	/// Cleared means at least one win. Custom fighters in the ranking list are left out of the total.
	/// </summary>
	public bool isClearAll
	{
		// For example, 10 ranked fighters of which 2 are custom, with 8 cleared, gives true.
		get{ return clearCount == boxerCount - CountRankedCustomBoxers(); }
	}
	
	private int CountRankedCustomBoxers()
	{
		int count = 0;
		foreach( BoxerData boxer in _rankingList )
			if( boxer.custom ) count++;
		return count;
	}
	
	public bool unlockAll
	{
		get { return _NumLockedBoxer == 0; }
	}
	
	#endregion property
	
	#region for out-game
	public bool IsExist( string name )
	{
		string temp = name.ToLower();
		if( !_boxers.ContainsKey( temp ) )
			return false;
		return true;
	}
	
	public BoxerData GetBoxer( string name )
	{
		string temp = name.ToLower();
		if( !_boxers.ContainsKey( temp ) )
			return null;
		return _boxers[temp];
	}

	public BoxerData GetBoxer(int index)
	{
		// An index past the end returns null rather than throwing.
		if( index >= _rankingList.Count )
			return null;
		return _rankingList[ index ];
	}
	
	
	public string GetDisplayName(string id)
	{
		var boxer = GetBoxer (id);
		if (null == boxer) return "";
		return GetDisplayName (boxer);
	}
	public string GetDisplayName( BoxerData boxer )
	{
		if (boxer.custom) return boxer.name;
		// The string table key is built from the name, with spaces and hyphens turned into
		// underscores and the result upper-cased. So "Iron-Jaw" looks up UIText_Enemy_IRON_JAW,
		// and the raw name is used when the table returns its error string.
		string item = string.Format("UIText_Enemy_{0}",boxer.name.Replace(' ','_').Replace('-','_').ToUpper());
		string name = StringTable.instance.GetItem(item);
		return StringTable.errorString == name ? boxer.name : name;
	}
	
	public int GetRankingIndex( string name )
	{
		BoxerData boxer = GetBoxer( name );
		// Returns -1 for an unknown name, since the list holds no null entries.
		return _rankingList.IndexOf( boxer );
	}
	
	public EnemyAttribute GetAttribute( string name )
	{
		string temp = name.ToLower();
		if( !_boxers.ContainsKey( temp ) )
			return null;
		
		return _boxers[temp].attribute;
	}
	
	public string GetBoxerName(int index)
	{
		if( index >= _rankingList.Count )
			return string.Empty;
		
		return _rankingList[ index].name;
	}
	
	public int GetUnlockBoxer(int index)
	{
		// Looks only at the first built-in fighter after index. It returns that fighter's index if
		// it is still locked, and -1 otherwise.
		for(int i=index+1; i<_rankingList.Count; i++)
		{
			BoxerData boxer = _rankingList[i];
			if( boxer.realName.Length > 0 )
				continue; // skip custom boxer
			
			if( boxer.unlocked )
				return -1;
			else
				return i;
		}
		
		return -1; // error
	}
	
	public string GetStrongestBoxer()
	{
		// Walks from the end of the ranking list, so the result is the last unlocked built-in
		// fighter in sort order.
		for( int i = _rankingList.Count -1; i >= 0; i-- )
		{
			BoxerData boxer = _rankingList[ i ];
			if( boxer.custom || !boxer.unlocked) continue;
			return boxer.name;
		}
		return string.Empty;
	}
	
	public bool IsChallenger( int index )
	{
		BoxerData boxer = GetBoxer( index );
		// Also returns true when the lookup gives null and no challenger is set, since both sides
		// are then null.
		return challenger == boxer;
	}
	
	public bool IsChallenger( string name )
	{
		BoxerData boxer = GetBoxer( name );
		return challenger == boxer;
	}

	
	public int UnlockBoxer(string defeat )
	{
		int unlockCount = 0;
		
		// Custom and already unlocked fighters are skipped. Each fighter whose condition passes
		// for the defeated name is unlocked, saved and counted.
		_unlockedBoxers.Clear();
		foreach( BoxerData boxer in _rankingList )
		{
			if( boxer.custom || boxer.unlocked )
				continue;
			
			BoxerUnlockCondition cond = boxer.unlockCondition;
			if( null != cond && cond.Check( defeat ) )
			{
				SaveData.SetBoxerUnlocked( boxer.name, true );
				boxer.unlocked = true;
				_unlockedBoxers.Add( boxer.name );
				unlockCount++;
			}
		}
		
		// The challenger is recomputed only when at least one fighter was unlocked.
		_NumLockedBoxer -= unlockCount;
		if( unlockCount > 0 )
			UpdateChallenger();
		
		return unlockCount;
	}
	
	public void UpdateRankingList( bool reset )
	{
		// With reset, the list is rebuilt from every fighter in the map whose hide is false.
		// Without reset, it is only re-sorted after an add or a remove.
		if( reset )
		{
			_rankingList.Clear();
			foreach( BoxerData boxer in _boxers.Values )
			{
				if( boxer.hide )
					continue;
				
				_rankingList.Add( boxer );
			}
		}
		_rankingList.Sort( new BoxerDataComparer());
	}
	
	// 랭킹 리스트 앞에서부터 1명까지는 unlock, 그 다음은 저장된 unlock 상태를 따른다.
	public void UpdateUnlockState()
	{
		// The first built-in fighter in ranking order is always unlocked. Every later one takes
		// its saved state, and each one still locked adds to _NumLockedBoxer.
		int numAlwaysUnlockedBoxer = 1;
		
		foreach( BoxerData boxer in _rankingList )
		{
			// skip custom boxer.
			if( 0 < boxer.realName.Length )
				continue;

			if( numAlwaysUnlockedBoxer > 0 )
			{
				boxer.unlocked = true;
				numAlwaysUnlockedBoxer--;
			}
			else
			{
				boxer.unlocked = SaveData.GetBoxerUnlocked( boxer.name );
				if( !boxer.unlocked )
					_NumLockedBoxer++;
			}
		}
	}
	
	// 아직 숨겨진 놈 있으면 숨겨진 놈 바로 앞의 놈
	// 아직 숨겨진 놈 없으면 0승인 놈중 랭킹이 가장 높은 놈.
	public void UpdateChallenger()
	{
		BoxerData boxer = null;
		
		// While any fighter is locked, the challenger is the last unlocked built-in fighter before
		// the first locked entry. For example, with ranks 0 to 2 unlocked and rank 3 locked, rank
		// 2 is picked. Otherwise, if not all fighters are cleared, the pick is the built-in
		// fighter with no wins that lies nearest the end of the list. If neither case applies, the
		// challenger is null.
		if( 0 < lockedCount )
		{
			int i=0;
			for( i=0; i<_rankingList.Count; i++ )
			{
				BoxerData temp = _rankingList[i];
				if( temp.unlocked && !temp.custom)
					boxer = temp;
				if( !temp.unlocked )
						break;
			}
		}
		else if( !isClearAll )
		{
			for( int i=_rankingList.Count-1; i>=0; i-- )
			{
				// skip custom boxer.
				if( _rankingList[i].custom ) 
						continue;

				if( _rankingList[i].win == 0 )
				{
					boxer = _rankingList[i];
					break;
				}
			}
		}
		
		_challenger = boxer;
	}
	
	#endregion for out-game

	#region for in-game
	public bool IsAvailableName( string name )
	{
		BoxerData boxer = GetBoxer( name );
		// A name is free when no fighter has it or when its owner is soft-deleted.
		if( null != boxer && !boxer.deleted )
			return false;
		
		return true;
	}
	
	// 사용할 수 있는 이름인지 체크해가면서 덮어씌워지고 있다.
	// 이행시에 덮어씌워질 요인은 없음.
	public void Register( string name, string reference, int skin, StatUpgradeInfo upgrades )
	{
		BoxerData boxer = GetBoxer( name );
		if( null != boxer && !boxer.deleted )
		{
			Debug.Log( "Already Exists" );
			return;
		}
		
		// The reference name must belong to a fighter already in the map, whose attribute the new
		// fighter takes.
		EnemyAttribute attr = GetAttribute( reference );
		if( null == attr )
		{
			Debug.Log( "Can't find the attribute" );
			return;
		}

		string lowName = name.ToLower();
		// A soft-deleted custom fighter with the same name is purged for good first. The name list
		// is not saved here because SaveCustomBoxerList runs further down.
		if( null != boxer && boxer.custom )
			Delete( boxer.realName, true, false );
		
		boxer = new BoxerData( name );
		boxer.SetAttribute( attr );
		boxer.SetUpgrades( upgrades );
		
		// The fee is read before the new fighter is added, so registering the first custom fighter
		// is free.
		int fee = registrationFee;
		// 얼굴 파일 옮기기
		string tempFacefile = TextureUtil.tempCacheFilePath;
		// The face image is copied from the temp cache to persistentDataPath/<lowercased
		// name>.png, overwriting any file there. The texture cached for that path is then
		// unloaded.
		if( File.Exists( tempFacefile ) )
		{
			string targetFacefile =Path.Combine( Application.persistentDataPath, lowName + ".png" );
			File.Copy( tempFacefile, targetFacefile, true );
			boxer.SetFaceFileName( targetFacefile );
			
			// 혹시나 싶어서 텍스처 언로드 해준다.
			ResourceManager.UnloadTexture( targetFacefile );
		}
		
		if( null != ShopData.instance )
		{
			int[] items = ShopData.instance.GetCustomBoxerItems(true);
			
			int index = 0;	// body category
			// Index 0 of the shop item array is the body slot, and the chosen skin goes there.
			if( null != items && index < items.Length )
				items[index] = skin;
			boxer.SetItems( items );
		}
		
		// Writing by key replaces a soft-deleted fighter of the same name. That fighter was
		// removed above, so _customboxers holds the name only once.
		_boxers[lowName] = boxer;
		_customboxers.Add( name );
		_rankingList.Add( boxer );
		UpdateRankingList( false );
		// Save writes the fighter's own keys, and the list save then writes the count and the name
		// entries.
		Save( boxer );
		SaveCustomBoxerList(); // for new items
		
		// 코코 까기.
		int currentTallenor = SaveData.GetTallenor();
		SaveData.SetTallenor( currentTallenor - fee );
		
		// 등록 횟수 증가.
		SaveData.SetRegisterBoxerCount( SaveData.GetRegisterBoxerCount() + 1 );
		
		GameManager.instance.achievementManager.OnRegisterBoxer();
	}
	
	public int registrationFee
	{
		// Zero while no custom fighter exists, and the configured fee otherwise.
		get { return customBoxerCount == 0 ? 0 : Constants.instance.registrationFee; }
	}
	
	public void Load()
	{
		if( _Loaded )
			return;
		
		if( null == Constants.instance )
		{
			Debug.Log( "No Constants instance" );
			return;
		}
		
		// Built-in fighters are loaded first, so LoadCustomBoxer rejects any custom name that
		// matches one of them as a duplicate.
		_boxers.Clear();
		
		// load unchenged boxer
		EnemyAttribute[] attrTable = Constants.instance._enemyAttributeTable;
		foreach( EnemyAttribute attr in attrTable )
		{
			string lowName = attr.name.ToLower();
			
			BoxerData boxer = new BoxerData( attr );
			boxer.Load();
			if( 0 < boxer.win )
				_NumCleared++;
			
			_boxers[ lowName ] = boxer;
		}

		// load custom boxer
		LoadCustomBoxers();
		
		// Order matters here: the ranking list must exist before unlock states are set, and both
		// must be done before the challenger is chosen.
		UpdateRankingList( true );
		UpdateUnlockState();
		UpdateChallenger();
		
		_Loaded = true;
	}
	
	private void LoadCustomBoxers()
	{
		LoadCustomBoxerList();
		foreach( string name in _customboxers )
		{
			LoadCustomBoxer( name );
		}
	}
	
	private void LoadCustomBoxer( string name )
	{
		// Every per-fighter key sits under this head, using the name as it is stored in the list.
		string keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name );
		if( IsExist( name ) )
		{
			Debug.Log( "Duplicated Name : " + name );
			return;
		}
	
		string refName = PlayerPrefsX.GetString( string.Format("{0}/{1}", keyHead, keyRef ));
		EnemyAttribute refAttr = GetAttribute( refName );
		// A fighter whose reference attribute no longer exists is skipped entirely.
		if( null == refAttr )
			return;

		BoxerData boxer = new BoxerData( name );
		
		StatUpgradeInfo upgrades = new StatUpgradeInfo();
		upgrades.Load( keyHead );

		bool deleted = PlayerPrefsX.GetBool( string.Format("{0}/{1}", keyHead, keyDelete), false );
		
		string org = PlayerPrefsX.GetString ( string.Format("{0}/{1}", keyHead,keyFace ));

		// Only the file name of the stored path is kept, and it is joined to the current
		// persistentDataPath.
		string target = Path.Combine( Application.persistentDataPath, Path.GetFileName(org) );
		boxer.SetFaceFileName( target );
		
		boxer.SetAttribute( refAttr );
		boxer.SetUpgrades( upgrades );
		boxer.deleted = deleted;
		
		if( null != ShopData.instance )
		{
			int[] items = ShopData.instance.GetCustomBoxerItems(true);
			int bodyItem = PlayerPrefsX.GetInt( string.Format("{0}/{1}", keyHead, keySkin), -1);
			
			int index = 0;	// body category
			if( null != items && index < items.Length )
				items[index] = bodyItem;
			boxer.SetItems( items );
		}
		
		_boxers[name.ToLower()] = boxer;
		// Soft-deleted fighters go into the map but not into the ranking list, so they can still
		// be found by name.
		if( !boxer.deleted )
			_rankingList.Add(  boxer );
	}
	
	public void Delete( string name, bool permanently )
	{
		Delete( name, permanently, true );
	}
	
	public void Delete( string name, bool permanently, bool save )
	{
		// In both modes the fighter in memory is taken out of the ranking list and flagged
		// deleted.
		BoxerData boxer = GetBoxer( name );
		if( null != boxer )
		{
			_rankingList.Remove( boxer );
			boxer.deleted = true;
			UpdateRankingList( false );
		}
		
		string keyHead = string.Empty;
		// A permanent delete removes the saved keys and upgrades and drops the name from the
		// custom list and the map, and it saves the list only when save is true. A soft delete
		// only writes the Deleted flag, and the fighter stays in the map.
		if( permanently )
		{
			keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name );
			
			PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyFace ));
			PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keySkin ));
			PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyRef ));
			PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyDelete )); 
	
			StatUpgradeInfo.Delete( keyHead );

			_customboxers.Remove( name );
			_boxers.Remove( name.ToLower() );
			
			if( save )
				SaveCustomBoxerList(); // for delete flag
		}
		else
		{
			keyHead = string.Format("{0}/{1}/{2}/{3}", keyRoot, keyBoxer, name, keyDelete );
			PlayerPrefsX.SetBool( keyHead, true );
		}
	}
	
	public void ClearDeletedCustomBoxers()
	{
		// Names are gathered first because Delete removes entries from _customboxers, which must
		// not change while it is being enumerated.
		List<string> deleteList = new List<string>();
		
		foreach( string name in _customboxers )
		{
			BoxerData boxer = GetBoxer( name );
			if( null == boxer )
				continue;

			if( boxer.deleted )
				deleteList.Add( name );
		}
		
		foreach( string name in deleteList )
		{
			Delete( name, true, false );
		}
		
		SaveCustomBoxerList();
	}
	
	private void LoadCustomBoxerList()
	{
		_customboxers.Clear();

		string keyHead = string.Format("{0}/{1}", keyRoot, keyCount );
		
		int count = PlayerPrefsX.GetInt( keyHead, 0);
		if( count == 0 )
			return;
		
		for(int i=0; i<count; i++ )
		{
			keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
			string item = PlayerPrefsX.GetString( keyHead );
			// Empty entries are skipped, so the loaded list can be shorter than the stored count.
			if( null == item  || 0 == item.Length )
				continue;
			
			_customboxers.Add( item );
		}
	}
	
	private void SaveCustomBoxerList()
	{
		// save count
		string keyHead = string.Format("{0}/{1}", keyRoot, keyCount );
		// The old count defaults to the current count when none is stored. Entries between the new
		// count and the old count are deleted, so a shrinking list leaves no stale names. For
		// example, going from 5 to 3 deletes entries 3 and 4.
		int beforeCount = PlayerPrefsX.GetInt( keyHead, _customboxers.Count );
		PlayerPrefsX.SetInt( keyHead, _customboxers.Count );
		
		// save list
		for( int i=0; i<_customboxers.Count; i++ )
		{
			keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyList, i );
			PlayerPrefsX.SetString( keyHead, _customboxers[i] );
		}

		// delete items from the count
		for( int i=_customboxers.Count; i<beforeCount; i++ )
		{
			keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
			PlayerPrefsX.DeleteKey( keyHead );
		}
	}
	
	private void Save( BoxerData boxer )
	{
		// Built-in fighters have an empty realName and are never written here.
		if( null == boxer.realName || 0 == boxer.realName.Length )
			return;

		string keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, boxer.realName);
		PlayerPrefsX.SetString( string.Format("{0}/{1}", keyHead, keyRef ), boxer.attribute.name );
		PlayerPrefsX.SetString( string.Format("{0}/{1}", keyHead, keyFace ), boxer.faceFileName );
		PlayerPrefsX.SetInt( string.Format("{0}/{1}", keyHead, keySkin ), boxer.skin );
		PlayerPrefsX.SetBool( string.Format("{0}/{1}", keyHead, keyDelete ), boxer.deleted ); 
		
		if( null != boxer.upgrades )
		{
			boxer.upgrades.Save( keyHead );
		}
	}
	#endregion for in-game

	#region debug
	/// <summary>
	/// Works from the stored list directly, whether or not anything is loaded. It zeroes the count
	/// before deleting each fighter's keys, and it logs any exception instead of throwing.
	/// </summary>
	public static void Reset()
	{
		try
		{
			string keyHead = string.Format("{0}/{1}", keyRoot, keyCount );
			int count = PlayerPrefsX.GetInt( keyHead, 0);
			if( count == 0 )
				return;
			
			PlayerPrefsX.SetInt( keyHead, 0 ); // for finding bug condition.
			
			for(int i=0; i<count; i++ )
			{
				keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
				string name = PlayerPrefsX.GetString( keyHead );
				
				if( null == name || 0 == name.Length)
					continue;
				
				keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyBoxer, name);
				PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyFace ));
				PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keySkin ));
				PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyRef ));
				PlayerPrefsX.DeleteKey( string.Format("{0}/{1}", keyHead, keyDelete )); 
				StatUpgradeInfo.Delete( keyHead );
				
				// delete item
				keyHead = string.Format("{0}/{1}/{2}", keyRoot, keyList, i);
				PlayerPrefsX.DeleteKey( keyHead );
			}
		}
		catch( Exception e )
		{
			Debug.Log( e.Message );
		}
	}
	#endregion
	
	//===================================================================
	// just for combat result
	//===================================================================

	public void OnGameOver( bool win, string enemyName)
	{
		BoxerData curEnemy = GetBoxer( enemyName);
		if (curEnemy == null || curEnemy.custom) return;
				
		if( win )
		{
			// The post-increment compares the old value, so only a fighter's first win raises the
			// cleared count. Setting win also saves the match record.
			if( 0 == curEnemy.win++ )
				_NumCleared++;
		}
		else
		{
			curEnemy.lose++;
		}
	}	

}
