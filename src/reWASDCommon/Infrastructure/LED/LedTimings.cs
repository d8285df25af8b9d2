/*
 * Timing parameters for each light effect, grouped by effect. The suffix gives the unit:
 * milliseconds for MS and seconds for Rainbow's TransitionTimeSec. All values are mutable public
 * statics rather than constants, so a runtime change applies everywhere that reads them.
 */
namespace reWASDCommon.Infrastructure.LED
{
	public static class LedTimings
	{
		public static class Shimmer
		{
			public static int SaturateMS = 800;

			public static int FullColorTimeMS = 10;

			public static int DelayMS = 80;
		}

		public static class Breath
		{
			public static int SaturateMS = 1600;

			public static int FullColorTimeMS = 30;

			public static int DelayMS = 1000;
		}

		public static class Heartbeat
		{
			public static int SaturateMS = 80;

			public static int FullColorTimeMS = 0;

			public static int Delay1MS = 20;

			public static int Delay2MS = 800;
		}

		public static class Stroboscope
		{
			public static int DelayBetweenFlashesMS = 80;
		}

		public static class Rainbow
		{
			public static int TransitionTimeSec = 10;

			public static int ColorUpdateDelayMS = 30;
		}

		public static class PlayerLed
		{
			public static int DelayBetweenFlashesMS = 80;

			public static int WarningBlinkingMS = 100;

			public static int CriticalBlinkingMS = 40;
		}

		public static bool UseFixedGradientUpdateTimimg = true;

		public static int FixedGradientUpdateTimingMS = 30;
	}
}
