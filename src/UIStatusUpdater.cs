/*
 * Shows five player stats as three layered progress bars each: the level base, base plus training,
 * and that sum plus worn items, with a number for the final total. Awake finds the bars and labels
 * by child names. Refresh computes the three layers from save data and animates each bar from its
 * current value, while RefreshImmediately sets them at once. Update steps the animators until the
 * longest one ends and then stops the scoring sound loop that Refresh started. OnEnable, and Start
 * the first time, can reset everything to zero and then refresh, so an opened panel fills up from
 * empty.
 */
using UnityEngine;

[AddComponentMenu("Updater/Status")]
public class UIStatusUpdater : MonoBehaviour
{
    /// <summary>
    /// Moves one progress bar linearly from _from to _to over _duration seconds of Time.time,
    /// counted from _beginTime.
    /// </summary>
    public class ProgressBarAnimator
    {
        protected UIProgressBar _bar;
        protected float         _from;
        protected float         _to;
        protected float         _beginTime;
        protected float         _duration;

        public ProgressBarAnimator(UIProgressBar bar)
        {
            _bar = bar;

            _from = 0.0f;
            _to = 1.0f;
            _beginTime = 0.0f;
            _duration = 0.0f;
        }

        /// <summary>
        /// Jumps the bar to s first, so the animation visibly starts there.
        /// </summary>
        public void Start(float s, float d, float duration)
        {
            _from = s;
            _to = d;
            _beginTime = Time.time;
            _duration = duration;

            _bar.Value = _from;
        }

        /// <summary>
        /// Continues from wherever the bar is now, so a refresh during an animation does not jump.
        /// </summary>
        public void Start(float d, float duration)
        {
            _from = _bar.Value;
            _to = d;
            _beginTime = Time.time;
            _duration = duration;
        }

        public float Value {
            get { return (null != _bar) ? _bar.Value : 0.0f; }
            set { if (null != _bar) { _bar.Value = value; } }
        }

        public void Update()
        {
            // A bar already at its target needs nothing, so Update can keep being called every
            // frame after it finishes.
            if (_bar.Value == _to) {
                return;
            }

            float t = Time.time - _beginTime;
            // Progress is clamped, so once the duration has passed the bar rests exactly on _to.
            float progress = Mathf.Clamp01(t / _duration);
            _bar.Value = Mathf.Lerp(_from, _to, progress);
        }
    };

    protected bool m_started;

    protected ProgressBarAnimator[]     _barBase;
    protected ProgressBarAnimator[]     _barTraining;
    protected ProgressBarAnimator[]     _barItem;

    protected TextMesh[]                _txtTotal;                      // current status sum.
    protected SpriteText[]              _spriteTotal;

    protected float                     _endTime;

    /// <summary>
    /// _Speed is in stat points per second; _MaxDuration caps any single bar's animation, in
    /// seconds.
    /// </summary>
    public float                        _Speed = 10.0f;
    public float                        _MaxDuration = 2.0f;
    protected bool                      _animating = false;

    public bool resetOnEnable = true;
    public bool refreshOnEnable = true;

    /// <summary>
    /// Expects Awake to have created all five arrays; null entries, for stats whose child objects
    /// were not found, are skipped.
    /// </summary>
    public void Reset()
    {
        foreach (ProgressBarAnimator b in _barBase) {
            if (null == b) {
                continue;
            }
            b.Value = 0.0f;

        }

        foreach (ProgressBarAnimator b in _barTraining) {
            if (null == b) {
                continue;
            }
            b.Value = 0.0f;
        }
    
        foreach (ProgressBarAnimator b in _barItem) {
            if (null == b) {
                continue;
            }
            b.Value = 0.0f;
        }

        foreach (TextMesh t in _txtTotal) {
            if (null == t) {
                continue;
            }
            t.text = "0";
        }

        foreach (SpriteText t in _spriteTotal) {
            if (null == t) {
                continue;
            }
            t.Text = "0";
        }
    }

