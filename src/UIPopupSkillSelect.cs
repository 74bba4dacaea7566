/*
 * Popup list for choosing the equipped mega-punch skill. CreateItems fills the list with one entry
 * per mega-punch that has an icon, adds a level badge to skills with more than one level, and
 * preselects the equipped skill. RefreshIcons then adds lock overlays for untrained skills and
 * gift overlays for event skills. The list is rebuilt by Update whenever it is empty and is
 * cleared on disable, while lockedItems and _levels map list entries and skills to the overlay
 * objects made for them. Selecting an entry equips it through the skill manager unless it is
 * locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupSkillSelect : UIPanel {
	public GameObject 	_LevelTextPrefab;

	public UIAreaList	listItems;
	
	protected bool		created = false;
	/// <summary>
	/// Lock overlay created for each list entry whose skill is untrained; RefreshIcons adds and
	/// removes entries.
	/// </summary>
	protected Dictionary<UIListItem, GameObject> lockedItems = new Dictionary<UIListItem, GameObject>();
	/// <summary>
	/// Level badge objects per skill, filled by CreateItems and read by UpdateLevelTexts.
	/// </summary>
	protected Dictionary<SkillAttribute, LEVELTEXT_INFO> _levels = new Dictionary<SkillAttribute, LEVELTEXT_INFO>();
	
	#region Properties
	#endregion
	#region Interfaces
	#endregion
	#region Unity
	void OnEnable()
	{		
		// Nothing is built before the panel has started; Update builds the list whenever it is
		// empty.
		bool start = m_started;
		if( !start ) return;
		
		if( !created ) CreateItems();
		
		RefreshIcons();
		UpdateLevelTexts();
	}
	
	void Update()
	{
		// An empty list, such as one cleared by OnDisable, is rebuilt here.
		if( 0 == listItems.Count )
		{
			CreateItems();
			UpdateLevelTexts();
		}
	}
	
	void OnDisable()
	{
		listItems.ClearList( true );
	}
	#endregion
	#region Methods
	private void CreateItems()
	{
		listItems.ClearList(true);
		
		int equippedSkillID = SaveData.GetMegaPunchSkill();
		SkillAttribute equippedSkill = GameManager.instance.skillManager.GetSkillAttribute(equippedSkillID);
		int selectedIndex = -1;
		
		foreach(SkillAttribute megaPunch in GameManager.instance.skillManager.megapunches)
		{
			GameObject iconPrefab = megaPunch.GetIconPrefab();
			if(iconPrefab == null)
				continue;
			
			UIListItem newItem = listItems.CreateItem(iconPrefab);
			if(newItem != null)
			{
				newItem.data = megaPunch;
			}
			
			// Only skills with more than one level get a level badge.
			if(megaPunch.maxLevel > 1)
			{
				int skillLevel = SaveData.GetSkillLevel(megaPunch.id);
				LEVELTEXT_INFO levelInfo = new LEVELTEXT_INFO();
				levelInfo.gameObject = CommonAction.CreateGameObjectAndAttach( _LevelTextPrefab, newItem.gameObject );
				levelInfo.sprites = levelInfo.gameObject.GetComponentsInChildren< PackedSprite >();
				levelInfo.texts = levelInfo.gameObject.GetComponentsInChildren< SpriteText >();
				
				// Level 0 means untrained, so the badge is deactivated and its sprites and texts
				// are hidden.
				bool hide = ( 0 == skillLevel );
				string levelString = (hide)? string.Empty : GameEventHandler.GetSkillLevelString(skillLevel);
				
				levelInfo.gameObject.SetActiveRecursively(!hide);
				
				foreach( PackedSprite renderer in levelInfo.sprites )
				{
					renderer.Hide( hide );
				}
				
				foreach( SpriteText text in levelInfo.texts )
				{
					text.Hide( hide );
					if(!hide)
						text.Text = levelString;
				}
				
				_levels[megaPunch] = levelInfo;
			}
			
			// Index of the item just added; selectedIndex stays -1 when the equipped skill has no
			// entry, so nothing is preselected.
			if( equippedSkill == megaPunch ) selectedIndex = listItems.Count - 1;
		}
		
		if( selectedIndex != -1 ) listItems.SetSelectedItem( selectedIndex );
		
		RefreshIcons();
		// created stays false when no item was added, so OnEnable tries CreateItems again.
		created = ( 0 < listItems.Count );
	}
	
	protected void UpdateLevelTexts()
	{
		for(int i = 0; i < listItems.Count; i++)
		{
			UIListItem curUIItem = listItems.GetItem(i);
			SkillAttribute skillAttr = curUIItem.data as SkillAttribute;
			if(!_levels.ContainsKey(skillAttr))
				continue;
			
			LEVELTEXT_INFO levelInfo = _levels[skillAttr];
			int skillLevel = 0;
			
			// Event skills take their level from the skill itself rather than from saved data.
			if(!skillAttr.IsEventSkill)
			{
				skillLevel = SaveData.GetSkillLevel(skillAttr.id);
			}
			else
			{
				skillLevel = skillAttr.EventSkillLevel;
			}
			
			bool hide = ( 0 == skillLevel );
			string levelString = (hide)? string.Empty : GameEventHandler.GetSkillLevelString(skillLevel);

			levelInfo.gameObject.SetActiveRecursively(!hide);
			
			foreach( PackedSprite renderer in levelInfo.sprites )
			{
				renderer.Hide( hide );
			}
			
			foreach( SpriteText text in levelInfo.texts )
			{
				text.Hide( hide );
				if(!hide)
					text.Text = levelString;
			}
		}
	}
	
	public void OnSkillSelected()
	{
		if( null == listItems.SelectedItem ) return;
		
		SkillAttribute newSkill = listItems.SelectedItem.data as SkillAttribute;
		
		// A locked ordinary skill shows the untrained message instead of being equipped; choosing
		// an event skill first backs up the saved mega-punch selection.
		if(newSkill.IsEventSkill == false)
		{
			if( lockedItems.ContainsKey( listItems.SelectedItem ) )
			{
				GUIEventHandler.instance.OnSelectSkillUntrained();
				return;
			}
		}
		else
		{
			SaveData.BackupMegaPunchSkill();
		}
		
		// Only mega-punch skills are equipped.
		if( newSkill == null || newSkill.type != eSkillType.MEGAPUNCH ) return;
		
		GameManager.instance.skillManager.Select( GameManager.instance.player, newSkill.id );
	}
	
	public void RefreshIcons()
	{
		for( int i = 0 ; i < listItems.Count ; i++ )
		{
			GameObject prefab = Constants.instance.shopItemIcon._locked;
			Vector3 offset = Constants.instance.shopItemIcon._offset;
			
			UIListItem item = listItems.GetItem( i );
			
			SkillAttribute skillAttr = item.data as SkillAttribute;
			if(skillAttr.IsEventSkill == false)
			{	
				// Untrained ordinary skills get a lock overlay once, and a trained skill that
				// still has one loses it.
				bool needLock = ( 0 == SaveData.GetSkillLevel( skillAttr.id ) )? true : false;
				
				if( needLock )
				{				
					if( !lockedItems.ContainsKey( item ) )	// 새로 잠긴다.
					{
						GameObject _lockedItem = CommonAction.CreateGameObjectAndAttach( prefab, item.gameObject );
						if( null != _lockedItem )
						{
							_lockedItem.transform.localPosition += offset;
						}
						
						lockedItems.Add( item, _lockedItem );
					}
				}
				else if( lockedItems.ContainsKey( item ) )	// 잠금 해제 된다.
				{
					CommonAction.SafeDestroy( lockedItems[item] );
					lockedItems.Remove( item );
				}
			}
			else
			{
				// 이벤트 아이디..
				
				prefab = Constants.instance.shopItemIcon._gift;
				// Event skills get a gift overlay at the same offset as the lock overlay.
				GameObject _eventIcon = CommonAction.CreateGameObjectAndAttach( prefab, item.gameObject );
				if( null != _eventIcon )
				{
					_eventIcon.transform.localPosition += offset;
				}
			}
		}
	}
	
	public void Close()
	{
		GUIEventHandler.instance.EndPopup();
		// The current panel is told OnSkillChanged after the popup ends.
		GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnSkillChanged");
	}
	
	public void GotoStore()
	{
		GUIEventHandler.instance.GotoStore( "Panel_Main_Shop_Skill" );
		GUIEventHandler.instance.BringInShopSkillPanel();
	}
	#endregion
	
	/// <summary>
	/// Level badge object with its sprites and texts cached for hiding and relabelling.
	/// </summary>
	public struct LEVELTEXT_INFO
	{
		public GameObject gameObject;
		public PackedSprite[] sprites;
		public SpriteText[] texts;
	}
}
