/*
 * Fills every SpriteText under this object, inactive ones included, with the StringTable entry
 * picked by stringId, optionally formatted with arguments. Start repeats the last Refresh, so
 * arguments passed before Start are applied again. Once setText has been called, both Refresh
 * overloads return without changing anything.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/SpriteTextHelper")]
public class SpriteTextHelper : MonoBehaviour, CustomInspectorHelper
{

	public StringTable.StringId stringId;
	
	public string stringIdTextField;

	/// <summary>
	/// Holds the arguments of the last formatted Refresh and is null after a plain Refresh or
	/// setText, so Start knows which overload to repeat.
	/// </summary>
	protected object[] lastObjs;
	
	protected bool isManualText = false;

	// Use this for initialization
	public void Awake ()
	{

	}
	
	public virtual void Refresh()
	{
		if (isManualText) { return; }

		lastObjs = null;
	
		string str = StringTable.instance.GetItem(stringId);
		
		SpriteText[] children = GetComponentsInChildren<SpriteText> (true);

		foreach (SpriteText child in children) {

			child.Text = str;
		}
	}
	
	public virtual void setText(string str){
		
		lastObjs = null;
		
		SpriteText[] children = GetComponentsInChildren<SpriteText> (true);
		
		foreach (SpriteText child in children) {
			
			child.Text = str;
		}
		
		isManualText = true;
		
		
	}
	
	public virtual void Refresh(params object[] objs)
	{
		if (isManualText) { return; }

		lastObjs = objs;
		
		string str = string.Format(StringTable.instance.GetItem(stringId),objs);
		
		SpriteText[] children = GetComponentsInChildren<SpriteText> (true);
		
		foreach (SpriteText child in children) {
			
			child.Text = str;
		}
	}

	protected virtual void Start ()
	{
		if (!isManualText) {
			if (lastObjs == null) {
				Refresh ();
			} else {
				Refresh (lastObjs);
			}
		}
	}
}