    public void Refresh()
    {
        // Add changes playerUpgrade in place, so the training layer holds level plus training. The
        // item layer starts from a clone of that sum, so applying items does not alter it.
        StatUpgradeInfo levelStatus = SaveData.GetLevelStatus();
        StatUpgradeInfo playerUpgrade = SaveData.GetUpgrade();
        playerUpgrade.Add(levelStatus);

        StatUpgradeInfo totalStatus = playerUpgrade.Clone();
        ShopData.ApplyItemEffect(totalStatus, SaveData.GetWearingItems());

        Refresh(levelStatus, playerUpgrade, totalStatus);
    }

    public void RefreshImmediately()
    {
        StatUpgradeInfo levelStatus = SaveData.GetLevelStatus();
        StatUpgradeInfo playerUpgrade = SaveData.GetUpgrade();
        playerUpgrade.Add(levelStatus);

        StatUpgradeInfo totalStatus = playerUpgrade.Clone();
        ShopData.ApplyItemEffect(totalStatus, SaveData.GetWearingItems());

        RefreshImmediately(levelStatus, playerUpgrade, totalStatus);
    }

    public void RefreshImmediately(StatUpgradeInfo level, StatUpgradeInfo training, StatUpgradeInfo item)
    {
        // Bars show value / _statusPointMax, so 30 of 100 fills 0.3. The loop covers stat types 0
        // to 4 and needs every bar slot filled, since bars are indexed here without a null check.
        float maxValue = Constants.instance._statusPointMax;
        int max = 5;
        for (int i = 0; i < max; i++) {
            StatUpgradeInfo.Type type = (StatUpgradeInfo.Type)i;

            // progress bar
            int levelValue = level.GetValue(type);
            int trainingValue = training.GetValue(type);
            int itemValue = item.GetValue(type);

            _barBase[i].Value = levelValue / maxValue;
            _barTraining[i].Value = trainingValue / maxValue;
            _barItem[i].Value = itemValue / maxValue;
            if (null != _txtTotal[i]) {
                _txtTotal[i].text = itemValue.ToString();
            }
            if (null != _spriteTotal[i]) {
                _spriteTotal[i].Text = itemValue.ToString();
            }
        }
    }

    public void Refresh(StatUpgradeInfo level, StatUpgradeInfo training, StatUpgradeInfo item)
    {
        float maxTime = 0.0f;
        float maxValue = Constants.instance._statusPointMax;
        int max = 5;
        for (int i = 0; i < max; i++) {
            StatUpgradeInfo.Type type = (StatUpgradeInfo.Type)i;

            // progress bar
            int itemValue = item.GetValue(type);
            float diff = 0.0f;
            float duration = 0.0f;

            // A null layer leaves its bars untouched; OnTrainingSuccess uses this to keep the
            // level bar as it is.
            if (null != level) {
                float levelValue = level.GetValue(type);
                // Duration comes from the gap between the bar's current value in points and the
                // target. With _Speed 10 and a bar at 0.2 of 100 (20 points) heading to 45, the
                // gap of 25 gives 2.5 s, capped to 2 s by the default _MaxDuration.
                diff = Mathf.Abs(levelValue - (_barBase[i].Value * maxValue));
                duration = Mathf.Min(_MaxDuration, diff / _Speed);
                maxTime = Mathf.Max(duration, maxTime);

                _barBase[i].Start(levelValue / maxValue, duration);
            }

            if (null != training) {
                float trainingValue = training.GetValue(type);
                diff = Mathf.Abs(trainingValue - (_barTraining[i].Value * maxValue));
                duration = Mathf.Min(_MaxDuration, diff / _Speed);
                maxTime = Mathf.Max(duration, maxTime);

                _barTraining[i].Start(trainingValue / maxValue, duration);
            }

            diff = Mathf.Abs(itemValue - (_barItem[i].Value * maxValue));
            duration = Mathf.Min(_MaxDuration, diff / _Speed);
            maxTime = Mathf.Max(duration, maxTime);

            _barItem[i].Start(itemValue / maxValue, duration);

            if (null != _txtTotal[i]) {
                // The text shows the final total right away, while the bars are still moving.
                _txtTotal[i].text = ((int)itemValue).ToString();
            }
            if (null != _spriteTotal[i]) {
                _spriteTotal[i].Text = ((int)itemValue).ToString();
            }
        }

        // The scoring sound loops only while some bar has a nonzero duration; _endTime marks when
        // the longest one finishes.
        _animating = (0.0f < maxTime) ? true : false;
        _endTime = Time.time + maxTime;

        if (_animating) {
            SoundManager.instance.PlaySound(SoundManager.SCORING_SOUND_NAME, true);
        }
        else {
            SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
        }
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first enable. It is skipped until Start sets
        // m_started and calls it once, so the first reset and refresh happen at Start.
        if (!m_started) {
            return;
        }

        if (resetOnEnable) {
            Reset();
        }

        if (refreshOnEnable) {
            Refresh();
        }
    }

