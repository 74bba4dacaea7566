/*
 * Shows a TextMesh string that grows from zero to full size over scaleAnimTime seconds, restarting
 * whenever StartEffect is called; SetText replaces the string and ShowHide activates or
 * deactivates the object.
 */
using UnityEngine;

[System.Serializable]
public class TextEffect : MonoBehaviour 
{
	public float scaleAnimTime;
	
	protected TextMesh textMesh;
	protected Transform transformObj;
	protected float effectBeginTime;

	public virtual void Awake()
	{
		textMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		transformObj = transform;
		effectBeginTime = Time.time;
	}
	
	public virtual Transform GetTransform()
	{
		return transformObj;
	}
	
	public virtual void StartEffect()
	{
		effectBeginTime = Time.time;	
	}
	
	public virtual void SetText(string textString)
	{
		textMesh.text = textString;	
	}
	
	public virtual void ShowHide(bool isShow)
	{
		gameObject.active = isShow;	
	}
	
	public virtual void FixedUpdate()
	{
		float elapsedTime = Time.time - effectBeginTime;
		// Fraction of the scale animation done, capped at 1; for example, 0.25 s into a 0.5 s
		// animation gives scale 0.5.
		float scaleProp = elapsedTime/scaleAnimTime;
		if(scaleProp > 1f)
			scaleProp = 1f;
		
		transformObj.localScale = new Vector3(scaleProp,scaleProp,scaleProp);
	}
}
