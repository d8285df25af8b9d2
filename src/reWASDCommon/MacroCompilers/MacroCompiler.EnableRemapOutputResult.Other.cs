/*
 * Defines the JSON contract for a request to enable a remapping profile and for the result that
 * comes back, plus two enums that number the global and per-macro variable slots. Every serialized
 * property takes its JSON name from nameof, so the wire name is always exactly the C# property
 * name, and renaming a property renames its JSON key with it. The input object starts from its
 * initializers: an empty profile id, -1 for both slot numbers, an empty Slots list with room
 * reserved for four entries, default user settings and ChangeGamepadSlot set to true. The result
 * reports the profile id, lists of values for reload and clear, slot switching, and compile and
 * license outcomes. GlobalVar and LocalVar values are slot indices, and each enum ends with a
 * LastIndex one past its final slot, so it can serve as a slot count.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using reWASDProtocol.Infrastructure;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Numbers the global variable slots. Members 0 through 47 carry literal values, and the
        /// overlay radial menu block after them is computed by chaining from 47, so every value
        /// from 48 up depends on that member staying where it is.
        /// </summary>
        public enum GlobalVar
        {
            Reserved = 0,                        //< Reserved - do not use
            CurrentLayer = 1,                    //< Current executable layer - controlled by VM itself
            PrevLayer = 2,                       //< Previously executed layer - controlled by VM itself
            NextLayer = 3,                       //< New selected layer - script itself controls
            ChangeLayerTriggered = 4,                       //< Layer switch triggered
            JumpToPrevLayer = 5,                       //< Jump to previously selected layer
            /// <summary>
            /// Four consecutive slots, 6 through 9, one per physical slot. This matches the
            /// capacity of four reserved for Slots in the input parameters.
            /// </summary>
            PhysSlot1 = 6,                       //< Physical slot 1 is connected
            PhysSlot2 = 7,                       //< Physical slot 2 is connected
            PhysSlot3 = 8,                       //< Physical slot 3 is connected
            PhysSlot4 = 9,                       //< Physical slot 4 is connected
            MuteVirtualGlobalButton = 10,                      //< Mute all virtual button
            /// <summary>
            /// Absolute axes take 11 to 16 in the order left X, left Y, right X, right Y, left
            /// trigger, right trigger. Relative axes take 17 to 22 in the same order, so each
            /// relative index is the absolute one plus 6; for example, 11 becomes 17.
            /// </summary>
            VirtualLeftStickAbsoluteAxisX = 11,                      //< Virtual Left Stick X absolute axis
            VirtualLeftStickAbsoluteAxisY = 12,                      //< Virtual Left Stick Y absolute axis
            VirtualRightStickAbsoluteAxisX = 13,                      //< Virtual Right Stick X absolute axis
            VirtualRightStickAbsoluteAxisY = 14,                      //< Virtual Right Stick Y absolute axis
            VirtualLeftTriggerAbsoluteAxis = 15,                      //< Virtual Left Trigger absolute axis
            VirtualRightTriggerAbsoluteAxis = 16,                      //< Virtual Right Trigger absolute axis
            VirtualLeftStickRelativeAxisX = 17,                      //< Virtual Left Stick X relative axes
            VirtualLeftStickRelativeAxisY = 18,                      //< Virtual Left Stick Y relative axes
            VirtualRightStickRelativeAxisX = 19,                      //< Virtual Right Stick X relative axes
            VirtualRightStickRelativeAxisY = 20,                      //< Virtual Right Stick Y relative axes
            VirtualLeftTriggerRelativeAxis = 21,                      //< Virtual Left Trigger relative axes
            VirtualRightTriggerRelativeAxis = 22,                      //< Virtual Right Trigger relative axes
            /// <summary>
            /// The gyro variants at 23 to 28 repeat the same six-axis order, each sitting 6 above
            /// its relative axis. For example, left stick X moves from 17 to 23.
            /// </summary>
            VirtualLeftStickGyroRelativeAxisX = 23,                      //< Same as Left Stick X, but with ability to use gyroscope
            VirtualLeftStickGyroRelativeAxisY = 24,                      //< Same as Left Stick Y, but with ability to use gyroscope
            VirtualRightStickGyroRelativeAxisX = 25,                      //< Same as Right Stick X, but with ability to use gyroscope
            VirtualRightStickGyroRelativeAxisY = 26,                      //< Same as Right Stick Y, but with ability to use gyroscope
            VirtualLeftTriggerGyroRelativeAxis = 27,                      //< Same as Left Trigger, but with ability to use gyroscope
            VirtualRightTriggerGyroRelativeAxis = 28,                      //< Same as Right Trigger, but with ability to use gyroscope
            /// <summary>
            /// Locked relative axes at 29 to 34 follow the six-axis order again, 12 above the
            /// matching relative axis. For example, right trigger goes from 22 to 34.
            /// </summary>
            LockedVirtualLeftStickRelativeAxisX = 29,                      //< Virtual Left Stick X relative axes
            LockedVirtualLeftStickRelativeAxisY = 30,                      //< Virtual Left Stick Y relative axes
            LockedVirtualRightStickRelativeAxisX = 31,                     //< Virtual Right Stick X relative axes
            LockedVirtualRightStickRelativeAxisY = 32,                     //< Virtual Right Stick Y relative axes
            LockedVirtualLeftTriggerRelativeAxis = 33,                     //< Virtual Left Trigger relative axes
            LockedVirtualRightTriggerRelativeAxis = 34,                    //< Virtual Right Trigger relative axes
            GyroModeYZ = 35,                    //< Gyroscope uses flipped YZ axis
            GyroTiltDisabled = 36,                    //< Gyroscope Tilt is inverted; Used for gyroscope axis calculation
            SteamTrackPadsSwappedVirtualFingers = 37,                    //< STeam trackpads are swapped, so virtual fingers should be swapped to emulate correnct behaviour
            PhysicalTrackPadsReleasedVirtualFingersInShift = 38,                    //< Physical pads released during shift, but virtual still in touch
            /// <summary>
            /// Five consecutive flick-stick flags, 39 to 43, one per stick or trackpad source.
            /// </summary>
            LeftStickFlickStick = 39,                    //< Left Stick use Flick-Stick
            RightStickFlickStick = 40,                    //< Right Stick use Flick-Stick
            AdditionalStickFlickStick = 41,                    //< Additional Stick use Flick-Stick
            Trackpad1FlickStick = 42,                    //< Trackpad 1 use Flick-Stick
            Trackpad2FlickStick = 43,                    //< Trackpad 2 use Flick-Stick
            ControllerWasInDisconnectedState = 44,                    //< Controller was in disconnected state during slot changes (needed for Virtual Files)
            JumpToLayerToggle = 45,                     //< Controller jump layer toggle 
            RestartProfileId = 46,                     //< Id of the profile which needs to be reload
            OverlayRadialMenuExecuteActiveSector = 47,                     //< Should radial menu sector be executed, or just close (default)
            /// <summary>
            /// From here on, each value is computed from the one before, so this member is 47 + 1 =
            /// 48. Changing 47 shifts this member, every overlay index below it and
            /// GlobalVar.LastIndex.
            /// </summary>
            OverlayRadialMenuIsCloseOnApply = OverlayRadialMenuExecuteActiveSector + 1, //< Main radial menu should close after any sector execution or no (default)
            /// <summary>
            /// An alias with the same value as IsCloseOnApply, 48. Because two names share one
            /// value, Enum.ToString and Enum.GetName may return either name, and a switch cannot
            /// carry case labels for both.
            /// </summary>
            OverlayRadialMenuStartIndex = OverlayRadialMenuIsCloseOnApply,
            /// <summary>
            /// Computes to 49.
            /// </summary>
            OverlayRadialMenuMainCircle = OverlayRadialMenuIsCloseOnApply + 1,         //< Main radial menu start indicator
            /// <summary>
            /// Sub-circle indicators start at 50. Adding 16 places the last one at 66, which gives
            /// 17 slots from 50 to 66 inclusive.
            /// </summary>
            OverlayRadialMenuMainSector0SubCircle = OverlayRadialMenuMainCircle + 1,         //< Main sector sub radial menu indicator
            OverlayRadialMenuMainSectorLastSubCircle = OverlayRadialMenuMainSector0SubCircle + 16,
            /// <summary>
            /// Another alias, also 66, closing the overlay range that opens at
            /// OverlayRadialMenuStartIndex (48).
            /// </summary>
            OverlayRadialMenuLastIndex = OverlayRadialMenuMainSectorLastSubCircle,

            /// <summary>
            /// Has no initializer, so it takes the previous member's value plus one, 67. That is
            /// one past the last overlay slot, so it counts the global slots 0 through 66.
            /// </summary>
            LastIndex                            //< Last reserved index
        }

        /// <summary>
        /// Numbers the per-macro variable slots. Members up to 49 carry literal values. From
        /// MacroTravelDistanceLast on, each value is derived from an earlier member, so inserting
        /// or removing a member there renumbers everything after it, including LastIndex.
        /// </summary>
        public enum LocalVar
        {
            /// <summary>
            /// The three timing settings sit at 0 to 2. RefreshTime, another setting, sits apart at
            /// 8, after the whole-device virtual inputs.
            /// </summary>
            Counter = 0,     //< Macro setting: Tap count (Single, Double, Triple)
            PressTime = 1,     //< Macro setting: Hold time before macro trigger
            ReleaseTime = 2,     //< Macro setting: Hold time after release before macro trigger
            /// <summary>
            /// Whole-device virtual inputs occupy 3 to 7. The eight stick directions follow at 9 to
            /// 16: left stick up, down, left and right, then the right stick in the same order.
            /// </summary>
            VirtualLeftTrigger = 3,     //< Virtual Left Trigger
            VirtualRightTrigger = 4,     //< Virtual Right Trigger
            VirtualLeftStick = 5,     //< Virtual Left Stick
            VirtualRightStick = 6,     //< Virtual Right Stick
            VirtualGyroTilt = 7,     //< Virtual Gyroscope Tilt
            RefreshTime = 8,     //< Macro setting: Delay between executions
            VirtualLeftStickUp = 9,     //< Virtual Left Stick Up direction
            VirtualLeftStickDown = 10,    //< Virtual Left Stick Down direction
            VirtualLeftStickLeft = 11,    //< Virtual Left Stick Left direction
            VirtualLeftStickRight = 12,    //< Virtual Left Stick Right direction
            VirtualRightStickUp = 13,    //< Virtual Right Stick Up direction
            VirtualRightStickDown = 14,    //< Virtual Right Stick Down direction
            VirtualRightStickLeft = 15,    //< Virtual Right Stick Left direction
            VirtualRightStickRight = 16,    //< Virtual Right Stick Right direction

            LoopRepeat = 17,    //< Variable is equal to 1 if macro has to be repeated in Startup sequence

            Loop = 18,    //< Used in internal language. Serves as cycle counter
            /// <summary>
            /// The break flags run 19 to 24 in the order single, long, double, triple, start,
            /// release.
            /// </summary>
            BreakSingle = 19,    //< Used in Startup command for Single-taps execution
            BreakLong = 20,    //< Used in Startup command for Long presses execution
            BreakDouble = 21,    //< Used in Startup command for Double taps execution
            BreakTriple = 22,    //< Used in Startup command for Tripple taps execution
            BreakStart = 23,    //< Used in Startup command for macro execution before user press button
            BreakRelease = 24,    //< Used in Startup command for macro execution after release
            /// <summary>
            /// The running monitors at 25 to 28 are separate from the HoldRunning flags at 29 to
            /// 31, which cover only single, long and double.
            /// </summary>
            RunningPressMacro = 25,    //< Used in Startup command for Monitoring of Press macro execution
            RunningReleaseMacro = 26,    //< Used in Startup command for Monitoring of Release macro execution
            RunningStartMacro = 27,    //< Used in Startup command for Monitoring of Before Press macro execution
            RunningRumble = 28,    //< Used in Startup command for Monitoring of Rumble execution

            HoldRunningSingle = 29,    //< Used in Startup command for holding Single executable in certain timeframe
            HoldRunningLong = 30,    //< Used in Startup command for holding Long executable in certain timeframe
            HoldRunningDouble = 31,    //< Used in Startup command for holding Double executable in certain timeframe

            /// <summary>
            /// Four scratch slots, 32 to 35.
            /// </summary>
            Temp = 32,    //< Temporary variables used in language constructions
            Temp2 = 33,    //< Temporary variables used in language constructions
            Temp3 = 34,    //< Temporary variables used in language constructions
            Temp4 = 35,    //< Temporary variables used in language constructions

            TurboRunning = 36,    //< Used in Startup command for Monitoring of Mask macro execution

            /// <summary>
            /// Three slots, 37 to 39, that the existing comments tie to the same double and triple
            /// tap handling.
            /// </summary>
            DoublePressTrappedWithTripple = 37,    //< Used for Double taps locking (when tripple is also exists)
            ResetCounterAfterDouble = 38,    //< Used for Double taps locking (when tripple is also exists)
            ResetCounterAfterTriple = 39,    //< Used for Double taps locking (when tripple is also exists)

            RunningLeftStickX = 40,    //< Used to monitor Stick X executable
            RunningLeftStickY = 41,    //< Used to monitor Stick Y executable
            RunningRightStickX = 42,    //< Used to monitor Stick X executable
            RunningRightStickY = 43,    //< Used to monitor Stick Y executable

            /// <summary>
            /// The running stick monitors above list X before Y, but these axis slots list Y before
            /// X for each stick. Left Y is 44 and left X is 45, so don't assume X comes first when
            /// computing an index.
            /// </summary>
            VirtualLeftStickAxisY = 44,    //< Virtual Left Stick Y-axis          
            VirtualLeftStickAxisX = 45,    //< Virtual Left Stick X-axis          
            VirtualRightStickAxisY = 46,    //< Virtual Right Stick Y-axis         
            VirtualRightStickAxisX = 47,    //< Virtual Right Stick X-axis

            /// <summary>
            /// The last two members with literal values are 48 and 49; every member below is
            /// computed.
            /// </summary>
            VirtualStickToggle = 48,
            TempPressTime = 49,
            /// <summary>
            /// The first travel distance and new value slots are 50 and 51. MacroTravelDistanceLast
            /// is 51 + 17 = 68 and MacroNewValueLast is 69, so this range spans 20 slots from 50 to
            /// 69.
            /// </summary>
            MacroTravelDistanceFirst = 50,
            MacroNewValueFirst = 51,
            MacroTravelDistanceLast = MacroNewValueFirst + 17,
            MacroNewValueLast = MacroTravelDistanceLast + 1,
            /// <summary>
            /// The mouse macro cache runs from 70 (CurrentDelta) to 80 (Value), eleven slots each
            /// one above the previous.
            /// </summary>
            MacroMouseCurrentDelta = MacroNewValueLast + 1,
            MacroMouseLastDeltaTime = MacroMouseCurrentDelta + 1,
            MacroMouseDeflection = MacroMouseLastDeltaTime + 1,
            MacroMouseRadius = MacroMouseDeflection + 1,
            MacroMouseSensitivity = MacroMouseRadius + 1,
            MacroMouseAcceleration = MacroMouseSensitivity + 1,
            MacroMouseMouseCurve = MacroMouseAcceleration + 1,
            MacroMouseWheel = MacroMouseMouseCurve + 1,
            MacroMouseReturnAddress = MacroMouseWheel + 1,
            MacroMouseDelta = MacroMouseReturnAddress + 1,
            MacroMouseValue = MacroMouseDelta + 1,
            /// <summary>
            /// The left stick macro block takes 81 to 91: deflection, radius, X and Y, then the
            /// previous travel distance and value for X and then for Y, followed by a temp, a value
            /// and a return address.
            /// </summary>
            MacroVirtualLeftStickDeflection = MacroMouseValue + 1,
            MacroVirtualLeftStickRadius = MacroVirtualLeftStickDeflection + 1,
            MacroVirtualLeftStickX = MacroVirtualLeftStickRadius + 1,
            MacroVirtualLeftStickY = MacroVirtualLeftStickX + 1,
            MacroVirtualLeftStickXPrevTravelDistance = MacroVirtualLeftStickY + 1,
            MacroVirtualLeftStickXPrevValue = MacroVirtualLeftStickXPrevTravelDistance + 1,
            MacroVirtualLeftStickYPrevTravelDistance = MacroVirtualLeftStickXPrevValue + 1,
            MacroVirtualLeftStickYPrevValue = MacroVirtualLeftStickYPrevTravelDistance + 1,
            MacroVirtualLeftStickTemp = MacroVirtualLeftStickYPrevValue + 1,
            MacroVirtualLeftStickValue = MacroVirtualLeftStickTemp + 1,
            MacroVirtualLeftStickReturnAddress = MacroVirtualLeftStickValue + 1,
            /// <summary>
            /// The right stick block mirrors the left one member for member at 92 to 102, each 11
            /// above its left counterpart. For example, Right X is 94 against Left X at 83.
            /// </summary>
            MacroVirtualRightStickDeflection = MacroVirtualLeftStickReturnAddress + 1,
            MacroVirtualRightStickRadius = MacroVirtualRightStickDeflection + 1,
            MacroVirtualRightStickX = MacroVirtualRightStickRadius + 1,
            MacroVirtualRightStickY = MacroVirtualRightStickX + 1,
            MacroVirtualRightStickXPrevTravelDistance = MacroVirtualRightStickY + 1,
            MacroVirtualRightStickXPrevValue = MacroVirtualRightStickXPrevTravelDistance + 1,
            MacroVirtualRightStickYPrevTravelDistance = MacroVirtualRightStickXPrevValue + 1,
            MacroVirtualRightStickYPrevValue = MacroVirtualRightStickYPrevTravelDistance + 1,
            MacroVirtualRightStickTemp = MacroVirtualRightStickYPrevValue + 1,
            MacroVirtualRightStickValue = MacroVirtualRightStickTemp + 1,
            MacroVirtualRightStickReturnAddress = MacroVirtualRightStickValue + 1,

            /// <summary>
            /// The virtual motor's previous and current values take 103 and 104.
            /// </summary>
            VirtualMotorPrevValue = MacroVirtualRightStickReturnAddress + 1,            //< Virtual Motor: Previous value 
            VirtualMotorCurValue = VirtualMotorPrevValue + 1,                    //< Virtual Motor: Current value 
            /// <summary>
            /// Six five-slot groups follow, one per relative axis in the same order as the
            /// GlobalVar relative axes. Left X is 105 to 109, left Y 110 to 114, right X 115 to
            /// 119, right Y 120 to 124, left trigger 125 to 129 and right trigger 130 to 134, each
            /// ordered Local, Restore, Overflow, Lack, Temp.
            /// </summary>
            VirtualLeftStickRelativeAxisXLocal = VirtualMotorCurValue + 1,      //< Virtual Left Stick X relative axes: Local Storage 
            VirtualLeftStickRelativeAxisXRestore = VirtualLeftStickRelativeAxisXLocal + 1,      //< Virtual Left Stick X relative axes: Local Restore Storage 
            VirtualLeftStickRelativeAxisXOverflow = VirtualLeftStickRelativeAxisXRestore + 1,      //< Virtual Left Stick X relative axes: Local Overflow
            VirtualLeftStickRelativeAxisXLack = VirtualLeftStickRelativeAxisXOverflow + 1,      //< Virtual Left Stick X relative axes: Local Lack 
            VirtualLeftStickRelativeAxisXTemp = VirtualLeftStickRelativeAxisXLack + 1,      //< Virtual Left Stick X relative axes: Local Temp 
            VirtualLeftStickRelativeAxisYLocal = VirtualLeftStickRelativeAxisXTemp + 1,    //< Virtual Left Stick Y relative axes: Local Storage 
            VirtualLeftStickRelativeAxisYRestore = VirtualLeftStickRelativeAxisYLocal + 1,    //< Virtual Left Stick Y relative axes: Local Restore Storage 
            VirtualLeftStickRelativeAxisYOverflow = VirtualLeftStickRelativeAxisYRestore + 1,    //< Virtual Left Stick Y relative axes: Local Overflow
            VirtualLeftStickRelativeAxisYLack = VirtualLeftStickRelativeAxisYOverflow + 1,    //< Virtual Left Stick Y relative axes: Local Lack 
            VirtualLeftStickRelativeAxisYTemp = VirtualLeftStickRelativeAxisYLack + 1,    //< Virtual Left Stick Y relative axes: Local Temp 
            VirtualRightStickRelativeAxisXLocal = VirtualLeftStickRelativeAxisYTemp + 1,    //< Virtual Right Stick X relative axes: Local Storage 
            VirtualRightStickRelativeAxisXRestore = VirtualRightStickRelativeAxisXLocal + 1,    //< Virtual Right Stick X relative axes: Local Restore Storage 
            VirtualRightStickRelativeAxisXOverflow = VirtualRightStickRelativeAxisXRestore + 1,    //< Virtual Right Stick X relative axes: Local Overflow
            VirtualRightStickRelativeAxisXLack = VirtualRightStickRelativeAxisXOverflow + 1,    //< Virtual Right Stick X relative axes: Local Lack 
            VirtualRightStickRelativeAxisXTemp = VirtualRightStickRelativeAxisXLack + 1,    //< Virtual Right Stick X relative axes: Local Temp 
            VirtualRightStickRelativeAxisYLocal = VirtualRightStickRelativeAxisXTemp + 1,    //< Virtual Right Stick Y relative axes: Local Storage 
            VirtualRightStickRelativeAxisYRestore = VirtualRightStickRelativeAxisYLocal + 1,    //< Virtual Right Stick Y relative axes: Local Restore Storage 
            VirtualRightStickRelativeAxisYOverflow = VirtualRightStickRelativeAxisYRestore + 1,    //< Virtual Right Stick Y relative axes: Local Overflow
            VirtualRightStickRelativeAxisYLack = VirtualRightStickRelativeAxisYOverflow + 1,    //< Virtual Right Stick Y relative axes: Local Lack 
            VirtualRightStickRelativeAxisYTemp = VirtualRightStickRelativeAxisYLack + 1,    //< Virtual Right Stick Y relative axes: Local Temp 
            VirtualLeftTriggerRelativeAxisLocal = VirtualRightStickRelativeAxisYTemp + 1,    //< Virtual Left Trigger relative axes: Local Storage 
            VirtualLeftTriggerRelativeAxisRestore = VirtualLeftTriggerRelativeAxisLocal + 1,    //< Virtual Left Trigger relative axes: Local Restore Storage 
            VirtualLeftTriggerRelativeAxisOverflow = VirtualLeftTriggerRelativeAxisRestore + 1,    //< Virtual Left Trigger relative axes: Local Overflow
            VirtualLeftTriggerRelativeAxisLack = VirtualLeftTriggerRelativeAxisOverflow + 1,    //< Virtual Left Trigger relative axes: Local Lack 
            VirtualLeftTriggerRelativeAxisTemp = VirtualLeftTriggerRelativeAxisLack + 1,    //< Virtual Left Trigger relative axes: Local Temp 
            VirtualRightTriggerRelativeAxisLocal = VirtualLeftTriggerRelativeAxisTemp + 1,    //< Virtual Right Trigger relative axes: Local Storage 
            VirtualRightTriggerRelativeAxisRestore = VirtualRightTriggerRelativeAxisLocal + 1,    //< Virtual Right Trigger relative axes: Local Restore Storage 
            VirtualRightTriggerRelativeAxisOverflow = VirtualRightTriggerRelativeAxisRestore + 1,    //< Virtual Right Trigger relative axes: Local Overflow
            VirtualRightTriggerRelativeAxisLack = VirtualRightTriggerRelativeAxisOverflow + 1,    //< Virtual Right Trigger relative axes: Local Lack 
            VirtualRightTriggerRelativeAxisTemp = VirtualRightTriggerRelativeAxisLack + 1,    //< Virtual Right Trigger relative axes: Local Temp 
            /// <summary>
            /// Locked axes get only a Local slot each, 135 to 140, in the same six-axis order.
            /// </summary>
            LockedVirtualLeftStickRelativeAxisXLocal = VirtualRightTriggerRelativeAxisTemp + 1,      //< Virtual Left Stick X relative axes: Local Storage 
            LockedVirtualLeftStickRelativeAxisYLocal = LockedVirtualLeftStickRelativeAxisXLocal + 1,     //< Virtual Left Stick Y relative axes: Local Storage 
            LockedVirtualRightStickRelativeAxisXLocal = LockedVirtualLeftStickRelativeAxisYLocal + 1,   //< Virtual Right Stick X relative axes: Local Storage 
            LockedVirtualRightStickRelativeAxisYLocal = LockedVirtualRightStickRelativeAxisXLocal + 1,    //< Virtual Right Stick Y relative axes: Local Storage 
            LockedVirtualLeftTriggerRelativeAxisLocal = LockedVirtualRightStickRelativeAxisYLocal + 1,    //< Virtual Left Trigger relative axes: Local Storage 
            LockedVirtualRightTriggerRelativeAxisLocal = LockedVirtualLeftTriggerRelativeAxisLocal + 1,   //< Virtual Right Trigger relative axes: Local Storage 
            /// <summary>
            /// Absolute axis local slots take 141 to 146, again in the six-axis order.
            /// </summary>
            VirtualLeftStickAbsoluteAxisXLocal = LockedVirtualRightTriggerRelativeAxisLocal + 1,     //< Virtual Left Stick X absolute axis: Local Storage 
            VirtualLeftStickAbsoluteAxisYLocal = VirtualLeftStickAbsoluteAxisXLocal + 1,     //< Virtual Left Stick Y absolute axis: Local Storage 
            VirtualRightStickAbsoluteAxisXLocal = VirtualLeftStickAbsoluteAxisYLocal + 1,    //< Virtual Right Stick X absolute axis: Local Storage 
            VirtualRightStickAbsoluteAxisYLocal = VirtualRightStickAbsoluteAxisXLocal + 1,    //< Virtual Right Stick Y absolute axis: Local Storage 
            VirtualLeftTriggerAbsoluteAxisLocal = VirtualRightStickAbsoluteAxisYLocal + 1,    //< Virtual Left Trigger absolute axis: Local Storage 
            VirtualRightTriggerAbsoluteAxisLocal = VirtualLeftTriggerAbsoluteAxisLocal + 1,   //< Virtual Right Trigger absolute axis: Local Storage 

            /// <summary>
            /// The keyboard invocation cache starts at 147 and runs through 154
            /// (InvertedResultInMs).
            /// </summary>
            MacroKeyboardDeflection = VirtualRightTriggerAbsoluteAxisLocal + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardRadius = MacroKeyboardDeflection + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardCurrentTimerCounter = MacroKeyboardRadius + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardValue = MacroKeyboardCurrentTimerCounter + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardStickInverted = MacroKeyboardValue + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardZoneSize = MacroKeyboardStickInverted + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardResultInMs = MacroKeyboardZoneSize + 1, //< Cache value for Keyboard method invocation
            MacroKeyboardInvertedResultInMs = MacroKeyboardResultInMs + 1, //< Cache value for Keyboard method invocation
            /// <summary>
            /// The last real slot, 155.
            /// </summary>
            MacroKeyUpShouldBeExecuted = MacroKeyboardInvertedResultInMs + 1, //< Flag for key up events

            /// <summary>
            /// One past the last slot, 156, so it counts the per-macro slots 0 through 155. Any
            /// member added above shifts it.
            /// </summary>
            LastIndex = MacroKeyUpShouldBeExecuted + 1
        }
    }
}
