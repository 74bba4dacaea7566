// Stand-in for the maker's Scheduler: a scene component that runs queued operations from its Update.
// One-shot operations run once their delay has passed, period operations every frame of their period.
using System.Collections.Generic;
using UnityEngine;

public class Scheduler : MonoBehaviour
{
	/// <summary>An action run once.</summary>
	public abstract class IOperation
	{
		public abstract void Do();
	}

	/// <summary>An action run every frame of a period, with _t going from 0 to 1; OnEnd follows the
	/// last frame.</summary>
	public abstract class IPeriodOperation : IOperation
	{
		public float _t;

		public virtual void OnEnd() { }
	}

	class Entry
	{
		public IOperation op;
		public float start;
		public float duration;
	}

	public static Scheduler instance;

	readonly List<Entry> _entries = new List<Entry>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>Runs op.Do() once, delay seconds (game time) from now.</summary>
	public void AddOperation(IOperation op, float delay)
	{
		_entries.Add(new Entry { op = op, start = Time.time + delay, duration = -1f });
	}

	/// <summary>From delay seconds on, runs operation.Do() every frame for duration seconds, then
	/// OnEnd().</summary>
	public void AddPeriodOperation(IPeriodOperation operation, float delay, float duration)
	{
		_entries.Add(new Entry { op = operation, start = Time.time + delay, duration = duration });
	}

	void Update()
	{
		float now = Time.time;
		// Operations added while running wait for the next frame.
		foreach (Entry e in _entries.ToArray())
		{
			if (now < e.start)
				continue;
			IPeriodOperation period = e.op as IPeriodOperation;
			if (period == null || e.duration < 0f)
			{
				_entries.Remove(e);
				e.op.Do();
				continue;
			}
			float t = e.duration > 0f ? System.Math.Min(1f, (now - e.start) / e.duration) : 1f;
			period._t = t;
			period.Do();
			if (t >= 1f)
			{
				_entries.Remove(e);
				period.OnEnd();
			}
		}
	}
}
