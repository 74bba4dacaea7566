using UnityEngine;

/// <summary>
/// The coin box the player punches for a gacha capsule. A punch plays its shake clip; the prize
/// goes to the gacha mode after the given delay, which lets the shake finish.
/// </summary>
public class PunchMachine : MonoBehaviour
{
	public string _punchAnim = "Punch";

	protected UIPanelGachaShop.ItemIndicator[] _prize;

	public void OnPunchAction()
	{
		if( null != animation )
			animation.Play( _punchAnim );
	}

	public void OnPunchActionEnd( float delay, UIPanelGachaShop.ItemIndicator[] prize )
	{
		_prize = prize;
		Invoke( "HandOverPrize", delay );
	}

	void HandOverPrize()
	{
		GachaMode mode = GameManager.instance.curGameMode as GachaMode;
		if( null != mode )
			mode.OnPunchActionEnd( _prize );
	}
}
