using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps TallenorGacha requests for the capsule shop; the first instance to wake becomes the shared one
/// and later copies leave it alone.
/// </summary>
public class GachaHelper : MonoBehaviour
{
    public delegate void ResultBuyGacha(TallenorResult result, string[] ingameitemID, string defaultIngameitemId, out bool[] selectedDefaultIngameitem);
    public delegate void ResultShopInfo(TallenorResult result, params UIPanelGachaShop.GachaShopItem[] shops);

    protected static GachaHelper _instance = null;
    public static GachaHelper Instance { get { return _instance; } }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Supplies the identity sent with every TallenorGacha request; the real-server flag is read from
    /// settings on each call, so a settings change applies to the next request.
    /// </summary>
    private void OnGetGameInfo(out bool realServer, out string gameId, out string vendor, out string bundle, out string uuid, out string locale)
    {
        realServer = Setting.instance.GetBoolValue("/setting/game/gacha_real_server");
        gameId = "PH";
        vendor = Constants.VersionName;
        bundle = Constants.bundleVersion;
        uuid = RalratiaHelper.getCSCode();
        locale = StringTable.instance.curLangId.ToString();
    }

    /// <summary>
    /// Returns false without calling back when TallenorGacha cannot take a request; on success or
    /// failure the callback runs later, and on failure it gets null shops.
    /// </summary>
    public bool RequestGachaShopInfo(ResultShopInfo result)
    {
        if (TallenorGacha._instance.canRequest)
        {
            TallenorGacha._instance.RequestInfo(
                OnGetGameInfo,
                delegate(Dictionary<string, TallenorGacha.GachaItemData> shopInfo)
                {
                    // Shops keep the order the dictionary yields; the existing note says index 0
                    // is the event shop.
                    List<UIPanelGachaShop.GachaShopItem> shops = new List<UIPanelGachaShop.GachaShopItem>();
                    foreach(var data in shopInfo)
                    {
                        shops.Add(new UIPanelGachaShop.GachaShopItem(data.Key, data.Value));
                    }
                    result(
                        new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, string.Empty),
                        shops.ToArray()); // 0번이 이벤트
                },
                delegate(TallenorResult.ERROR_CODE code, string message)
                {
                    result(new TallenorResult(code, message), null);
                }
            );
            return true;      
        }
        return false;
    }

    /// <summary>
    /// Returns false without calling back when TallenorGacha cannot take a request; count is passed
    /// through unchecked.
    /// </summary>
    public bool RequestBuyGacha(string shopId, int count, ResultBuyGacha result)
    {
        if (TallenorGacha._instance.canRequest)
        {
            TallenorGacha._instance.RequestBuyGachaitem(
                OnGetGameInfo, shopId, count,
                delegate(string[] ingameitemIDList, string defaultIngameitemId, out bool[] selectedDefaultIngameitemList)
                {
                    result(
                        new TallenorResult(TallenorResult.ERROR_CODE.ERR_COMMUNICATION_COMPLETE, string.Empty),
                        ingameitemIDList, defaultIngameitemId, out selectedDefaultIngameitemList);
                },
                delegate(TallenorResult.ERROR_CODE code, string errorMessage)
                {
                    // The out array must be assigned before the delegate returns, so the failure
                    // path hands the caller null along with null item lists.
                    bool[] selectDefaultIngameItemList = null;
                    result(new TallenorResult(code, errorMessage),
                        null, null, out selectDefaultIngameItemList);
                }
            );
            return true;
        }
        return false;
    }
}
