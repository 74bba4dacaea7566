/*
 * Popup that shows a daily event reward: a title, a message, item info text, an item icon and an
 * optional highlight effect. Awake finds its text helpers and effect object by fixed child paths,
 * and setRewardData fills them and replaces the icon. Close ends the popup and then runs the
 * stored close callback. The last instance to run Awake is exposed through Instance.
 */
using UnityEngine;

public class UIPopupDailyEventReward : UIPanel { 
	protected UIPanelBase _prevPanel = null;
	
	protected static UIPopupDailyEventReward _instance = null;
	protected SpriteTextHelper _rewardMessage = null;
	protected SpriteTextHelper _rewardTitle = null;
	protected SpriteTextHelper _itemInfo = null;
	
	protected GameObject _blingEffect = null;
	protected GameObject _itemIcon = null;
	public Transform iconParent = null;
	
	public delegate void CloseDelegate( );
	public event CloseDelegate onClose;
	
	public static UIPopupDailyEventReward Instance
	{
		get { return _instance; }
	}
	
	void Awake()
	{
		_instance = this;
		
		// These child paths must match the prefab's hierarchy.
		_rewardMessage = transform.FindChild("Reward_Text").GetComponent<SpriteTextHelper>();
		_rewardTitle = transform.FindChild("SP2_BG_Title/STH_Credit").GetComponent<SpriteTextHelper>();
		
		_blingEffect = transform.FindChild("ItemInformation/Icon_New").gameObject;
		_itemInfo = transform.FindChild("ItemInformation/info_text").GetComponent<SpriteTextHelper>();
		
	}
	
	public void setRewardData(CloseDelegate func, string rewardMessage, GameObject icon_prefab)
	{
		// The short form uses the string-table reward title, no item info text, and shows the
		// highlight.
		setRewardData(func, StringTable.instance.GetItem(StringTable.StringId.Menu_PopUp_DailyEvent_Reward_Title), string.Empty, rewardMessage, icon_prefab, true);
	}
	
	public void setRewardData(CloseDelegate func, string rewardTitle, string item_info, string rewardMessage, GameObject icon_prefab, bool bling_effect)
	{
		// Plain assignment replaces any earlier handler, so only the latest caller's callback runs
		// on close.
		onClose = func;
		
		_rewardTitle.setText(rewardTitle);
		_rewardMessage.setText( rewardMessage );
		_itemInfo.setText(item_info);
		
		if(!bling_effect)
		{
			_blingEffect.transform.localScale = Vector3.zero;
		}
		else
		{
			_blingEffect.transform.localScale = Vector3.one;
		}
		
		// The previous icon is destroyed, so repeated calls leave one icon under iconParent.
		if(_itemIcon != null)
		{
			CommonAction.SafeDestroy(_itemIcon);
			_itemIcon = null;
		}
		
		_itemIcon = CommonAction.CreateGameObjectAndAttach(icon_prefab, iconParent);
		// The icon is centred on iconParent and pushed to z -5.
		_itemIcon.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
	}
	
	public void BringInPrevPanel()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	public void Close()
	{
		GUIEventHandler.instance.EndPopup();
		
		if(onClose != null)
		{
			onClose();
		}
	}

}
