using System;

/// <summary>
/// A model merged into the body (shirts, pants, shoes, hair, face).
/// </summary>
[Serializable]
public class MergeModelElement : MultipartsElement
{
	public override MultipartsElement.ElementType GetElementType()
	{
		return MultipartsElement.ElementType.MergeModel;
	}
}
