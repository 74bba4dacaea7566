/*
 * Fills a panel with the name and five upgrade stats of either the player or the enemy athlete,
 * taken from GameManager. It refreshes every time it is enabled. Each stat gets a text value and a
 * gauge whose fill is animated over _Duration.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Boxer Info")]
public class UIBoxerInfo : MonoBehaviour
{
	public enum TargetType {
		PLAYER,
		ENEMY
	}

	/// <summary>
	/// Selects which GameManager athlete GetBoxer returns.
	/// </summary>
	public TargetType _Target;
	public float _Duration;
	public Transform _StatTM;
	
	protected Transform _TM;
	public float duration	{ get { return _Duration;	} }
	public Transform statTM { get { return _StatTM;	} }
	public bool _ApplyItems = true;
	
	/// <summary>
	/// Unity runs Awake before the first OnEnable, so _TM is already set when Refresh uses it.
	/// </summary>
	void OnEnable() 
	{
		Refresh();
	}

	public void Awake()
	{
		_TM = transform;

	}
	
	public void Refresh() 
	{
		Athlete boxer = GetBoxer();
		// Returns without touching the panel when GameManager is missing or the target has no
		// matching case.
		if( null == boxer ) {
			return;
		}
		
		GUIEventHandler.SetPanelText(_TM, "Data_Name", boxer.name);
		
		// The stats section is optional; without _StatTM only the name is set.
		if (null != statTM) {
			StatUpgradeInfo stat = boxer.upgrades;
			
			GUIEventHandler.SetPanelText(	statTM, "3DText_Health/Data_Health",	stat.health.ToString());
			// Each gauge target is stat * 0.01, so a health of 75 gives 0.75. The same pattern
			// repeats below for stamina, jab, hook and uppercut, each with the shared duration.
			GUIEventHandler.SetPanelProgressValue(	statTM, "3DText_Health/Guage_Health",	0f, stat.health*0.01f, 0f, duration);
			
			GUIEventHandler.SetPanelText(	statTM, "3DText_Stamina/Data_Stamina",	stat.stamina.ToString());
			GUIEventHandler.SetPanelProgressValue(	statTM, "3DText_Stamina/Guage_Stamina",	0f, stat.stamina*0.01f, 0f, duration);
			
			GUIEventHandler.SetPanelText(	statTM, "3DText_Power_Jab/Data_Jab",		stat.jab.ToString());
			GUIEventHandler.SetPanelProgressValue(	statTM, "3DText_Power_Jab/Guage_Jab",	0f, stat.jab*0.01f, 0f, duration);
			
			GUIEventHandler.SetPanelText(	statTM, "3DText_Power_Hook/Data_Hook",	stat.hook.ToString());
			GUIEventHandler.SetPanelProgressValue(	statTM, "3DText_Power_Hook/Guage_Hook",	0f, stat.hook*0.01f, 0f, duration);
			
			GUIEventHandler.SetPanelText(	statTM, "3DText_Power_Uppercut/Data_Uppercut",	stat.uppercut.ToString());
			GUIEventHandler.SetPanelProgressValue(	statTM, "3DText_Power_Uppercut/Guage_Uppercut",	0f, stat.uppercut*0.01f, 0f, duration);
		}
	}
	
	/// <summary>
	/// Returns null when GameManager.instance is missing, so Refresh can skip.
	/// </summary>
	Athlete GetBoxer()
	{
		if (null == GameManager.instance) {
			return null;
		}
		
		switch (_Target) {
		case TargetType.PLAYER:
			return GameManager.instance.player;
		case TargetType.ENEMY:
			return GameManager.instance.enemy;
		default:
			return null;
		}
	}
}
