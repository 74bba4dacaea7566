/*
 * Shows an attendance event: title, period in local time, per-day reward icons in slots, check
 * marks for attended days, and either the attend button or a countdown. Refresh with a history
 * result reconciles the reward maps, keyed by 1-based slot number, against the result's item list.
 * Missing slots are destroyed, unchanged codes are kept, and new or changed codes rebuild the icon
 * and value label. Check marks are rebuilt at once when this panel is the current popup. Otherwise
 * they are deferred through dirty and curAttendCount to Update, which also toggles the attend
 * controls each frame from EventService.CanAttend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEventServicePanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static UIEventServicePanel _instance;

	public UIPanel _panel;
	public SpriteTextHelper _titleSTH;
	public SpriteTextHelper _termSTH;
	public SpriteTextHelper _nextTimeSTH;
	public UIButton _attendButton;
	/// <summary>
	/// Reward slot k is placed under _slots[k-1], and check mark i under _slots[i].
	/// </summary>
	public Transform[] _slots;
	public GameObject _CheckIconPrefab;
	public GameObject _GoldIconPrefab;
	public GameObject _CashIconPrefab;
	public GameObject _GoldBoostIconPrefab;
	public GameObject _XpBoostIconPrefab;
	public GameObject _RewardValuePrefab;
	public GameObject _currentIcon;
	
	/// <summary>
	/// The four maps share the same 1-based slot keys: spawned icon, last reward code, popup data
	/// and value label.
	/// </summary>
	protected Dictionary<int, GameObject> _itemIcons = new Dictionary<int, GameObject>();
	protected Dictionary<int, string> _itemCodes = new Dictionary<int, string>();
	protected Dictionary<int, RewardData> _itemDatas = new Dictionary<int, RewardData>();
	protected Dictionary<int, GameObject> _itemValues = new Dictionary<int, GameObject>();

	/// <summary>
	/// Set when check marks must be rebuilt later with curAttendCount; Update clears it.
	/// </summary>
	protected bool dirty;
	protected int curAttendCount;
	protected GameObject[] _checkIcons;
	
	void Awake()
	{
		_instance = this;
	}

	public void Refresh(EventService.EventHistoryResult result)
	{
		_titleSTH.Refresh(result._eventTitle);
		
		// Start and end are UTC tick counts, shown in local time.
		DateTime start = new DateTime(result._startTime, DateTimeKind.Utc).ToLocalTime();
		DateTime end   = new DateTime(result._endTime,   DateTimeKind.Utc).ToLocalTime();
		_termSTH.Refresh(start.ToString() + " ~ " + end.ToString());
		
		curAttendCount = result._userAttendCount;
		
		// Stale slots are collected first because the dictionary cannot be modified while it is
		// being enumerated.
		List<int> slotsFalled = new List<int>();
		foreach (KeyValuePair<int, GameObject> v in _itemIcons) {
			if (result._itemList.ContainsKey(v.Key)) {
				continue ;
			}
			
			slotsFalled.Add(v.Key);
		}
		
		foreach (int slot in slotsFalled) {
			CommonAction.SafeDestroy(_itemIcons[slot]);
			_itemIcons.Remove(slot);
			GameObject oldValue = null;
			// TryGetValue leaves oldValue null when the slot has no value label.
			_itemValues.TryGetValue(slot, out oldValue);
			CommonAction.SafeDestroy(oldValue);
			_itemValues.Remove(slot);
			_itemCodes.Remove(slot);
		}
		
		foreach (KeyValuePair<int, string> v in result._itemList) {
			// Keys above the slot count are skipped, since slot k uses _slots[k-1].
			if( v.Key > _slots.Length ) {
				Debug.Log(string.Format("Out of Slot Range"));
				continue ;
			}
			
			GameObject icon 	= null;
			GameObject valueObj = null;
			
			RewardData rewardData = new RewardData();
			
			_itemIcons.TryGetValue(v.Key, out icon);
			if (null != icon) {
				string lastRewardCode = string.Empty;
				
				// 변경된 보상 문구가 없으면 pass
				_itemCodes.TryGetValue(v.Key, out lastRewardCode);
				// An unchanged reward code keeps the existing icon, label and data.
				if (v.Value == lastRewardCode) {
					continue ;
				}
				CommonAction.SafeDestroy(icon);
				_itemValues.TryGetValue(v.Key, out valueObj);
				CommonAction.SafeDestroy(valueObj);
			}
			
			// The code is one type letter followed by an id or amount. "G1000" is gold with the
			// label "1,000", and "I" codes carry a shop item id.
			string rewardType = v.Value.Substring(0, 1);
			string rewardItem = v.Value.Substring(1);
			GameObject rewardIcon = null;
			SkillAttribute skillAttr = null;
			string rewardValue = string.Empty;
			
			// Skill rewards get no formatted amount, so their value label is empty.
			if (rewardType != "S")
				rewardValue = string.Format("{0:N0}", int.Parse(rewardItem));
				
			switch( rewardType ) {
			case "I":
				{
					int item_id = 0;
					int.TryParse(rewardItem, out item_id);
					ShopItemInfo itemInfo = ShopData.instance.GetItemInfo(item_id);
					if (null != itemInfo) {
						rewardIcon = itemInfo.GetIconPrefab();
						rewardData.item_name = itemInfo.displayName;
					}
				}
				break;
			case "S":
				{
					int skill_id = 0;
					int.TryParse(rewardItem, out skill_id);
					skillAttr = GameManager.instance.skillManager.GetSkillAttribute(skill_id);
					
					// A skill's icon is the "IconImage" child of the prefab named by the skill
					// attribute, and its name carries the event skill level.
					GameObject prefab = Resources.Load(skillAttr._IconName) as GameObject;
					rewardIcon = prefab.transform.FindChild("IconImage").gameObject;
					rewardData.item_name = "Lv." + skillAttr.EventSkillLevel + " " + skillAttr.displayName;
				}
				break;
			case "G":
				rewardIcon = _GoldIconPrefab;
				rewardData.item_name = string.Format(StringTable.instance.GetItem (StringTable.StringId.EventService_Reward_Message), 
													rewardValue, StringTable.instance.GetItem (StringTable.StringId.Common_GameMoneyName));
				break;
			case "C":
				rewardIcon = _CashIconPrefab;
				rewardData.item_name = string.Format(StringTable.instance.GetItem (StringTable.StringId.EventService_Reward_Message), 
													rewardValue, StringTable.instance.GetItem (StringTable.StringId.Common_GameCashName));
				break;
			case "B":
				rewardIcon = _GoldBoostIconPrefab;
				rewardData.item_name = string.Format(StringTable.instance.GetItem (StringTable.StringId.EventService_Reward_Message), 
													StringTable.instance.GetItem (StringTable.StringId.Item_BoostTypeName_COIN), rewardValue);
				break;
			case "X":
				rewardIcon = _XpBoostIconPrefab;
				rewardData.item_name = string.Format(StringTable.instance.GetItem (StringTable.StringId.EventService_Reward_Message), 
													StringTable.instance.GetItem (StringTable.StringId.Item_BoostTypeName_XP), rewardValue);
				break;
			}
			
			// An unknown type or a missing icon leaves the slot without new objects in this pass.
			if (null == rewardIcon) {
				continue ;
			}
			
			icon = CommonAction.CreateGameObjectAndAttach(rewardIcon, _slots[v.Key-1]);
			valueObj = CommonAction.CreateGameObjectAndAttach(_RewardValuePrefab, _slots[v.Key-1]);
			
			UIListItem item = icon.GetComponent<UIListItem>();
			SpriteText txt = valueObj.GetComponent<SpriteText>();
			
			// List-item icons are made non-interactive and centred in the slot.
			if (null != item) {
				item.controlIsEnabled = false;
				icon.transform.localPosition = Vector3.zero;
			}
			
			rewardData.item_icon = rewardIcon;
						
			_itemCodes[v.Key] = v.Value;
			_itemIcons[v.Key] = icon;
			_itemValues[v.Key] = valueObj;
			_itemDatas[v.Key] = rewardData;
						
			// The slot's info button gets the slot key and this panel as its callback target, so
			// RewardItemInfo can look up the slot's data.
			UIDailyItemInfoButton item_info_btn = _slots[v.Key-1].GetComponent<UIDailyItemInfoButton>();
			item_info_btn.setButtonData(v.Key);
			item_info_btn.scriptWithMethodToInvoke = this;
			
			txt.Text = rewardValue;
		}
		
		RewardData data;
		// Points _currentIcon at the next reward: with 3 days attended, slot 4's icon.
		if (_itemDatas.TryGetValue(result._userAttendCount + 1, out data)) {
			_currentIcon = data.item_icon;
		}
		
		if (GUIEventHandler.instance.currentPopup == this) {
			RefreshCheckIcons(result._userAttendCount);
		} else {
			dirty = true;
		}
	}

	/// <summary>
	/// Opens the reward popup only for a known slot. Closing it goes through
	/// OnDailyEventRewardClose, which ends the popup and resumes the event history.
	/// </summary>
	public void RewardItemInfo(int item_key)
	{
		if (_itemDatas.ContainsKey(item_key)) {
			UIPopupDailyEventReward popup = (UIPopupDailyEventReward)GUIEventHandler.instance.GetRuntimePanel("Panel_Popup_DailyEvent_Reward");
			popup.setRewardData(OnDailyEventRewardClose, StringTable.instance.GetItem(StringTable.StringId.EventService_Reward_Title), _itemDatas[item_key].item_name, string.Empty, _itemDatas[item_key].item_icon, false);
			GUIEventHandler.instance.BeginPopup(popup);
		}
	}
	
	public void OnDailyEventRewardClose()
	{
		GUIEventHandler.instance.EndPopup();
		GUIEventHandler.instance.resumeEventHistroyResult();
	}
	
	/// <summary>
	/// Same deferral rule as the history refresh, but only the attend count changes.
	/// </summary>
	public void Refresh(EventService.EventAttendResult result)
	{
		if (GUIEventHandler.instance.currentPopup == this) {
			RefreshCheckIcons(result._userAttendCount);
		} else {
			curAttendCount = result._userAttendCount;
			dirty = true;
		}
	}
	
	/// <summary>
	/// Ensures check marks exist for the first min(count, slot count) slots and destroys the rest.
	/// With 5 slots and a count of 3, indices 0 to 2 are kept or created and indices 3 and 4 are
	/// cleared. New marks are activated according to this component's enabled flag.
	/// </summary>
	private void RefreshCheckIcons(int count)
	{
		// Created on first use, with one entry per slot.
		if (_checkIcons == null)
			_checkIcons = new GameObject[_slots.Length];
		
		int idx = 0;
		for (idx = 0; idx < Math.Min(count, _checkIcons.Length); idx++) {
			if (null != _checkIcons[idx]) {
				continue;
			}
			
			GameObject checkObj = CommonAction.CreateGameObjectAndAttach(_CheckIconPrefab, _slots[idx]);
			_checkIcons[idx] = checkObj;
			
			if (null != checkObj) {
				checkObj.SetActiveRecursively(this.enabled);
			}
		}
		
		for (; idx < _checkIcons.Length; idx++) {
			CommonAction.SafeDestroy(_checkIcons[idx]);
			_checkIcons[idx] = null;
		}
	}
	
	void Update()
	{
		TimeSpan nextAttend;
		bool canAttend = EventService.instance.CanAttend(out nextAttend);
		
		if (dirty) {
			RefreshCheckIcons(curAttendCount);
			dirty = false;
		}
		
		if (canAttend) {
			_attendButton.transform.localScale = Vector3.one;
			_nextTimeSTH.transform.localScale = Vector3.zero;
		} else {
			_attendButton.transform.localScale = Vector3.zero;
			// With zero time left and attending not allowed, both the button and the countdown are
			// hidden.
			if (nextAttend.Ticks == 0) {
				_nextTimeSTH.transform.localScale = Vector3.zero;
			} else {
				// Keeps only hours, minutes and seconds, so 1 day 2:03:04.5 shows as "02:03:04".
				nextAttend = new TimeSpan(nextAttend.Hours, nextAttend.Minutes, nextAttend.Seconds);
				_nextTimeSTH.transform.localScale = Vector3.one;
				_nextTimeSTH.Refresh(nextAttend.ToString());
			}
		}
	}
	
	/// <summary>
	/// Name and icon shown by the reward popup for one slot.
	/// </summary>
	public class RewardData {
		public string item_name;
		public GameObject item_icon;
		
		public RewardData ()
		{
		}
	}
}
