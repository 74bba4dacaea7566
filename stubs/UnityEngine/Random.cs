// Stand-in for the Unity engine's Random (no rendering/physics/sound): a seedable generator.
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Random = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		// 0 to 1, both included
		public static float value { get { return (float)(s_Random.Next(0, 0x1000001) / (double)0x1000000); } }

		// min and max included
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min included, max excluded; min when max <= min
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}
}
