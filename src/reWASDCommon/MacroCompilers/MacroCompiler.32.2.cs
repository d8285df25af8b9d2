/*
 * Declares two enumerations whose members get fixed integers from their declaration order; the
 * static class holding them has no other members. LocalVar numbers per-macro state slots:
 * counters, flags, temporaries and working values for each axis, plus a twenty-value span set out
 * by offset arithmetic. VirtualGlobalAnalogButtonEnum numbers the direction, zone and axis states
 * of mouse, sticks, triggers, tilt, gyro, trackpads, buttons and d-pad, and System.ComponentModel
 * supplies the DescriptionAttribute on each state. Both enums end in LastIndex, one past the
 * highest slot, so adding, removing or reordering any member shifts every later number.
 */
using System.ComponentModel;


namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// Holds no fields or methods, so callers reach the enums as MacroCompiler.LocalVar and
    /// MacroCompiler.VirtualGlobalAnalogButtonEnum.
    /// </summary>
    public static class MacroCompiler
    {
        /// <summary>
        /// Values are implicit and start at 0, so each member's number is its position in the list,
        /// counting unnamed slots. For example, PressTime is 1 and TempPressTime is 49. Only
        /// MacroTravelDistanceLast is given an explicit value.
        /// </summary>
        public enum LocalVar
        {
            /// <summary>
            /// Counter is 0, the default of the enum type, so a LocalVar field that was never
            /// assigned reads as Counter.
            /// </summary>
            Counter,
            PressTime,
            ReleaseTime,
            RandomPause,
            VirtualLeftTrigger,
            VirtualRightTrigger,
            VirtualLeftStick,
            VirtualRightStick,
            VirtualGyroTilt,

            /// <summary>
            /// The blank lines only group members; RefreshTime continues the sequence at 9, right
            /// after VirtualGyroTilt at 8.
            /// </summary>
            RefreshTime,
            /// <summary>
            /// The left-stick directions take 10 through 13 and the right-stick directions 14
            /// through 17, both in Up, Down, Left, Right order. So each right-stick member equals
            /// its left-stick counterpart plus 4, e.g. VirtualLeftStickLeft 12 and
            /// VirtualRightStickLeft 16.
            /// </summary>
            VirtualLeftStickUp,
            VirtualLeftStickDown,
            VirtualLeftStickLeft,
            VirtualLeftStickRight,
            VirtualRightStickUp,
            VirtualRightStickDown,
            VirtualRightStickLeft,
            VirtualRightStickRight,
            LoopRepeat,

            /// <summary>
            /// Loop is 19 and the six Break members follow as 20 through 25, in Single, Long,
            /// Double, Triple, Start, Release order.
            /// </summary>
            Loop,
            BreakSingle,
            BreakLong,
            BreakDouble,
            BreakTriple,
            BreakStart,
            BreakRelease,
            RunningPressMacro,      // flag to indicate that we are running any or single press macro on current button
            RunningReleaseMacro,    // flag to indicate that we are running any or release press macro on current button
            RunningStartMacro,      // flag to indicate that we are running start macro on current button
            RunningRumble,

            /// <summary>
            /// HoldRunningSingle, HoldRunningLong and HoldRunningDouble are 30, 31 and 32, in the
            /// same Single, Long, Double order as the first three Break members.
            /// </summary>
            HoldRunningSingle,
            HoldRunningLong,
            HoldRunningDouble,
            /// <summary>
            /// Temp, Temp2 and Temp3 are 33, 34 and 35.
            /// </summary>
            Temp,
            Temp2,
            Temp3,
            TurboRunning,       // some turbo command is running at the moment (turbo mode must be on)
            DoublePressTrappedWithTripple,
            ResetCounterAfterDouble,
            ResetCounterAfterTriple,
            /// <summary>
            /// These four run 40 through 43 in X-then-Y order for each stick.
            /// </summary>
            RunningLeftStickX,
            RunningLeftStickY,
            RunningRightStickX,
            RunningRightStickY,
            /// <summary>
            /// The Axis members reverse that order, putting Y before X: VirtualLeftStickAxisY is 44
            /// and VirtualLeftStickAxisX is 45. Code that maps between the Running and Axis groups
            /// by offset must follow each group's own order.
            /// </summary>
            VirtualLeftStickAxisY,
            VirtualLeftStickAxisX,
            VirtualRightStickAxisY,
            VirtualRightStickAxisX,
            VirtualStickToggle,
            TempPressTime,
            /// <summary>
            /// MacroTravelDistanceFirst is 50 and MacroNewValueFirst is 51.
            /// </summary>
            MacroTravelDistanceFirst,
            MacroNewValueFirst,
            /// <summary>
            /// The explicit offset makes this member 68 and leaves 52 through 67, sixteen values,
            /// without names, reachable only by arithmetic from the First members.
            /// MacroNewValueLast follows at 69, so the span runs 50 through 69, twenty values.
            /// Changing the 18 moves every member below.
            /// </summary>
            MacroTravelDistanceLast = MacroTravelDistanceFirst + 18,
            MacroNewValueLast,

            /// <summary>
            /// The mouse working values fill 70 through 80, eleven members, starting right after
            /// the span closes at 69.
            /// </summary>
            MacroMouseCurrentDelta,
            MacroMouseLastDeltaTime,
            MacroMouseDeflection,
            MacroMouseRadius,
            MacroMouseSensitivity,
            MacroMouseAcceleration,
            MacroMouseMouseCurve,
            MacroMouseWheel,
            MacroMouseReturnAddress,
            MacroMouseDelta,
            MacroMouseValue,

            /// <summary>
            /// The left-stick working values are 81 through 91. The right-stick block below, 92
            /// through 102, uses the same eleven-member order, so each right-stick member equals
            /// its left-stick counterpart plus 11, e.g. MacroVirtualLeftStickRadius 82 and
            /// MacroVirtualRightStickRadius 93.
            /// </summary>
            MacroVirtualLeftStickDeflection,
            MacroVirtualLeftStickRadius,
            MacroVirtualLeftStickX,
            MacroVirtualLeftStickY,
            MacroVirtualLeftStickXPrevTravelDistance,
            MacroVirtualLeftStickXPrevValue,
            MacroVirtualLeftStickYPrevTravelDistance,
            MacroVirtualLeftStickYPrevValue,
            MacroVirtualLeftStickTemp,
            MacroVirtualLeftStickValue,
            MacroVirtualLeftStickReturnAddress,

            MacroVirtualRightStickDeflection,
            MacroVirtualRightStickRadius,
            MacroVirtualRightStickX,
            MacroVirtualRightStickY,
            MacroVirtualRightStickXPrevTravelDistance,
            MacroVirtualRightStickXPrevValue,
            MacroVirtualRightStickYPrevTravelDistance,
            MacroVirtualRightStickYPrevValue,
            MacroVirtualRightStickTemp,
            MacroVirtualRightStickValue,
            MacroVirtualRightStickReturnAddress,
            
            /// <summary>
            /// VirtualMotorPrevValue is 103 and VirtualMotorCurValue is 104.
            /// </summary>
            VirtualMotorPrevValue,
            VirtualMotorCurValue,

            /// <summary>
            /// Each relative axis takes five slots in Local, Restore, Overflow, Lack, Temp order.
            /// Left stick X is 105 to 109 and Y 110 to 114, right stick X and Y 115 to 124, the
            /// left trigger 125 to 129 and the right trigger 130 to 134. So any axis's member is
            /// its Local member plus 0 to 4.
            /// </summary>
            VirtualLeftStickRelativeAxisXLocal,
            VirtualLeftStickRelativeAxisXRestore,
            VirtualLeftStickRelativeAxisXOverflow,
            VirtualLeftStickRelativeAxisXLack,
            VirtualLeftStickRelativeAxisXTemp,
            VirtualLeftStickRelativeAxisYLocal,
            VirtualLeftStickRelativeAxisYRestore,
            VirtualLeftStickRelativeAxisYOverflow,
            VirtualLeftStickRelativeAxisYLack,
            VirtualLeftStickRelativeAxisYTemp,

            VirtualRightStickRelativeAxisXLocal,
            VirtualRightStickRelativeAxisXRestore,
            VirtualRightStickRelativeAxisXOverflow,
            VirtualRightStickRelativeAxisXLack,
            VirtualRightStickRelativeAxisXTemp,
            VirtualRightStickRelativeAxisYLocal,
            VirtualRightStickRelativeAxisYRestore,
            VirtualRightStickRelativeAxisYOverflow,
            VirtualRightStickRelativeAxisYLack,
            VirtualRightStickRelativeAxisYTemp,

            VirtualLeftTriggerRelativeAxisLocal,
            VirtualLeftTriggerRelativeAxisRestore,
            VirtualLeftTriggerRelativeAxisOverflow,
            VirtualLeftTriggerRelativeAxisLack,
            VirtualLeftTriggerRelativeAxisTemp,

            VirtualRightTriggerRelativeAxisLocal,
            VirtualRightTriggerRelativeAxisRestore,
            VirtualRightTriggerRelativeAxisOverflow,
            VirtualRightTriggerRelativeAxisLack,
            VirtualRightTriggerRelativeAxisTemp,

            /// <summary>
            /// The Locked members are 135 through 140, in left stick X, left stick Y, right stick
            /// X, right stick Y, left trigger, right trigger order, one per axis rather than five.
            /// </summary>
            LockedVirtualLeftStickRelativeAxisXLocal,
            LockedVirtualLeftStickRelativeAxisYLocal,
            LockedVirtualRightStickRelativeAxisXLocal,
            LockedVirtualRightStickRelativeAxisYLocal,
            LockedVirtualLeftTriggerRelativeAxisLocal,
            LockedVirtualRightTriggerRelativeAxisLocal,

            /// <summary>
            /// The Absolute members, 141 through 146, keep the same six-axis order as the Locked
            /// ones, so matching members are 6 apart, e.g.
            /// LockedVirtualLeftTriggerRelativeAxisLocal 139 and
            /// VirtualLeftTriggerAbsoluteAxisLocal 145.
            /// </summary>
            VirtualLeftStickAbsoluteAxisXLocal,
            VirtualLeftStickAbsoluteAxisYLocal,
            VirtualRightStickAbsoluteAxisXLocal,
            VirtualRightStickAbsoluteAxisYLocal,
            VirtualLeftTriggerAbsoluteAxisLocal,
            VirtualRightTriggerAbsoluteAxisLocal,
            /// <summary>
            /// The keyboard working values continue at 147 through 154, and
            /// MacroKeyUpShouldBeExecuted takes 155.
            /// </summary>
            MacroKeyboardDeflection,
            MacroKeyboardRadius,
            MacroKeyboardCurrentTimerCounter,
            MacroKeyboardValue,
            MacroKeyboardStickInverted,
            MacroKeyboardZoneSize,
            MacroKeyboardResultInMs,
            MacroKeyboardInvertedResultInMs,
            MacroKeyUpShouldBeExecuted,

            /// <summary>
            /// LastIndex is 156, one past MacroKeyUpShouldBeExecuted, so it counts every slot from
            /// 0, including the sixteen unnamed ones in the span.
            /// </summary>
            LastIndex,
   
        }

        /// <summary>
        /// Values are implicit from 0. Each member between Invalid and LastIndex carries a
        /// DescriptionAttribute that must be read by reflection. Every Description repeats the
        /// member name except in the trackpad groups.
        /// </summary>
        public enum VirtualGlobalAnalogButtonEnum
        {
            /// <summary>
            /// Invalid is 0, the default of the enum type, and has no Description.
            /// </summary>
            Invalid,

            /// <summary>
            /// The mouse states take 1 through 14: the base, four directions, the High variants and
            /// four scroll directions.
            /// </summary>
            [Description("Mouse")]
            Mouse,
            [Description("MouseUp")]
            MouseUp,
            [Description("MouseDown")]
            MouseDown,
            [Description("MouseLeft")]
            MouseLeft,
            [Description("MouseRight")]
            MouseRight,
            [Description("MouseHigh")]
            MouseHigh,
            [Description("MouseHighUp")]
            MouseHighUp,
            [Description("MouseHighDown")]
            MouseHighDown,
            [Description("MouseHighLeft")]
            MouseHighLeft,
            [Description("MouseHighRight")]
            MouseHighRight,
            [Description("MouseScrollUp")]
            MouseScrollUp,
            [Description("MouseScrollDown")]
            MouseScrollDown,
            [Description("MouseScrollLeft")]
            MouseScrollLeft,
            [Description("MouseScrollRight")]
            MouseScrollRight,

            /// <summary>
            /// Each stick group has 24 members: the base, four directions, four diagonals,
            /// Low/Med/High, then Up/Down/Left/Right for each zone. LeftStick runs 15 through 38,
            /// RightStick 39 through 62 and AdditionalStick 63 through 86, so matching members are
            /// 24 apart, e.g. LeftStickUp 16, RightStickUp 40, AdditionalStickUp 64.
            /// </summary>
            [Description("LeftStick")]
            LeftStick,
            [Description("LeftStickUp")]
            LeftStickUp,
            [Description("LeftStickDown")]
            LeftStickDown,
            [Description("LeftStickLeft")]
            LeftStickLeft,
            [Description("LeftStickRight")]
            LeftStickRight,
            [Description("LeftStickUpLeft")]
            LeftStickUpLeft,
            [Description("LeftStickUpRight")]
            LeftStickUpRight,
            [Description("LeftStickDownLeft")]
            LeftStickDownLeft,
            [Description("LeftStickDownRight")]
            LeftStickDownRight,
            [Description("LeftStickLow")]
            LeftStickLow,
            [Description("LeftStickMed")]
            LeftStickMed,
            [Description("LeftStickHigh")]
            LeftStickHigh,
            [Description("LeftStickLowUp")]
            LeftStickLowUp,
            [Description("LeftStickLowDown")]
            LeftStickLowDown,
            [Description("LeftStickLowLeft")]
            LeftStickLowLeft,
            [Description("LeftStickLowRight")]
            LeftStickLowRight,
            [Description("LeftStickMedUp")]
            LeftStickMedUp,
            [Description("LeftStickMedDown")]
            LeftStickMedDown,
            [Description("LeftStickMedLeft")]
            LeftStickMedLeft,
            [Description("LeftStickMedRight")]
            LeftStickMedRight,
            [Description("LeftStickHighUp")]
            LeftStickHighUp,
            [Description("LeftStickHighDown")]
            LeftStickHighDown,
            [Description("LeftStickHighLeft")]
            LeftStickHighLeft,
            [Description("LeftStickHighRight")]
            LeftStickHighRight,

            [Description("RightStick")]
            RightStick,
            [Description("RightStickUp")]
            RightStickUp,
            [Description("RightStickDown")]
            RightStickDown,
            [Description("RightStickLeft")]
            RightStickLeft,
            [Description("RightStickRight")]
            RightStickRight,
            [Description("RightStickUpLeft")]
            RightStickUpLeft,
            [Description("RightStickUpRight")]
            RightStickUpRight,
            [Description("RightStickDownLeft")]
            RightStickDownLeft,
            [Description("RightStickDownRight")]
            RightStickDownRight,
            [Description("RightStickLow")]
            RightStickLow,
            [Description("RightStickMed")]
            RightStickMed,
            [Description("RightStickHigh")]
            RightStickHigh,
            [Description("RightStickLowUp")]
            RightStickLowUp,
            [Description("RightStickLowDown")]
            RightStickLowDown,
            [Description("RightStickLowLeft")]
            RightStickLowLeft,
            [Description("RightStickLowRight")]
            RightStickLowRight,
            [Description("RightStickMedUp")]
            RightStickMedUp,
            [Description("RightStickMedDown")]
            RightStickMedDown,
            [Description("RightStickMedLeft")]
            RightStickMedLeft,
            [Description("RightStickMedRight")]
            RightStickMedRight,
            [Description("RightStickHighUp")]
            RightStickHighUp,
            [Description("RightStickHighDown")]
            RightStickHighDown,
            [Description("RightStickHighLeft")]
            RightStickHighLeft,
            [Description("RightStickHighRight")]
            RightStickHighRight,

            /// <summary>
            /// AdditionalStick keeps the 24-member layout of the other sticks; the blank line after
            /// AdditionalStickHigh only separates members.
            /// </summary>
            [Description("AdditionalStick")]
            AdditionalStick,
            [Description("AdditionalStickUp")]
            AdditionalStickUp,
            [Description("AdditionalStickDown")]
            AdditionalStickDown,
            [Description("AdditionalStickLeft")]
            AdditionalStickLeft,
            [Description("AdditionalStickRight")]
            AdditionalStickRight,
            [Description("AdditionalStickUpLeft")]
            AdditionalStickUpLeft,
            [Description("AdditionalStickUpRight")]
            AdditionalStickUpRight,
            [Description("AdditionalStickDownLeft")]
            AdditionalStickDownLeft,
            [Description("AdditionalStickDownRight")]
            AdditionalStickDownRight,
            [Description("AdditionalStickLow")]
            AdditionalStickLow,
            [Description("AdditionalStickMed")]
            AdditionalStickMed,
            [Description("AdditionalStickHigh")]
            AdditionalStickHigh,

            [Description("AdditionalStickLowUp")]
            AdditionalStickLowUp,
            [Description("AdditionalStickLowDown")]
            AdditionalStickLowDown,
            [Description("AdditionalStickLowLeft")]
            AdditionalStickLowLeft,
            [Description("AdditionalStickLowRight")]
            AdditionalStickLowRight,
            [Description("AdditionalStickMedUp")]
            AdditionalStickMedUp,
            [Description("AdditionalStickMedDown")]
            AdditionalStickMedDown,
            [Description("AdditionalStickMedLeft")]
            AdditionalStickMedLeft,
            [Description("AdditionalStickMedRight")]
            AdditionalStickMedRight,
            [Description("AdditionalStickHighUp")]
            AdditionalStickHighUp,
            [Description("AdditionalStickHighDown")]
            AdditionalStickHighDown,
            [Description("AdditionalStickHighLeft")]
            AdditionalStickHighLeft,
            [Description("AdditionalStickHighRight")]
            AdditionalStickHighRight,

            /// <summary>
            /// The triggers take four members each, base then Low, Med, High: left 87 through 90
            /// and right 91 through 94.
            /// </summary>
            [Description("LeftTrigger")]
            LeftTrigger,
            [Description("LeftTriggerLow")]
            LeftTriggerLow,
            [Description("LeftTriggerMed")]
            LeftTriggerMed,
            [Description("LeftTriggerHigh")]
            LeftTriggerHigh,

            [Description("RightTrigger")]
            RightTrigger,
            [Description("RightTriggerLow")]
            RightTriggerLow,
            [Description("RightTriggerMed")]
            RightTriggerMed,
            [Description("RightTriggerHigh")]
            RightTriggerHigh,

            /// <summary>
            /// Tilt runs 95 through 114 with the stick layout minus the diagonals, twenty members,
            /// so TiltLowUp is 103 and TiltHighRight 114.
            /// </summary>
            [Description("Tilt")]
            Tilt,
            [Description("TiltUp")]
            TiltUp,
            [Description("TiltDown")]
            TiltDown,
            [Description("TiltLeft")]
            TiltLeft,
            [Description("TiltRight")]
            TiltRight,
            [Description("TiltLow")]
            TiltLow,
            [Description("TiltMed")]
            TiltMed,
            [Description("TiltHigh")]
            TiltHigh,
            [Description("TiltLowUp")]
            TiltLowUp,
            [Description("TiltLowDown")]
            TiltLowDown,
            [Description("TiltLowLeft")]
            TiltLowLeft,
            [Description("TiltLowRight")]
            TiltLowRight,
            [Description("TiltMedUp")]
            TiltMedUp,
            [Description("TiltMedDown")]
            TiltMedDown,
            [Description("TiltMedLeft")]
            TiltMedLeft,
            [Description("TiltMedRight")]
            TiltMedRight,
            [Description("TiltHighUp")]
            TiltHighUp,
            [Description("TiltHighDown")]
            TiltHighDown,
            [Description("TiltHighLeft")]
            TiltHighLeft,
            [Description("TiltHighRight")]
            TiltHighRight,

            /// <summary>
            /// Gyro runs 115 through 144. After the base and the Low/Med/High zones, each axis
            /// block lists Plus, Minus, then Low/Med/High Plus, then Low/Med/High Minus. That nests
            /// the zone inside the sign, unlike Tilt, which nests direction inside zone.
            /// </summary>
            [Description("Gyro")]
            Gyro,
            [Description("GyroLow")]
            GyroLow,
            [Description("GyroMed")]
            GyroMed,
            [Description("GyroHigh")]
            GyroHigh,
            [Description("GyroXPlus")]
            GyroXPlus,
            [Description("GyroXMinus")]
            GyroXMinus,
            [Description("GyroLowXPlus")]
            GyroLowXPlus,
            [Description("GyroMedXPlus")]
            GyroMedXPlus,
            [Description("GyroHighXPlus")]
            GyroHighXPlus,
            [Description("GyroLowXMinus")]
            GyroLowXMinus,
            [Description("GyroMedXMinus")]
            GyroMedXMinus,
            [Description("GyroHighXMinus")]
            GyroHighXMinus,
            [Description("GyroYPlus")]
            GyroYPlus,
            [Description("GyroYMinus")]
            GyroYMinus,
            [Description("GyroLowYPlus")]
            GyroLowYPlus,
            [Description("GyroMedYPlus")]
            GyroMedYPlus,
            [Description("GyroHighYPlus")]
            GyroHighYPlus,
            [Description("GyroLowYMinus")]
            GyroLowYMinus,
            [Description("GyroMedYMinus")]
            GyroMedYMinus,
            [Description("GyroHighYMinus")]
            GyroHighYMinus,
            [Description("GyroZPlus")]
            GyroZPlus,
            [Description("GyroZMinus")]
            GyroZMinus,
            [Description("GyroLowZPlus")]
            GyroLowZPlus,
            [Description("GyroMedZPlus")]
            GyroMedZPlus,
            [Description("GyroHighZPlus")]
            GyroHighZPlus,
            [Description("GyroLowZMinus")]
            GyroLowZMinus,
            [Description("GyroMedZMinus")]
            GyroMedZMinus,
            [Description("GyroHighZMinus")]
            GyroHighZMinus,
            /// <summary>
            /// GyroYZPlus and GyroYZMinus are 143 and 144 and have no zone variants.
            /// </summary>
            [Description("GyroYZPlus")]
            GyroYZPlus,
            [Description("GyroYZMinus")]
            GyroYZMinus,

            /// <summary>
            /// The trackpad members' Description strings say Left and Right where the names say 1
            /// and 2, so a lookup by Description text and a parse by member name need different
            /// strings. TrackPad1 runs 145 through 154, ten members.
            /// </summary>
            [Description("LeftTrackPad")]
            TrackPad1,
            [Description("LeftTrackPadUp")]
            TrackPad1Up,
            [Description("LeftTrackPadDown")]
            TrackPad1Down,
            [Description("LeftTrackPadLeft")]
            TrackPad1Left,
            [Description("LeftTrackPadRight")]
            TrackPad1Right,
            [Description("LeftTrackPadUpLeft")]
            TrackPad1UpLeft,
            [Description("LeftTrackPadUpRight")]
            TrackPad1UpRight,
            [Description("LeftTrackPadDownLeft")]
            TrackPad1DownLeft,
            [Description("LeftTrackPadDownRight")]
            TrackPad1DownRight,
            [Description("LeftTrackPadTap")]
            TrackPad1Tap,

            /// <summary>
            /// TrackPad2 runs 155 through 165 and has an extra Click member, eleven in all, so the
            /// two trackpad groups are not a fixed offset apart.
            /// </summary>
            [Description("RightTrackPad")]
            TrackPad2,
            [Description("RightTrackPadUp")]
            TrackPad2Up,
            [Description("RightTrackPadDown")]
            TrackPad2Down,
            [Description("RightTrackPadLeft")]
            TrackPad2Left,
            [Description("RightTrackPadRight")]
            TrackPad2Right,
            [Description("RightTrackPadUpLeft")]
            TrackPad2UpLeft,
            [Description("RightTrackPadUpRight")]
            TrackPad2UpRight,
            [Description("RightTrackPadDownLeft")]
            TrackPad2DownLeft,
            [Description("RightTrackPadDownRight")]
            TrackPad2DownRight,
            [Description("RightTrackPadTap")]
            TrackPad2Tap,
            [Description("RightTrackPadClick")]
            TrackPad2Click,
            /// <summary>
            /// The finger-count members follow the trackpad groups as 166, 167 and 168.
            /// </summary>
            [Description("LeftTrackPadOneVirtualFinger")]
            TrackPad1OneVirtualFinger,
            [Description("RightTrackPadOneVirtualFinger")]
            TrackPad2OneVirtualFinger,
            [Description("TrackPadsTwoVirtualFingers")]
            TrackPadsTwoVirtualFingers,

            /// <summary>
            /// Button1 through Button6 are 169 through 174, and the d-pad directions 175 through
            /// 178 in Up, Down, Left, Right order.
            /// </summary>
            [Description("Button1")]
            Button1,
            [Description("Button2")]
            Button2,
            [Description("Button3")]
            Button3,
            [Description("Button4")]
            Button4,
            [Description("Button5")]
            Button5,
            [Description("Button6")]
            Button6,

            [Description("DpadUp")]
            DpadUp,
            [Description("DpadDown")]
            DpadDown,
            [Description("DpadLeft")]
            DpadLeft,
            [Description("DpadRight")]
            DpadRight,

            /// <summary>
            /// Each button takes three zone members in Low, Med, High order, starting at 179.
            /// ButtonNLow is 179 + 3 × (N − 1), e.g. Button3Low is 185 and Button6High is 196.
            /// </summary>
            [Description("Button1Low")]
            Button1Low,
            [Description("Button1Med")]
            Button1Med,
            [Description("Button1High")]
            Button1High,

            [Description("Button2Low")]
            Button2Low,
            [Description("Button2Med")]
            Button2Med,
            [Description("Button2High")]
            Button2High,

            [Description("Button3Low")]
            Button3Low,
            [Description("Button3Med")]
            Button3Med,
            [Description("Button3High")]
            Button3High,

            [Description("Button4Low")]
            Button4Low,
            [Description("Button4Med")]
            Button4Med,
            [Description("Button4High")]
            Button4High,

            [Description("Button5Low")]
            Button5Low,
            [Description("Button5Med")]
            Button5Med,
            [Description("Button5High")]
            Button5High,

            [Description("Button6Low")]
            Button6Low,
            [Description("Button6Med")]
            Button6Med,
            [Description("Button6High")]
            Button6High,

            /// <summary>
            /// The d-pad zones run 197 through 208, three per direction in the same Up, Down, Left,
            /// Right order as the plain DpadUp through DpadRight members, so DpadLeftLow is 203.
            /// </summary>
            [Description("DpadUpLow")]
            DpadUpLow,
            [Description("DpadUpMed")]
            DpadUpMed,
            [Description("DpadUpHigh")]
            DpadUpHigh,

            [Description("DpadDownLow")]
            DpadDownLow,
            [Description("DpadDownMed")]
            DpadDownMed,
            [Description("DpadDownHigh")]
            DpadDownHigh,

            [Description("DpadLeftLow")]
            DpadLeftLow,
            [Description("DpadLeftMed")]
            DpadLeftMed,
            [Description("DpadLeftHigh")]
            DpadLeftHigh,

            [Description("DpadRightLow")]
            DpadRightLow,
            [Description("DpadRightMed")]
            DpadRightMed,
            [Description("DpadRightHigh")]
            DpadRightHigh,

            /// <summary>
            /// LastIndex is 209, one past DpadRightHigh, and it has no Description.
            /// </summary>
            LastIndex
        }
    }
}
