/*
 * Runs a timed super-armor skill for one athlete. Activation sets the remaining time and shows or
 * hides the armor gauge. Update counts that time down against the match clock and switches the
 * skill off at zero. Being knocked down switches it off at once.
 */
using UnityEngine;

public class SuperArmor : SkillBase
{
    public SuperArmor(Athlete athlete) : base(athlete)
    {
        _leftTime = 0.0f;   
    }

    public override bool enabled
    {
        get { return _enabled; }
    }

    public override void Activate(bool activate)
    {
        if (activate)
        {
            _enabled = true;
            _athlete.Relax(true);
            // Starts from the full duration that SetLevel computed.
            _leftTime = _duration;
            _athlete.megaPunch = false;
        }
        else
        {
            _enabled = false;
            _leftTime = 0.0f;
        }

        lastUpdateTime = GameManager.instance.elapsedMatchTime;

        GUIEventHandler.instance.ShowSuperArmorGauge(_athlete, _enabled);
    }

    public void Activate(float duration)
    {
        _leftTime = duration;
        // A duration of zero or less leaves the skill off.
        _enabled = (duration > 0.0f);

        lastUpdateTime = GameManager.instance.elapsedMatchTime;

        GUIEventHandler.instance.ShowSuperArmorGauge(_athlete, _enabled);
    }

    public override void Update()
    {
        if (!enabled)
            return;

        float currentTime = GameManager.instance.elapsedMatchTime;
        float deltaTime = currentTime - lastUpdateTime;
        // Clamped at zero: with 1.5 s left and 2 s passed, the remaining time becomes 0 and the
        // skill turns off.
        _leftTime = Mathf.Max(0.0f, _leftTime - deltaTime);
        if (_leftTime <= 0.0f)
        {
            Activate(false);
        }

        lastUpdateTime = currentTime;
    }

    public override void OnDown()
    {
        Activate(false);
    }

    public override void SetLevel(int level)
    {
        _duration = GameEventHandler.CalcSuperArmorTime(level);
    }
    
    protected float _duration;
    protected float _leftTime;

    protected bool _enabled = false;

    protected float lastUpdateTime;
}
