/*
 * Country picker that pre-selects and scrolls to the country guessed from the device language, a
 * couple of rendered frames after Init. On Next it registers the selected item's country code with
 * GameManager; Back returns to the player name panel.
 */
using UnityEngine;


public class UIPanelPlayerCountry : UIPanel
{
	public UIScrollList	listCountry;
	
	// 패널이 활성화 될 당시엔 아직 사이즈가 결정되지 않았을 가능성이 높아서,
	// 어느정도 프레임이 지난 후 오토 스크롤 되게 한다.
	protected int			initFrame;
	
	protected override void	Init()
	{
		base.Init();
		
		// AutoScroll runs once the rendered frame count reaches this value.
		initFrame = Time.renderedFrameCount + 2;
	}		

	void Update()
	{
		if (Time.renderedFrameCount >= initFrame)
		{
			AutoScroll();				
			// MaxValue makes the check fail from then on, so AutoScroll runs only once per Init.
			initFrame = int.MaxValue;
		}
	}

	void 	AutoScroll()
	{
		string curName = FindCountry();
		// Languages with no mapping return empty and leave the list as it is.
		if (string.IsNullOrEmpty(curName)) return;
		
		int? findIndex = null;
		int index = 0;
		
		foreach (PrefabListItem item in listCountry.prefabItems)
		{
			// Countries are matched by the prefab item's object name, not by the country code.
			if (curName == item.item.name)
			{
				findIndex = index;
				break;
			}
			
			++index;
		}
		
		if (findIndex.HasValue)
		{
			// Example: index 10 in a 40-item list scrolls to 0.25.
			float upValue = (float)findIndex.Value / (float)listCountry.Count;
			
			listCountry.SetSelectedItem(findIndex.Value);
			listCountry.ScrollListTo(upValue);
		}
	}
	
	public string FindCountry()
	{
		SystemLanguage codeNumber = Application.systemLanguage;
		switch (codeNumber)
		{			
		case SystemLanguage.Bulgarian:	return "Bulgaria";
		// Catalan and Spanish both map to Spain, and English maps to the United States.
		case SystemLanguage.Catalan:	return "Spain";
		case SystemLanguage.Chinese:	return "China";
		case SystemLanguage.Czech:	return "Czech_Republic";
		case SystemLanguage.Danish:	return "Denmark";
		case SystemLanguage.Dutch:	return "Netherlands";
		case SystemLanguage.English:	return "United_States_of_America";
		case SystemLanguage.Estonian:	return "Estonia";
		case SystemLanguage.Finnish:	return "Finland";
		case SystemLanguage.French:	return "France";
		case SystemLanguage.German:	return "Germany";
		case SystemLanguage.Greek:	return "Greece";
		case SystemLanguage.Hebrew:	return "Israel";
		case SystemLanguage.Hungarian:	return "Hungary";
		case SystemLanguage.Indonesian:	return "Indonesia";
		case SystemLanguage.Italian:	return "Italy";
		case SystemLanguage.Japanese:	return "Japan";
		case SystemLanguage.Korean:	return "South_Korea";
		case SystemLanguage.Latvian:	return "Latvia";
		case SystemLanguage.Lithuanian:	return "Lithuania";
		case SystemLanguage.Norwegian:	return "Norway";
		case SystemLanguage.Polish:	return "Poland";
		case SystemLanguage.Portuguese:	return "Portugal";
		case SystemLanguage.Romanian:	return "Romania";
		case SystemLanguage.Russian:	return "Russian_Federation";
		case SystemLanguage.Slovak:	return "Slovakia";
		case SystemLanguage.Slovenian:	return "Slovenia";
		case SystemLanguage.Spanish:	return "Spain";
		case SystemLanguage.Swedish:	return "Sweden";
		case SystemLanguage.Thai:	return "Thailand";
		case SystemLanguage.Turkish:	return "Turkey";
		case SystemLanguage.Vietnamese:	return "Vietnam";
		}
		return string.Empty;
	}
	
	public void OnNext()
	{
		if (null == listCountry.SelectedItem) return;
		
		CountryUIListItem item = listCountry.SelectedItem as CountryUIListItem;
		// The item's stored code, not its display name, is what gets registered.
		string countryCode = item._countryCode;
		
		GameManager.instance.RegisterPlayerCountry(countryCode);			
	}
	
	public void OnBack()
	{
		GUIEventHandler.instance.BringInPlayerNamePanel();
	}	
}
