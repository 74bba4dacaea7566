/*
 * Holds a stat bonus rolled between _min and _max and adds it to a StatUpgradeInfo, either without
 * limits or capped by a per-stat limit and an overall points total.
 */
using UnityEngine;

[System.Serializable]
public class ItemEffect {

	public StatUpgradeInfo.Type _type;
	public int _min;
	public int _max;

	public ItemEffect(){
	}

	public StatUpgradeInfo.Type type {
		get {
			return _type;
		}
	}

	public int GetValue(){
		// Equal bounds return the fixed value without calling the random helper.
		if (_min == _max) {
			return _min;
		}
		return CommonAction.RandomValue (_min, _max);
	}

	public ItemEffect Clone(){
		return (ItemEffect)MemberwiseClone ();
	}

	public override string ToString ()
	{
		return  string.Format ("{0} : {1}~{2}",_type,_min, _max);
	}

	public string GetString(){
		return GameEventHandler.GetItemEffectString (this);
	}

	public string GetUpgradeString(){
		return GameEventHandler.GetItemUpgradeEffectString (this);
	}

	public void Apply(StatUpgradeInfo upgrades){
		if(upgrades == null){
			return;
		}
		int val = upgrades.GetValue (type);
		upgrades.SetValue(type, val + GetValue ());
	}

	public void ForceSetValue(int val){
		// Setting both bounds makes every later GetValue return val.
		_min = _max = val;
	}

	public void Apply(StatUpgradeInfo upgrades, int limit, int total){
		if(upgrades == null){
			return;
		}
		int value = GetValue();

		if (value == 0) {
			return;
		}

		int totalStat = upgrades.GetTotalPoint ();
		int currentVal = upgrades.GetValue (type);
		
		// Only positive rolls are capped. Example: total 10, totalStat 8, roll 5 gives 2; then
		// limit 5 with currentVal 4 cuts it to 1.
		if (value > 0) {
			if (totalStat + value > total) {
				value = total - totalStat;

				if (value == 0) {
					return;
				}
			}

			if (currentVal >= limit){
				return;
			}
			else if (currentVal + value > limit) {
				value = limit - currentVal;
			}
		}
		// Negative rolls reduce the stat, but never below zero.
		upgrades.SetValue (type ,Mathf.Max(0,value + currentVal));
	}
}
