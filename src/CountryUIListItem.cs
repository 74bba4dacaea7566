/*
 * Scroll-list item holding a country code string, which the country panel reads when Next is
 * pressed.
 */
using UnityEngine;

public class CountryUIListItem : UIListItem
{
	public string _countryCode;
}
