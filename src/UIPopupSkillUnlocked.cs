/*
 * Announces an unlocked skill with its icon, name, type and effect text, all filled in before the
 * popup opens. Closing only runs the stored callback. With the one-argument Begin, that callback
 * is the GUI handler's EndPopup, so with any other callback the popup ends only if that callback
 * ends it.
 */
using UnityEngine;

public class UIPopupSkillUnlocked : UIPanel
{
	public PackedSprite _icon = null;
	public SpriteText	_name = null;
	public SpriteText	_type = null;
	public SpriteText	_desc = null;
	
	protected MonoBehaviour scriptWithMethodToInvoke;
	protected string		methodToInvoke;
	
	protected SkillAttribute skill = null;

	public void Begin(SkillAttribute s)
	{
		Begin(s, GUIEventHandler.instance, "EndPopup");
	}

	public void Begin(SkillAttribute s, MonoBehaviour script, string method)
	{
		skill = s;
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		
		Refresh();
		GUIEventHandler.instance.BeginPopup(this);
	}
	
	public void Refresh()
	{
		if( null != _name ) _name.Text = skill.displayName;
		// The icon animation is picked by the skill's name.
		if( null != _icon ) _icon.PlayAnim(skill.name);
		if( null != _type ) _type.Text = string.Format("({0})", skill.type.ToString());
		if( null != _desc ) _desc.Text = GameEventHandler.GetSkillEffectString(skill);
	}
	
	public void Close()
	{
		if( null != scriptWithMethodToInvoke && 0 < methodToInvoke.Length )
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}
	}
}
