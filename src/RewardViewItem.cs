/*
 * Serializable data for weighted random rewards and named entries; reading a name set's country
 * picks a random entry each time, returning "wd" when the list is empty.
 */
using UnityEngine;

[System.Serializable]
public class RandomRewardItem 
{
	public string _Name;
	
	public PubMode.eRewardType _Type;
	public int _Chance;
	public string _Param;
	public string _IconName;
}

[System.Serializable]
public class RandomNameSet
{
	public string _Name;
	public string[] _Country;
	
	public RandomNameSet(){}
	
	public string name
	{
		get
		{
			return _Name;
		}
	}
	
	public string country
	{
		get
		{
			if(_Country == null || _Country.Length==0)
			{
				return "wd";
			}
			
			// The integer Range excludes its upper bound, so i stays within 0 to Length-1.
			int i = Random.Range(0, _Country.Length);
			return _Country[i];
		}
	}
}
