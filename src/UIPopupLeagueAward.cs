/*
 * Shows league reward items as icons under a root object, with two description lines. One Begin
 * overload presents rewards just earned: it shows the OK button, the achievement-complete message
 * and the shiny effects, and it runs a callback on close. The two league overloads preview the
 * next reward for a league or event league. They hide the OK button and the shiny effects and
 * write the level, prize money and first reward item. Icons are created on each Begin and
 * destroyed when the component is disabled. The singleton is created from a resource on first
 * access and cleared on destroy.
 */
using UnityEngine;

public class UIPopupLeagueAward : UIPanel {
	public GameObject		_ItemIconRoot = null;
	public SpriteTextHelper[] _descriptions = null;
	public GameObject[]		_shiny = null;
	public UIButton			_btnOK = null;
	
	protected static UIPopupLeagueAward _instance = null;
	/// <summary>
	/// Second description line position for previews; the earned-reward layout uses the position
	/// below.
	/// </summary>
	Vector3					_descPreviewRewardPos = new Vector3(-1.15f, -47f, -5f);
	Vector3					_descRewardPos = new Vector3(-1.15f, -33.9f, -5f);
	
	protected SkillAttribute	skill = null;
	protected int[]			rewardItems = null;
	protected GameObject[]	itemIcons = null;
	
	protected MonoBehaviour	scriptWithMethodToInvoke = null;
	protected string		methodToInvoke = null;
	
	static public UIPopupLeagueAward instance
	{
		get
		{
			if( null == _instance )
			{
 				// The instance is taken from the created object directly rather than waiting on
 				// Awake.
 				GameObject obj = GUIEventHandler.CreateFromResource("PopupLeagueAward");
				_instance = obj.GetComponent<UIPopupLeagueAward>();
			}
			return _instance;
		}
	}
	
	public GameObject itemIconRoot
	{
		get { return _ItemIconRoot; }
	}

	void Awake()
	{
		// Keeps the first instance if more than one popup wakes.
		if( null == _instance ) _instance = this;
	}
	
	void OnDisable()
	{
		// Disabling destroys the icons, so a later Begin starts without the old ones.
		RemoveItemIcons();
	}
	
	void CreateItemIcons()
	{
		if( null == rewardItems || 0 == rewardItems.Length )
		{
			Debug.Log("No Item");
			return;
		}
		
		// An entry stays null where the item has no info, no icon prefab or no created object;
		// RemoveItemIcons skips those entries.
		itemIcons = new GameObject[rewardItems.Length];
		
		for( int i = 0 ; i < rewardItems.Length ; i++ )
		{
			ShopItemInfo info = ShopData.instance.GetItemInfo(rewardItems[i]);
			if( null == info ) continue;
			
			GameObject prefab = info.GetIconPrefab();
			if( null == prefab ) continue;
			
			itemIcons[i] = CommonAction.CreateGameObjectAndAttach(prefab, itemIconRoot);
			if( null == itemIcons[i] ) continue;
			
			itemIcons[i].transform.localPosition = Vector3.zero;
			
			UIListItem listIcon = itemIcons[i].GetComponent<UIListItem>();
			// Each icon is put in its selected state with its control disabled, so it shows
			// selected but does not respond.
			if( null != listIcon )
			{
				((UIButton)listIcon).controlIsEnabled = false;
				listIcon.selected = true;
			}
		}
	}
	
	void RemoveItemIcons()
	{
		if( null == itemIcons ) return;
			
		foreach( GameObject obj in itemIcons )
		{
			if( null == obj ) continue;
			
			CommonAction.SafeDestroy(obj);
		}
		
		itemIcons = null;
	}
	
	public void Begin(MonoBehaviour script, string method, int[] items)
	{
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		rewardItems = items;
		
		CommonAction.Show(_btnOK.transform, true);
		
		_descriptions[1].transform.localPosition = _descRewardPos;

		_descriptions[0].setText(StringTable.instance.GetItem(StringTable.StringId.Menu_PopUp_AchievementCompleteMSG));
		_descriptions[1].setText(StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Des_02));

