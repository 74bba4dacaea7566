/// <summary>
/// Base for athlete controllers: holds the controlled athlete, its enemy, an enabled flag and an
/// update interval that defaults to 0.1 and can be changed through updateInterval; Update and every
/// combat hook are empty virtuals for subclasses to override.
/// </summary>
public class AI 
{
	protected Athlete			_athlete;
	protected Athlete			_enemy;

	protected bool				_enabled;

	// AI update
	protected float 			_UpdateTime;
	protected float 			_UpdateInterval = 0.1f;
	
	// Property
	public Athlete athlete
	{
		get { return _athlete; }
		
		set { _athlete = value; }
	}
	
	public Athlete enemy
	{
		get { return _enemy; }
		
		set { _enemy = value; }
	}

	public bool enabled
	{
		get { return _enabled; }
		
		set { _enabled = value; }
	}
	
	public float updateInterval
	{
		get { return _UpdateInterval; }
	
		set { _UpdateInterval = value; }
	}

	// Virtual Method
	public virtual void Update() {}
	public virtual void OnDodge() {}
	public virtual void OnHit() {}
	public virtual void OnGurad() {}
	public virtual void OnGetHit() {}
	public virtual void OnAttack() {}
	public virtual void OnTargetAttack() { }
}
