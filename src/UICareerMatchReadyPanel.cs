/*
 * Attaches a "Finals" effect prefab under this panel when it is enabled after start during a
 * championship, and destroys it on disable. The championship flag comes from the event league
 * manager in EVENT_LEAGUE mode and from the regular league manager otherwise.
 */
using UnityEngine;

public class UICareerMatchReadyPanel : UIPanel
{
	protected GameObject _effectFinals = null;
	
	protected void OnEnable()
	{
		if (false == m_started) {
			return;
		}
		
		if (false == (IsEventLeagueMode() ? GameManager.eventLeagueManager.isChampionship : GameManager.leagueManager.isChampionship)) {
			return;
		}
		
		// The null check keeps repeated enables from spawning a second effect.
		if (null == _effectFinals) {
			Debug.Log(_effectFinals);
			CreateFinalEffect();
		}
	}
	
	bool IsEventLeagueMode() {
		if (GameManager.instance.curGameMode.modeID == GameModeID.EVENT_LEAGUE)
			return true;
		return false;
	}
	
	void CreateFinalEffect()
	{
		Debug.Log("Create Final Effect ");
		GameObject prefab = (GameObject)ResourceManager.instance.FindResourceWithTag("Finals");
		if( null == prefab ) {
			Debug.LogError("No League Finals Effect");
			return ;
		}
		
		_effectFinals = CommonAction.CreateGameObjectAndAttach(prefab, gameObject);
		if (null == _effectFinals) {
			Debug.LogError("Failed to create Finals Effect");
		}
	}

	protected void OnDisable()
	{
		if (null == _effectFinals) {
			return ;
		}
		
		// Deactivated before destruction. It is then set to null so the next championship enable
		// creates a fresh one.
		_effectFinals.SetActiveRecursively(false);
		CommonAction.SafeDestroy(_effectFinals);
		_effectFinals = null;
	}
}
