/*
 * Declares the LED timing values that a colour changer exposes, with the same names as the
 * read-only properties on Constants. Here each property is read-write, so every implementer can
 * hold and change its own timings.
 */
namespace reWASDCommon._3dPartyManufacturersAPI
{
    public interface ILedConstants
    {
        int LEDShimmerToSaturateMS { get; set; }
        int LEDShimmerBeatFullColorTimeMS { get; set; }
        int LEDShimmerDelayMS { get; set; }

        int LEDBreathToSaturateMS { get; set; }
        int LEDBreathBeatFullColorTimeMS { get; set; }
        int LEDBreathDelayMS { get; set; }

        int LEDHeartBeatColorToSaturateMS { get; set; }
        int LEDHeartBeatFullColorTimeMS { get; set; }
        int LEDHeartBeatDelay1MS { get; set; }
        int LEDHeartBeatDelay2MS { get; set; }

        int LEDStroboscopeDelayBetweenFlashesMS { get; set; }

        /// <summary>
        /// This one value is in seconds; every other timing here is in milliseconds.
        /// </summary>
        int LEDRainbowTransitionTimeSec { get; set; }
        int LEDRainbowColorUpdateDelayMS { get; set; }

        /// <summary>
        /// This is the only switch here; every other member is a duration.
        /// </summary>
        bool UseFixedGradientUpdateTimimg { get; set; }
        int FixedGradientUpdateTimimgMS { get; set; }
    }
}
