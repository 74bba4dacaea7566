/*
 * Stat upgrade button that hides itself with zero scale when no status points are left, status is
 * capped, or its stat is at the maximum; otherwise it restores the scale saved in Awake. The scale
 * is worked out again on enable and on the status upgrade and level-up purchase messages.
 */
using UnityEngine;

public	class UIStatusButton : UIButton
{
	public StatUpgradeInfo.Type _UpgradeType;
	
	public StatUpgradeInfo.Type	upgradeType { get { return _UpgradeType; } }
	
	protected Vector3	orgScale;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		if (m_started)
		{
			UpdateScale();
		}
		else
		{
			// Until the base start has run, OnEnable retries itself every 0.01 s.
			Invoke("OnEnable", 0.01f);
		}	
	}
	
	protected override void	OnDestroy()
	{
		base.OnDestroy();
	}
	
	protected override void	Awake()
	{
		base.Awake();
		orgScale = this.transform.localScale;
	}
	
	private void	UpdateScale()
	{
		Vector3 scale = orgScale;
		int freePoint = GameEventHandler.GetLeftStatusPoint();
		// Example: with 3 free points but the stat already at _statusPointMax, the button still
		// hides.
		if (freePoint == 0 || GameManager.instance.isStatusLimit)
		{
			scale = Vector3.zero;
		} 
		else if(upgradeType < (StatUpgradeInfo.Type.MAX))
		{
			int point = GameManager.instance.player.upgrades.GetValue(upgradeType);		
			if (point >= Constants.instance._statusPointMax)
			{
				scale = Vector3.zero;
			}
		}
		
		transform.localScale = scale;
	}
	
	public void		Upgrade()
	{
		// Adds one point; types at or past MAX are ignored.
		if(upgradeType < (StatUpgradeInfo.Type.MAX))
		{
			GameManager.instance.UpgradeLevelStatus(upgradeType, 1);
		}
	}

	private void	OnPurchaseLevelUpSuccess()
	{
		UpdateScale();
	}
	
	private void	OnStatusUpgrade()
	{
		UpdateScale();
	}
}
