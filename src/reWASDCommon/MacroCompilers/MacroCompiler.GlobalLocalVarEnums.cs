/*
 * Defines three enums of named integer values used by the macro compiler. GlobalVar and LocalVar
 * list variables, and VirtualGlobalAnalogButtonEnum lists analog inputs split into virtual
 * buttons: mouse, sticks, triggers, tilt, gyro, trackpads, buttons, pressure and radial-menu
 * sectors. Most members take their value from their position, counting up from zero, and a few are
 * pinned with arithmetic to mark the bounds of a reserved block. Inserting or removing a member
 * therefore shifts every later value, including those bounds and each LastIndex. The
 * System.ComponentModel import serves only the Description attributes on the analog-button
 * members.
 */
using System.ComponentModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Global variables, indexed from 0 (Reserved) to 65 (the last radial-menu sub-circle),
        /// with LastIndex at 66, one past the highest slot.
        /// </summary>
        public enum GlobalVar
        {
            /// <summary>
            /// Holds value 0, so no named global variable has the default value of the enum.
            /// </summary>
            Reserved,
            CurrentLayer,
            PrevLayer,
            NextLayer,
            ChangeLayerTriggered,
            JumpToPrevLayer,
            /// <summary>
            /// Four consecutive slots, 6 through 9, one for each physical slot number.
            /// </summary>
            PhysSlot1,
            PhysSlot2,
            PhysSlot3,
            PhysSlot4,
            MuteVirtualGlobalButton,
            /// <summary>
            /// Six absolute-axis slots, 11 through 16, ordered left stick X and Y, right stick X
            /// and Y, then left and right trigger; the relative, gyro-relative and locked blocks
            /// below repeat that same six-member order.
            /// </summary>
            VirtualLeftStickAbsoluteAxisX,
            VirtualLeftStickAbsoluteAxisY,
            VirtualRightStickAbsoluteAxisX,
            VirtualRightStickAbsoluteAxisY,
            VirtualLeftTriggerAbsoluteAxis,
            VirtualRightTriggerAbsoluteAxis,

            /// <summary>
            /// Relative axes occupy 17 through 22, in the same stick-then-trigger order as the
            /// absolute block above.
            /// </summary>
            VirtualLeftStickRelativeAxisX,
            VirtualLeftStickRelativeAxisY,
            VirtualRightStickRelativeAxisX,
            VirtualRightStickRelativeAxisY,
            VirtualLeftTriggerRelativeAxis,
            VirtualRightTriggerRelativeAxis,

            /// <summary>
            /// Gyro-relative axes occupy 23 through 28, again in the same order, so each of these
            /// blocks lies a fixed distance of six from its neighbour.
            /// </summary>
            VirtualLeftStickGyroRelativeAxisX,
            VirtualLeftStickGyroRelativeAxisY,
            VirtualRightStickGyroRelativeAxisX,
            VirtualRightStickGyroRelativeAxisY,
            VirtualLeftTriggerGyroRelativeAxis,
            VirtualRightTriggerGyroRelativeAxis,

            /// <summary>
            /// Locked relative axes occupy 29 through 34; LocalVar has a matching Locked...Local
            /// entry for each of these six.
            /// </summary>
            LockedVirtualLeftStickRelativeAxisX,
            LockedVirtualLeftStickRelativeAxisY,
            LockedVirtualRightStickRelativeAxisX,
            LockedVirtualRightStickRelativeAxisY,
            LockedVirtualLeftTriggerRelativeAxis,
            LockedVirtualRightTriggerRelativeAxis,

            /// <summary>
            /// GyroModeYZ is 35 and GyroTiltDisabled is 36.
            /// </summary>
            GyroModeYZ,
            GyroTiltDisabled,

            /// <summary>
            /// Two trackpad virtual-finger slots, 37 and 38.
            /// </summary>
            SteamTrackPadsSwappedVirtualFingers,
            PhysicalTrackPadsReleasedVirtualFingersInShift,

            /// <summary>
            /// Five flick-stick slots, 39 through 43, one per stick or trackpad named.
            /// </summary>
            LeftStickFlickStick,
            RightStickFlickStick,
            AdditionalStickFlickStick,
            Trackpad1FlickStick,
            Trackpad2FlickStick,

            /// <summary>
            /// Slots 44, 45 and 46; OverlayRadialMenuExecuteActiveSector at 46 is the last member
            /// before the radial-menu block.
            /// </summary>
            ControllerWasInDisconnectedState,
            JumpToLayerToggle,
            OverlayRadialMenuExecuteActiveSector,

            /// <summary>
            /// First member of the radial-menu block, value 47; the aliases below are counted from
            /// here.
            /// </summary>
            OverlayRadialMenuIsCloseOnApply,
            /// <summary>
            /// Alias with the same value, 47, marking where the radial-menu block starts; because
            /// two names share one number, turning 47 back into a name may give either of them.
            /// </summary>
            OverlayRadialMenuStartIndex = OverlayRadialMenuIsCloseOnApply, 
            /// <summary>
            /// Value 48, one past the block start.
            /// </summary>
            OverlayRadialMenuMainCircle = OverlayRadialMenuIsCloseOnApply + 0x1,
            /// <summary>
            /// Value 49, the first of the per-sector sub-circle slots.
            /// </summary>
            OverlayRadialMenuMainSector0SubCircle = OverlayRadialMenuIsCloseOnApply + 0x2,
            /// <summary>
            /// Set to 49 + 16 = 65, so the sub-circle range 49 through 65 holds 17 values, one more
            /// than the 16 added.
            /// </summary>
            OverlayRadialMenuMainSectorLastSubCircle = OverlayRadialMenuMainSector0SubCircle + 16,
            /// <summary>
            /// Alias of 65 marking the end of the radial-menu block, which therefore covers 47
            /// through 65, nineteen values in all.
            /// </summary>
            OverlayRadialMenuLastIndex = OverlayRadialMenuMainSectorLastSubCircle,

            /// <summary>
            /// Takes 66, one more than the explicit 65 just above, because an unassigned member
            /// follows the previous member's value.
            /// </summary>
            LastIndex
        }

        /// <summary>
        /// Local variables, indexed from 0 (Counter) to 155 (MacroKeyUpShouldBeExecuted), with
        /// LastIndex at 156; one reserved block is pinned with arithmetic and the rest follow by
        /// position.
        /// </summary>
        public enum LocalVar
        {
            /// <summary>
            /// Counter is 0, PressTime 1 and ReleaseTime 2.
            /// </summary>
            Counter,
            PressTime,
            ReleaseTime,
            /// <summary>
            /// Values 3 through 7 cover the two triggers, the two sticks and the gyro tilt, with
            /// RefreshTime at 8.
            /// </summary>
            VirtualLeftTrigger,
            VirtualRightTrigger,
            VirtualLeftStick,
            VirtualRightStick,
            VirtualGyroTilt,
            RefreshTime,
            /// <summary>
            /// Eight directional stick slots, 9 through 16: left stick up, down, left and right,
            /// then the right stick in the same order.
            /// </summary>
            VirtualLeftStickUp,
            VirtualLeftStickDown,
            VirtualLeftStickLeft,
            VirtualLeftStickRight,
            VirtualRightStickUp,
            VirtualRightStickDown,
            VirtualRightStickLeft,
            VirtualRightStickRight,
            /// <summary>
            /// LoopRepeat is 17 and Loop is 18.
            /// </summary>
            LoopRepeat,
            Loop,
            /// <summary>
            /// Six break slots, 19 through 24, in the order single, long, double, triple, start,
            /// release.
            /// </summary>
            BreakSingle,
            BreakLong,
            BreakDouble,
            BreakTriple,
            BreakStart,
            BreakRelease,
            /// <summary>
            /// Running flags for press, release and start macros and for rumble take 25 through 28,
            /// and the three HoldRunning slots take 29 through 31.
            /// </summary>
            RunningPressMacro,
            RunningReleaseMacro,
            RunningStartMacro,
            RunningRumble,
            HoldRunningSingle,
            HoldRunningLong,
            HoldRunningDouble,
            /// <summary>
            /// Four scratch slots, 32 through 35.
            /// </summary>
            Temp,
            Temp2,
            Temp3,
            Temp4,
            /// <summary>
            /// Values 36 through 39 hold the turbo flag and the double and triple press counter
            /// slots.
            /// </summary>
            TurboRunning,
            DoublePressTrappedWithTripple,
            ResetCounterAfterDouble,
            ResetCounterAfterTriple,
            /// <summary>
            /// Per-axis running slots for both sticks, 40 through 43, in X-then-Y order.
            /// </summary>
            RunningLeftStickX,
            RunningLeftStickY,
            RunningRightStickX,
            RunningRightStickY,
            /// <summary>
            /// Values 44 through 47; unlike the running slots above, each stick lists Y before X
            /// here, so 44 is left Y and 45 is left X.
            /// </summary>
            VirtualLeftStickAxisY,
            VirtualLeftStickAxisX,
            VirtualRightStickAxisY,
            VirtualRightStickAxisX,
            /// <summary>
            /// VirtualStickToggle is 48 and TempPressTime 49, the last slot before the pinned
            /// travel-distance block.
            /// </summary>
            VirtualStickToggle,
            TempPressTime,
            /// <summary>
            /// Start of a pinned block at 50 that spans 20 values, 50 through 69.
            /// </summary>
            MacroTravelDistanceFirst,
            /// <summary>
            /// Set to 50 + 1 = 51, so new-value slots sit at odd offsets from the block start and
            /// travel-distance slots at even ones.
            /// </summary>
            MacroNewValueFirst = MacroTravelDistanceFirst + 1,
            /// <summary>
            /// Set to 50 + 18 = 68, the last even offset in the block.
            /// </summary>
            MacroTravelDistanceLast = MacroTravelDistanceFirst + 18,
            /// <summary>
            /// Set to 50 + 19 = 69, the last slot in the block; the next member,
            /// MacroMouseCurrentDelta, follows on at 70.
            /// </summary>
            MacroNewValueLast = MacroTravelDistanceFirst + 19,

            /// <summary>
            /// Eleven mouse macro slots, 70 through 80, ending with MacroMouseValue.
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

            // Start of Left and Right Macro Sticks
            MacroVirtualLeftStickDeflection,
            /// <summary>
            /// The left-stick macro group begins at 81 with MacroVirtualLeftStickDeflection above
            /// this line and runs to MacroVirtualLeftStickReturnAddress at 91, eleven members.
            /// </summary>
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

            /// <summary>
            /// Mirrors the eleven left-stick slots one for one, 92 through 102, so a member of one
            /// group is 11 away from its counterpart in the other.
            /// </summary>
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
            // End of Macro Sticks

            VirtualMotorPrevValue,
            /// <summary>
            /// VirtualMotorPrevValue is 103 and VirtualMotorCurValue is 104.
            /// </summary>
            VirtualMotorCurValue,
            
            /// <summary>
            /// Each relative axis gets five consecutive slots in the order Local, Restore,
            /// Overflow, Lack, Temp: left stick X is 105 through 109 and left stick Y is 110
            /// through 114.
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

            /// <summary>
            /// Right stick X is 115 through 119 and right stick Y is 120 through 124, in the same
            /// five-slot order.
            /// </summary>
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

            /// <summary>
            /// Left trigger is 125 through 129, in the same five-slot order.
            /// </summary>
            VirtualLeftTriggerRelativeAxisLocal,
            VirtualLeftTriggerRelativeAxisRestore,
            VirtualLeftTriggerRelativeAxisOverflow,
            VirtualLeftTriggerRelativeAxisLack,
            VirtualLeftTriggerRelativeAxisTemp,

            /// <summary>
            /// Right trigger is 130 through 134, completing six axes of five slots each, 30 values
            /// in total.
            /// </summary>
            VirtualRightTriggerRelativeAxisLocal,
            VirtualRightTriggerRelativeAxisRestore,
            VirtualRightTriggerRelativeAxisOverflow,
            VirtualRightTriggerRelativeAxisLack,
            VirtualRightTriggerRelativeAxisTemp,

            /// <summary>
            /// One slot per locked axis, 135 through 140, in the same six-axis order as GlobalVar's
            /// locked block.
            /// </summary>
            LockedVirtualLeftStickRelativeAxisXLocal,
            LockedVirtualLeftStickRelativeAxisYLocal,
            LockedVirtualRightStickRelativeAxisXLocal,
            LockedVirtualRightStickRelativeAxisYLocal,
            LockedVirtualLeftTriggerRelativeAxisLocal,
            LockedVirtualRightTriggerRelativeAxisLocal,

            /// <summary>
            /// One slot per absolute axis, 141 through 146, in the same six-axis order as
            /// GlobalVar's absolute block.
            /// </summary>
            VirtualLeftStickAbsoluteAxisXLocal,
            VirtualLeftStickAbsoluteAxisYLocal,
            VirtualRightStickAbsoluteAxisXLocal,
            VirtualRightStickAbsoluteAxisYLocal,
            VirtualLeftTriggerAbsoluteAxisLocal,
            VirtualRightTriggerAbsoluteAxisLocal,


            /// <summary>
            /// Eight keyboard macro slots, 147 through 154, followed by MacroKeyUpShouldBeExecuted
            /// at 155.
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
            /// Takes 156, one past MacroKeyUpShouldBeExecuted.
            /// </summary>
            LastIndex
        }




        /// <summary>
        /// Analog inputs split into named virtual buttons. Each member except Invalid and the three
        /// LastIndex-style bounds carries a Description naming it; values count up from Invalid at
        /// 0, apart from one pinned radial-menu range near the end.
        /// </summary>
        public enum VirtualGlobalAnalogButtonEnum
        {
            /// <summary>
            /// Value 0 and the only member without a Description, so a default-initialised variable
            /// of this type reads as Invalid.
            /// </summary>
            Invalid,

            /// <summary>
            /// Mouse and its four directions take 1 through 5, the MouseHigh group takes 6 through
            /// 10, and the four scroll directions take 11 through 14.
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
            /// Each stick group has 24 members: the whole stick, four directions, four diagonals,
            /// three zones (Low, Med, High), then each zone crossed with the four directions; the
            /// left stick therefore spans 15 through 38.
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

            /// <summary>
            /// The zone members list all three zones before any zone-direction member, and those
            /// follow zone by zone in the order up, down, left, right.
            /// </summary>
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

            /// <summary>
            /// The right stick repeats the left-stick layout exactly, so each right-stick member
            /// lies 24 above its left-stick counterpart.
            /// </summary>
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
            /// The additional stick repeats the same 24-member layout again, directly after the
            /// right stick.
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
            /// Each trigger has four members: the whole trigger and its Low, Med and High zones.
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
            /// Tilt follows the stick layout without diagonals: whole, four directions, three
            /// zones, then zones crossed with directions, 20 members in all.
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

            // GyroTilts:
            [Description("Gyro")]
            Gyro,

            /// <summary>
            /// After the whole-gyro member come three zones, then one group per axis X, Y and Z,
            /// each with a Plus and a Minus member followed by the three zones for Plus and then
            /// for Minus.
            /// </summary>
            [Description("GyroLow")]
            GyroLow,
            [Description("GyroMed")]
            GyroMed,
            [Description("GyroHigh")]
            GyroHigh,

            // x:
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

            // y:
            [Description("GyroYPlus")]
            GyroYPlus,
            /// <summary>
            /// The Y group repeats the X group's layout, eight members per axis.
            /// </summary>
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

            // z:
            [Description("GyroZPlus")]
            GyroZPlus,
            /// <summary>
            /// The Z group repeats the X group's layout as well.
            /// </summary>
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

            // y/z:
            [Description("GyroYZPlus")]
            GyroYZPlus,
            /// <summary>
            /// The combined YZ entry has only Plus and Minus, with no zone members.
            /// </summary>
            [Description("GyroYZMinus")]
            GyroYZMinus,



            /// <summary>
            /// The member names use TrackPad1 while their Description text says LeftTrackPad, so
            /// code that reads the Description sees a different label from the member name.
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
            /// TrackPad2 mirrors TrackPad1's ten members under the RightTrackPad label and adds
            /// TrackPad2Click, which has no TrackPad1 counterpart.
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
            /// Physical touch counts and virtual-finger members follow the trackpad groups; their
            /// labels also use Left and Right where the names use 1 and 2.
            /// </summary>
            [Description("PhysicalTouchOneFinger")]
            PhysicalTouchOneFinger,
            [Description("PhysicalTouchTwoFingers")]
            PhysicalTouchTwoFingers,

            [Description("LeftTrackPadOneVirtualFinger")]
            TrackPad1OneVirtualFinger,
            [Description("RightTrackPadOneVirtualFinger")]
            TrackPad2OneVirtualFinger,
            [Description("TrackPadsTwoVirtualFingers")]
            TrackPadsTwoVirtualFingers,

            /// <summary>
            /// Six buttons and the four d-pad directions come first, and the Low, Med and High
            /// variants for each of those ten follow below.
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
            /// Zone variants run button by button, Low, Med, High for each, so the ten inputs above
            /// yield thirty members here.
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
            /// Each trackpad pressure group has a whole member and three zones; the first label
            /// spells Trackpad with a lower-case p while the others use TrackPad.
            /// </summary>
            [Description("Trackpad1Pressure")]
            TrackPad1Pressure,
            [Description("TrackPad1PressureLow")]
            TrackPad1PressureLow,
            [Description("TrackPad1PressureMed")]
            TrackPad1PressureMed,
            [Description("TrackPad1PressureHigh")]
            TrackPad1PressureHigh,

            [Description("Trackpad2Pressure")]
            TrackPad2Pressure,
            [Description("TrackPad2PressureLow")]
            TrackPad2PressureLow,
            [Description("TrackPad2PressureMed")]
            TrackPad2PressureMed,
            [Description("TrackPad2PressureHigh")]
            TrackPad2PressureHigh,

            /// <summary>
            /// Slot and profile members, placed before the pinned radial-menu range.
            /// </summary>
            [Description("XboxButtonSlot")]
            XboxButtonSlot,
            [Description("XboxButtonProfile0")]
            XboxButtonProfile0,
            [Description("XboxButtonProfile1")]
            XboxButtonProfile1,

            /// <summary>
            /// Start of the radial-menu sector range; it shares its Description text with the end
            /// bound, so that text alone does not tell the two members apart.
            /// </summary>
            [Description("RadialMenuSector")]
            RadialMenuSectorFirstIndex,
            /// <summary>
            /// Set to the first index + 128, so the range from first to this bound inclusive covers
            /// 129 values.
            /// </summary>
            [Description("RadialMenuSector")]
            RadialMenuSectorLestIndex = RadialMenuSectorFirstIndex + 128,

            /// <summary>
            /// Takes the value one past the radial-menu range end, that is, the first sector index
            /// + 129.
            /// </summary>
            LastIndex
        }
    }
}
