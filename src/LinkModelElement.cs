using System;

/// <summary>
/// A model attached to the bone named by linkTarget (gloves, headgear, accessories).
/// </summary>
[Serializable]
public class LinkModelElement : MultipartsElement
{
	public override MultipartsElement.ElementType GetElementType()
	{
		return MultipartsElement.ElementType.LinkModel;
	}
}
