/*
 * Fills a league ranking board whose rows are child objects named by place, such as 3DText_1st or
 * 3DText_5th. UpdateRanking reads each entry from either the event league or the regular league,
 * depending on the current game mode's name. It finds each entry's row by the entry's ranking
 * index and writes name, KO, TKO, loss and point texts, plus a country flag and an up/down status
 * sprite. Each text field is a child named ST_Data_ followed by the field type, and the shared
 * stats bar is moved onto the row of the first entry.
 */
using UnityEngine;

public class UIRankingPanel : UIPanel {

    public SpriteTextHelper _LeagueKindText;

    protected Transform _LastSelected;

    /// <summary>
    /// Names longer than this are shortened by GUIEventHandler.AdjustTextMaxLength before they are
    /// shown.
    /// </summary>
    public int _NameMaxLength = 8;

    public SpriteTextHelper textLeagueKind {
        get { return _LeagueKindText; }
    }

    public int nameMaxLength { get { return _NameMaxLength; } }

    void OnEnable() {
        // Until the panel has started, the call retries itself every 0.01 seconds, so the league
        // text is written only after the panel's own setup has run.
        if (!m_started) {
            Invoke("OnEnable", 0.01f);
            return;
        }

        UpdateLeagueKindText();
    }

    private void UpdateLeagueKindText() {
        if (null == textLeagueKind) {
            return;
        }

        // Both EVENT_MANAGE and EVENT_LEAGUE modes use the event league's name and level; every
        // other mode uses the regular league.
        if (GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE") || GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE")) {
            textLeagueKind.Refresh(GameManager.eventLeagueManager.leagueName, EventLeagueManager.GetLeagueLevelString(GameManager.eventLeagueManager.leagueLevel));
        } else {
            textLeagueKind.Refresh(GameManager.leagueManager.leagueName, LeagueManager.GetLeagueLevelString(GameManager.leagueManager.leagueLevel));
        }
    }

    public void UpdateRanking() {
        if (GameManager.instance.curGameMode.modeName.Equals("EVENT_MANAGE") || GameManager.instance.curGameMode.modeName.Equals("EVENT_LEAGUE")) {
            Transform _ranking = null;
            EventLeagueManager _league = GameManager.eventLeagueManager;
            if (null == _league) {
                return;
            }

            int numEntries = _league.numEntries;
            for (int i = 0; i < numEntries; ++i) {

                LeagueEntry _entry = _league.GetEntryByIndex(i);
                if (null == _entry) {
                    Debug.Log("Can't Find Entry");
                    continue;
                }

                // Rows are chosen by the entry's rankingIndex, not by the loop index, so the entry
                // order and the row order can differ.
                _ranking = GetRankingUI(_entry.rankingIndex);
                if (null == _ranking) {
                    continue;
                }

                // A row may have been shrunk to zero scale by an earlier call with fewer entries,
                // so each row in use is restored to full size.
                _ranking.localScale = Vector3.one;

                // The stats bar is placed on the row of the entry at index 0.
                if (0 == i) {
                    SetSelected(_ranking);
                }

                // Points come from the KO, TKO and loss counts through the shared GameEventHandler
                // formula.
                int rankingPoints = GameEventHandler.CalcRankingPoints(_entry.ko, _entry.tko, _entry.lose);

                SetTextMeshesText(_ranking, "Name", _entry.name, nameMaxLength);
                SetTextMeshesText(_ranking, "KO", _entry.ko.ToString());
                SetTextMeshesText(_ranking, "TKO", _entry.tko.ToString());
                SetTextMeshesText(_ranking, "Lose", _entry.lose.ToString());
                SetTextMeshesText(_ranking, "PTS", rankingPoints.ToString());
                SetCountry(_ranking, _entry.country);
                SetRankingStatus(_ranking, _entry.rankingStatus);
            }

            // The board has eight rows. With 5 entries, for example, rows 5 to 7 (6th to 8th) are
            // scaled to zero so they disappear.
            for (int i = numEntries; i < 8; ++i) {
                _ranking = GetRankingUI(i);
                _ranking.localScale = Vector3.zero;
            }

            // A player ranking above 8 falls outside the eight rows, so the stats bar is hidden.
            if (GameManager.eventLeagueManager.playerRanking > 8) {
                HideStatBar();
            }

            // Shows progress as the current round over the total rounds, for example 3 / 10.
            string roundString = _league.curRound.ToString() + " / " + _league.numRound.ToString();
            SetTextMeshesText(transform, "Round", roundString);
        } else{
            // The regular league path matches the event path, except that it neither resizes rows
            // nor hides unused rows or the stats bar.
            Transform _ranking = null;
            LeagueManager _league = GameManager.leagueManager;
            if (null == _league) {
                return;
            }

            int numEntries = _league.numEntries;
            for (int i = 0; i < numEntries; ++i) {
                LeagueEntry _entry = _league.GetEntryByIndex(i);
                if (null == _entry) {
                    Debug.Log("Can't Find Entry");
                    continue;
                }

                _ranking = GetRankingUI(_entry.rankingIndex);

                if (null == _ranking) {
                    Debug.Log("Can't Find UI");
                    continue;
                }

                if (0 == i) {
                    SetSelected(_ranking);
                }

                int rankingPoints = GameEventHandler.CalcRankingPoints(_entry.ko, _entry.tko, _entry.lose);

                SetTextMeshesText(_ranking, "Name", _entry.name, nameMaxLength);
                SetTextMeshesText(_ranking, "KO", _entry.ko.ToString());
                SetTextMeshesText(_ranking, "TKO", _entry.tko.ToString());
                SetTextMeshesText(_ranking, "Lose", _entry.lose.ToString());
                SetTextMeshesText(_ranking, "PTS", rankingPoints.ToString());
                SetCountry(_ranking, _entry.country);
                SetRankingStatus(_ranking, _entry.rankingStatus);
            }
            
            string roundString = _league.curRound.ToString() + " / " + _league.numRound.ToString();
            SetTextMeshesText(transform, "Round", roundString);
        }
    }

    /// <summary>
    /// Moves the shared stats bar to the given row's position, makes it visible and remembers the
    /// row.
    /// </summary>
    protected void SetSelected(Transform parent) {
        Transform myStatsBar = GUIEventHandler.instance.rankingUI.myStatsBar;
        if (myStatsBar) {
            myStatsBar.position = parent.position;
        }

        myStatsBar.localScale = Vector3.one;
        _LastSelected = parent;
    }

    protected void HideStatBar() {
        Transform myStatsBar = GUIEventHandler.instance.rankingUI.myStatsBar;
        myStatsBar.localScale = Vector3.zero;
    }

    protected Transform GetRankingUI(int ranking) {
        // Builds the row name from a zero-based rank: 0 gives 3DText_1st, 1 gives 3DText_2nd, 2
        // gives 3DText_3rd and 3 gives 3DText_4th. Every rank from 3 up takes the th suffix.
        string rankingName = "3DText_" + (ranking + 1).ToString();
        switch (ranking) {
            case 0: { rankingName += "st"; break; }
            case 1: { rankingName += "nd"; break; }
            case 2: { rankingName += "rd"; break; }
            default: { rankingName += "th"; break; }
        }

        return transform.FindChild(rankingName);
    }

    /// <summary>
    /// Returns every SpriteText on the row's ST_Data_ child for the field, or an empty array when
    /// that child is missing, so callers can loop without a null check.
    /// </summary>
    protected Component[] GetTextMeshes(Transform parent, string type) {
        string name = "ST_Data_" + type;
        Transform statTransform = parent.FindChild(name);
        if (null == statTransform || null == statTransform.gameObject) {
            Debug.Log("Can't Find : " + name + "(" + type + ")");
            return new Component[0];
        }

        return statTransform.gameObject.GetComponents(typeof(SpriteText));
    }

    protected Component[] GetMeshRenderers(Transform t) {
        if (null == t || null == t.gameObject) {
            return new Component[0];
        }

        return t.gameObject.GetComponents(typeof(MeshRenderer));
    }

    protected Component[] GetMeshRenderers(Transform parent, string type) {
        string name = "ST_Data_" + type;
        Transform statTransform = parent.FindChild(name);
        if (null == statTransform || null == statTransform.gameObject) {
            Debug.Log("Can't Find : " + name + "(" + type + ")");
            return new Component[0];
        }

        return statTransform.gameObject.GetComponents(typeof(MeshRenderer));
    }

    /// <summary>
    /// Returns null, not an empty array, when the row has no _SP2_Flag child.
    /// </summary>
    protected PackedSprite GetFlagSprite(Transform parent) {
        string name = "_SP2_Flag";
        Transform flagSprite = parent.FindChild(name);
        if (null == flagSprite || null == flagSprite.gameObject) {
            return null;
        }

        return flagSprite.gameObject.GetComponent<PackedSprite>();
    }

    protected Component[] GetUpDownSprites(Transform parent) {
        string name = "SP2_UpDown";
        Transform upDownSprite = parent.FindChild(name);
        if (null == upDownSprite || null == upDownSprite.gameObject) {
            return new Component[0];
        }

        return upDownSprite.gameObject.GetComponents(typeof(PackedSprite));
    }

    protected void SetCountry(Transform parent, string country) {
        PackedSprite flagSprite = GetFlagSprite(parent);
        if (null == flagSprite) {
            return;
        }

        // A null or empty country plays the wd flag animation; any other value is used directly as
        // the animation name.
        if (null == country || 0 == country.Length) {
            flagSprite.PlayAnim("wd");
        } else {
            flagSprite.PlayAnim(country);
        }
    }

    protected void SetRankingStatus(Transform parent, RankingStatus status) {
        Component[] sprites = GetUpDownSprites(parent);
        foreach (PackedSprite sprite in sprites) {
            // The status value's integer is used as the animation index on each up/down sprite.
            sprite.PlayAnim((int)status);
        }
    }

    /// <summary>
    /// Applies one material to every MeshRenderer on the transform itself; the overload below does
    /// the same for a named ST_Data_ child.
    /// </summary>
    protected void SetFontMaterial(Transform t, Material mtrl) {
        Component[] renderers = GetMeshRenderers(t);
        foreach (MeshRenderer renderer in renderers) {
            renderer.material = mtrl;
        }
    }
    
    protected void SetFontMaterial(Transform parent, string type, Material mtrl) {
        Component[] renderers = GetMeshRenderers(parent, type);
        foreach (MeshRenderer renderer in renderers) {
            renderer.material = mtrl;
        }
    }
    
    protected void SetTextMeshesText(Transform parent, string type, string txt) {
        Component[] comps = GetTextMeshes(parent, type);
        foreach (SpriteText label in comps) {
            label.Text = txt;
        }
    }
    
    /// <summary>
    /// Shortens the text to maxLength, then writes it to every label of the field.
    /// </summary>
    protected void SetTextMeshesText(Transform parent, string type, string txt, int maxLength) {
        string adjustedText = GUIEventHandler.AdjustTextMaxLength(txt, maxLength);
        SetTextMeshesText(parent, type, adjustedText);
    }
}
