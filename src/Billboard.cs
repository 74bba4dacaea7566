using UnityEngine;

/// <summary>
/// Keeps the object turned the way the main camera looks, so a flat effect always faces it.
/// </summary>
public class Billboard : MonoBehaviour
{
	protected Transform _TM;

	protected virtual void Awake()
	{
		_TM = transform;
	}

	protected virtual void LateUpdate()
	{
		Camera cam = Camera.main;
		if( null == cam )
			return;

		_TM.rotation = cam.transform.rotation;
	}
}
