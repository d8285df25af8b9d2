/*
 * Prepares a controller profile structure for the background service and picks profile sets out of
 * a collection. FillHiddenControllersMask sets per-slot bits in the hidden and exclusive masks.
 * The private helpers fill four stick deflection points per gamepad slot, copy a main macro entry
 * into the next free slot with new trigger buttons, and inspect mouse bindings or controller
 * pairs. ParseConfigFile reads bindings from a config file into a ConfigData, and the lookups
 * match profile sets by an id string or by the external device they carry. The profile passed by
 * ref and macroCounter are the shared state, and each macro copy advances both the counter and
 * NumMacroButtons.
 */
using BelsaZo;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Gives a controller slot either its exclusive bit or its hidden bit, never both, with the
        /// bit index equal to controllerIndex. For example, index 3 touches bit 1 &lt;&lt; 3 =
        /// 0x0008. An index of 16 or more becomes 0 after the ushort cast, so no bit changes.
        /// </summary>
        public static void FillHiddenControllersMask(ref REWASD_CONTROLLER_PROFILE controllerProfile, ulong id, byte controllerIndex, ControllerType controllerType, bool exclusiveHideXboxOrEliteGamepad, List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null, ulong authControllerId = 0L)
        {
            // Non-gamepads and engine controllers return before either mask is touched.
            if (!controllerType.IsGamepad())
            {
                return;
            }

            if (controllerType.IsAnyEngineController())
            {
                return;
            }

            var exclusive = false;
            // Exclusive needs all of these: a device list is given, exclusive hiding is requested
            // or this id is the auth controller, the type is Xbox Elite or One, Windows 10 or
            // newer, and the id appears in the list. A null list always leads to hiding.
            if (simpleDeviceInfoList != null && (exclusiveHideXboxOrEliteGamepad || authControllerId == id) && controllerType.IsXboxEliteOrOne() && UtilsNative.IsWindows10OrHigher() && simpleDeviceInfoList.Exists(x => x.Item1 == id))
            {
                exclusive = true;
            }

            if (exclusive)
            {
                controllerProfile.ExclusiveControllersMask |= (ushort)(1 << (int)controllerIndex);
                // An exclusive slot must not also be hidden, so a hidden bit left from an earlier
                // call is cleared. Both branches return, so the hidden bit below is never set for
                // it.
                if (Convert.ToBoolean(controllerProfile.HiddenControllersMask & (ushort)(1 << (int)controllerIndex)))
                {
                    controllerProfile.HiddenControllersMask &= (ushort)(~(ushort)(1 << (int)controllerIndex));
                    return;
                }

                return;
            }

            // Only the hidden mask changes here, so an exclusive bit set earlier for this slot
            // stays.
            controllerProfile.HiddenControllersMask |= (ushort)(1 << (int)controllerIndex);
        }

        /// <summary>
        /// Writes exactly four points into the flat array at gamepadIndex * 4, so the default slot
        /// 15 fills entries 60 to 63. It returns false if the count is not four or the array is too
        /// short. Points written before that false return stay in the array.
        /// </summary>
        private static bool FillStickSquarenessPoints(ref JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] stickSquarenessPoints, IReadOnlyCollection<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper> horizontalPoints, string traceWriteTag, byte gamepadIndex = 15)
        {
            var pointIndex = 0;
            if (horizontalPoints.Count != 4)
            {
                return false;
            }

            var offset = gamepadIndex * 4;
            foreach (JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_Wrapper point in horizontalPoints)
            {
                // With an array of length 62 and offset 60, points 0 and 1 are written, and the
                // method returns false at point 2.
                if (offset + pointIndex >= stickSquarenessPoints.Length)
                {
                    return false;
                }

                if (offset + pointIndex < stickSquarenessPoints.Length)
                {
                    // A point of zero distance and zero value is stored as TravelDistance 1 with
                    // NewValue 0. All other points are copied unchanged.
                    if (point.TravelDistance == 0 && point.NewValue == 0)
                    {
                        stickSquarenessPoints[offset + pointIndex].TravelDistance = 1;
                        stickSquarenessPoints[offset + pointIndex].NewValue = 0;
                    }
                    else
                    {
                        stickSquarenessPoints[offset + pointIndex].TravelDistance = point.TravelDistance;
                        stickSquarenessPoints[offset + pointIndex].NewValue = point.NewValue;
                    }
                }

                // The trace logs the source values, so a substituted zero point still shows as 0 /
                // 0.
                if (JalraLia.NET.Common.Utils.Tracer.IsTextFileTraceEnabled && !string.IsNullOrEmpty(traceWriteTag))
                {
                    JalraLia.NET.Common.Utils.Tracer.TraceWriteTag(traceWriteTag, $"    [{pointIndex}] TravelDistance / NewValue = {point.TravelDistance} / {point.NewValue}", false);
                }

                pointIndex++;
            }

            return true;
        }

        /// <summary>
        /// True if the first left mouse button binding is unmapped and not assigned a key whose
        /// description starts with MOUSE_BTN_1. It is also true if advanced mapping is unlocked and
        /// the mouse direction group is unmapped. A null collection gives false.
        /// </summary>
        private static bool IsMouseUnmapped(BaseXBBindingCollection bindingCollection, bool isAdvancedMappingFeatureUnlocked)
        {
            if (bindingCollection == null)
            {
                return false;
            }

            var leftButtonUnmapped = false;
            var directionUnmapped = false;
            if (bindingCollection.ControllerBindings != null)
            {
                // The query already requires IsUnmapped, and only the first match is inspected.
                var leftButtonBindings = (from x in bindingCollection.ControllerBindings.ToList<ControllerBinding>()
                            where x.XBBinding != null && Equals(x.XBBinding.KeyScanCode, KeyScanCodeV2.MouseButtonLeft) && x.XBBinding.IsUnmapped
                            select x).ToList<ControllerBinding>();

                if (leftButtonBindings.Count > 0)
                {
                    var mappedToLeftButton = false;
                    if (leftButtonBindings[0].XBBinding.SingleActivator != null)
                    {
                        // A missing activator or key leaves mappedToLeftButton false, so the
                        // binding counts as unmapped.
                        mappedToLeftButton = leftButtonBindings[0].XBBinding.SingleActivator.MappedKey != null && leftButtonBindings[0].XBBinding.SingleActivator.MappedKey.Description.StartsWith("MOUSE_BTN_1");
                    }

                    leftButtonUnmapped = leftButtonBindings[0].XBBinding.IsUnmapped && !mappedToLeftButton;
                }
            }

            // Without the unlock flag the directional group is ignored, however it is set.
            if (isAdvancedMappingFeatureUnlocked && bindingCollection.MouseDirectionalGroup != null)
            {
                directionUnmapped = bindingCollection.MouseDirectionalGroup.IsUnmapped;
            }

            return directionUnmapped || leftButtonUnmapped;
        }

        /// <summary>
        /// True only when exactly two collections remain after footpedals are dropped, both are in
        /// a gamepad family, and their first gamepad-type profiles are one left and one right
        /// Joy-Con. The array is passed by ref but never reassigned here.
        /// </summary>
        private static bool IsJoyconPair(ref ControllerProfileInfoCollection[] controllerInfos)
        {
            if (controllerInfos == null)
            {
                return false;
            }

            if (controllerInfos.Length == 0)
            {
                return false;
            }

            var result = false;

            var gamepads = (from x in controllerInfos.ToList()
                        where x.ControllerFamily != ControllerFamily.Footpedals
                        select x).ToList<ControllerProfileInfoCollection>();

            if (gamepads.Count == 2 && gamepads.All(x => x.ControllerFamily.IsGamepad()))
            {
                // A collection with no gamepad-type profile gives the enum's default value through
                // FirstOrDefault.
                var firstType = gamepads[0].ControllerProfileInfos
                    .Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                    .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                var secondType = gamepads[1].ControllerProfileInfos
                    .Where(controllerProfileInfos => controllerProfileInfos.ControllerType.IsGamepad())
                    .Select(controllerProfileInfos => controllerProfileInfos.ControllerType).FirstOrDefault();

                // Both orders are accepted, so left then right and right then left each give true.
                if (firstType == ControllerType.JoyConLeft && secondType == ControllerType.JoyConRight)
                {
                    result = true;
                }

                if (firstType == ControllerType.JoyConRight && secondType == ControllerType.JoyConLeft)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the macro entry at mainMacroCounter into slot macroCounter and replaces its four
        /// trigger buttons and masks with the given ones. Both indices must lie in 0 to 2047, or
        /// nothing changes. buttons and masks need at least four elements. On success
        /// NumMacroButtons and macroCounter each grow by one, so with macroCounter 10 the next copy
        /// goes to slot 11.
        /// </summary>
        private static void CopyMainMacrosToShift(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int mainMacroCounter, ushort[] buttons, ushort[] masks)
        {
            if (mainMacroCounter < 0 || mainMacroCounter >= 2048 || macroCounter >= 2048U)
            {
                JalraLia.NET.Common.Utils.Tracer.TraceWrite("CopyMainMacrosToShift: invalid macro counter (error, skip macro)", false);
                return;
            }

            controllerProfile.Buttons[(int)macroCounter].PressMacro = controllerProfile.Buttons[mainMacroCounter].PressMacro;
            controllerProfile.Buttons[(int)macroCounter].ReleaseMacro = controllerProfile.Buttons[mainMacroCounter].ReleaseMacro;
            controllerProfile.Buttons[(int)macroCounter].Flags = controllerProfile.Buttons[mainMacroCounter].Flags;
            controllerProfile.Buttons[(int)macroCounter].FeatureFlags = controllerProfile.Buttons[mainMacroCounter].FeatureFlags;
            // The triggers come from the arguments, not from the main entry, so the copy fires on
            // different buttons.
            controllerProfile.Buttons[(int)macroCounter].Buttons[0].ButtonAndFlags = buttons[0];
            controllerProfile.Buttons[(int)macroCounter].Buttons[0].ControllerMask = masks[0];
            controllerProfile.Buttons[(int)macroCounter].Buttons[1].ButtonAndFlags = buttons[1];
            controllerProfile.Buttons[(int)macroCounter].Buttons[1].ControllerMask = masks[1];
            controllerProfile.Buttons[(int)macroCounter].Buttons[2].ButtonAndFlags = buttons[2];
            controllerProfile.Buttons[(int)macroCounter].Buttons[2].ControllerMask = masks[2];
            controllerProfile.Buttons[(int)macroCounter].Buttons[3].ButtonAndFlags = buttons[3];
            controllerProfile.Buttons[(int)macroCounter].Buttons[3].ControllerMask = masks[3];
            controllerProfile.Buttons[(int)macroCounter].MaxVarNumber = controllerProfile.Buttons[mainMacroCounter].MaxVarNumber;
            controllerProfile.Buttons[(int)macroCounter].MacroDelay = controllerProfile.Buttons[mainMacroCounter].MacroDelay;
            controllerProfile.NumMacroButtons += 1;
            macroCounter += 1U;
        }

        public static REWASD_CONTROLLER_PROFILE_EX ControllerProfileExFindByID(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection, string idStr)
        {
            // Delegates straight to the wrapper lookup, so both names give the same result.
            return ControllerProfileExFindWrapperByID(collection, idStr);
        }

        /// <summary>
        /// Matches by substring: the first profile set, in collection order, having any non-zero id
        /// whose decimal text appears anywhere in idStr. For example, id 123 matches both "123" and
        /// "A1234". Zero ids are skipped, and a null or empty idStr returns null.
        /// </summary>
        public static REWASD_CONTROLLER_PROFILE_EX ControllerProfileExFindWrapperByID(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection, string idStr)
        {
            if (string.IsNullOrEmpty(idStr))
            {
                return null;
            }

            return collection.FirstOrDefault(pex => pex.Profiles.Any(p => p.Id.Any(id => id != 0UL && idStr.Contains(id.ToString()))));
        }

        public static bool ControllerProfileExContainsProfileForID(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection, string idStr)
        {
            // True exactly when the id lookup finds a profile set.
            return ControllerProfileExFindByID(collection, idStr) != null;
        }

        public static List<REWASD_CONTROLLER_PROFILE_EX> GetServiceProfileExWithExternalBluetoothAdapter(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection)
        {
            // Keeps sets with external Bluetooth but no external serial-port device. A null
            // collection returns null rather than an empty list.
            return collection?.Where((REWASD_CONTROLLER_PROFILE_EX x) => x.IsExternalBluetoothPresent() && !x.IsExternalGIMXPresent()).ToList<REWASD_CONTROLLER_PROFILE_EX>();
        }

        public static List<REWASD_CONTROLLER_PROFILE_EX> GetServiceProfileExWithExternalBluetooth(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection)
        {
            return collection?.Where((REWASD_CONTROLLER_PROFILE_EX x) => x.IsExternalBluetoothPresent()).ToList<REWASD_CONTROLLER_PROFILE_EX>();
        }

        public static List<REWASD_CONTROLLER_PROFILE_EX> GetServiceProfileExWithExternalSerialPort(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection)
        {
            return collection?.Where((REWASD_CONTROLLER_PROFILE_EX x) => x.IsExternalGIMXPresent()).ToList<REWASD_CONTROLLER_PROFILE_EX>();
        }

        public static List<REWASD_CONTROLLER_PROFILE_EX> GetServiceProfileExWithExternalDevice(IEnumerable<REWASD_CONTROLLER_PROFILE_EX> collection, ExternalDeviceType externalDeviceType)
        {
            // BluetoothAdapter uses the Bluetooth-only filter, and the four serial, BLE and HID
            // types share the serial-port filter. Any other type returns null, and
            // GetServiceProfileExWithExternalBluetooth is never reached from this switch.
            switch (externalDeviceType)
            {
                case ExternalDeviceType.BluetoothAdapter:
                    return MacroCompiler.GetServiceProfileExWithExternalBluetoothAdapter(collection);
                case ExternalDeviceType.BleDevice:
                case ExternalDeviceType.SerialPortDevice:
                case ExternalDeviceType.SerialPortDeviceExternalOrBluetooth:
                case ExternalDeviceType.HIDDevice:
                    return MacroCompiler.GetServiceProfileExWithExternalSerialPort(collection);
                default:
                    return null;
            }
        }
    }
}
