/*
 * Fills a shop description block made of name, coin sprite, price, description and expiry text,
 * whose parts Start finds by child object name. The Refresh overloads take a list item, a
 * ShopItemInfo or raw strings; a null item falls back to Reset, which blanks the texts. The price
 * label has two positions: its authored spot when the item can be bought, or shifted to the
 * description's x when it cannot. GetCoinAnimIndex maps purchasability and currency to coin
 * animation A, B or C.
 */
using UnityEngine;
using System;

[AddComponentMenu( "Updater/Item Desc" )]
public class UIShopItemDescUpdater : MonoBehaviour
{
	protected SpriteText _name;
	protected PackedSprite _coin;
	protected SpriteText _price;
	protected SpriteText _desc;
	protected SpriteText _expired;
	protected Vector3 _pricePos;
	protected Vector3 _priceAlterPos;

	protected void Start()
	{
		Transform tr = transform;
		
		// Names are matched by substring in this order, so a child whose name contains both "Name"
		// and "Price" binds only as the name label.
		for( int i = 0 ; i < tr.GetChildCount() ; ++i )
		{
			Transform child = tr.GetChild( i );
			
			if( child.name.Contains( "Name" ) )
				_name = child.GetComponent< SpriteText >();
			else if( child.name.Contains( "Tallenor" ) )
				_coin = child.GetComponent< PackedSprite >();
			else if( child.name.Contains( "Desc" ) )
				_desc = child.GetComponent< SpriteText >();
			else if( child.name.Contains( "Price" ) )
				_price = child.GetComponent< SpriteText >();
			else if (child.name.Contains("ExpiredTime"))
				_expired = child.GetComponent<SpriteText>();
	
		}

		// The alternate position keeps the price's y and z but takes the description's x; e.g. a
		// price at (120, -40, 0) and a description at x 10 give (10, -40, 0).
		if( null != _price && null != _desc )
		{
			_pricePos = _price.transform.localPosition;
			_priceAlterPos = _pricePos;
			_priceAlterPos.x = _desc.transform.localPosition.x;
		}

		Reset();
	}

	void Update()
	{

	}

	public virtual void Refresh( UIListItem item )
	{
		// Direct cast, so the list item's data must be a ShopItemInfo or null.
		ShopItemInfo info = (ShopItemInfo)item.data;
		Refresh( info );
	}

	public virtual void Reset()
	{
		if( null != _name ) _name.Text = String.Empty;
		if( null != _coin ) _coin.PlayAnim( (int) AnimIndex.C );
		if( null != _price ) _price.Text = String.Empty;
		if( null != _desc ) _desc.Text = String.Empty;
		if (null != _expired) _expired.Text = String.Empty;
	}

	public void Refresh( string name, string price, bool purchasable, bool tallenor, string desc )
	{
		if( null != _name ) _name.Text = name;
		if( null != _coin ) _coin.PlayAnim( GetCoinAnimIndex(purchasable, tallenor) );
		
		if( null != _price )
		{
			if( purchasable )
			{
				_price.Text = price;
				_price.transform.localPosition = _pricePos;
			}
			else
			{
				_price.Text = price;
				_price.transform.localPosition = _priceAlterPos;
			}
		}
		
		if( null != _desc ) _desc.Text = desc;
	}
	
	public void Refresh( ShopItemInfo item )
	{
		// 아이템을 선택 해제할 때 클리어 하도록..
		if( item == null )
		{
			Reset();
			return;
		}
		
		if( null != _name )
		{
			if( item.UpgradeCount > 0 )
			{
				// Upgraded items show their level after the name, e.g. "Sword +2".
				_name.Text = string.Format( "{0} +{1}", item.displayName, item.UpgradeCount );
			}
			else
			{
				_name.Text = item.displayName;
			}
		}

		if( null != _coin ) _coin.PlayAnim( GetCoinAnimIndex(item) );
		
		if( null != _price )
		{
			_price.Text = item.priceText;
			// Set-only items count as not purchasable here, the same rule
			// GetCoinAnimIndex(ShopItemInfo) applies to the coin.
			_price.transform.localPosition = item.purchasable && !item.setOnly ? _pricePos : _priceAlterPos;
		}
		
		if( null != _desc ) _desc.Text = item.desc;
	}

	protected int GetCoinAnimIndex( bool purchasable, bool tallenor )
	{
		return !purchasable ?
			(int) AnimIndex.C :		// Purchase 불가
				tallenor ?
					(int) AnimIndex.B :	// 캐쉬 아이템
					(int) AnimIndex.A;	// 일반 아이템
	}

	protected int GetCoinAnimIndex( ShopItemInfo item )
	{
		bool purchasable = item.purchasable && !item.setOnly;
		return GetCoinAnimIndex( purchasable, item.cash );
	}
}
