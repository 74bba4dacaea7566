/*
 * Holds one unchangeable ranking entry and formats it for display; -1 in rank or score means no
 * value and shows as empty text.
 */
using LitJson;

public class RankingScore
{
    private readonly bool _player;
    private readonly int _rank;
    private readonly long _score;
    private readonly string _name;

    /// <summary>
    /// This placeholder entry is not the player, and both numbers are -1, so ToString yields ". ...
    /// - ".
    /// </summary>
    public RankingScore() : this("...", -1, -1, false)
    {
    }

    public RankingScore(string name, int rank, long score, bool player)
    {
        _name = name;
        _rank = rank;
        _score = score;
        _player = player;
    }

    public int rank
    {
        get { return _rank; }
    }

    public long score
    {
        get { return _score; }
    }

    public string rankText
    {
        get { return _rank == -1 ? string.Empty : _rank.ToString(); }
    }

    public string name
    {
        get { return _name; }
    }

    public string scoreText
    {
        get { return _score == -1 ? string.Empty : _score.ToString(); }
    }

    public bool isPlayer
    {
        get { return _player; }
    }

    public override string ToString()
    {
        // With rank 3 and score 1200, the text is "3. " followed by the name, " - 1200".
        return string.Format("{0}. {1} - {2}",rankText, name, scoreText);
    }
}
