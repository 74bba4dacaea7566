/*
 * Holds one serializable skin color, reports its element type as SkinColor, and formats both as
 * newline-terminated text.
 */
using System;
using UnityEngine;

[Serializable]
public class SkinColorElement : MultipartsElement
{
	public Color skinColor;
	
	public SkinColorElement()
	{
		
	}
	
	public override MultipartsElement.ElementType GetElementType ()
	{
		return MultipartsElement.ElementType.SkinColor;
	}
	
	/// <summary>
	/// Overwrites the stored color; no other state changes.
	/// </summary>
	public override void SetColor(Color color)
	{
		skinColor = color;
	}
	
	public override string ToString()
	{
		string buffer = GetElementType().ToString() + "\n";	
		buffer += "Color : " + skinColor.ToString() + "\n";		
		return buffer;
	}
}
