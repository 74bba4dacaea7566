using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a boxer's look from parts. Each Refresh replaces the parts of the previous one: model
/// parts are loaded from Resources and placed under their link bone (or the root), the skin
/// colour goes to the body renderer.
/// </summary>
public class Multiparts : MonoBehaviour
{
	protected List<GameObject> _parts = new List<GameObject>();
	protected MultipartsElement[] _elements;

	/// <summary>
	/// The base element, when given, is built before the others.
	/// </summary>
	public void Refresh(MultipartsElement baseElement, MultipartsElement[] elements)
	{
		foreach( GameObject part in _parts )
		{
			CommonAction.SafeDestroy( part );
		}
		_parts.Clear();

		List<MultipartsElement> all = new List<MultipartsElement>();
		if( null != baseElement )
			all.Add( baseElement );
		if( null != elements )
			all.AddRange( elements );

		_elements = all.ToArray();

		foreach( MultipartsElement e in _elements )
		{
			if( null == e )
				continue;

			if( MultipartsElement.ElementType.SkinColor == e.GetElementType() )
			{
				if( null != renderer )
					renderer.material.color = ((SkinColorElement)e).skinColor;
				continue;
			}

			GameObject prefab = Resources.Load( e.modelFileName, typeof(GameObject) ) as GameObject;
			if( null == prefab )
				continue;

			GameObject part = (GameObject)Instantiate( prefab );
			part.name = e.modelFileName;

			Transform tm = part.transform;
			tm.parent = FindBone( e.linkTarget );
			tm.localPosition = Vector3.zero;
			tm.localRotation = Quaternion.identity;

			_parts.Add( part );
		}
	}

	protected Transform FindBone( string boneName )
	{
		if( !string.IsNullOrEmpty( boneName ) )
		{
			foreach( Transform tm in GetComponentsInChildren<Transform>() )
			{
				if( tm.name == boneName )
					return tm;
			}
		}

		return transform;
	}
}
