/*
 * Lays out the direct children of this object in a line along x or y, spaced _gridInterval apart
 * from the local origin; an interval of 50 puts three children at 0, 50 and 100. It runs on
 * enable, and in any Update (edit mode included) where Reposition is set. Reposition is cleared
 * afterwards even if an exception was swallowed.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIGrid : MonoBehaviour
{
	public enum GRID_DIRECTION
	{
		HORIZONTAL,
		VERTICAL,
	}
	
	public bool Reposition;
	public GRID_DIRECTION _direction;
	public float _gridInterval;
	
	List<Transform> _child = new List<Transform>();
	
	void OnEnable()
	{
		DoReposition();
	}
	
	void Update()
	{
		if( Reposition )
		{
			DoReposition();
		}
	}
	
	public void DoReposition()
	{
		float curPos = 0;
		try
		{
			_child.Clear();
			// GetComponentInChildren finds this object's own Transform first, and iterating a
			// Transform yields its direct children.
			foreach( Transform go in GetComponentInChildren<Transform>() )
			{
				if( this.transform != go )
				{
					_child.Add(go);
				}
			}
			
			switch( _direction )
			{
			case GRID_DIRECTION.HORIZONTAL:
				
				foreach (Transform child in _child)
				{
					child.transform.localPosition = new Vector3(curPos, 0, 0);
					
					curPos += _gridInterval;
				}
	
				break;
				
			case GRID_DIRECTION.VERTICAL:
				
				foreach (Transform child in _child)
				{
					child.transform.localPosition = new Vector3(0, curPos, 0);
					
					curPos += _gridInterval;
				}
				
				break;
			}
		}
		catch(System.Exception)
		{
		}
		
		Reposition = false;
	}
}
