/*
 * Maps shop icon kinds to prefabs, filling an eight-slot array lazily on first indexer read. The
 * discount prefab is exposed separately.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ShopItemIconPrefab
{
    public Vector3  _offset;
    public GameObject   _locked;
    public GameObject   _checked;
    public GameObject   _new;
    public GameObject   _grayed;
    public GameObject   _level;
    public GameObject   _discount;
    public GameObject   _gift;
    public GameObject   _upgrade;
    public GameObject   _maxUpgrade;

    protected GameObject[]       _prefabs;

    protected void Init()
    {
        if (null == _prefabs)
        {
            // Each slot is addressed by casting a ShopItem.Icon value, so every value used must be
            // below 8.
            _prefabs = new GameObject[8];
        }

        _prefabs[(int)ShopItem.Icon.LOCKED]     = _locked;
        _prefabs[(int)ShopItem.Icon.GRAYED_OUT] = _grayed;
        _prefabs[(int)ShopItem.Icon.CHECKED]    = _checked;
        
        // LEVEL and NEW slots are deliberately left empty, so the indexer returns null for them
        // even when _level or _new is assigned.
        _prefabs[(int)ShopItem.Icon.LEVEL] = null;
        _prefabs[(int)ShopItem.Icon.NEW] = null;

        _prefabs[(int)ShopItem.Icon.GIFT] = _gift;
        _prefabs[(int)ShopItem.Icon.UPGRADE] = _upgrade;
        _prefabs[(int)ShopItem.Icon.MAX_UPGRADE] = _maxUpgrade;
    }

    public GameObject this[int i]
    {
        get
        {
            // Once the array exists, later serialized field changes are not picked up by the
            // indexer.
            if (null == _prefabs)
            {
                Init();
            }

            return _prefabs[i];
        }
    }

    public GameObject discount { get { return _discount; } }

    
}
