using System;
using UnityEngine;

/// <summary>
/// One part of a boxer's look, built from a shop item's PartsInfo: a model linked to a bone, a
/// model merged into the body, or the skin colour.
/// </summary>
[Serializable]
public abstract class MultipartsElement
{
	public enum ElementType
	{
		LinkModel,
		MergeModel,
		SkinColor,
	}

	public string linkTarget = string.Empty;
	public string modelFileName = string.Empty;
	public string textureFileName = string.Empty;
	public Color color;
	public string colorMask = string.Empty;
	public Color variationColor;
	public string variationMaskFileName = string.Empty;

	public abstract ElementType GetElementType();

	public virtual void SetColor(Color color)
	{
		this.color = color;
	}

	public void SetLinkTarget(string linkTarget)
	{
		this.linkTarget = linkTarget;
	}

	public void SetModelFileName(string model)
	{
		modelFileName = model;
	}

	public void SetTextureFileName(string texture)
	{
		textureFileName = texture;
	}

	public void SetColorMask(string colorMask)
	{
		this.colorMask = colorMask;
	}

	public void SetVariationColor(Color variation)
	{
		variationColor = variation;
	}

	public void SetVariationMaskFilename(string variationMask)
	{
		variationMaskFileName = variationMask;
	}
}
