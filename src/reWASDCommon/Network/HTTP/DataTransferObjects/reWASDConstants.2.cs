/*
 * Holds tuning values for keyboard repeat, timers, smoothing, rumble, zones, deflection curves and
 * macros as public mutable fields, all of which Json.NET serializes. Many come in groups of a
 * unit, a default and a limit. A new instance starts from the initializers, and fields without one
 * start at zero or false.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class reWASDConstants
    {
        // keyboard repeat rates
        public Infrastructure.Enums.KeyboardRepeatType VirtualKeyboardRepeatRate;
        /// <summary>
        /// The fast, slow and random repeat intervals are in milliseconds.
        /// VirtualKeyboardRepeatRate has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public ushort VirtualKeyboardRepeatFastValueInMs = 10;
        public ushort VirtualKeyboardRepeatSlowValueInMs = 50;
        public ushort VirtualKeyboardRepeatRandomValueInMs = 30;
        public double VirtualKeyboardRepeatRandomRange = 0.2;
        /// <summary>
        /// Has no initializer, so it starts at 0 ms, and the boolean below starts at false.
        /// </summary>
        public ushort VirtualKeyboardRepeatDisabledValueInMs;

        public bool IsVirtualKeyboardAnalogEnabled;
        public ushort VirtualKeyboardAnalogFastValueInMs = 30;

        // Universal constants
        public byte VirtualTimerPeriod = 4;
        /// <summary>
        /// Each relative period is smaller than its matching period: 2 against 4 for the general
        /// timer, and 1 against 4 for gyro tilt.
        /// </summary>
        public byte VirtualTimerRelativePeriod = 2;
        public byte GyroTiltVirtualTimerPeriod = 4;
        public byte GyroTiltVirtualTimerRelativePeriod = 1;
        public byte TouchpadVirtualTimerPeriod = 4;
        
        /// <summary>
        /// The smoothing range is 1 to 32; the two trackpad defaults below sit at its two ends, one
        /// at 1 and one at 32.
        /// </summary>
        public byte VirtualMouseSmoothingMin = 1;
        public byte VirtualMouseSmoothingMax = 32;

        public byte DS4TouchpadVirtualMouseSmoothing = 1;
        public byte SteamTrackpadVirtualMouseSmoothing = 32;

        public byte GyroVirtualMouseSmoothing = 10;
        public byte MouseFlickSmoothingOnStick = 10;
        public byte MouseFlickSmoothingOnTrackpad = 24;
        public byte RumblePriority = 1;

        public ushort VirtualStickRelativeDeadzoneValue = 255;
        public ushort VirtualTriggerRelativeDeadzoneValue = 255;
        public ushort GyroRelativeDeadzoneValue = 255;

        public byte MaxKeyboardScanCodes = 238;
        public byte MaxKeyBytes = 4;
        public byte DoNotInherit = 85; // 0x55; // 0b01010101
        /// <summary>
        /// 32768 is one more than short.MaxValue but fits in a ushort, whose range ends at 65535.
        /// </summary>
        public ushort TriggerMaxValue = 32768; // 0x8000
        public ushort GyroDeadzoneMinimum;

        // Rumble constants
        public byte RumbleDurationUnit = 10;
        /// <summary>
        /// Rumble durations count in 10 ms units: the 255-unit byte maximum times 10 gives 2550 ms,
        /// and the 150 ms default lies between the 100 ms minimum and that maximum.
        /// </summary>
        public uint RumbleDefaultDurationInMS = 150;
        public byte RumbleDurationMaxValueInUnits = 255;
        public ushort RumbleDurationMaxValueInMS = 2550;
        public ushort RumbleDurationMinValueInMS = 100;
        public ushort FindGamepadRumbleDurationInMS = 300;
        public byte FindGamepadRumbleAmplitude = 50;
        /// <summary>
        /// Motor speeds default to 80 out of a maximum of 100; trigger speeds default to 60 within
        /// a range of 10 to 100.
        /// </summary>
        public byte RumbleLeftMotorSpeed = 80;
        public byte RumbleRightMotorSpeed = 80;
        public byte RumbleMotorSpeedMaxValue = 100;
        public byte RumbleLeftTriggerSpeed = 60;
        public byte RumbleRightTriggerSpeed = 60;
        public byte RumbleTriggerSpeedMinValue = 10;
        public byte RumbleTriggerSpeedMaxValue = 100;

        // Stick constants
        public short StickRotationMinimum = -90;
        public short StickRotationMaximum = 90;
        public ushort DefaultStickSensitivity = 13573;
        public ushort StickSensitivityMaxValue = 32768;

        /// <summary>
        /// The zone maximums are 32768 for gyro, stick, trigger and mouse, but only 255 for
        /// bumpers.
        /// </summary>
        public ushort GyroZonesMaxValue = 0x8000; // 32768
        public ushort StickZonesMaxValue = 0x8000; // 32768
        public ushort BumperZonesMaxValue = 0xFF; // 255
        public ushort TriggerZonesMaxValue = 0x8000; // 32768

        // outdated maximum value for triggers since older releases
        public ushort TriggerZonesMaxValueOld = 1023;

        public ushort MouseZonesMaxValue = 0x8000; // 32768
        public ushort VibrationMaxValue = 100;

        /// <summary>
        /// Left stick zones step evenly by 8306: 7849 plus 8306 is 16155, and adding 8306 again
        /// gives 24461. The Y fields repeat the X values.
        /// </summary>
        public ushort LeftStickLowZone = 7849;
        public ushort LeftStickMedZone = 16155;
        public ushort LeftStickHighZone = 24461;

        public ushort LeftStickLowZoneY = 7849;
        public ushort LeftStickMedZoneY = 16155;
        public ushort LeftStickHighZoneY = 24461;

        /// <summary>
        /// Right stick zones step by 8026 instead (8689, 16715, 24741), again repeated in the Y
        /// fields.
        /// </summary>
        public ushort RightStickLowZone = 8689;
        public ushort RightStickMedZone = 16715;
        public ushort RightStickHighZone = 24741;

        public ushort RightStickLowZoneY = 8689;
        public ushort RightStickMedZoneY = 16715;
        public ushort RightStickHighZoneY = 24741;

        public ushort TrackpadDeadzoneMinimum = 100;
        public ushort TrackpadLowZone = 100;

        public ushort GyroLowZone = 50;
        public ushort GyroMedZone = 4000;
        public ushort GyroHighZone = 9000;

        public ushort GyroLowZoneY = 50;
        public ushort GyroMedZoneY = 4000;
        public ushort GyroHighZoneY = 9000;

        /// <summary>
        /// The tilt medium and high zones reuse the left stick values 16155 and 24461, with a lower
        /// low zone of 500.
        /// </summary>
        public ushort TiltLowZone = 500;
        public ushort TiltMedZone = 16155;
        public ushort TiltHighZone = 24461;

        public ushort TiltLowZoneY = 500;
        public ushort TiltMedZoneY = 16155;
        public ushort TiltHighZoneY = 24461;

        public ushort AccelLowZone = 4096;
        public ushort AccelMedZone = 12000;
        public ushort AccelHighZone = 24000;

        // mouse constants

        public ushort MouseDeadzoneMinimum = 100;
        public ushort MouseLowZone = 100;
        public ushort MouseMedZone = 100;
        /// <summary>
        /// The mouse low and medium zones are both 100, equal to the deadzone minimum, so only the
        /// high zone of 16000 differs.
        /// </summary>
        public ushort MouseHighZone = 16000;

        public ushort MouseLowZoneY = 100;
        public ushort MouseMedZoneY = 100;
        public ushort MouseHighZoneY = 16000;

        // trigger constants

        public ushort TriggerLowZoneOld = 30;
        public ushort TriggerMedZoneOld = 361;
        public ushort TriggerHighZoneOld = 692;
        /// <summary>
        /// Scaling TriggerLowZoneOld by 32 gives 30 × 32 = 960, the value of TriggerLowZone; the
        /// old maximum gives 1023 × 32 = 32736, just under 32768.
        /// </summary>
        public ushort TriggerZoneMultiplier = 32; // to add to old config

        public ushort TriggerLowZone = 960;
        public ushort TriggerMedZone = 11562;
        public ushort TriggerHighZone = 22164;

        /// <summary>
        /// 10 is below every low-zone default in the class; the smallest of those is 30, for the
        /// old trigger zone.
        /// </summary>
        public ushort MinLowZone = 10;

        /// <summary>
        /// Each mouse setting pairs a default with its maximum: sensitivity is 4 of 100, deflection
        /// and acceleration are 8 of 16, and wheel deflection is 13 of 16.
        /// </summary>
        public ushort MouseSensitivity = 4;
        public ushort MouseSensitivityMaxValue = 100;
        public ushort MouseDeflection = 8;
        public ushort MouseDeflectionMaxValue = 16;
        public ushort MouseAcceleration = 8;
        public ushort MouseAccelerationMaxValue = 16;
        public ushort WheelDeflection = 13;
        public ushort WheelDeflectionMaxValue = 16;

        /// <summary>
        /// The flick stick defaults sit inside their ranges: sensitivity 500 of up to 2000,
        /// threshold 20000 within 1000 to 32768, and duration 100 within 0 to 1500, the minimum
        /// having no initializer.
        /// </summary>
        public ushort FlickStickSensitivity = 500;
        public ushort FlickStickSensitivityMaxValue = 2000;
        public ushort FlickStickThreshold = 20000;
        public ushort FlickStickThresholdMinValue = 1000;
        public ushort FlickStickThresholdMaxValue = 0x8000;//32768
        public uint FlickStickDuration = 100;
        public uint FlickStickDurationMinValue;
        public uint FlickStickDurationMaxValue = 1500;

        // deflection constants

        // These points doesn't add any visible changes to a movement
        // We need them to prevent recalculating whole deflection chain
        public ushort StickDeflectionDefaultPoint1TravelDistance = 8190;
        /// <summary>
        /// Each preset has two points, and each point pairs a travel distance with a new value;
        /// Default maps 8190 to 8195 and maps 24575 to itself.
        /// </summary>
        public ushort StickDeflectionDefaultPoint1NewValue = 8195;
        public ushort StickDeflectionDefaultPoint2TravelDistance = 24575;
        public ushort StickDeflectionDefaultPoint2NewValue = 24575;

        public ushort StickDeflectionDelayPoint1TravelDistance = 8191;
        public ushort StickDeflectionDelayPoint1NewValue = 8195;
        public ushort StickDeflectionDelayPoint2TravelDistance = 28_000;
        /// <summary>
        /// Delay's second point lowers the value, from 28000 to 19000, while Aggressive's raises
        /// it, from 18000 to 26000.
        /// </summary>
        public ushort StickDeflectionDelayPoint2NewValue = 19_000;

        public ushort StickDeflectionAggressivePoint1TravelDistance = 8192;
        public ushort StickDeflectionAggressivePoint1NewValue = 8195;
        public ushort StickDeflectionAggressivePoint2TravelDistance = 18_000;
        public ushort StickDeflectionAggressivePoint2NewValue = 26_000;

        /// <summary>
        /// Four stick presets map a point near 8190 to 8195, whereas Smooth starts at 17814.
        /// Instant's second point is only 7 past its first, yet its value jumps to 13435.
        /// </summary>
        public ushort StickDeflectionInstantPoint1TravelDistance = 8193;
        public ushort StickDeflectionInstantPoint1NewValue = 8195;
        public ushort StickDeflectionInstantPoint2TravelDistance = 8200;
        public ushort StickDeflectionInstantPoint2NewValue = 13435;

        public ushort StickDeflectionSmoothPoint1TravelDistance = 17814;
        public ushort StickDeflectionSmoothPoint1NewValue = 17815;
        public ushort StickDeflectionSmoothPoint2TravelDistance = 27852;
        public ushort StickDeflectionSmoothPoint2NewValue = 20_000;

        /// <summary>
        /// Gyro Default doubles both of its points: 8000 becomes 16000 and 16384 becomes 32768.
        /// </summary>
        public ushort GyroDeflectionDefaultPoint1TravelDistance = 8000;
        public ushort GyroDeflectionDefaultPoint1NewValue = 16000;
        public ushort GyroDeflectionDefaultPoint2TravelDistance = 16384;
        public ushort GyroDeflectionDefaultPoint2NewValue = 32768;

        public ushort GyroDeflectionAggressivePoint1TravelDistance = 2730;
        public ushort GyroDeflectionAggressivePoint1NewValue = 8195;
        public ushort GyroDeflectionAggressivePoint2TravelDistance = 6000;
        public ushort GyroDeflectionAggressivePoint2NewValue = 26000;

        /// <summary>
        /// Both points of minimized acceleration, from travels 8000 and 32768, map to the same
        /// value of 17000.
        /// </summary>
        public ushort GyroDeflectionMinimizedAccelerationPoint1TravelDistance = 8000;
        public ushort GyroDeflectionMinimizedAccelerationPoint1NewValue = 17_000;
        public ushort GyroDeflectionMinimizedAccelerationPoint2TravelDistance = 32768;
        public ushort GyroDeflectionMinimizedAccelerationPoint2NewValue = 17_000;

        public ushort TouchpadDeflectionDefaultPoint1TravelDistance = 8190;
        public ushort TouchpadDeflectionDefaultPoint1NewValue = 9584;
        public ushort TouchpadDeflectionDefaultPoint2TravelDistance = 28000;
        public ushort TouchpadDeflectionDefaultPoint2NewValue = 32768;

        // Macro constants
        public byte MacroTurboDelayUnit = 10;
        public uint MacroTurboDelayDefaultInMs = 200;
        public uint MacroTurboDelayMaxValueInMS = 60_000;
        public byte MacroKeyDelayUnit = 10;
        public ushort MacroKeyDelayDefaultInMs = 10;
        public ushort MacroKeyDelayMinValueInMS;
        public byte MacroKeyDelayMaxValueInUnits = 50;
        /// <summary>
        /// 50 key-delay units of 10 ms give this 500 ms maximum; the minimum above has no
        /// initializer, so it is 0 ms.
        /// </summary>
        public ushort MacroKeyDelayMaxValueInMS = 500;
        public int MacroRepeatCountMaxValue = 9999;
        public byte MacroRepeatIntervalUnit = 10;
        public byte MacroRepeatIntervalMaxValue = 255;
        /// <summary>
        /// In the same way, 255 repeat-interval units of 10 ms give 2550 ms.
        /// </summary>
        public ushort MacroRepeatIntervalMaxValueMS = 2550;
        public byte MacroPauseMinValueInMS = 1;
        public byte MacroPauseDurationUnit = 10;
        public ushort MacroPauseDefaultInMs = 500;
        /// <summary>
        /// 2147483000 sits just under int.MaxValue (2147483647), so it still fits in the int field.
        /// </summary>
        public int MacroPauseMaxValueInMS = 2147483000;
    }
}
