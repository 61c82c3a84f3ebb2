// Stand-in for Unity's Time (engine absent here): game clock advanced by Engine's frames; real time counts frames too.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_real, s_levelLoad, s_fixedAccum;
		internal static float s_delta = 1f / 30f, s_scale = 1f, s_fixedDelta = -1f;
		internal static int s_frame, s_fixedCount;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return Engine.s_phase == Engine.PhaseFixed ? fixedDeltaTime : s_delta; } }
		/// <summary>
		/// Unity's starts at 0.02 s. Here, until it is given a positive value, it follows
		/// Engine.FrameTime.
		/// </summary>
		public static float fixedDeltaTime { get { return s_fixedDelta > 0f ? s_fixedDelta : Engine.FrameTime; } set { s_fixedDelta = value; } }
		public static float timeScale { get { return s_scale; } set { s_scale = value < 0f ? 0f : value; } }
		public static float realtimeSinceStartup { get { return (float)s_real; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoad); } }
		public static int frameCount { get { return s_frame; } }

		internal static void BeginFrame()
		{
			s_frame++;
			s_delta = Engine.FrameTime * s_scale;
			s_time += s_delta;
			s_real += Engine.FrameTime;
		}

		internal static void Reset()
		{
			s_time = s_real = s_levelLoad = s_fixedAccum = 0;
			s_delta = Engine.FrameTime; s_scale = 1f; s_fixedDelta = -1f;
			s_frame = s_fixedCount = 0;
		}
	}
}
