/*
 * Holds one attack's outcome (athletes, damage, an eResult) and derives flags by combining the
 * separate hit bool with result.
 */
using UnityEngine;

public class NewAttackResult
{
	public enum eResult
	{
		MISS,
		HIT,
		COUNTER,
		GUARD
	}

	public AttackAttribute attack;

	public NewAttackResult.eResult result;

	public float hitTime;

	public Athlete hitter;

	public Athlete target;

	public bool hit;

	public bool combo;

	public GameManager.DamageType damageType;

	public float damageDP;

	public float damageHP;

	public bool success
	{
		get
		{
			// A COUNTER result counts as success even when hit is false.
			return this.hit || this.result == NewAttackResult.eResult.COUNTER;
		}
	}

	public bool blocked
	{
		get
		{
			// A GUARD result with hit still true is not reported as blocked.
			return !this.hit && NewAttackResult.eResult.GUARD == this.result;
		}
	}

	public bool miss
	{
		get
		{
			return this.result == NewAttackResult.eResult.MISS;
		}
	}

	public bool counter
	{
		get
		{
			return this.result == NewAttackResult.eResult.COUNTER;
		}
	}

	public bool down
	{
		get
		{
			// Reads the target's current state, so target must be set.
			return this.target.down;
		}
	}
}
