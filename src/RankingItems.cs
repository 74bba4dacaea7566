/*
 * Wraps one ranking row object, finding its rank, name and score text children once at
 * construction and exposing them read-only.
 */
using UnityEngine;

public class RankingItems
{
    private readonly GameObject _gameObject;

    private readonly SpriteText _rank;
    private readonly SpriteText _name;
    private readonly SpriteText _score;

    public RankingItems(GameObject gameObject)
    {
        _gameObject = gameObject;

        foreach (var go in gameObject.GetComponentsInChildren<SpriteText>())
        {
            // Children are matched by a substring of their own name, tested in this order; a later
            // match replaces an earlier one, and a field with no match stays null.
            if (go.name.Contains("Name"))
                _name = go;
            else if (go.name.Contains("PTS"))
                _score = go;
            else if (go.name.Contains("POS"))
                _rank = go;
        }
    }

    public GameObject gameObject
    {
        get { return _gameObject; }
    }

    public SpriteText rank
    {
        get { return _rank; }
    }

    public SpriteText name
    {
        get { return _name; }
    }

    public SpriteText score
    {
        get { return _score; }
    }
}
