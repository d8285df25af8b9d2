/*
 * Bundles defaults, limits and unit sizes into one JSON object: keyboard repeat, timers,
 * smoothing, rumble, stick, gyro, trigger and mouse zones, response curves, flick stick, macros
 * and wait commands. Every public field is serialized. On deserialization the field initializers
 * run first, so any member missing from the incoming JSON keeps the default shown here. Several
 * millisecond maximums equal a unit count times a unit size, so changing one side of such a pair
 * without the other leaves them out of step.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class reWASDConstants
    {
        /// <summary>
        /// Represent the settings for VirtualKeyboard.RepeatRate.
        /// </summary>
        public KeyboardRepeatType VirtualKeyboardRepeatRate;

        public ushort VirtualKeyboardRepeatFastValueInMs = 10;
        public ushort VirtualKeyboardRepeatSlowValueInMs = 50;
        /// <summary>
        /// No initializer, so the disabled repeat value is 0 ms.
        /// </summary>
        public ushort VirtualKeyboardRepeatDisabledValueInMs;
        public ushort VirtualKeyboardRepeatRandomValueInMs = 30;
        /// <summary>
        /// Stored as a double, unlike the integer millisecond values around it.
        /// </summary>
        public double VirtualKeyboardRepeatRandomRange = 0.2;

        /// <summary>
        /// No initializer, so analog mode is off by default.
        /// </summary>
        public bool IsVirtualKeyboardAnalogEnabled;
        public ushort VirtualKeyboardAnalogFastValueInMs = 30;

        public byte VirtualTimerPeriod = 4;
        public byte VirtualTimerRelativePeriod = 2;

        public byte GyroTiltVirtualTimerPeriod = 4;
        public byte GyroTiltVirtualTimerRelativePeriod = 1;

        public byte TouchpadVirtualTimerPeriod = 4;

        /// <summary>
        /// The smoothing defaults below fall inside this 1 to 32 range: touchpad 1 and trackpad 32
        /// sit at its ends, and gyro 10 sits inside it.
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

        public byte DoNotInherit = 85;

        /// <summary>
        /// 32768 is one more than short.MaxValue, so it fits in a ushort but not in a short. The
        /// same holds for every 32768 limit below.
        /// </summary>
        public ushort TriggerMaxValue = 32768;

        /// <summary>
        /// Rumble durations are counted in 10 ms units, so the 255-unit maximum gives 255 × 10 =
        /// 2550 ms.
        /// </summary>
        public byte RumbleDurationUnit = 10;

        /// <summary>
        /// Default duration for Rumble in ms.
        /// </summary>
        public uint RumbleDefaultDurationInMS = 150;

        public byte RumbleDurationMaxValueInUnits = 255;
        /// <summary>
        /// Equals RumbleDurationMaxValueInUnits × RumbleDurationUnit, that is 255 × 10. The 150 ms
        /// default and the 100 ms minimum are also whole multiples of the unit.
        /// </summary>
        public ushort RumbleDurationMaxValueInMS = 2550;
        public ushort RumbleDurationMinValueInMS = 100;
        public ushort FindGamepadRumbleDurationInMS = 300;
        public byte FindGamepadRumbleAmplitude = 50;

        /// <summary>
        /// Default rumble motor speed.
        /// </summary>
        public byte RumbleLeftMotorSpeed = 80;
        public byte RumbleRightMotorSpeed = 80;

        /// <summary>
        /// The motor speed defaults of 80 sit below this 100 maximum. The trigger defaults of 60
        /// sit inside the 10 to 100 trigger range.
        /// </summary>
        public byte RumbleMotorSpeedMaxValue = 100;

        /// <summary>
        /// Default rumble trigger speed.
        /// </summary>
        public byte RumbleLeftTriggerSpeed = 60;
        public byte RumbleRightTriggerSpeed = 60;

        public byte RumbleTriggerSpeedMinValue = 10;
        public byte RumbleTriggerSpeedMaxValue = 100;

        /// <summary>
        /// Signed, unlike the other limits, so the rotation range can run from −90 to 90.
        /// </summary>
        public short StickRotationMinimum = -90;
        public short StickRotationMaximum = 90;

        public ushort DefaultStickSensitivity = 13573;
        public ushort StickSensitivityMaxValue = 32768;
        public ushort GyroZonesMaxValue = 32768;
        public ushort StickZonesMaxValue = 32768;
        public ushort BumperZonesMaxValue = 255;
        public ushort TriggerZonesMaxValue = 32768;
        /// <summary>
        /// Old trigger zones below stay within this 1023 limit, and TriggerZoneMultiplier scales
        /// them to the 32768 range.
        /// </summary>
        public ushort TriggerZonesMaxValueOld = 1023;
        public ushort MouseZonesMaxValue = 32768;
        public ushort VibrationMaxValue = 100;

        /// <summary>
        /// The three zones are evenly spaced: 16155 − 7849 = 24461 − 16155 = 8306. The Y set
        /// repeats the X values, and the right stick uses a step of 8026 instead.
        /// </summary>
        public ushort LeftStickLowZone = 7849;
        public ushort LeftStickMedZone = 16155;
        public ushort LeftStickHighZone = 24461;

        public ushort LeftStickLowZoneY = 7849;
        public ushort LeftStickMedZoneY = 16155;
        public ushort LeftStickHighZoneY = 24461;

        public ushort RightStickLowZone = 8689;
        public ushort RightStickMedZone = 16715;
        public ushort RightStickHighZone = 24741;

        public ushort RightStickLowZoneY = 8689;
        public ushort RightStickMedZoneY = 16715;
        public ushort RightStickHighZoneY = 24741;

        public ushort TrackpadDeadzoneMinimum = 100;
        public ushort TrackpadLowZone = 100;

        /// <summary>
        /// No initializer, so the gyro deadzone minimum is 0, unlike the trackpad and mouse
        /// minimums of 100.
        /// </summary>
        public ushort GyroDeadzoneMinimum;
        public ushort GyroLowZone = 50;
        public ushort GyroMedZone = 4000;
        public ushort GyroHighZone = 9000;

        public ushort GyroLowZoneY = 50;
        public ushort GyroMedZoneY = 4000;
        public ushort GyroHighZoneY = 9000;

        /// <summary>
        /// Tilt reuses the left stick's medium and high zones, 16155 and 24461, but starts its low
        /// zone at 500.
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

        public ushort MouseDeadzoneMinimum = 100;
        public ushort MouseLowZone = 100;
        /// <summary>
        /// The mouse low and medium zones are both 100, the same as MouseDeadzoneMinimum.
        /// </summary>
        public ushort MouseMedZone = 100;
        public ushort MouseHighZone = 16000;

        public ushort MouseLowZoneY = 100;
        public ushort MouseMedZoneY = 100;
        public ushort MouseHighZoneY = 16000;

        public ushort TriggerLowZoneOld = 30;
        public ushort TriggerMedZoneOld = 361;
        public ushort TriggerHighZoneOld = 692;
        /// <summary>
        /// Multiplying an old zone by 32 gives the current scale, for example TriggerLowZoneOld 30
        /// × 32 = 960, the value of TriggerLowZone.
        /// </summary>
        public ushort TriggerZoneMultiplier = 32;

        public ushort TriggerLowZone = 960;
        public ushort TriggerMedZone = 11562;
        public ushort TriggerHighZone = 22164;

        public ushort MinLowZone = 10;

        /// <summary>
        /// Each mouse and wheel default is followed by its maximum, for example deflection 8 out of
        /// 16 and sensitivity 4 out of 100.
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
        /// The defaults sit inside their ranges. Sensitivity 500 lies within 0 to 2000. Threshold
        /// 20000 lies within 1000 to 32768. Duration 100 lies between a minimum of 0, which has no
        /// initializer, and 1500.
        /// </summary>
        public ushort FlickStickSensitivity = 500;
        public ushort FlickStickSensitivityMaxValue = 2000;
        public ushort FlickStickThreshold = 20000;
        public ushort FlickStickThresholdMinValue = 1000;
        public ushort FlickStickThresholdMaxValue = 32768;
        public uint FlickStickDuration = 100;
        public uint FlickStickDurationMinValue;
        public uint FlickStickDurationMaxValue = 1500;

        #region Curves
        /// <summary>
        /// Each preset is two points, each a TravelDistance paired with a NewValue. The Default,
        /// Delay, Aggressive and Instant stick presets share point 1 NewValue 8195 and differ
        /// mainly in point 2.
        /// </summary>
        public ushort StickDeflectionDefaultPoint1TravelDistance = 8190;
        public ushort StickDeflectionDefaultPoint1NewValue = 8195;
        public ushort StickDeflectionDefaultPoint2TravelDistance = 24575;
        public ushort StickDeflectionDefaultPoint2NewValue = 24575;

        public ushort StickDeflectionDelayPoint1TravelDistance = 8191;
        public ushort StickDeflectionDelayPoint1NewValue = 8195;
        public ushort StickDeflectionDelayPoint2TravelDistance = 28000;
        public ushort StickDeflectionDelayPoint2NewValue = 19000;

        public ushort StickDeflectionAggressivePoint1TravelDistance = 8192;
        public ushort StickDeflectionAggressivePoint1NewValue = 8195;
        public ushort StickDeflectionAggressivePoint2TravelDistance = 18000;
        public ushort StickDeflectionAggressivePoint2NewValue = 26000;

        /// <summary>
        /// Point 2 TravelDistance 8200 is only 7 above point 1 at 8193, so the two points nearly
        /// coincide on that axis.
        /// </summary>
        public ushort StickDeflectionInstantPoint1TravelDistance = 8193;
        public ushort StickDeflectionInstantPoint1NewValue = 8195;
        public ushort StickDeflectionInstantPoint2TravelDistance = 8200;
        public ushort StickDeflectionInstantPoint2NewValue = 13435;

        public ushort StickDeflectionSmoothPoint1TravelDistance = 17814;
        public ushort StickDeflectionSmoothPoint1NewValue = 17815;
        public ushort StickDeflectionSmoothPoint2TravelDistance = 27852;
        public ushort StickDeflectionSmoothPoint2NewValue = 20000;

        public ushort GyroDeflectionDefaultPoint1TravelDistance = 8000;
        public ushort GyroDeflectionDefaultPoint1NewValue = 16000;
        public ushort GyroDeflectionDefaultPoint2TravelDistance = 16384;
        public ushort GyroDeflectionDefaultPoint2NewValue = 32768;

        public ushort GyroDeflectionAggressivePoint1TravelDistance = 2730;
        public ushort GyroDeflectionAggressivePoint1NewValue = 8195;
        public ushort GyroDeflectionAggressivePoint2TravelDistance = 6000;
        public ushort GyroDeflectionAggressivePoint2NewValue = 26000;

        /// <summary>
        /// Both points have NewValue 17000 while TravelDistance runs from 8000 to 32768, so the two
        /// output values are equal.
        /// </summary>
        public ushort GyroDeflectionMinimizedAccelerationPoint1TravelDistance = 8000;
        public ushort GyroDeflectionMinimizedAccelerationPoint1NewValue = 17000;
        public ushort GyroDeflectionMinimizedAccelerationPoint2TravelDistance = 32768;
        public ushort GyroDeflectionMinimizedAccelerationPoint2NewValue = 17000;

        public ushort TouchpadDeflectionDefaultPoint1TravelDistance = 8190;
        public ushort TouchpadDeflectionDefaultPoint1NewValue = 9584;
        public ushort TouchpadDeflectionDefaultPoint2TravelDistance = 28000;
        public ushort TouchpadDeflectionDefaultPoint2NewValue = 32768;
        #endregion

        /// <summary>
        /// Turbo delay uses 10 ms units; the 200 ms default and the 60000 ms maximum are whole
        /// multiples of it.
        /// </summary>
        public byte MacroTurboDelayUnit = 10;
        public uint MacroTurboDelayDefaultInMs = 200;
        public uint MacroTurboDelayMaxValueInMS = 60000;

        public byte MacroKeyDelayUnit = 10;
        public ushort MacroKeyDelayDefaultInMs = 10;
        public ushort MacroKeyDelayMinValueInMS;
        /// <summary>
        /// 50 units × MacroKeyDelayUnit 10 gives MacroKeyDelayMaxValueInMS of 500. The minimum
        /// above has no initializer, so it is 0.
        /// </summary>
        public byte MacroKeyDelayMaxValueInUnits = 50;
        public ushort MacroKeyDelayMaxValueInMS = 500;

        public int MacroRepeatCountMaxValue = 9999;

        public byte MacroRepeatIntervalUnit = 10;
        /// <summary>
        /// 255 units × MacroRepeatIntervalUnit 10 gives MacroRepeatIntervalMaxValueMS of 2550.
        /// </summary>
        public byte MacroRepeatIntervalMaxValue = 255;
        public ushort MacroRepeatIntervalMaxValueMS = 2550;

        public byte MacroPauseMinValueInMS = 1;
        public byte MacroPauseDurationUnit = 10;
        public ushort MacroPauseDefaultInMs = 500;
        /// <summary>
        /// An int, so the pause maximum of 2147483000 ms stays just under int.MaxValue, 2147483647.
        /// The minimum is 1 ms rather than 0.
        /// </summary>
        public int MacroPauseMaxValueInMS = 2147483000;

        #region Wait time for wait command
        /// <summary>
        /// The wait-time defaults come from Constants, so they follow that class rather than being
        /// fixed here. Only the bounds below are literals, and double wait has no minimum field.
        /// </summary>
        public ushort SingleWaitTimeInMs = Constants.SingleWaitTimeInMs;
        public ushort SingleWaitTimeMaxInMs = 900;
        public ushort SingleWaitTimeMinInMs = 50;

        public ushort DoubleWaitTimeInMs = Constants.DoubleWaitTimeInMs;
        public ushort DoubleWaitTimeMaxInMs = 1000;

        public ushort LongWaitTimeInMs = Constants.LongWaitTimeInMs;
        public ushort LongWaitTimeMaxInMs = 2500;
        public ushort LongWaitTimeMinInMs = 100;
        #endregion
    }
}
