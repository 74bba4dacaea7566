/*
 * Drives the skill page of the shop: it fills a list with one icon per visible skill and keeps the
 * description, the buy or upgrade button, the preview button and an optional status panel in step
 * with the selected entry. OnSelectShopItem handles selection and also starts an in-game preview
 * on the player. OnBuyBtn either buys a skill outright or opens the upgrade popup, and
 * OnPurchaseSuccess then refreshes the affected parts. The selected skill is read back from the
 * selected list item's data, and OnDisable stops the preview and destroys _effect.
 */
using UnityEngine;

public class UIShopSkillPanel : UIShopItemPanel
{
    public GameObject _LevelTextPrefab;
    public UIStatusUpdater status;

    protected UIShopSkillDescUpdater _skillDesc;
    protected UIButton _btnPreview;
    protected SpriteTextHelper _helperBuyBtn;

    protected SkillAttribute _previewSkill;

    public struct LEVELTEXT_INFO {
        public GameObject gameObject;
        public PackedSprite[] sprites;
        public SpriteText[] texts;
    }

    protected override void Awake()
    {
        base.Awake();

        _skillDesc = GetComponentInChildren<UIShopSkillDescUpdater>();

        // The preview button is found by name: the first button whose name contains "Preview" is
        // used, and without one UpdatePreviewBtn does nothing.
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton btn in buttons) {
            if (btn.name.Contains("Preview")) {
                _btnPreview = btn;
                break;
            }
        }

