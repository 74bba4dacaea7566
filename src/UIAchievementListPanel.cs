/*
 * Builds the achievement scroll list once, with one item per achievement in the array's sort
 * order. On the first Update after each enable, a dirty flag makes it refresh every item and the
 * completed-count text. Item refreshes go through Invoke by method name, so renaming UpdateName or
 * UpdateRate on the item breaks them silently. Selecting an item opens the description popup.
 */
using System;
using UnityEngine;

using UIItem = UIListItem;

public class UIAchievementListPanel : UIPanel
{
	public UIScrollList _list = null;
	public GameObject	_prefab = null;
	public SpriteText[] _textCompleteTotal = null;
	
	protected bool		dirty = false;

	public UIScrollList scrollList
	{
		get { return _list; }
	}
	
	protected override void	Init()
	{
		base.Init();
		
		if( null == _list ) return;

		AchievementData[]	data = Constants.instance.achievements;
		// Sorts a copy so the shared Constants array keeps its order.
		AchievementData[]	copy = new AchievementData[data.Length];
		data.CopyTo(copy, 0);
		
		Array.Sort<AchievementData>(copy);
		
		foreach( AchievementData d in copy )
		{
			UIItem	item = _list.CreateItem(_prefab);
			item.data = d;
		}
	}
	
	void UpdateCompleteTotal()
	{
		
		string strFormat = StringTable.instance.GetItem(StringTable.StringId.Menu_AchievementRate);

		int	total = GameManager.instance.achievementManager.GetNumCompleteTotal();
		int max = Constants.instance.achievements.Length;
		// For example, 3 of 20 achievements completed gives format arguments 3 and 20.
		string	strTotal = string.Format(strFormat, total, max);

		foreach( SpriteText t in _textCompleteTotal )
			t.Text = strTotal;
		
	}
	
	void UpdateListItems()
	{
		// Item Update
		for( int i = 0 ; i < _list.Count ; i++ )
		{
			UIItem item = _list.GetItem(i);
			if( null != item )
			{
				// Invoke with zero delay schedules the call rather than running it inside this
				// loop.
				item.Invoke("UpdateName", 0.0f);
				item.Invoke("UpdateRate", 0.0f);
			}
		}
	}

	void OnEnable()
	{
		dirty = true;
	}
	
	void Update()
	{
		if( dirty )
		{
			UpdateListItems();	
			UpdateCompleteTotal();
			
			dirty = false;
		}
	}
	
	void OnBack()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}
	
	public void OnSelectListItem()
	{
		UIListItem	item = _list.SelectedItem;
		
		if( null == item || null == item.data ) return;
		
		GUIEventHandler.instance.PopupAchievementDesc(item.data as AchievementData);
		
	}
}
