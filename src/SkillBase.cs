using UnityEngine;

/// <summary>
/// A skill an Athlete owns and updates itself (it is not attached to a GameObject). Activate turns
/// it on or off; going down turns it off.
/// </summary>
public class SkillBase : MonoBehaviour
{
	protected Athlete _athlete;
	protected int _level;
	protected bool _active;

	public SkillBase(Athlete athlete)
	{
		_athlete = athlete;
	}

	public new virtual bool enabled
	{
		get { return _active; }
	}

	public virtual void Activate(bool activate)
	{
		_active = activate;
	}

	public virtual void OnDown()
	{
		Activate(false);
	}

	public virtual void SetLevel(int level)
	{
		_level = level;
	}

	public virtual void Update()
	{
	}
}
