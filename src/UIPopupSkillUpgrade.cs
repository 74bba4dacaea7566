/*
 * Popup that shows one skill's name, type, current and next level with their effects, and buys the
 * upgrade. Begin stores the skill and fills the texts before opening the popup, and a successful
 * purchase refreshes them.
 */
using UnityEngine;

public class UIPopupSkillUpgrade : UIPanel {	
	public PackedSprite	_icon;
	public SpriteText	_name;
	public SpriteText	_type;
	public SpriteText	_curLv;
	public SpriteText	_curEffect;
	public SpriteText	_nextLv;
	public SpriteText	_nextEffect;
	
	protected SkillAttribute	skill = null;
	
	public void Begin( SkillAttribute s )
	{
		skill = s;
		Refresh();
		
		GUIEventHandler.instance.BeginPopup( this );
	}
	
	public void Refresh()
	{
		if( null != _name ) _name.Text = skill.displayName;
		if( null != _icon ) _icon.PlayAnim( skill.name );
		if( null != _type ) _type.Text = string.Format( "({0})", skill.type.ToString() );
		
		int curLevel = SaveData.GetSkillLevel( skill.id );
		
		if( null != _curLv ) _curLv.Text = string.Format( "LV {0}", curLevel );
		// The next level is shown as the current level plus one.
		if( null != _nextLv ) _nextLv.Text = string.Format( "LV {0}", curLevel + 1 );
		
		// Element 0 holds the current effect and element 1 the next one.
		string[] effect = GameManager.instance.skillManager.GetUpgradeEffectString( skill, curLevel );
		
		if( null != _curEffect ) _curEffect.Text= effect[0];
		if( null != _nextEffect ) _nextEffect.Text = effect[1];
	}
	
	public void Close()
	{
		GUIEventHandler.instance.EndPopup();
	}
	
	public void OnBuyBtn()
	{
		if( null == skill ) return;
		
		GameManager.instance.BuySkill( skill.id );
	}
	
	public void OnPurchaseSucces()
	{
		Refresh();
	}
}
