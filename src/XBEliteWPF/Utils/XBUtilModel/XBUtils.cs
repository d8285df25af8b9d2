using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// Helpers shared by the config readers and writers, the profile compiler and the service
    /// client: new configs, struct/byte conversion for the service pipe, response curves, trigger
    /// thresholds, hotkeys as mask conditions, and the drawings shown for mappings.
    /// </summary>
    public static partial class XBUtils
    {
        #region Config

        /// <summary>
        /// An empty config with its main layer and the sub-config of gamepad 0; with
        /// createPeripheralSubConfigs also those of keyboard 0 and mouse 0.
        /// </summary>
        public static ConfigData CreateConfigData(bool createPeripheralSubConfigs)
        {
            ConfigData configData = new ConfigData();
            configData.FindSubConfigGamepad(0, true);
            if (createPeripheralSubConfigs)
            {
                configData.FindSubConfigKeyboard(0, true);
                configData.FindSubConfigMouse(0, true);
            }

            return configData;
        }

        /// <summary>
        /// True when the file's first character, after a byte order mark and white space, is
        /// firstChar: '{' for a JSON profile, '&lt;' for an XML one. A missing or unreadable file
        /// gives false.
        /// </summary>
        public static bool CheckProfileFirstChar(string fileName, char firstChar)
        {
            try
            {
                using (StreamReader reader = new StreamReader(fileName, true))
                {
                    int c;
                    while ((c = reader.Read()) != -1)
                    {
                        if (!char.IsWhiteSpace((char)c) && c != '\uFEFF')
                        {
                            return c == firstChar;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Tracer.TraceException(exception);
            }

            return false;
        }

        /// <summary>
        /// Gives the target layer the virtual keyboard and mouse settings of the source layer.
        /// </summary>
        public static void CopyVirtualSettings(MainXBBindingCollection source, MainXBBindingCollection target)
        {
            target.VirtualKeyboardRepeatRate = source.VirtualKeyboardRepeatRate;
            target.VirtualKeyboardRepeatValue = source.VirtualKeyboardRepeatValue;
            target.MouseSensitivity = source.MouseSensitivity;
            target.MouseDeflection = source.MouseDeflection;
            target.MouseAcceleration = source.MouseAcceleration;
            target.WheelDeflection = source.WheelDeflection;
        }

        #endregion

        #region Bytes

        /// <summary>
        /// Total length of count arrays of the list from index on, as List.GetRange counts them.
        /// </summary>
        public static int GetListRangeElementsTotalSize(ref List<byte[]> list, int index, int count)
        {
            int size = 0;
            for (int i = index; i < index + count; i++)
            {
                size += list[i].Length;
            }

            return size;
        }

        public static int GetListRangeElementsTotalSize(ref List<byte[]> list)
        {
            return GetListRangeElementsTotalSize(ref list, 0, list.Count);
        }

        /// <summary>
        /// A random number from the system's cryptographic generator.
        /// </summary>
        public static uint RNGRandomUInt32()
        {
            return BitConverter.ToUInt32(RandomNumberGenerator.GetBytes(sizeof(uint)), 0);
        }

        #endregion

        #region Response curves

        /// <summary>
        /// A preset curve is two points, each used twice on both axes.
        /// </summary>
        private static void SetCurve(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection, ushort travel1, ushort value1, ushort travel2, ushort value2)
        {
            deflection.HorizontalPoint = CreatePresetPoints(travel1, value1, travel2, value2);
            deflection.VerticalPoint = CreatePresetPoints(travel1, value1, travel2, value2);
        }

        private static JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] CreatePresetPoints(ushort travel1, ushort value1, ushort travel2, ushort value2)
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT first = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = travel1, NewValue = value1 };
            JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT second = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = travel2, NewValue = value2 };
            return new[] { first, first, second, second };
        }

        private static JALRALIA_GAMEPAD_STICK_DEFLECTION CreateCurve(ushort travel1, ushort value1, ushort travel2, ushort value2)
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            SetCurve(ref deflection, travel1, value1, travel2, value2);
            return deflection;
        }

        public static void SetStickCurveDeflectionDefault(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            SetCurve(ref deflection,
                Constants.StickDeflectionDefaultPoint1TravelDistance, Constants.StickDeflectionDefaultPoint1NewValue,
                Constants.StickDeflectionDefaultPoint2TravelDistance, Constants.StickDeflectionDefaultPoint2NewValue);
        }

        public static void SetGyroCurveDeflectionDefault(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            SetCurve(ref deflection,
                Constants.GyroDeflectionDefaultPoint1TravelDistance, Constants.GyroDeflectionDefaultPoint1NewValue,
                Constants.GyroDeflectionDefaultPoint2TravelDistance, Constants.GyroDeflectionDefaultPoint2NewValue);
        }

        public static void SetPhysicalTrackPadCurveDeflectionDefault(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            SetCurve(ref deflection,
                Constants.TouchpadDeflectionDefaultPoint1TravelDistance, Constants.TouchpadDeflectionDefaultPoint1NewValue,
                Constants.TouchpadDeflectionDefaultPoint2TravelDistance, Constants.TouchpadDeflectionDefaultPoint2NewValue);
        }

        /// <summary>
        /// The stick presets other than the default; a curve that is none of these nor the
        /// default was drawn by hand.
        /// </summary>
        private static IEnumerable<JALRALIA_GAMEPAD_STICK_DEFLECTION> StickPresetCurves => new[]
        {
            CreateCurve(Constants.StickDeflectionDelayPoint1TravelDistance, Constants.StickDeflectionDelayPoint1NewValue,
                Constants.StickDeflectionDelayPoint2TravelDistance, Constants.StickDeflectionDelayPoint2NewValue),
            CreateCurve(Constants.StickDeflectionAggressivePoint1TravelDistance, Constants.StickDeflectionAggressivePoint1NewValue,
                Constants.StickDeflectionAggressivePoint2TravelDistance, Constants.StickDeflectionAggressivePoint2NewValue),
            CreateCurve(Constants.StickDeflectionInstantPoint1TravelDistance, Constants.StickDeflectionInstantPoint1NewValue,
                Constants.StickDeflectionInstantPoint2TravelDistance, Constants.StickDeflectionInstantPoint2NewValue),
            CreateCurve(Constants.StickDeflectionSmoothPoint1TravelDistance, Constants.StickDeflectionSmoothPoint1NewValue,
                Constants.StickDeflectionSmoothPoint2TravelDistance, Constants.StickDeflectionSmoothPoint2NewValue)
        };

        /// <summary>
        /// Same points on both axes.
        /// </summary>
        internal static bool IsStickCurveDeflectionEqual(ref JALRALIA_GAMEPAD_STICK_DEFLECTION first, ref JALRALIA_GAMEPAD_STICK_DEFLECTION second)
        {
            return ArePointsEqual(first.HorizontalPoint, second.HorizontalPoint) && ArePointsEqual(first.VerticalPoint, second.VerticalPoint);
        }

        private static bool ArePointsEqual(JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] first, JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] second)
        {
            if (first == null || second == null || first.Length != second.Length)
            {
                return first == second;
            }

            for (int i = 0; i < first.Length; i++)
            {
                if (first[i].TravelDistance != second[i].TravelDistance || first[i].NewValue != second[i].NewValue)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsStickCurveDeflectionDefault(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            JALRALIA_GAMEPAD_STICK_DEFLECTION defaultDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            SetStickCurveDeflectionDefault(ref defaultDeflection);
            return IsStickCurveDeflectionEqual(ref deflection, ref defaultDeflection);
        }

        /// <summary>
        /// True for a hand-drawn curve: neither the default nor one of the stick presets.
        /// </summary>
        public static bool IsStickCurveDeflectionCustom(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            if (IsStickCurveDeflectionDefault(ref deflection))
            {
                return false;
            }

            foreach (JALRALIA_GAMEPAD_STICK_DEFLECTION preset in StickPresetCurves)
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION presetDeflection = preset;
                if (IsStickCurveDeflectionEqual(ref deflection, ref presetDeflection))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the points into new arrays, so the two curves share nothing afterwards.
        /// </summary>
        public static void CopyStickDeflection(ref JALRALIA_GAMEPAD_STICK_DEFLECTION source, ref JALRALIA_GAMEPAD_STICK_DEFLECTION target)
        {
            target.HorizontalPoint = source.HorizontalPoint?.ToArray();
            target.VerticalPoint = source.VerticalPoint?.ToArray();
        }

        /// <summary>
        /// Writes a binding's curve into the service struct, point by point.
        /// </summary>
        public static void CopyStickDeflectionFromBinding(JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE source, ref JALRALIA_GAMEPAD_STICK_DEFLECTION target)
        {
            target.HorizontalPoint = source.HorizontalPoint.Select(point => new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = point.TravelDistance, NewValue = point.NewValue }).ToArray();
            target.VerticalPoint = source.VerticalPoint.Select(point => new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = point.TravelDistance, NewValue = point.NewValue }).ToArray();
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Old configs store trigger thresholds on a 0-1023 scale; the current scale is 32 times
        /// larger and ends at TriggerZonesMaxValue.
        /// </summary>
        public static void ConvertTriggerThresholdsToNewRange(ref ushort[] thresholds)
        {
            for (int i = 0; i < thresholds.Length; i++)
            {
                thresholds[i] = (ushort)Math.Min(thresholds[i] * Constants.TriggerZoneMultiplier, Constants.TriggerZonesMaxValue);
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// The button's name as the config files write it; empty for a button with no entry.
        /// </summary>
        public static string GetGamepadButtonDescription(GamepadButton gamepadButton)
        {
            return GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton)?.FriendlyName ?? "";
        }

        /// <summary>
        /// The service numbers a gamepad's buttons in the Xbox layout; the paddles are its
        /// buttons 13 to 16.
        /// </summary>
        private static readonly Dictionary<JALRALIA_GAMEPAD_BUTTON, GamepadButton> SERVICE_BUTTONS = new Dictionary<JALRALIA_GAMEPAD_BUTTON, GamepadButton>
        {
            { JALRALIA_GAMEPAD_BUTTON.A_BUTTON, GamepadButton.BUTTON_1 },
            { JALRALIA_GAMEPAD_BUTTON.B_BUTTON, GamepadButton.BUTTON_2 },
            { JALRALIA_GAMEPAD_BUTTON.X_BUTTON, GamepadButton.BUTTON_3 },
            { JALRALIA_GAMEPAD_BUTTON.Y_BUTTON, GamepadButton.BUTTON_4 },
            { JALRALIA_GAMEPAD_BUTTON.LEFT_BUMPER, GamepadButton.BUTTON_5 },
            { JALRALIA_GAMEPAD_BUTTON.RIGHT_BUMPER, GamepadButton.BUTTON_6 },
            { JALRALIA_GAMEPAD_BUTTON.VIEW_BUTTON, GamepadButton.BUTTON_7 },
            { JALRALIA_GAMEPAD_BUTTON.MENU_BUTTON, GamepadButton.BUTTON_8 },
            { JALRALIA_GAMEPAD_BUTTON.LEFT_THUMB, GamepadButton.BUTTON_9 },
            { JALRALIA_GAMEPAD_BUTTON.RIGHT_THUMB, GamepadButton.BUTTON_10 },
            { JALRALIA_GAMEPAD_BUTTON.BUTTON_XBOX, GamepadButton.BUTTON_11 },
            { JALRALIA_GAMEPAD_BUTTON.BUTTON_SHARE, GamepadButton.BUTTON_12 },
            { JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton13, GamepadButton.BTN_LEFT_UPPER_PADDLE },
            { JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton14, GamepadButton.BTN_RIGHT_UPPER_PADDLE },
            { JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton15, GamepadButton.BTN_LEFT_LOWER_PADDLE },
            { JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton16, GamepadButton.BTN_RIGHT_LOWER_PADDLE },
            { JALRALIA_GAMEPAD_BUTTON.LEFT_TRIGGER, GamepadButton.BTN_LEFT_TRIGGER },
            { JALRALIA_GAMEPAD_BUTTON.RIGHT_TRIGGER, GamepadButton.BTN_RIGHT_TRIGGER },
            { JALRALIA_GAMEPAD_BUTTON.DPAD_UP, GamepadButton.BTN_DPAD_UP },
            { JALRALIA_GAMEPAD_BUTTON.DPAD_DOWN, GamepadButton.BTN_DPAD_DOWN },
            { JALRALIA_GAMEPAD_BUTTON.DPAD_LEFT, GamepadButton.BTN_DPAD_LEFT },
            { JALRALIA_GAMEPAD_BUTTON.DPAD_RIGHT, GamepadButton.BTN_DPAD_RIGHT }
        };

        /// <summary>
        /// The button behind a service button number, or null for a number outside the layout.
        /// The layout is the same for every controller type, physical or virtual, so the other
        /// arguments leave the answer unchanged.
        /// </summary>
        public static GamepadButtonDescription GetGamepadButton(JALRALIA_GAMEPAD_BUTTON button, ControllerTypeEnum controllerType, bool isVirtualGamepad = false, bool returnElitePhysSlot = false, ulong controllerId = 0)
        {
            return SERVICE_BUTTONS.TryGetValue(button, out GamepadButton gamepadButton)
                ? GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton)
                : null;
        }

        /// <summary>
        /// The name of the button behind a service button number, or "button N" (N counted from
        /// 1) for a number outside the layout.
        /// </summary>
        public static string GetGamepadButtonDescription(JALRALIA_GAMEPAD_BUTTON button, ControllerTypeEnum controllerType)
        {
            return GetGamepadButton(button, controllerType)?.FriendlyName ?? $"button {(int)button + 1}";
        }

        public static bool IsPaddle(GamepadButtonDescription gamepadButtonDescription)
        {
            return gamepadButtonDescription != null && gamepadButtonDescription.Button.IsAnyPaddle();
        }

        /// <summary>
        /// A paddle counts as remapped when it is sent as something other than a paddle; moving
        /// it onto another paddle slot is not a remap.
        /// </summary>
        public static bool IsPaddleRemaped(GamepadButton source, GamepadButton target)
        {
            return source.IsAnyPaddle() && source != target && !target.IsAnyPaddle();
        }

        public static bool IsPaddleRemaped(GamepadButtonDescription source, GamepadButtonDescription target)
        {
            return source != null && target != null && IsPaddleRemaped(source.Button, target.Button);
        }

        /// <summary>
        /// True when the group's directions keep the directions of the given stick.
        /// </summary>
        public static bool IsStickDirectionDefaultHwRemap(BaseStickDirectionalGroup group, Stick stick)
        {
            return group.IsStickDirectionDefaultHwRemap(stick);
        }

        #endregion

        #region Bindings and masks

        /// <summary>
        /// True when both dictionaries map the same press types to the same output: key,
        /// description, turbo and toggle, layer jump and macro. Entries that map nothing are left
        /// out of the comparison.
        /// </summary>
        public static bool IsActivatorDictionaryMappingsEqual(ActivatorXBBindingDictionary first, ActivatorXBBindingDictionary second)
        {
            Dictionary<ActivatorType, ActivatorXBBinding> firstMappings = first.Where(item => item.Value.IsNotEmpty).ToDictionary(item => item.Key, item => item.Value);
            Dictionary<ActivatorType, ActivatorXBBinding> secondMappings = second.Where(item => item.Value.IsNotEmpty).ToDictionary(item => item.Key, item => item.Value);
            if (firstMappings.Count != secondMappings.Count)
            {
                return false;
            }

            foreach (KeyValuePair<ActivatorType, ActivatorXBBinding> item in firstMappings)
            {
                if (!secondMappings.TryGetValue(item.Key, out ActivatorXBBinding other) || !IsActivatorMappingEqual(item.Value, other))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsActivatorMappingEqual(ActivatorXBBinding first, ActivatorXBBinding second)
        {
            return first.MappedKey == second.MappedKey
                   && first.Description == second.Description
                   && first.turboFlagForCompiler == second.turboFlagForCompiler
                   && first.toggleFlagForCompiler == second.toggleFlagForCompiler
                   && first.JumpToShift == second.JumpToShift
                   && JsonConvert.SerializeObject(first.MacroSequence) == JsonConvert.SerializeObject(second.MacroSequence);
        }

        /// <summary>
        /// One condition set per hotkey, the hotkey's buttons on the first device of their family.
        /// </summary>
        public static IEnumerable<MaskItemConditionCollection> ConvertSlotHotkeyToMaskItemConditionCollectionList(ref List<List<AssociatedControllerButton>> hotkeys)
        {
            return ConvertHotkeysToMaskItemConditionCollections(0, hotkeys);
        }

        /// <summary>
        /// Like ConvertSlotHotkeyToMaskItemConditionCollectionList, with the buttons on the
        /// device numbered controllerFamilyIndex within its family.
        /// </summary>
        public static IEnumerable<MaskItemConditionCollection> ConvertOverlayHotkeyToMaskItemConditionCollectionList(byte controllerFamilyIndex, ref List<List<AssociatedControllerButton>> hotkeys)
        {
            return ConvertHotkeysToMaskItemConditionCollections(controllerFamilyIndex, hotkeys);
        }

        /// <summary>
        /// A gamepad button becomes a gamepad condition, a mouse key a mouse condition and any
        /// other key a keyboard condition. Buttons past the fourth are dropped, since a mask has
        /// four conditions.
        /// </summary>
        private static List<MaskItemConditionCollection> ConvertHotkeysToMaskItemConditionCollections(byte controllerFamilyIndex, List<List<AssociatedControllerButton>> hotkeys)
        {
            List<MaskItemConditionCollection> result = new List<MaskItemConditionCollection>();
            foreach (List<AssociatedControllerButton> hotkey in hotkeys)
            {
                MaskItemConditionCollection conditions = new MaskItemConditionCollection();
                int index = 0;
                foreach (AssociatedControllerButton button in hotkey.Take(MaskItemConditionCollection.MAX_CONDITIONS))
                {
                    MaskItemCondition condition = conditions[index++];
                    condition.ControllerFamilyIndex = controllerFamilyIndex;
                    if (button.IsGamepad)
                    {
                        condition.ControllerFamily = ControllerFamily.Gamepad;
                        condition.GamepadButton = button.GamepadButton;
                    }
                    else if (button.IsKeyScanCode)
                    {
                        condition.ControllerFamily = button.KeyScanCode.IsMouse ? ControllerFamily.Mouse : ControllerFamily.Keyboard;
                        condition.KeyScanCode = button.KeyScanCode;
                    }
                }

                conditions.RecalculateBitMask();
                result.Add(conditions);
            }

            return result;
        }

        /// <summary>
        /// Adds a binding's macros to the statistics: the longest macro per kind of output (keys
        /// and mouse, gamepad, or both) and play mode, the longest macro per press type, how many
        /// macros are long (more than LONG_MACRO_LENGTH steps) and the layer jumps by kind.
        /// </summary>
        public static void PopulateMacroInfo(ref MacroInfo macroInfo, XBBinding xbBinding)
        {
            if (xbBinding == null)
            {
                return;
            }

            foreach (KeyValuePair<ActivatorType, ActivatorXBBinding> item in xbBinding.ActivatorXBBindingDictionary)
            {
                ActivatorXBBinding activator = item.Value;
                if (activator.IsJumpToShiftPresent)
                {
                    switch (activator.GetCurrentShiftType())
                    {
                        case ActivatorShiftType.Toggle:
                            macroInfo.JumpToShiftToggle++;
                            break;
                        case ActivatorShiftType.Hold:
                            macroInfo.JumpToShiftHold++;
                            break;
                        case ActivatorShiftType.Custom:
                            macroInfo.JumpToShiftCustom++;
                            break;
                    }
                }

                MacroSequence macroSequence = activator.MacroSequence;
                if (macroSequence == null || macroSequence.Count == 0)
                {
                    continue;
                }

                int length = macroSequence.Count;
                bool hasKeys = macroSequence.Any(macro => macro.IsKeyBinding);
                bool hasGamepad = macroSequence.Any(macro => macro.IsGamepadBinding || macro.IsGamepadStick || macro.IsTouchSwipe || macro.IsTouchZoom);
                string typeName = hasKeys && hasGamepad ? "Mixed" : hasGamepad ? "Xbox360" : "KM";
                MacroInfo.MacroTypeInfo typeInfo = macroInfo.MacroTypes.First(type => type.Name == typeName);

                if (activator.turboFlagForCompiler)
                {
                    typeInfo.MaxTurboLength = Math.Max(typeInfo.MaxTurboLength, length);
                }
                else if (activator.toggleFlagForCompiler)
                {
                    typeInfo.MaxToggleLength = Math.Max(typeInfo.MaxToggleLength, length);
                }
                else if (macroSequence.IsHoldUntilRelease)
                {
                    typeInfo.MaxHoldUntilReleaseLength = Math.Max(typeInfo.MaxHoldUntilReleaseLength, length);
                }
                else if (macroSequence.RepeatCount > 1)
                {
                    typeInfo.MaxRepeatLength = Math.Max(typeInfo.MaxRepeatLength, length);
                }
                else
                {
                    typeInfo.MaxOnetimeLength = Math.Max(typeInfo.MaxOnetimeLength, length);
                }

                if (length > LONG_MACRO_LENGTH)
                {
                    macroInfo.LongMacroAmount++;
                }

                switch (item.Key)
                {
                    case ActivatorType.Long:
                        macroInfo.LongActivatorMaxLength = Math.Max(macroInfo.LongActivatorMaxLength, length);
                        break;
                    case ActivatorType.Double:
                        macroInfo.DoubleActivatorMaxLength = Math.Max(macroInfo.DoubleActivatorMaxLength, length);
                        break;
                    case ActivatorType.Triple:
                        macroInfo.TripleActivatorMaxLength = Math.Max(macroInfo.TripleActivatorMaxLength, length);
                        break;
                    case ActivatorType.Start:
                        macroInfo.StartActivatorMaxLength = Math.Max(macroInfo.StartActivatorMaxLength, length);
                        break;
                    case ActivatorType.Release:
                        macroInfo.ReleaseActivatorMaxLength = Math.Max(macroInfo.ReleaseActivatorMaxLength, length);
                        break;
                }
            }
        }

        /// <summary>
        /// Macros with more steps than this count as long in the statistics.
        /// </summary>
        private const int LONG_MACRO_LENGTH = 20;

        #endregion

        #region Trace

        /// <summary>
        /// One trace line naming the controller: id, service type, vendor and product.
        /// </summary>
        public static void TraceControllerInfo(ref REWASD_CONTROLLER_INFO controllerInfo, string tag, string message)
        {
            Tracer.TraceWrite($"{tag}: {message}: Id 0x{controllerInfo.Id:X16}, Type 0x{controllerInfo.Type:X8}, VID 0x{controllerInfo.VendorId:X4}, PID 0x{controllerInfo.ProductId:X4}");
        }

        #endregion

        #region Drawings

        /// <summary>
        /// Name of the drawing resource shown for a mapping. With isAnnotation, mappings that show
        /// no annotation (no mapping, do not inherit) get none; null when there is nothing to show.
        /// </summary>
        public static string GetAnnotationDrawingForBaseRewasdMappingResourceName(BaseRewasdMapping mapping, bool isAnnotation)
        {
            if (mapping == null || (isAnnotation && !mapping.IsShowAnnotation))
            {
                return null;
            }

            return string.IsNullOrEmpty(mapping.DrawingResourceName) ? null : mapping.DrawingResourceName;
        }

        /// <summary>
        /// The drawing named by GetAnnotationDrawingForBaseRewasdMappingResourceName, looked up in
        /// the application's resources; null when there is none.
        /// </summary>
        public static Drawing GetAnnotationDrawingForBaseRewasdMapping(BaseRewasdMapping mapping, bool isAnnotation)
        {
            string resourceName = GetAnnotationDrawingForBaseRewasdMappingResourceName(mapping, isAnnotation);
            return resourceName == null ? null : FindDrawingResource(resourceName);
        }

        /// <summary>
        /// Kept apart so that mappings without a drawing never reach the application's resources.
        /// </summary>
        private static Drawing FindDrawingResource(string resourceName)
        {
            return Application.Current?.TryFindResource(resourceName) as Drawing;
        }

        /// <summary>
        /// The image resource of a key, or null.
        /// </summary>
        public static ImageSource GetAnnotationIcoImageForKeyScanCode(KeyScanCodeV2 keyScanCode)
        {
            if (keyScanCode == null || string.IsNullOrEmpty(keyScanCode.ImageSourceResourceName))
            {
                return null;
            }

            return FindImageResource(keyScanCode.ImageSourceResourceName);
        }

        private static ImageSource FindImageResource(string resourceName)
        {
            return Application.Current?.TryFindResource(resourceName) as ImageSource;
        }

        #endregion
    }
}
