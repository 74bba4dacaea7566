// Stand-in for the Unity engine's MonoBehaviour (no rendering/physics/sound): script base with coroutines and Invoke, run by Engine.Frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_OnEnableSent;
		internal bool m_Started;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		// Runs the routine up to its first yield now; Engine.Frame resumes it. Stops when this object is destroyed or deactivated.
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallMethod(this, methodName, value, value != null, out bool found) as IEnumerator;
			if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return Engine.StartCoroutine(this, routine, methodName);
		}

		// Invokes run on scaled time and are cancelled when this object is destroyed.
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public bool IsInvoking() { return Engine.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}
}
