/*
 * Empty virtual hooks and empty-string properties that subclasses override to react to purchases
 * and to describe themselves.
 */
using UnityEngine;

public class PurchaseBase : MonoBehaviour
{
	public virtual void	purchaseSuccessful( int quantity ) {}
	
	public virtual void	purchaseWithdraw( int quantity ) {}
	
	public virtual	string	desc
	{
		get { return string.Empty; }
	}
	
	public virtual	string	displayName
	{
		get { return string.Empty; }
	}
}
