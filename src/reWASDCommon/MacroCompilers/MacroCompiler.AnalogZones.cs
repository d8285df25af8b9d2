using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// The zone managers of single analog inputs (triggers, DS3 pressure buttons, Steam Deck
    /// trackpad pressure), of the trackpads in digital mode and of the mouse wheel: each reads
    /// its input every tick and presses the virtual global buttons of the zone or direction it is
    /// in, for one layer.
    /// </summary>
    public static partial class MacroCompiler
    {
        /// <summary>
        /// The Steam Deck reports each trackpad's pressure as an analog channel of its trigger
        /// read, after the pad's X and Y (2, 3 and 5, 6): 4 for the left pad and 7 for the right.
        /// </summary>
        private const byte SteamDeckLeftTrackPadPressureChannel = 4;
        private const byte SteamDeckRightTrackPadPressureChannel = 7;

        /// <summary>
        /// One single-axis input in one layer (modeIndex): a group and layer header, a reset of its
        /// four buttons, then a body that reads the input (the trigger read, channel from
        /// GetTriggerIndex or the Steam Deck pressure channel), sorts it into the zones above the
        /// low, med and high thresholds (VarSingleAxisThresholdLow..High, result in
        /// VarSingleAxisResult) and presses the input's button (any zone) and the zone's button.
        /// An input the radial menu layer opens the menu with is handed to the radial menu (when
        /// the licence unlocks it). Returns null on an unknown input or a button that cannot be
        /// allocated.
        /// </summary>
        private static byte[] CompileGamepadAnalogSingleAxis(ref uint currentVirtualGlobalButtonIndex, MainXBBindingCollection bindingCollection,
            VirtualGlobalAnalogButtonEnum axisGlobalAnalogButtonType, ushort low, ushort med, ushort high,
            ref VirtualGlobalButtons virtualGlobalButtons, ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons, LicenseData licenseData,
            ControllerTypeEnum controllerType, ushort controllerIndexBitmask, int modeIndex)
        {
            if (!controllerType.IsGamepad())
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid ControllerType");
                return null;
            }

            byte channel;
            GamepadButton axisButton = GetSingleAxisGamepadButton(axisGlobalAnalogButtonType);
            if (axisGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.TrackPad1Pressure)
            {
                channel = SteamDeckLeftTrackPadPressureChannel;
            }
            else if (axisGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.TrackPad2Pressure)
            {
                channel = SteamDeckRightTrackPadPressureChannel;
            }
            else if (GetTriggerIndex(axisButton) > 0)
            {
                channel = (byte)(GetTriggerIndex(axisButton) - 1);
            }
            else
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid DirectionGlobalButtonType");
                return null;
            }

            if (!Enum.TryParse($"{axisGlobalAnalogButtonType}High", out VirtualGlobalAnalogButtonEnum highType) ||
                !Enum.TryParse($"{axisGlobalAnalogButtonType}Med", out VirtualGlobalAnalogButtonEnum medType) ||
                !Enum.TryParse($"{axisGlobalAnalogButtonType}Low", out VirtualGlobalAnalogButtonEnum lowType))
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: invalid DirectionGlobalButtonType");
                return null;
            }

            // The four lookups advance currentVirtualGlobalButtonIndex in the order axis, High,
            // Med, Low, as the gyro axes do.
            VirtualGlobalAnalogButton axisGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, axisGlobalAnalogButtonType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton highGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, highType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton medGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, medType, (byte)modeIndex, true);
            VirtualGlobalAnalogButton lowGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, lowType, (byte)modeIndex, true);
            var buttons = new List<VirtualGlobalAnalogButton> { axisGlobalAnalogButton, highGlobalAnalogButton, medGlobalAnalogButton, lowGlobalAnalogButton };
            if (buttons.Any(x => x == null || !x.IsValid()))
            {
                Tracer.TraceWrite("CompileGamepadAnalogSingleAxis: GetVirtualGlobalAnalogButton failed");
                return null;
            }

            byte[] headerGroupMacroBytes = { 0xD0, 0x0A, 0x00, 0x00, 0x00 };
            byte[] headerChildMacroBytes = { 0xD0, 0x01, (byte)modeIndex, 0x00, 0x00 };
            byte[] headerMacroBytes = new List<byte[]>
            {
                CompileVirtualGlobalAnalogButtonReset(ref buttons),
                new byte[] { 0x06, 0x00, 0x00 }
            }.SelectMany(x => x).ToArray();

            byte[] bodyMacroBytes = new List<byte[]>
            {
                new byte[]
                {
                    150, VarSingleAxisThresholdLow, (byte)(low % 256), (byte)(low / 256),
                    150, VarSingleAxisThresholdMed, (byte)(med % 256), (byte)(med / 256),
                    150, VarSingleAxisThresholdHigh, (byte)(high % 256), (byte)(high / 256),
                    (byte)REWASD_MACRO_COMMAND.m_get_trigger, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x5A, channel,
                    0xE1, 0x5A, 0x03, VarSingleAxisThresholdLow, VarSingleAxisResult
                },
                new byte[]
                {
                    0xAA, VarSingleAxisResult, 0x01, 0x00, 0x08, 0x00,
                    0x5B, 0x00, 0x00, (byte)(axisGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(axisGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                    0x06, 0x05, 0x00,
                    0x5A, 0x00, 0x00, (byte)(axisGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(axisGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
                },
                CompileSingleAxisZones(VarSingleAxisResult, 3, highGlobalAnalogButton),
                CompileSingleAxisZones(VarSingleAxisResult, 2, medGlobalAnalogButton),
                CompileSingleAxisZones(VarSingleAxisResult, 1, lowGlobalAnalogButton)
            }.SelectMany(x => x).ToArray();

            headerGroupMacroBytes[headerGroupMacroBytes.Length - 2] = (byte)(headerChildMacroBytes.Length % 256);
            headerGroupMacroBytes[headerGroupMacroBytes.Length - 1] = (byte)(headerChildMacroBytes.Length / 256);
            headerChildMacroBytes[headerChildMacroBytes.Length - 2] = (byte)(headerMacroBytes.Length % 256);
            headerChildMacroBytes[headerChildMacroBytes.Length - 1] = (byte)(headerMacroBytes.Length / 256);
            headerMacroBytes[headerMacroBytes.Length - 2] = (byte)(bodyMacroBytes.Length % 256);
            headerMacroBytes[headerMacroBytes.Length - 1] = (byte)(bodyMacroBytes.Length / 256);

            if (bindingCollection.IsRadialMenuCollection && licenseData.IsRadialMenuFeatureUnlocked &&
                bindingCollection.TryGetValue(axisButton)?.IsAnyActivatorRadialMenuPresent == true)
            {
                radialMenuVirtualGlobalButtons.Add(axisGlobalAnalogButton);
            }

            return new List<byte[]> { headerGroupMacroBytes, headerChildMacroBytes, headerMacroBytes, bodyMacroBytes }.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The gamepad button a single-axis input is read from; BTN_EMPTY for the trackpad
        /// pressures, which have their own channel.
        /// </summary>
        private static GamepadButton GetSingleAxisGamepadButton(VirtualGlobalAnalogButtonEnum axisGlobalAnalogButtonType)
        {
            switch (axisGlobalAnalogButtonType)
            {
                case VirtualGlobalAnalogButtonEnum.LeftTrigger: return GamepadButton.BTN_LEFT_TRIGGER;
                case VirtualGlobalAnalogButtonEnum.RightTrigger: return GamepadButton.BTN_RIGHT_TRIGGER;
                case VirtualGlobalAnalogButtonEnum.Button1: return GamepadButton.BUTTON_1;
                case VirtualGlobalAnalogButtonEnum.Button2: return GamepadButton.BUTTON_2;
                case VirtualGlobalAnalogButtonEnum.Button3: return GamepadButton.BUTTON_3;
                case VirtualGlobalAnalogButtonEnum.Button4: return GamepadButton.BUTTON_4;
                case VirtualGlobalAnalogButtonEnum.Button5: return GamepadButton.BUTTON_5;
                case VirtualGlobalAnalogButtonEnum.Button6: return GamepadButton.BUTTON_6;
                case VirtualGlobalAnalogButtonEnum.DpadUp: return GamepadButton.BTN_DPAD_UP;
                case VirtualGlobalAnalogButtonEnum.DpadDown: return GamepadButton.BTN_DPAD_DOWN;
                case VirtualGlobalAnalogButtonEnum.DpadLeft: return GamepadButton.BTN_DPAD_LEFT;
                case VirtualGlobalAnalogButtonEnum.DpadRight: return GamepadButton.BTN_DPAD_RIGHT;
                default: return GamepadButton.BTN_EMPTY;
            }
        }

        /// <summary>
        /// Reserves the Steam Deck trackpad pressure buttons (each pad's pressure and its Low, Med
        /// and High zones) for every layer, as the trigger zones are reserved.
        /// </summary>
        private static bool InitSteamDeckTrackpadPressureZonesVirtualGlobalButtons(ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask)
        {
            foreach (VirtualGlobalAnalogButtonEnum pressureButton in new[]
            {
                VirtualGlobalAnalogButtonEnum.TrackPad1Pressure, VirtualGlobalAnalogButtonEnum.TrackPad1PressureHigh,
                VirtualGlobalAnalogButtonEnum.TrackPad1PressureMed, VirtualGlobalAnalogButtonEnum.TrackPad1PressureLow,
                VirtualGlobalAnalogButtonEnum.TrackPad2Pressure, VirtualGlobalAnalogButtonEnum.TrackPad2PressureHigh,
                VirtualGlobalAnalogButtonEnum.TrackPad2PressureMed, VirtualGlobalAnalogButtonEnum.TrackPad2PressureLow
            })
            {
                if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, pressureButton))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The trigger-zone manager's layout for the Steam Deck's two trackpad pressures. The
        /// config has no pressure zones of its own, so the zones are those a trigger starts with
        /// (ZoneValues(32768, 960)).
        /// </summary>
        private static bool CompileSteamDeckTrackpadPressureZonesVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex,
            MainXBBindingCollection bindingCollection, ref VirtualGlobalButtons virtualGlobalButtons, ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons,
            ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, LicenseData licenseData,
            ref uint macroCounter, int modeIndex, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            var pressureZones = new ZoneValues(32768, 960);
            List<byte[]> macroParts = new List<byte[]>
            {
                CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, VirtualGlobalAnalogButtonEnum.TrackPad1Pressure, pressureZones.Low, pressureZones.Med, pressureZones.High, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex),
                CompileGamepadAnalogSingleAxis(ref currentVirtualGlobalButtonIndex, bindingCollection, VirtualGlobalAnalogButtonEnum.TrackPad2Pressure, pressureZones.Low, pressureZones.Med, pressureZones.High, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, licenseData, controllerType, controllerIndexBitmask, modeIndex)
            };
            if (macroParts.Any(x => x == null))
            {
                Tracer.TraceWrite("CompileSteamDeckTrackpadPressureZonesVirtualGlobalButtonManager: CompileGamepadAnalogSingleAxis failed");
                return false;
            }

            return AddLoopingManagerMacro(macroParts, ref controllerProfile, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                "CompileSteamDeckTrackpadPressureZonesVirtualGlobalButtonManager");
        }

        /// <summary>
        /// Closes a manager's parts with the loop end ({ 20, 4, 0 }) and the jump back to the
        /// start, and registers the result as a "skip" macro (202), as the stick and trigger
        /// managers do.
        /// </summary>
        private static bool AddLoopingManagerMacro(List<byte[]> macroParts, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, string managerName)
        {
            macroParts.Add(new byte[] { 20, 4, 0 });
            int jumpOffset = 0 - (XBUtils.GetListRangeElementsTotalSize(ref macroParts, 0, macroParts.Count) + 3);
            macroParts.Add(new byte[] { 6, (byte)(jumpOffset & 0xFF), (byte)((jumpOffset >> 8) & 0xFF) });
            byte[] macro = macroParts.SelectMany(x => x).ToArray();
            byte[] releaseBytes = new byte[1];
            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref macro, ref releaseBytes, ref slotMacroList, ref currentMacroIndex,
                    ref totalMacroSizeError, 0, 0, 0, 0, 0, 0, 0, 0, 202, 0, 0, 0u, true, "skip"))
            {
                Tracer.TraceWrite($"{managerName}: TotalMacroSizeError!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The direction buttons of a trackpad in digital mode, in one layer: the pad's finger
        /// position is read (as the touchpad macros read it) into 83 and 84, turned into a
        /// direction with the group's sensitivities and thresholds (the analog-group registers
        /// 163..170, the 226 step) and the direction's buttons are pressed. A trackpad has no zone
        /// buttons, only directions. The pad's click (zoneClickRequired) is compiled by the click
        /// button's own manager.
        /// </summary>
        private static bool CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex,
            BaseTouchpadDirectionalGroup touchpadGroup, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, bool zoneClickRequired,
            ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            bool isLeftPad = touchpadGroup.IsTrackPad1Group;
            REWASD_MACRO_COMMAND fingerCommand = isLeftPad ? REWASD_MACRO_COMMAND.m_get_left_finger : REWASD_MACRO_COMMAND.m_get_right_finger;
            byte[] readPad = controllerType.IsSteamDeck()
                ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, 83, 84, isLeftPad ? (byte)2 : (byte)5, isLeftPad ? (byte)3 : (byte)6)
                : new byte[] { (byte)fingerCommand, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 83, 84, 85 };
            return CompileTrackPadDirectionsManager(ref currentVirtualGlobalButtonIndex, touchpadGroup, readPad, ref virtualGlobalButtons,
                controllerIndexBitmask, ref controllerProfile, ref macroCounter, modeIndex, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                "CompileGamepadTrackPadAnalogGroupZonesVirtualGlobalButtonManager");
        }

        /// <summary>
        /// The DualShock 4 / DualSense (and engine controller) touchpad form of the trackpad
        /// direction manager: the first finger is read directly.
        /// </summary>
        private static bool CompileDS4TouchpadZonesVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex,
            BaseTouchpadDirectionalGroup touchpadGroup, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, bool zoneClickRequired,
            ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex,
            ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            byte[] readFinger = { (byte)REWASD_MACRO_COMMAND.m_get_left_finger, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 83, 84, 85 };
            return CompileTrackPadDirectionsManager(ref currentVirtualGlobalButtonIndex, touchpadGroup, readFinger, ref virtualGlobalButtons,
                controllerIndexBitmask, ref controllerProfile, ref macroCounter, modeIndex, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                "CompileDS4TouchpadZonesVirtualGlobalButtonManager");
        }

        private static bool CompileTrackPadDirectionsManager(ref uint currentVirtualGlobalButtonIndex, BaseTouchpadDirectionalGroup touchpadGroup, byte[] readPad,
            ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter,
            int modeIndex, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, string managerName)
        {
            string pad = touchpadGroup.IsTrackPad1Group ? "TrackPad1" : "TrackPad2";
            bool diagonals = touchpadGroup.IsDiagonalDirectionsAllowed;
            var directionNames = diagonals
                ? new[] { "Up", "Down", "Left", "Right", "UpLeft", "UpRight", "DownLeft", "DownRight" }
                : new[] { "Up", "Down", "Left", "Right" };
            var directionButtons = new List<VirtualGlobalAnalogButton>();
            foreach (string direction in directionNames)
            {
                VirtualGlobalAnalogButtonEnum buttonType = (VirtualGlobalAnalogButtonEnum)Enum.Parse(typeof(VirtualGlobalAnalogButtonEnum), pad + direction);
                VirtualGlobalAnalogButton button = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, buttonType, (byte)modeIndex, true);
                if (button == null || !button.IsValid())
                {
                    Tracer.TraceWrite($"{managerName}: GetVirtualGlobalAnalogButton failed");
                    return false;
                }
                directionButtons.Add(button);
            }

            byte[] configuration =
            {
                150, 163, (byte)(touchpadGroup.YSensitivity % 256), (byte)(touchpadGroup.YSensitivity / 256),
                150, 164, (byte)(touchpadGroup.XSensitivity % 256), (byte)(touchpadGroup.XSensitivity / 256),
                150, 165, (byte)(touchpadGroup.XLow % 256), (byte)(touchpadGroup.XLow / 256),
                150, 166, (byte)(touchpadGroup.YLow % 256), (byte)(touchpadGroup.YLow / 256),
                150, 167, (byte)(touchpadGroup.XMed % 256), (byte)(touchpadGroup.XMed / 256),
                150, 168, (byte)(touchpadGroup.YMed % 256), (byte)(touchpadGroup.YMed / 256),
                150, 169, (byte)(touchpadGroup.XHigh % 256), (byte)(touchpadGroup.XHigh / 256),
                150, 170, (byte)(touchpadGroup.YHigh % 256), (byte)(touchpadGroup.YHigh / 256)
            };

            byte[] layerGroup = { 0xD0, 0x0A, 0x00, 0x05, 0x00 };
            byte[] layerSwitch = { 0xD0, 0x01, (byte)modeIndex, 0x00, 0x00 };
            byte[] reset = new List<byte[]> { CompileVirtualGlobalAnalogButtonReset(ref directionButtons), new byte[] { 6, 0, 0 } }.SelectMany(x => x).ToArray();
            byte[] directions = new List<byte[]>
            {
                readPad,
                new byte[] { 226, 83, 84, 3, 163, 161, 162 },
                diagonals
                    ? CompileDirections(162, directionButtons[0], directionButtons[1], directionButtons[2], directionButtons[3], touchpadGroup.IsDiagonalDirections,
                        directionButtons[4], directionButtons[5], directionButtons[6], directionButtons[7])
                    : CompileDirections(162, directionButtons[0], directionButtons[1], directionButtons[2], directionButtons[3])
            }.SelectMany(x => x).ToArray();
            layerSwitch[layerSwitch.Length - 2] = (byte)(reset.Length % 256);
            layerSwitch[layerSwitch.Length - 1] = (byte)(reset.Length / 256);
            reset[reset.Length - 2] = (byte)(directions.Length % 256);
            reset[reset.Length - 1] = (byte)(directions.Length / 256);

            var macroParts = new List<byte[]> { configuration, layerGroup, layerSwitch, reset, directions };
            return AddLoopingManagerMacro(macroParts, ref controllerProfile, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, managerName);
        }

        /// <summary>
        /// The mouse's own managers, for every layer in which the wheel's up or down notch has a
        /// mapping (in the main layer or that layer's shift): the wheel manager
        /// (CompileMouseScrollsVirtualGlobalButtonManager) turns one notch each way into one press
        /// of its virtual button.
        /// </summary>
        private static bool CompileMouseVirtualGlobalButtonManager(int layerTotal, MainXBBindingCollection bindingCollection, ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, byte controllerIndex, ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            ushort controllerIndexBitmask = (ushort)(1 << controllerIndex);
            for (int layer = 0; layer < layerTotal; layer++)
            {
                BaseXBBindingCollection layerCollection = layer > 0 && layer - 1 < bindingCollection.ShiftXBBindingCollections.Count
                    ? bindingCollection.ShiftXBBindingCollections[layer - 1]
                    : bindingCollection;
                bool isWheelMapped = new[] { GamepadButton.BTN_MOUSE_SCROLL_UP, GamepadButton.BTN_MOUSE_SCROLL_DOWN }.Any(button =>
                    layerCollection.TryGetValue(button)?.IsAnyActivatorVirtualMappingPresent == true ||
                    bindingCollection.TryGetValue(button)?.IsAnyActivatorVirtualMappingPresent == true);
                if (!isWheelMapped)
                {
                    continue;
                }

                if (!CompileMouseScrollsVirtualGlobalButtonManager(ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, controllerType, controllerIndexBitmask,
                        ref controllerProfile, ref macroCounter, layer, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex, 1, 1))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
