/*
 * Button that appears only while the current gacha shop's level limit is above the player's level,
 * shows that limit in formatted text, and opens the level-up popup when clicked; RefreshLevel
 * recomputes both.
 */
using UnityEngine;

/// <summary>
/// チケットガチャの横にある"sample"ボタンみたいなやつ。
/// 文字列でレベルによって文字列を表示する、普通のボタン。
/// </summary>
public class UIBtnLevelUpDesc : UIButton {
	SpriteTextHelper _btnText;
	protected override void OnEnable () {
		base.OnEnable();
	}
	
	protected override void Awake () {
		base.Awake();
		
		_btnText = GetComponentInChildren<SpriteTextHelper>();
	}
	
	public void RefreshLevel(){
			
		int gachaLevel = UIPanelGachaShop.Instance.curGachaShop._limitLevel;
		CommonAction.Show(this.transform, gachaLevel > SaveData.GetLevel());
		_btnText.setText(string.Format(StringTable.instance.GetItem(StringTable.StringId.Menu_Ui_GachaLevelLimit),gachaLevel));

	}
	
	void OnLevelChanged()
	{
		RefreshLevel();
	}
	
	void OnClick(){
		GUIEventHandler.instance.PopupLevelUp();
	}
}
