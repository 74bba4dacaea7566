// Stand-in for the Unity engine's yield instructions (no rendering/physics/sound): YieldInstruction, WaitForSeconds, Coroutine and AsyncOperation, resumed by Engine.Frame.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal int m_LastStepFrame;
		internal double m_WaitUntil;
		internal object m_WaitFor;

		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public int priority { get; set; }
	}
}