		// The shiny effects appear after 0.05 seconds; the preview overloads hide them with the
		// same delay after opening.
		Invoke("showShiny", 0.05f);
		CreateItemIcons();
		GUIEventHandler.instance.BeginPopup(this);
	}
	
	public void Begin(LeagueManager leagueManager)
	{
		scriptWithMethodToInvoke = null;
		methodToInvoke = string.Empty;
		
		CommonAction.Show(_btnOK.transform, false);
		
		_descriptions[1].transform.localPosition = _descPreviewRewardPos;
		
		// Every reward item gets an icon, but only the first appears in the description.
		rewardItems = leagueManager.rewardItems;
		CreateItemIcons();
		
		string strDescription = GetRewardInfoText(leagueManager);

		_descriptions[0].setText(string.Empty);
		_descriptions[1].setText(strDescription);
		
		GUIEventHandler.instance.BeginPopup(this);
		
		Invoke("hideShiny", 0.05f);
	}
	
	public void Begin(EventLeagueManager leagueManager)
	{
		scriptWithMethodToInvoke = null;
		methodToInvoke = string.Empty;
		
		CommonAction.Show(_btnOK.transform, false);
		
		_descriptions[1].transform.localPosition = _descPreviewRewardPos;
		
		rewardItems = leagueManager.rewardItems;
		CreateItemIcons();
		
		string strDescription = GetRewardInfoText(leagueManager);

		_descriptions[0].setText(string.Empty);
		_descriptions[1].setText(strDescription);
		
		GUIEventHandler.instance.BeginPopup(this);
		
		Invoke("hideShiny", 0.05f);
	}
	
	string	GetRewardInfoText(LeagueManager leagueManager)
	{
		string temp = string.Empty;
		string lvStr = LeagueManager.GetLeagueLevelString(leagueManager.leagueLevel);
		
		ShopItemInfo item = ShopData.instance.GetItemInfo(leagueManager.rewardItems[0]);
		
		if( !item.purchased ) temp = item.displayName;
		else
		{
			// A purchased item shows its next upgrade, held at the max: UpgradeCount 2 of 5 shows
			// "+3", and 5 of 5 shows "+5".
			temp = string.Format("{0} +{1}", item.displayName, 
				item.UpgradeCount < item.maxUpgradeCount ? item.UpgradeCount + 1: item.UpgradeCount );
		}
					
		return string.Format(
			StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Des_SelectLeagueLevel_02),
			lvStr, leagueManager.prizeMoney, temp);
	}
	
	/// <summary>
	/// Mirrors the league overload but takes the level string from EventLeagueManager.
	/// </summary>
	string	GetRewardInfoText(EventLeagueManager leagueManager)
	{
		string temp = string.Empty;
		string lvStr = EventLeagueManager.GetLeagueLevelString(leagueManager.leagueLevel);
		
		ShopItemInfo item = ShopData.instance.GetItemInfo(leagueManager.rewardItems[0]);
		
		if( !item.purchased ) temp = item.displayName;
		else
		{
			temp = string.Format("{0} +{1}", item.displayName, 
				item.UpgradeCount < item.maxUpgradeCount ? item.UpgradeCount + 1: item.UpgradeCount );
		}
					
		return string.Format(
			StringTable.instance.GetItem(StringTable.StringId.UIText_Pop_Des_SelectLeagueLevel_02),
			lvStr, leagueManager.prizeMoney, temp);
	}
	
	void showShiny()
	{
		foreach( GameObject shiny in _shiny )
		{
			CommonAction.Show(shiny, true);
		}
	}
	
	void hideShiny()
	{
		foreach( GameObject shiny in _shiny )
		{
			CommonAction.Show(shiny, false);
		}			
	}

	void Close()
	{		
		GUIEventHandler.instance.EndPopup();
		
		// The preview overloads set methodToInvoke to empty, so closing a preview runs no
		// callback.
		if( null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length )
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}		
	}
	
	void OnDestroy()
	{
		// Clearing the reference lets the next instance access create a fresh popup.
		_instance = null;
	}
}
