/*
 * Popup that shows a league's emblem, prize money text, a continue prompt and a centred row of
 * reward item icons. Enabling marks it dirty so the next Update runs Refresh once, and disabling
 * destroys the icons that Refresh created. The league comes from leagueID when it is set and falls
 * back to the league manager's current league. The prize money and reward items always come from
 * the league manager.
 */
using UnityEngine;

public class UIPopupCareer : UIPanel {
	public PackedSprite _LeagueMark;
	public SpriteText[] _DescTextPrize;
	public SpriteText[] _DescTextMsg;
	public Vector3 _IconOffset;
	
	protected string _LeagueID;
	protected GameObject[] _ItemIcons;
	
	protected bool dirty = false;
	
	public string leagueID
	{
		get { return _LeagueID; }
		
		set { _LeagueID = value; }
	}
	
	/// <summary>
	/// Falls back to the current league when the id is null, empty or not found.
	/// </summary>
	LeagueInfo GetLeagueInfo()
	{
		LeagueInfo info = null;
		if( null != _LeagueID && 0 < _LeagueID.Length )
		{
			info = Constants.instance.GetLeagueInfo( _LeagueID );
		}
		
		if( null == info )
		{
			info = GameManager.leagueManager.leagueInfo;
		}
		
		return info;
	}
	
	void OnEnable()
	{
		dirty = true;
	}
	
	void OnDisable()
	{
		RemoveItemIcons();
	}
	
	void Update()
	{
		if( dirty )
		{
			Refresh();
			dirty = false;
		}
	}
	
	public void Refresh()
	{
		LeagueInfo info = GetLeagueInfo();
		if( null != _LeagueMark )
		{
			_LeagueMark.PlayAnim( info.id );
		}
		
		string desc = string.Empty;
		{
			desc = StringTable.instance.GetItem( StringTable.StringId.WorldSeries_PrizeDesc );
			SetPrizeDescText( string.Format( desc, GameManager.leagueManager.prizeMoney ) );
		}
		
		{
			desc = StringTable.instance.GetItem( StringTable.StringId.WorldSeries_Continue );
			SetDescText( string.Format( desc, info.displayName ) );
		}
		
		CreateItemIcons( GameManager.leagueManager.rewardItems );
	}
	
	void SetDescText( string str )
	{
		foreach( SpriteText desc in _DescTextMsg )
		{
			desc.Text = str;
		}
	}
	
	void SetPrizeDescText( string str )
	{
		foreach( SpriteText desc in _DescTextPrize )
		{
			desc.Text = str;
		}
	}
	
	void CreateItemIcons( int[] prizeItems )
	{
		// Slots whose shop item has no icon prefab stay null and are skipped when positioning, but
		// they still take up a place in the row.
		_ItemIcons = new GameObject[ prizeItems.Length ];
		
		for( int i = 0 ; i < prizeItems.Length ; i++ )
		{
			ShopItemInfo item = ShopData.instance.GetItemInfo( prizeItems[i] );
			GameObject icon = item.GetIconPrefab();
			
			if( null == icon ) continue;
			
			_ItemIcons[i] = CommonAction.CreateGameObjectAndAttach( icon, this.gameObject );
			
			UIListItem listItem = _ItemIcons[i].GetComponent<UIListItem>();
			
			if( null != listItem )
			{
				listItem.controlIsEnabled = false;
				listItem.selected = true;
			}
		}
		
		// Spacing uses the first icon's UIListItem width; if that icon or component is missing,
		// right stays 0 and every icon sits at the offset.
		float right = 0;
		if( 0 < _ItemIcons.Length && null != _ItemIcons[0] )
		{
			UIListItem listItem = _ItemIcons[0].GetComponent<UIListItem>();
			if( null != listItem )
			{
				right = listItem.width;
			}
		}
		
		Vector3 vicon= _IconOffset;
		float count = (float)_ItemIcons.Length;
		float brank = right * 0.1f;
		
		// The row is centred on _IconOffset.x: three icons of width 100 give a gap of 10 and a
		// total width of 320, so the icons land at x offsets -110, 0 and 110.
		float totalWidth = count * right + ( count - 1.0f ) * brank;
		vicon.x += ( -totalWidth + right ) * 0.5f;
		
		foreach( GameObject icon in _ItemIcons )
		{
			if( null != icon ) icon.transform.localPosition = vicon;
			vicon.x += right + brank;
		}
	}
	
	void RemoveItemIcons()
	{
		if( null != _ItemIcons )
		{
			for( int i = 0 ; i < _ItemIcons.Length ; i++ )
			{
				CommonAction.SafeDestroy( _ItemIcons[i] );
				_ItemIcons[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Confirming ends the popup and then switches the game to league mode.
	/// </summary>
	void OnYes()
	{
		GUIEventHandler.instance.EndPopup();
		GameManager.instance.ChangeToLeagueMode();
	}
	
	void OnNo()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	void OnClose()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