        if (null != _btnBuy) {
            _helperBuyBtn = _btnBuy.GetComponentInChildren<SpriteTextHelper>();
        }
    }

    protected override void CreateItems()
    {
        // The list is built once; later calls keep the existing items.
        if (_created) {
            return;
        }

        SkillManager sm = GameManager.instance.skillManager;
        // A sorted copy is made so the skill manager's own array keeps its order; items follow the
        // order that SkillAttribute's comparison gives.
        SkillAttribute[] skills = new SkillAttribute[sm._skills.Length];
        sm._skills.CopyTo(skills, 0);
        System.Array.Sort(skills);

        foreach (SkillAttribute skill in skills) {
            // Hidden skills and skills without an icon prefab get no list entry.
            if (skill.hide) {
                continue;
            }

            GameObject prefab = skill.GetIconPrefab();
            if (null == prefab) {
                continue;
            }
            UIListItem item = _ListItems.CreateItem(prefab);
            item.data = skill;

            // delete skill name text child.
            Transform childText = item.transform.FindChild("STH_SkillName");
            if (null != childText) {
                CommonAction.SafeDestroy(childText.gameObject);
            }
        }

        _created = true;
    }

    protected override void UpdateBuyBtn()
    {
        bool show = false;
        StringTable.StringId btnLabel = StringTable.StringId.Menu_Button_Buy;

        if (null != _ListItems.SelectedItem) {
            SkillAttribute skill = (SkillAttribute)_ListItems.SelectedItem.data;

            // Event skills never show the button. Otherwise it shows below _MaxLevel and reads
            // Upgrade once owned: level 0 shows Buy, level 2 of 3 shows Upgrade, and level 3 of 3
            // hides it.
            if (!skill.IsEventSkill) {
                int skillLevel = SaveData.GetSkillLevel(skill.id);
                show = skillLevel < skill._MaxLevel;
                if (0 < skillLevel) {
                    btnLabel = StringTable.StringId.Menu_Button_Upgrade;
                }
            }
        }

        HideButton(_btnBuy, show);

        if (show && (null != _helperBuyBtn)) {
            _helperBuyBtn.stringId = btnLabel;
            _helperBuyBtn.Refresh();
        }
    }

    protected void UpdatePreviewBtn()
    {
        if (null == _btnPreview) {
            return;
        }

        bool show = false;
        SkillAttribute skill = GetSelectedSkill();

        if (null != skill) {
            show = skill.preview;
        }

        // The button is both deactivated and disabled as a control, so with no selection or no
        // preview it is neither seen nor clickable.
        _btnPreview.gameObject.SetActiveRecursively(show);
        _btnPreview.controlIsEnabled = show;
    }

    public override void UpdateItemProperty(ShopItemInfo itemInfo)
    {
        // do nothing.
    }

    public override void Refresh()
    {
        RefreshItemIcons();
        UpdateSkillDesc(GetSelectedSkill());
        UpdateBuyBtn();
        UpdatePreviewBtn();

        if (null != status) {
            status.Refresh();
        }
    }

    public override void RefreshItemIcons()
    {
        for (int i = 0; i < _ListItems.Count; i++) {
            UIListItem item = _ListItems.GetItem(i);
            if (null != item) {
                // Each item's RefreshItemIcon is called by name through Unity's Invoke with zero
                // delay, so it is scheduled on the item rather than run inside this loop.
                item.Invoke("RefreshItemIcon", 0.0f);
            }
        }
    }

    public void UpdateSkillDesc(SkillAttribute skill)
    {
        if (null == _skillDesc) {
            return;
        }

        _skillDesc.Refresh(skill);
    }

    public override void Back()
    {
        // Leaving the page clears the "Skill" new-item notice flag.
        SaveData.SetNoticeNew("Skill", false);
        GUIEventHandler.instance.OnShopItemBack();
    }

    public override void OnSelectShopItem()
    {
        SkillAttribute skill = GetSelectedSkill();

        UpdateSkillDesc(skill);
        UpdateBuyBtn();
        UpdatePreviewBtn();

        PlayPreview(skill);
    }

    public void OnBuyBtn()
    {
        SkillAttribute skill = GetSelectedSkill();

        if (skill == null) {
            return;
        }

        int level = SaveData.GetSkillLevel(skill.id);
        // Level 0 means not owned, so the skill is bought directly; any owned level goes through
        // the upgrade popup instead.
        if (level == 0) {
            // buy it.
            GameManager.instance.BuySkill(skill.id);
        }
        else {
            // popup skill upgrade message box.
            GUIEventHandler.instance.PopupSkillUpgrade(skill);
        }
    }

    public void OnPreviewBtn()
    {
        SkillAttribute skill = GetSelectedSkill();

        if (skill == null) {
            return;
        }

        GameManager.instance.skillManager.Preview(skill);
    }

    protected SkillAttribute GetSelectedSkill()
    {
        if (null == _ListItems.SelectedItem) {
            return null;
        }

        return (SkillAttribute)_ListItems.SelectedItem.data;
    }

    protected override void OnDisable()
    {
        // Before m_started is set there is no preview to stop.
        if (!m_started) {
            return;
        }

        StopPreview();
        CommonAction.SafeDestroy(_effect);
    }

    protected void PlayPreview(SkillAttribute skill)
    {
        Athlete player = GameManager.instance.player;

        // Selecting the skill that is already previewing does not restart it while the player
        // still has reserved actions queued; once they run out, the same skill plays again.
        if (_previewSkill == skill && 0 < player.reservedActionCount) {
            return;
        }

        // Queued actions are cleared and the player relaxed first, so the new preview does not mix
        // with the previous one.
        player.ResetReservedActions();
        player.Relax(true);

        GameManager.instance.skillManager.Preview(skill);

        _previewSkill = skill;
    }

    /// <summary>
    /// Undoes a preview by clearing queued actions, setting maxActionCount back to 1 and turning
    /// off forced actions, and forgets the previewed skill so the next selection always plays.
    /// </summary>
    protected void StopPreview()
    {
        Athlete player = GameManager.instance.player;
        player.ResetReservedActions();
        player.maxActionCount = 1;
        player.Relax(true);
        player.EnableForceAction(false);
        _previewSkill = null;
    }

    public override void OnPurchaseSuccess()
    {
        base.OnPurchaseSuccess();

        SkillAttribute skill = GetSelectedSkill();
        UpdateSkillDesc(skill);
        UpdateBuyBtn();
        RefreshItemIcons();
    }
}
