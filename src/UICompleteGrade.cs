/*
 * Activates star objects to show the saved arcade completion grade against the current enemy,
 * refreshed on each enable after the first.
 */
using UnityEngine;

public class UICompleteGrade : MonoBehaviour
{
	public GameObject[]	stars;
	
	protected bool m_started = false;
	
	private void	Start()
	{
		m_started = true;
	}
	
	private void	OnEnable()
	{
		// The first OnEnable runs before Start, so the first enable skips the refresh.
		if (!m_started) return;
		
		Refresh();
	}
	
	public void		Refresh()
	{
		int grade = SaveData.GetArcadeCompleteGrade(GameManager.instance.enemy.name);
		
		for (int i = 0 ; i < stars.Length ; ++i)
		{
			// Stars 0 through grade are active; for example, grade 1 lights two stars.
			stars[i].active = (i <= grade);
		}
	}
}
