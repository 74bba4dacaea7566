/*
 * Holds the serialized settings of one model part and turns them into a runtime element. ToElement
 * picks the element class from _Type and copies every field onto the new instance through its
 * setters. It returns null when no element can be built. ToString builds a multi-line summary for
 * display.
 */
using UnityEngine;

[System.Serializable]
public class PartsInfo
{
	#region PUBLIC_MEMBER_VARIABLES
	public MultipartsElement.ElementType _Type;
	public string _LinkTarget;
	public string _Model;
	public string _Texture;

	public Color _Color;
	public string _ColorMask;

	public Color _Variation;
	public string _VariationMask;
	#endregion

	public MultipartsElement ToElement()
	{
		MultipartsElement instance = null;
		switch(_Type)
		{
		case MultipartsElement.ElementType.LinkModel:
			// LinkModel and MergeModel are built only when a model name is set; with an empty
			// name, instance stays null.
			if(0 < _Model.Length)
			{
				instance = new LinkModelElement();
			}
			break;
		case MultipartsElement.ElementType.MergeModel:
			if(0 < _Model.Length)
			{
				instance = new MergeModelElement();
			}
			break;
		case MultipartsElement.ElementType.SkinColor:
			instance = new SkinColorElement();
			break;
		}

		// Any other type, or a skipped model case, leaves instance null, so callers of ToElement
		// must handle null.
		if(null != instance)
		{
			instance.SetLinkTarget(_LinkTarget);
			instance.SetModelFileName(_Model);
			instance.SetTextureFileName(_Texture);
			instance.SetColor(_Color);
			instance.SetColorMask(_ColorMask);
			instance.SetVariationColor(_Variation);
			instance.SetVariationMaskFilename(_VariationMask);
		}

		return instance;
	}
	
	public override string ToString()
	{
		string str = _Type.ToString() + "\n";
		
		if(0 < _LinkTarget.Length)
		{
			str += "Link Target : " + _LinkTarget + "\n";
		}
		
		if(0 < _Model.Length)
		{
			str += "Model : " + _Model + "\n";
		}
		
		if(0 < _Texture.Length)
		{
			str += "Texture : " + _Texture + "\n";
		}
		
		if(0 < _ColorMask.Length)
		{
			str += "Color Mask : " + _ColorMask + "\n";
		}
		
		// Color is printed only for SkinColor parts, and the variation fields are never printed.
		if(MultipartsElement.ElementType.SkinColor == _Type)
		{
			str += "Color : " + _Color.ToString() + "\n";
		}
		
		return str;
	}
}
