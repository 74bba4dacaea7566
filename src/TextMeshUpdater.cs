/*
 * Copies one string from a subclass override into every TextMesh on this object each time it is
 * re-enabled. The first enable is skipped, and the subclass may then register itself.
 */
using UnityEngine;

public class TextMeshUpdater : MonoBehaviour
{
	protected bool		m_started = false;
	protected TextMesh[] m_meshes = null;
	
	void Start()
	{
		if( null != gameObject )
		{
			m_meshes = gameObject.GetComponents<TextMesh>();
		}
	}
	
	void OnEnable()
	{
		// The first OnEnable runs before Start has gathered the meshes, so it only sets the flag.
		if( !m_started )
		{
			m_started = true;
			return;
		}
		
		Refresh();
		SetCurrentUpdater();
	}
	
	public void Refresh()
	{
		if( null == m_meshes || 0 == m_meshes.Length ) return;
		
		string	strText = GetMeshTextString();
		
		foreach( TextMesh tm in m_meshes )
		{
			tm.text = strText;
		}
	}
	
	protected virtual string GetMeshTextString()
	{
		return string.Empty;
	}
	
	protected virtual void	SetCurrentUpdater()
	{	
	}
}
