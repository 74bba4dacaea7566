/*
 * Spawns a "Finals" effect prefab under this panel when it is enabled after start while the event
 * league is in its championship. On disable it deactivates, destroys and forgets the effect, so
 * the next enable creates it again.
 */
using UnityEngine;

public class UIEventMatchReadyPanel : UIPanel
{
	protected GameObject _effectFinals = null;
	
	protected void OnEnable()
	{
		if (false == m_started) {
			return;
		}
		
		if (false == GameManager.eventLeagueManager.isChampionship) {
		Debug.Log("No Championship");
			return;
		}
		
		Debug.Log("UI event match ready panel : " + _effectFinals);

		// The null check keeps repeated enables from spawning a second effect.
		if (null == _effectFinals) {
			CreateFinalEffect();
		}
	}
	
	void CreateFinalEffect()
	{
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
		Debug.Log("OnDisable");
		Debug.Log("OnDisable : " + _effectFinals);
		
		if (null == _effectFinals) {
			return ;
		}
		
		_effectFinals.SetActiveRecursively(false);
		CommonAction.SafeDestroy(_effectFinals);
		_effectFinals = null;
	}
}
