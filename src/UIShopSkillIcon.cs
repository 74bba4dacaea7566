/*
 * Shows the overlay icon and level label of one shop list entry, using the skill stored in the
 * item's data. RefreshItemIcon is the entry point: it does nothing unless data is a
 * SkillAttribute. Otherwise UpdateIcon picks an overlay from the skill's event flag, saved level
 * and lock state, and UpdateLevel creates, removes or rewrites the level label. Both attach
 * prefabs from Constants.instance.shopItemIcon under the object cached in Awake. UpdateIcon
 * remembers the last state and UpdateLevel the last level, so most repeated refreshes leave
 * unchanged objects in place.
 */
using UnityEngine;

public class UIShopSkillIcon : UIListItem
{
    protected GameObject _gameObj;
    /// <summary>
    /// Starts as Hide, the enum's first value, so an entry that needs no overlay on its first
    /// refresh is simply left without one.
    /// </summary>
    protected eIconState _state;

    // object created as child of _gameObj.
    protected GameObject _level;
    protected GameObject _icon;

    // cached skill level.
    protected int _curLevel = int.MinValue;

    public virtual int id {
        get {
            if (skill == null) {
                return -1;
            }

            return skill.id;
        }
    }

    public SkillAttribute skill {
        get {
            if (data == null) {
                return null;
            }
            return data as SkillAttribute;
        }
    }

    protected enum eIconState
    {
        Hide,
        Available,
        Locked,
        EventReward,
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();

        _gameObj = gameObject;
    }

    protected void CreateLevelText()
    {
        GameObject prefab = Constants.instance.shopItemIcon._level;
        _level = CommonAction.CreateGameObjectAndAttach(prefab, _gameObj);
    }

    public virtual void RefreshItemIcon()
    {
        if (skill == null) {
            return;
        }

        UpdateIcon();
        UpdateLevel();
    }

    protected void UpdateIcon()
    {
        GameObject prefab = null;
        eIconState iconState = eIconState.Hide;

        StatUpgradeInfo upgrade = GameManager.instance.player.upgrades;
        int skillLevel = SaveData.GetSkillLevel(skill.id);

        // Event skills always get the gift overlay. Other skills get the locked or grayed overlay
        // only below max level, so a fully upgraded skill, for example level 5 of maxLevel 5,
        // stays Hide with no prefab.
        if (!skill.IsEventSkill) {
            if (skillLevel < skill.maxLevel) {
                if (skill.IsLocked(upgrade)) {
                    iconState = eIconState.Locked;
                    prefab = Constants.instance.shopItemIcon._locked;
                }
                else {
                    iconState = eIconState.Available;
                    prefab = Constants.instance.shopItemIcon._grayed;
                }
            }
        }
        else {
            iconState = eIconState.EventReward;
            prefab = Constants.instance.shopItemIcon._gift;
        }

        // The same state as last time means the overlay already shown is still right, so it is
        // kept instead of being destroyed and recreated.
        if (iconState == _state) {
            return;
        }

        RemoveIcon();

        if (null != prefab) {
            _icon = CommonAction.CreateGameObjectAndAttach(prefab, _gameObj);
            _icon.transform.localPosition += Constants.instance.shopItemIcon._offset;
        }

        _state = iconState;
    }

    protected void UpdateLevel()
    {
        int skillLevel = SaveData.GetSkillLevel(skill.id);
        string text = string.Empty;

        if (null != _level) {
            // The label is dropped for single-level skills and for skills not yet owned; for an
            // event skill it may be recreated just below.
            if (skill.maxLevel == 1 || skillLevel == 0) {
                CommonAction.SafeDestroy(_level);
                _level = null;
            }
        }

        if (!skill.IsEventSkill) {
            if (null == _level &&
                (1 < skill.maxLevel) && (0 < skillLevel)) {
                    CreateLevelText();
            }
            // Non-event text is rewritten only when the saved level changed, for example from 2 to
            // 3; event skills always take EventSkillLevel instead.
            if (null == _level || _curLevel == skillLevel || skillLevel == 0) {
                return;
            }
            text = GameEventHandler.GetSkillLevelString(skillLevel);
            _curLevel = skillLevel;
        }
        else {
            _curLevel = skill.EventSkillLevel;
            if (null == _level) {
                if (1 < skill.maxLevel) {
                    CreateLevelText();
                }
                else {
                    return;
                }
            }
            text = GameEventHandler.GetSkillLevelString(skill.EventSkillLevel);
        }
        
        SpriteText[] texts = _level.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText t in texts) {
            t.Text = text;
        }
    }

    public void RemoveIcon()
    {
        CommonAction.SafeDestroy(_icon);
        _icon = null;
    }
}
