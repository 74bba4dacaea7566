/*
 * Describes a timed item sale. Init parses the begin and end strings once into DateTimes. isOnSale
 * tests local time against the half-open range [begin, end). The description and popup texts are
 * formatted with those dates on first read and then cached. Whether the player has seen the sale
 * is stored in PlayerPrefs under a key built from the event name.
 */
using UnityEngine;

[System.Serializable]
public class ItemSaleEvent
{
    public string _name;
    public string _beginDate;
    public string _endDate;
    public int[] _items;
    public int[] _setItems;

    public StringIdHelper _descMsg;

    public StringIdHelper _popupTitle;
    public StringIdHelper _popupMsg;

    protected bool inited;
    protected System.DateTime _begin;
    protected System.DateTime _end;

    protected string _desc;

    protected string _popup;

    public string name
    {
        get
        {
            return _name;
        }
    }

    public int[] items
    {
        get
        {
            return _items;
        }
    }

    public int[] setItems
    {
        get
        {
            return _setItems;
        }
    }

    public bool isOnSale
    {
        get
        {
            System.DateTime now = System.DateTime.Now.ToLocalTime();
            // The range is half-open, so at exactly _end the sale is over.
            return (now >= _begin) && (now < _end);
        }
    }

    public bool isNoticed
    {
        get
        {
            // A missing key reads as 0, so an event never marked reads as not noticed.
            return (0 == PlayerPrefs.GetInt(string.Format("SaleEvent/{0}", name), 0)) ? false : true;
        }

        set
        {
            PlayerPrefs.SetInt(string.Format("SaleEvent/{0}", name), value ? 1 : 0);
        }
    }

    public string descMsg
    {
        get
        {
            if(string.IsNullOrEmpty(_desc))
            {
                // Before Init runs, _begin and _end are default DateTime values, and the cached
                // text would keep them.
                _desc = string.Format(_descMsg.Value, _begin.ToString(), _end.ToString());
            }

            return _desc;
        }
    }

    public string popupTitle
    {
        get
        {
            return _popupTitle.Value;
        }
    }

    protected string fmtDateTime
    {
        get
        {
            return StringTable.instance.GetItem(StringTable.StringId.Common_DateTimeFmt);
        }
    }

    public string popupMsg
    {
        get
        {
            if (string.IsNullOrEmpty(_popup))
            {
                // Dates here use the localized format from the string table, unlike descMsg, which
                // uses the default ToString.
                _popup = string.Format(_popupMsg.Value,
                    _begin.ToString(fmtDateTime), _end.ToString(fmtDateTime));
            }

            return _popup;
        }
    }

    /// <summary>
    /// Repeat calls do nothing. DateTime.Parse throws on text it cannot read.
    /// </summary>
    public void Init()
    {
        if (inited) return;

        _begin = System.DateTime.Parse(_beginDate);
        _end = System.DateTime.Parse(_endDate);
        inited = true;
    }

    public void OnSaleNoticed()
    {
        isNoticed = true;
    }
}
