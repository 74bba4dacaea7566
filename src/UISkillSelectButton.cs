/*
 * Button that shows the mega punch skill currently chosen in save data, together with a notice
 * sprite. A dirty flag, set on Awake and on re-enable, makes the next Update refresh both once,
 * while OnSkillChanged refreshes them at once. Clicking opens the skill select popup, going first
 * through a tutorial message box when the notice is visible.
 */
using UnityEngine;

public class UISkillSelectButton : UIButton
{
    public PackedSprite icon;
    public PackedSprite notice;

    protected bool dirty;

    protected override void Awake()
    {
        base.Awake();
        dirty = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Before Start, or outside play mode, the flag set in Awake already covers the first
        // refresh.
        if (!m_started) {
            return;
        }

        if (!Application.isPlaying) {
            return;
        }

        dirty = true;
    }

    void Update()
    {
        if (dirty) {
            RefreshIcon();
            RefreshNotice();
            dirty = false;
        }
    }

    protected void RefreshNotice()
    {
        if (null == notice) {
            return;
        }

        // Net effect: the notice is visible only when the player has no mega punch data and at
        // least one mega punch skill has a saved level above 0; in every other case it is hidden.
        bool show = true;

        if (GameManager.instance.player.megaPunchData == null) {
            foreach (SkillAttribute skill in GameManager.instance.skillManager.megapunches) {
                if (0 < SaveData.GetSkillLevel(skill.id)) {
                    show = false;
                    break;
                }
            }
        }

        notice.Hide(show);
    }

    public void RefreshIcon()
    {
        if (null == icon) {
            return;
        }

        int id = SaveData.GetMegaPunchSkill();        
        SkillAttribute skill = GameManager.instance.skillManager.GetSkillAttribute(id);

        // An id of -1 means no skill has been chosen.
        if (id == -1 || skill == null) {
            icon.Hide(true);
            return;
        }

        MegaPunchData megaPunch = Constants.instance.GetMegaPunchData(skill.megapunchID);
        // Without punch data for the skill, the icon is left as it was.
        if (megaPunch == null) {
            return;
        }
        
        icon.Hide(false);
        icon.PlayAnim(megaPunch.name);
    }

    public void OnSkillChanged()
    {   
        RefreshIcon();
        RefreshNotice();
    }

    void OnClick()
    {
        if (null == notice || notice.IsHidden()) {
            GUIEventHandler.instance.PopupSkillSelect();
            return;
        }

        string title = StringTable.instance.GetItem(StringTable.StringId.Tuto_MegaPunch_Ready_Title);
        string desc  = StringTable.instance.GetItem(StringTable.StringId.Tuto_MegaPunch_Ready_Desc);

        UIMessageBox.instance.Begin(OnNoticeOK, null, title, desc, UIMessageBox.MessageType.OK);
    }

    void OnNoticeOK()
    {
        GUIEventHandler.instance.PopupSkillSelect();
    }
}
