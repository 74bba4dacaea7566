/*
 * Holds a boxer's name and reference name as settable properties, along with a stat upgrade record
 * that is exposed read-only.
 */
using UnityEngine;

[System.Serializable]
public class CustomBoxerData
{
    protected string _Name;
    protected string _RefName;

    protected StatUpgradeInfo _Upgrade;

    public string name
    {
        get
        {
            return _Name;
        }

        set
        {
            _Name = value;
        }
    }
    public string refName
    {
        get
        {
            return _RefName;
        }

        set
        {
            _RefName = value;
        }
    }

    public StatUpgradeInfo upgrade
    {
        get
        {
            return _Upgrade;
        }
    }
}
