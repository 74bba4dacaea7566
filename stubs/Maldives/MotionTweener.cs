// Stand-in for the maker's MotionTweener: easing curves picked by number.
// TweenMotion(type, t, b, c, d) gives the value at time t of a motion from b to b + c that lasts d.
using System;

public static class MotionTweener
{
	delegate float Ease(float x);

	static Ease[] _curves;

	/// <summary>Builds the table of curves (done on first use too).</summary>
	public static void Init()
	{
		if (_curves != null)
			return;
		Ease quad = x => x * x, cubic = x => x * x * x, quart = x => x * x * x * x, quint = x => x * x * x * x * x;
		Ease sine = x => 1f - (float)Math.Cos(x * Math.PI / 2);
		Ease expo = x => x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
		Ease circ = x => 1f - (float)Math.Sqrt(1 - x * x);
		Ease back = x => x * x * (2.70158f * x - 1.70158f);
		Ease bounce = x => 1f - BounceOut(1f - x);
		_curves = new Ease[] { x => x };
		foreach (Ease e in new[] { quad, cubic, quart, quint, sine, expo, circ, back, bounce })
			_curves = Append(_curves, e, x => 1f - e(1f - x), x => x < 0.5f ? e(2 * x) / 2 : 1f - e(2 - 2 * x) / 2);
	}

	static Ease[] Append(Ease[] list, params Ease[] more)
	{
		Ease[] result = new Ease[list.Length + more.Length];
		list.CopyTo(result, 0);
		more.CopyTo(result, list.Length);
		return result;
	}

	static float BounceOut(float x)
	{
		if (x < 1 / 2.75f) return 7.5625f * x * x;
		if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
		if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
		x -= 2.625f / 2.75f;
		return 7.5625f * x * x + 0.984375f;
	}

	public static float TweenMotion(int tweenType, float elapseTime, float start, float delta, float duration)
	{
		Init();
		float x = duration > 0f ? Math.Max(0f, Math.Min(1f, elapseTime / duration)) : 1f;
		Ease e = tweenType >= 0 && tweenType < _curves.Length ? _curves[tweenType] : _curves[0];
		return start + delta * e(x);
	}
}