    void OnDisable()
    {
        if (null != SoundManager.instance) {
            SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
        }
    }

    void Awake()
    {
        // Each stat name maps to a slot (Health 0, Mental 1, Jab 2, Hook 3, Uppercut 4), which
        // must line up with the StatUpgradeInfo.Type values that Refresh casts from the slot
        // number. Names are tested in this order, so a child whose name contains several of them
        // goes to the first match.
        int max = 5;
        _barBase = new ProgressBarAnimator[max];
        _barTraining = new ProgressBarAnimator[max];
        _barItem = new ProgressBarAnimator[max];
        
        _txtTotal = new TextMesh[max];
        _spriteTotal = new SpriteText[max];

        Transform root = transform;
        for (int i = 0; i < root.GetChildCount(); i++) {
            Transform child = root.GetChild(i);

            if (child.name.Contains("Health")) {
                Init(child, 0);
            }
            else if (child.name.Contains("Jab")) {
                Init(child, 2);
            }
            else if (child.name.Contains("Hook")) {
                Init(child, 3);
            }
            else if (child.name.Contains("Uppercut")) {
                Init(child, 4);
            }
            else if (child.name.Contains("Mental")) {
                Init(child, 1);
            }
        }
    }

    void Start()
    {
        if (m_started) {
            return;
        }

        m_started = true;
        OnEnable();
    }

    /// <summary>
    /// Within a stat's child object, "Data" gives the labels, "LV" the base bar, "Training" the
    /// training bar and "Item" the item bar; each slot keeps the first match.
    /// </summary>
    private void Init(Transform parent, int index)
    {
        for (int i = 0; i < parent.GetChildCount(); i++) {
            Transform child = parent.GetChild(i);

            if (child.name.Contains("Data")) {
                if (null == _txtTotal[index]) {
                    _txtTotal[index] = child.GetComponent<TextMesh>();
                }

                if (null == _spriteTotal[index]) {
                    _spriteTotal[index] = child.GetComponent<SpriteText>();
                }
            }
            else if (child.name.Contains("LV")) {
                if (null == _barBase[index]) {
                    _barBase[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
                }
            }
            else if (child.name.Contains("Training")) {
                if (null == _barTraining[index]) {
                    _barTraining[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
                }
            }
            else if (child.name.Contains("Item")) {
                if (null == _barItem[index]) {
                    _barItem[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
                }
            }
        }
    }

    void Update()
    {
        if (!_animating) {
            return;
        }

        UpdateProgressBar(_barBase);
        UpdateProgressBar(_barTraining);
        UpdateProgressBar(_barItem);

        // The sound stops and animation ends once the longest duration has passed.
        if (Time.time >= _endTime) {
            SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
            _animating = false;
        }
    }

    void UpdateProgressBar( ProgressBarAnimator[] bars )
    {
        foreach( ProgressBarAnimator b in bars ) {
            if (null == b) {
                continue;
            }
            b.Update();
        }
    }

    /// <summary>
    /// Training changes only the training and item layers, so the base bar is left alone; the total
    /// is read from the live player upgrades rather than recomputed from save data.
    /// </summary>
    public void OnTrainingSuccess()
    {
        StatUpgradeInfo levelStatus = SaveData.GetLevelStatus();
        StatUpgradeInfo playerUpgrade = SaveData.GetUpgrade();
        playerUpgrade.Add(levelStatus);

        StatUpgradeInfo totalStatus = GameManager.instance.player.upgrades;
        Refresh (null, playerUpgrade, totalStatus);
    }
}
