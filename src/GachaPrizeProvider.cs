/*
 * Walks gacha prize indicators as an IEnumerator, showing one prize popup per index. MoveNext
 * opens the popup once per index, guarded by _oldIndex, and the popup's ForceNext callback
 * advances to the next prize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaPrizeProvider : IEnumerator
{
	private int _curIndex;
	private int _oldIndex;
	private UIPanelGachaShop.ItemIndicator[] _itemIndicators;

	public GachaPrizeProvider(UIPanelGachaShop.ItemIndicator[] _indicators)
	{
		_itemIndicators = _indicators;
		_curIndex = 0;
		_oldIndex = -1; //오래된 인덱스참조용
	}

	public object Current
	{
		get
		{
			return _itemIndicators[_curIndex];
		}
	}

	public bool MoveNext()
	{
		ShowPopup();
		// With one prize, the first MoveNext shows index 0 and returns true; after ForceNext it
		// returns false.
		return _curIndex < _itemIndicators.Length;	//갯수가 1일때도 이펙트 나오도록 수정
	}
		
	private void ShowPopup()
	{
		if (_itemIndicators.Length > 0 && _oldIndex != _curIndex && _curIndex < _itemIndicators.Length)
		{
			UIPopupGachaPrize gachaPopup = GUIEventHandler.instance.GetRuntimePanel("Panel_Popup_GachaPrize") as UIPopupGachaPrize;
			gachaPopup.SetPrize(ForceNext, _itemIndicators[_curIndex], _curIndex, _itemIndicators.Length);

			GUIEventHandler.instance.BeginPopup(gachaPopup);
			_oldIndex = _curIndex;
		}
	}

	public void ForceNext()
	{
		_curIndex++;	//일단 다음 상품보여주고 인덱스 증가
	}

	public void Reset()
	{
		_curIndex = 0;
		_oldIndex = -1;

		Debug.Log("생성자다음에 여기들어오면 곤란한데");
	}
}
