/*
 * Shows or hides this object by the saved new-notice flag for _EventName, checked at Start and on
 * each later enable.
 */
using UnityEngine;

public class ShowHideNewIcon : MonoBehaviour
{	
	public string _EventName;
	protected GameObject gameObj;
	
	protected bool m_started = false;
	
	void Start()
	{
		m_started = true;
		Show(IsShow());
	}
	
	void Awake()
	{
		gameObj = transform.gameObject;
	}
	
	void OnEnable()
	{
		// Skips the first enable, which comes before Start.
		if (!m_started)	return;
		Refresh();
	}
	
	protected virtual bool IsShow()
	{
		return SaveData.GetNoticeNew(_EventName);
	}
	
	public void Show(bool show)
	{
		if (gameObj.active == show) return;
		gameObj.SetActiveRecursively(show);
	}
	
	public void Refresh()
	{
		Show(IsShow());
	}
	
}
