/*
 * Serializable set of item index arrays for each body part plus a skin value; ToArray lays the
 * arrays out in a jagged array indexed by Config.ItemParts.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

[System.Serializable]
public class ZombieItemSet
{
    public int _skin;
    public int[] _head;
    public int[] _hair;
    public int[] _face;
    public int[] _shirts;
    public int[] _pants;
    public int[] _gloves;
    public int[] _shoes;
    public int[] _acc;

    public int[][] ToArray()
    {
        // Slots not assigned below stay null, and _skin is not part of the result.
        int[][] _itemIndices = new int[(int)Config.ItemParts.COUNT][];

        _itemIndices[(int)Config.ItemParts.HEAD] = _head;
        _itemIndices[(int)Config.ItemParts.HAIR] = _hair;
        _itemIndices[(int)Config.ItemParts.FACE] = _face;
        _itemIndices[(int)Config.ItemParts.SHIRTS] = _shirts;
        _itemIndices[(int)Config.ItemParts.PANTS] = _pants;
        _itemIndices[(int)Config.ItemParts.GLOVES] = _gloves;
        _itemIndices[(int)Config.ItemParts.SHOES] = _shoes;
        _itemIndices[(int)Config.ItemParts.ACCESORIES] = _acc;
        _itemIndices[(int)Config.ItemParts.HAIR] = _hair;

        return _itemIndices;
    }
}
