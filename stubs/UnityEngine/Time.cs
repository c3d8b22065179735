// Stand-in for the Unity engine: Time. Simulated: every frame is 1/60 s of real time, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameSeconds = 1f / 60f;
		internal static double realtime, scaledTime, fixedAccumulator;
		internal static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameSeconds * timeScale;
		/// <summary>
		/// Unity returns the fixed-step time when read inside FixedUpdate; this stub returns the
		/// frame's scaled time in every phase.
		/// </summary>
		public static float time => (float)scaledTime;
		public static float realtimeSinceStartup => (float)realtime;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			scaledTime += frameSeconds * timeScale;
			realtime += frameSeconds;
			frameCount++;
		}

		internal static void ResetState()
		{
			realtime = scaledTime = fixedAccumulator = 0;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
