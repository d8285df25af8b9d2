/*
 * Holds settings shared by the helper and its host: cross-process mutex and pipe names,
 * calibration keys, and the LED animation timings, default colours and modes (the part of
 * Constants in Constants.cs holds the trace tags and the rest). The timings
 * live in private static fields, and callers reach them only through read-only properties, so
 * nothing outside the class can change them. Each default colour comes with a mode and a loop flag
 * for its case. The first five default colours also head PredefinedLEDColors. A static event,
 * raised through OnLEDProperyChanged, tells listeners that LED properties have changed.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JalraLia.NET.Base.ColorStuff;
using reWASD3rdPartyHelper.Enums;

namespace reWASDCommon.Infrastructure
{
    public static partial class Constants
    {
        /// <summary>
        /// The UAC and LED helpers each get one mutex name and one pipe name; both ends must use
        /// the same strings, so renaming one here changes what every user of these constants opens.
        /// </summary>
        public const string REWASD_UAC_WCF_MODE_MUTEX_NAME = "reWASDUACWCFMutexName";
        public const string REWASD_UAC_WCF_PIPE_NAME = "reWASDUACWCFPipeName";

        public const string REWASD_LED_WCF_MODE_MUTEX_NAME = "reWASDThirdPartyWCFMutexName";
        public const string REWASD_LED_WCF_PIPE_NAME = "reWASDThirdPartyWCFPipeName";

        public const string CALIBRATION = @"Calibration";
        public const string ISAUTOCALIBRATION = @"IsAutoCalibration";
        public const string CALIBRATION_GYRO_X_DELTA = @"GyroXDelta";
        public const string CALIBRATION_GYRO_Y_DELTA = @"GyroYDelta";
        public const string CALIBRATION_GYRO_Z_DELTA = @"GyroZDelta";

        #region led color api

        //
        // Timing properties
        //

        static int LED_SHIMMER_TO_SATURATE_MS = 800;
        static int LED_SHIMMER_BEAT_FULL_COLOR_TIMER_MS = 10;
        /// <summary>
        /// With the 800 ms rise and 10 ms hold above, a shimmer runs 800 + 10 + 80 = 890 ms up to
        /// the end of its first pause, before it fades to dark.
        /// </summary>
        static int LED_SHIMMER_DELAY_MS = 80;

        /// <summary>
        /// The enum's phase notes say breath reuses shimmer's 800 ms fall, so one breath cycle is
        /// 1600 + 30 + 800 + 1000 = 3430 ms.
        /// </summary>
        static int LED_BREATH_TO_SATURATE_MS = 1600;
        static int LED_BREATH_BEAT_FULL_COLOR_TIME_MS = 30;
        static int LED_BREATH_DELAY_MS = 1000;

        //
        // HeartBeat:
        // Colour Lit → (Full Brightness) [MS-DELAY-1] seconds  Colour Lit → (Dimmed) [Ms-DELAY-2] sec
        //

        static int LED_HEART_BEAT_COLOR_TO_SATURATE_MS = 80;
        /// <summary>
        /// Zero means the heartbeat holds no time at full colour; with the 20 ms and 800 ms pauses,
        /// one beat lasts at least 80 + 0 + 20 + 800 = 900 ms plus its dim-down step.
        /// </summary>
        static int LED_HEART_BEAT_FULL_COLOR_TIME_MS = 0;
        static int LED_HEART_BEAT_DELAY_TIME_1MS = 20;
        static int LED_HEART_BEAT_DELAY_TIME_2MS = 800;

        /// <summary>
        /// This is the only stroboscope timing, and every battery and shift default below uses the
        /// stroboscope mode.
        /// </summary>
        static int LED_STROBOSCOPE_DELAY_BETWEEN_FLASHES_MS = 80;

        /// <summary>
        /// The transition is in seconds while the update interval is in milliseconds: 10 s at one
        /// update every 30 ms is about 333 colour steps per transition.
        /// </summary>
        static int LED_RAINBOW_TRANSITION_TIME_SEC = 10;
        static int LED_RAINBOW_COLOR_UPDATE_TIME_MS = 30;

        static bool USE_FIXED_GRADIENT_UPDATE_TIMING = true;
        static int FIXED_GRADIENT_UPDATE_TIMING_MS = 30;

        /// <summary>
        /// This is the same 5000 ms as the durationMS defaults in the SetColor signatures, but
        /// those defaults are written out as literals, so changing this value leaves them as they
        /// are.
        /// </summary>
        public const int LEDColorDefaultDuration = 5000;

        //
        // Default colors (when profile with default will be chosen)
        //

        // default `None` color must be solid black (nearly unreacheable from gradient algo)
        public readonly static Color LEDDefaultNoneColor = Colors.Black;
        /// <summary>
        /// This is the same blue as LEDColorRemapOn and differs only in alpha: 0x80 (128) here
        /// against 0xFF (255).
        /// </summary>
        public readonly static Color LEDColorDeviceConnected = Color.FromArgb(0x80, 0, 0, 0xFF);
        public readonly static Color LEDColorRemapOn = Color.FromArgb(0xFF, 0, 0, 0xFF);

        public readonly static Color LEDColorBatteryLow = Colors.Red;
        /// <summary>
        /// Both battery warnings strobe without looping; low uses red and critical uses white.
        /// </summary>
        public readonly static LEDColorMode LEDColorModeBatteryLow = LEDColorMode.Stroboscope;
        public readonly static bool LEDBatteryLowIsLoop = false;

        public readonly static Color LEDColorBatteryCritical = Colors.White;
        public readonly static LEDColorMode LEDColorModeBatteryCritical = LEDColorMode.Stroboscope;
        public readonly static bool LEDBatteryCriticalIsLoop = false;

        public readonly static Color LEDColorMainCollection = Color.FromRgb(0xe6, 0xc8, 0x1e);
        /// <summary>
        /// The main collection is the only default that loops, and it shimmers; the four shift
        /// collections each strobe once in their own colour.
        /// </summary>
        public readonly static LEDColorMode LEDColorModeMainCollection = LEDColorMode.Shimmer;
        public readonly static bool LEDMainCollectionIsLoop = true;

        public readonly static Color LEDColorShift1Collection = Color.FromRgb(0xf0, 0x64, 0x14);
        public readonly static LEDColorMode LEDColorModeShift1Collection = LEDColorMode.Stroboscope;
        public readonly static bool LEDShift1CollectionIsLoop = false;

        public readonly static Color LEDColorShift2Collection = Color.FromRgb(0x6e, 0xff, 0x28);
        public readonly static LEDColorMode LEDColorModeShift2Collection = LEDColorMode.Stroboscope;
        public readonly static bool LEDShift2CollectionIsLoop = false;

        public readonly static Color LEDColorShift3Collection = Color.FromRgb(0x64, 0xc8, 0xc8);
        public readonly static LEDColorMode LEDColorModeShift3Collection = LEDColorMode.Stroboscope;
        public readonly static bool LEDShift3CollectionIsLoop = false;

        public readonly static Color LEDColorShift4Collection = Color.FromRgb(0xff, 0x82, 0xd2);
        public readonly static LEDColorMode LEDColorModeShift4Collection = LEDColorMode.Stroboscope;
        public readonly static bool LEDShift4CollectionIsLoop = false;

        // Modes which MUST be different for each profile slot
        public readonly static LEDColorMode LEDSlot1ColorMode = LEDColorMode.Solid;
        /// <summary>
        /// None of the slot modes is Stroboscope, the mode every battery and shift default uses.
        /// </summary>
        public readonly static LEDColorMode LEDSlot2ColorMode = LEDColorMode.Shimmer;
        public readonly static LEDColorMode LEDSlot3ColorMode = LEDColorMode.Heartbeat;
        public readonly static LEDColorMode LEDSlot4ColorMode = LEDColorMode.Breath;

        /// <summary>
        /// The first five entries are the collection defaults in Main, Shift1 to Shift4 order,
        /// followed by seven fixed colours. The field cannot be reassigned, but the collection can
        /// still be changed, and it raises change notifications when it is.
        /// </summary>
        public readonly static ObservableCollection<Color> PredefinedLEDColors = new ObservableCollection<Color>()
        {
            LEDColorMainCollection,
            LEDColorShift1Collection,
            LEDColorShift2Collection,
            LEDColorShift3Collection,
            LEDColorShift4Collection,

            Color.FromRgb(0xff, 0xff, 0xff),
            Color.FromRgb(0xff, 0xff, 0x00),
            Color.FromRgb(0x00, 0xff, 0xff),
            Color.FromRgb(0x00, 0xff, 0x00),
            Color.FromRgb(0xff, 0x00, 0xff),
            Color.FromRgb(0xff, 0x00, 0x64),
            Color.FromRgb(0xff, 0x00, 0x00)
        };

        /// <summary>
        /// These properties give read-only access to the private timing fields. Constants has no
        /// setters, unlike ILedConstants, whose matching properties are read-write.
        /// </summary>
        public static int LEDShimmerToSaturateMS => LED_SHIMMER_TO_SATURATE_MS;
        public static int LEDShimmerBeatFullColorTimeMS => LED_SHIMMER_BEAT_FULL_COLOR_TIMER_MS;
        public static int LEDShimmerDelayMS => LED_SHIMMER_DELAY_MS;
        public static int LEDBreathToSaturateMS => LED_BREATH_TO_SATURATE_MS;
        public static int LEDBreathBeatFullColorTimeMS => LED_BREATH_BEAT_FULL_COLOR_TIME_MS;
        public static int LEDBreathDelayMS => LED_BREATH_DELAY_MS;
        public static int LEDHeartBeatColorToSaturateMS => LED_HEART_BEAT_COLOR_TO_SATURATE_MS;
        public static int LEDHeartBeatFullColorTimeMS => LED_HEART_BEAT_FULL_COLOR_TIME_MS;
        public static int LEDHeartBeatDelay1MS => LED_HEART_BEAT_DELAY_TIME_1MS;
        public static int LEDHeartBeatDelay2MS => LED_HEART_BEAT_DELAY_TIME_2MS;
        public static int LEDStroboscopeDelayBetweenFlashesMS => LED_STROBOSCOPE_DELAY_BETWEEN_FLASHES_MS;

        public static int LEDRainbowTransitionTimeSec => LED_RAINBOW_TRANSITION_TIME_SEC;
        public static int LEDRainbowColorUpdateDelayMS => LED_RAINBOW_COLOR_UPDATE_TIME_MS;

        public static bool UseFixedGradientUpdateTimimg => USE_FIXED_GRADIENT_UPDATE_TIMING;
        public static int FixedGradientUpdateTimimgMS => FIXED_GRADIENT_UPDATE_TIMING_MS;


        #region static constants changed event

        /// <summary>
        /// Because the event is static, its subscribers stay referenced for the life of the process
        /// unless they unsubscribe.
        /// </summary>
        public static event EventHandler LEDProperyChanged;

        static void OnLEDProperyChanged(EventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot lead to a null invocation; sender is null because the
            // event is static.
            var handler = LEDProperyChanged;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        /// <summary>
        /// Once this has run, LEDProperyChanged always has at least one handler, so the null check
        /// in OnLEDProperyChanged passes.
        /// </summary>
        public static void WireUpStaticLEDPropertyChangedEvents()
        {
            LEDProperyChanged += (sender, e) =>
            {
            };
        }

        #endregion

        #endregion led color api
    }
}
