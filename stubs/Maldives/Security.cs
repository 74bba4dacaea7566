// Stand-in for the maker's anti-tamper library Maldives.Security: hidden int/bool, a monitor that finds nothing.
using System;
using System.Collections.Generic;

namespace Maldives.Security
{
	/// <summary>One finding of the security monitor (none are ever made here).</summary>
	public class SecurityMessage
	{
	}

	/// <summary>Watches the process for tampering; the stand-in runs on an untampered device and
	/// so never calls NotifySecurityDelegate.</summary>
	public class SecurityManager
	{
		public static SecurityManager Instance = new SecurityManager();

		public Action<List<SecurityMessage>> NotifySecurityDelegate;

		public void Start()
		{
			UnityEngine.Debug.Log("[Security] monitor started: no tampering found");
		}
	}

	/// <summary>An int kept in memory xor-ed with a per-value key, so that memory scanners do not
	/// find the plain number. The default value (key 0) reads as 0.</summary>
	public struct ev_int
	{
		static readonly Random keys = new Random();

		int _hidden;
		int _key;

		public static implicit operator ev_int(int v)
		{
			ev_int r;
			lock (keys) r._key = keys.Next(int.MinValue, int.MaxValue);
			r._hidden = v ^ r._key;
			return r;
		}

		// A long is truncated to its low 32 bits, as SaveData.SetGravesBestScore expects.
		public static implicit operator ev_int(long v) { return (int)v; }

		public static implicit operator int(ev_int v) { return v._hidden ^ v._key; }

		public override string ToString() { return ((int)this).ToString(); }
	}

	/// <summary>A bool kept hidden the same way as ev_int.</summary>
	public struct ev_bool
	{
		ev_int _value;

		public static implicit operator ev_bool(bool v)
		{
			ev_bool r;
			r._value = v ? 1 : 0;
			return r;
		}

		public static implicit operator bool(ev_bool v) { return (int)v._value != 0; }

		public override string ToString() { return ((bool)this).ToString(); }
	}
}
