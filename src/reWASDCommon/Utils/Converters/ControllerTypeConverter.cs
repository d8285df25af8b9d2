/*
 * Turns the numeric controller codes from the service into ControllerType values, then derives
 * other classifications from them. FromPhysicalTypes and FromPhysicalType read back a per-device
 * ControllerTypeEnum or EngineControllerType value stored under Controllers\{id}, so a refined
 * type saved earlier replaces the generic one for that device. ConvertAndSaveFromServiceType is
 * the detecting side. It refines the code using machine type, vendor and product IDs and the
 * isXimNexus flag, and for some refinements it writes the values that those reads later find. Both
 * converters fall back to the SupportedControllers table for codes without their own case, and the
 * remaining methods are plain switches from ControllerType to other enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.Utils.Converters;

/// <summary>
/// Stateless: every member is static, and the only outside data touched is the registry and
/// ControllersHelper.SupportedControllers.
/// </summary>
public static class ControllerTypeConverter
{
    /// <summary>
    /// Converts a batch of codes, pairing each with the id at the same index. ids is used only when
    /// it has exactly as many entries as array; otherwise every element is converted with
    /// controllerId 0 and no registry lookup happens. For example, three codes with two ids give
    /// three plain conversions, none of them overridden.
    /// </summary>
    public static ControllerType[] FromPhysicalTypes(uint[] array, ulong[]? ids = null)
    {
        // The result keeps the input's length and order; an empty array gives an empty result, and
        // a null array throws when its Length is read.
        var arrControllerTypes = new ControllerType[array.Length];
        for (var i = 0; i < array.Length; i++)
        {
            // A length mismatch drops all ids, not just the unpaired trailing ones.
            arrControllerTypes[i] = ids != null && ids.Length == array.Length
                ? FromPhysicalType(array[i], ids[i])
                : FromPhysicalType(array[i]);
        }

        return arrControllerTypes;
    }

    /// <summary>
    /// Maps one service code to a ControllerType and never writes anything. For the five console
    /// gamepad codes, a nonzero controllerId lets a stored ControllerTypeEnum replace the base
    /// type. For the two engine codes, the stored EngineControllerType is converted through
    /// ToControllerTypeEnum. A controllerId of 0 skips the registry entirely.
    /// </summary>
    public static ControllerType FromPhysicalType(uint physicalType, ulong controllerId = 0)
    {
        // Codes above EngineCombinedToIntegratedXInput return 0 cast to ControllerType, not
        // OutOfSupported. Callers therefore get a different result for out-of-range codes than for
        // in-range codes that match nothing.
        if (physicalType > (uint)reWASDServiceControllerType.EngineCombinedToIntegratedXInput)
            return 0;

        // Each gamepad case follows one pattern: the base type when there is no id, the stored
        // value when one exists, and the base type again when the value is missing or any
        // exception occurs.
        switch (physicalType)
        {
            case (int)reWASDServiceControllerType.Xbox360Gamepad:
                // Only a nonzero id consults the registry; otherwise control reaches the plain
                // return after the try.
                if (controllerId > 0)
                    try
                    {
                        // An absent value returns the base type without calling GetValue.
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.Xbox360;
                        // The stored integer is cast to ControllerType without validation, so any
                        // number found there comes back as is, including a refined type such as
                        // XimNexus saved by ConvertAndSaveFromServiceType.
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.Xbox360);
                    }
                    catch
                    {
                        // Any exception from the registry calls yields the base type, so a read
                        // failure looks the same as a missing override.
                        return ControllerType.Xbox360;
                    }

                return ControllerType.Xbox360;
            // Same pattern; ConvertAndSaveFromServiceType can save ZeroWayAdapter for this code,
            // and this lookup then returns it.
            case (int)reWASDServiceControllerType.XboxOneGamepad:
                if (controllerId > 0)
                    try
                    {
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.XboxOneGamepad;
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.XboxOneGamepad);
                    }
                    catch
                    {
                        return ControllerType.XboxOneGamepad;
                    }

                return ControllerType.XboxOneGamepad;
            // Same pattern; a saved RazerWolverine2XboxUnified comes back here.
            // ConvertAndSaveFromServiceType returns the HoriFightingCommanderOctaXboxSvg type
            // without saving it, so this lookup does not restore that one.
            case (int)reWASDServiceControllerType.XboxOneSGamepad:
                if (controllerId > 0)
                    try
                    {
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.XboxOneSGamepad;
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.XboxOneSGamepad);
                    }
                    catch
                    {
                        return ControllerType.XboxOneSGamepad;
                    }

                return ControllerType.XboxOneSGamepad;
            // Same pattern; a saved HoriMiniDualshock4 comes back for this code.
            case (int)reWASDServiceControllerType.Dualshock4Gamepad:
                if (controllerId > 0)
                    try
                    {
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.Dualshock4Controller;
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.Dualshock4Controller);
                    }
                    catch
                    {
                        return ControllerType.Dualshock4Controller;
                    }

                return ControllerType.Dualshock4Controller;
            // Same pattern; a saved SonyDualSenseEdge comes back for this code.
            case (int)reWASDServiceControllerType.DualSenseGamepad:
                if (controllerId > 0)
                    try
                    {
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.DualSenseGamepad;
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.DualSenseGamepad);
                    }
                    catch
                    {
                        return ControllerType.DualSenseGamepad;
                    }

                return ControllerType.DualSenseGamepad;

            // Same pattern; a saved SonyDualSenseEdgeController comes back for this code.
            case (int)reWASDServiceControllerType.DualSenseController:
                if (controllerId > 0)
                    try
                    {
                        if (!RegistryHelper.ValueExists($"Controllers\\{controllerId}", "ControllerTypeEnum"))
                            return ControllerType.DualSenseController;
                        return (ControllerType)RegistryHelper.GetValue($"Controllers\\{controllerId}",
                            "ControllerTypeEnum", (int)ControllerType.DualSenseController);
                    }
                    catch
                    {
                        return ControllerType.DualSenseController;
                    }

                return ControllerType.DualSenseController;

            // Engine codes read a different value, EngineControllerType, with no existence check.
            // The integer is cast to the engine enum and mapped by ToControllerTypeEnum, and
            // HIDController is passed as GetValue's default.
            case (int)reWASDServiceControllerType.EngineHIDController:
                if (controllerId > 0)
                    try
                    {
                        return ((reWASDCommon.Infrastructure.Enums.EngineControllerType)RegistryHelper.GetValue(
                            $"Controllers\\{controllerId}",
                            "EngineControllerType",
                            (int)reWASDCommon.Infrastructure.Enums.EngineControllerType.HIDController)).ToControllerTypeEnum();
                    }
                    catch
                    {
                        // Failures in either the registry read or ToControllerTypeEnum land here,
                        // because both run inside the try.
                        return ControllerType.EngineHIDController;
                    }

                return ControllerType.EngineHIDController;
            // Same as the HID case, but with CombinedController as GetValue's default and
            // EngineCombinedController on failure or with no id.
            case (int)reWASDServiceControllerType.EngineCombinedController:
                if (controllerId > 0)
                    try
                    {
                        return ((reWASDCommon.Infrastructure.Enums.EngineControllerType)RegistryHelper.GetValue(
                            $"Controllers\\{controllerId}",
                            "EngineControllerType",
                            (int)reWASDCommon.Infrastructure.Enums.EngineControllerType.CombinedController)).ToControllerTypeEnum();
                    }
                    catch
                    {
                        return ControllerType.EngineCombinedController;
                    }

                return ControllerType.EngineCombinedController;

        }

        // In-range codes without their own case are looked up in SupportedControllers by
        // ServiceControllerType, and the first match in enumeration order wins. When nothing
        // matches, the ?. and ?? steps give OutOfSupported. This path also serves the four
        // Dualshock4 and DualSense PC and console controller codes, which
        // ConvertAndSaveFromServiceType rejects outright.
        return ControllersHelper.SupportedControllers
            .FirstOrDefault(x => x.Value.ServiceControllerType == physicalType).Value
            ?.ControllerType ?? ControllerType.OutOfSupported;
    }

    /// <summary>
    /// Detects the specific ControllerType for a reported device and records some results in the
    /// registry. Within each case, checks run in a fixed order and the first hit returns, so
    /// reordering changes which type wins when several could match. Only XimNexus, ZeroWayAdapter,
    /// RazerWolverine2XboxUnified, HoriMiniDualshock4 and the two DualSense Edge types are written.
    /// Other refinements are returned but not saved, so FromPhysicalType will not restore them.
    /// </summary>
    public static ControllerType ConvertAndSaveFromServiceType(uint physicalType, ushort vendorId = 0, ushort productId = 0, ulong controllerId = 0,
        bool isXimNexus = false, MachineType machineType = MachineType.Unknown)
    {
        // Same out-of-range guard as FromPhysicalType, returning 0 cast to ControllerType.
        if (physicalType > (uint)reWASDServiceControllerType.EngineCombinedToIntegratedXInput)
            return 0;

        switch (physicalType)
        {
            case (int)reWASDServiceControllerType.Xbox360Gamepad:
                // A known machine type is tried first and wins over every vendor and product
                // check, but only when its converted value is a gamepad. Otherwise detection
                // continues as if it were Unknown.
                if (machineType != MachineType.Unknown)
                {
                    // The result is cast to ControllerType twice below, once for the gamepad test
                    // and once for the return.
                    var controllerType = machineType.ConvertToControllerType();
                    if (ControllerTypeExtensions.IsGamepad((ControllerType)controllerType))
                    {
                        return (ControllerType)controllerType;
                    }
                }
                
                // These vendor and product tests run in this order and return without touching the
                // registry.
                if (UtilsCommon.IsVidPidLogitechXinput(vendorId, productId))
                    return ControllerType.LogitechXinput;
                if (UtilsCommon.IsVidPidPowerAMOGAXP5AP(vendorId, productId))
                    return ControllerType.PowerAMOGAXP5AP;
                if (UtilsCommon.IsVidPidHoriFightingCommanderOctaSonySvgPC(vendorId, productId))
                    return ControllerType.HoriFightingCommanderOctaSonySvgPC;
                // The isXimNexus flag is tested after the three vendor and product tests. A device
                // matching one of them is reported as that type even when the flag is set.
                if (isXimNexus)
                {
                    try
                    {
                        // ControllerTypeEnum holds the refined type, which FromPhysicalType reads
                        // back for the Xbox360 code. ServiceControllerTypeEnum holds the base type
                        // as a ControllerType value, not a service code. The key path uses
                        // controllerId as given, including 0.
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.XimNexus);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.Xbox360);
                    }
                    catch (Exception) {/* ignore the failure */}

                    // Returned even if a write failed; in that case a later FromPhysicalType call
                    // for this id gives Xbox360 or whatever value was stored before.
                    return ControllerType.XimNexus;
                }

                // Xbox360 is returned when the machine type, all three vendor and product tests
                // and the flag find nothing.
                return ControllerType.Xbox360;
            // For this code only the isXimNexus flag refines the type, yielding ZeroWayAdapter
            // rather than XimNexus. No vendor or product tests run.
            case (int)reWASDServiceControllerType.XboxOneGamepad:
                if (isXimNexus)
                {
                    try
                    {
                        // Same two-value write as the Xbox360 case, pairing ZeroWayAdapter with
                        // XboxOneGamepad as its base.
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.ZeroWayAdapter);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.XboxOneGamepad);
                    }
                    catch (Exception) {/* ignore the failure */}

                    return ControllerType.ZeroWayAdapter;
                }

                return ControllerType.XboxOneGamepad;
            case (int)reWASDServiceControllerType.XboxOneSGamepad:
                // The HoriFightingCommander test comes first and is returned unsaved; a
                // RazerWolverine2 match below is saved.
                if (UtilsCommon.IsVidPidHoriFightingCommanderOctaXboxSvg(vendorId, productId))
                    return ControllerType.HoriFightingCommanderOctaXboxSvg;
                if (UtilsCommon.IsVidPidRazerWolverine2(vendorId, productId))
                {
                    try
                    {
                        // Saved so FromPhysicalType returns RazerWolverine2XboxUnified for this id
                        // under the XboxOneSGamepad code.
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.RazerWolverine2XboxUnified);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.XboxOneSGamepad);
                    }
                    catch (Exception) { /* ignore the failure */ }

                    return ControllerType.RazerWolverine2XboxUnified;
                }

                return ControllerType.XboxOneSGamepad;
            case (int)reWASDServiceControllerType.Dualshock4Gamepad:
                // The HoriFightingCommander PS4 test comes before the HoriMiniDualshock4 test, and
                // only the latter is persisted.
                if (UtilsCommon.IsVidPidHoriFightingCommanderOctaSonySvgPS4(vendorId, productId))
                    return ControllerType.HoriFightingCommanderOctaSonySvgPS4;
                if (UtilsCommon.IsVidPidHoriMiniDualshock4(vendorId, productId))
                {
                    try
                    {
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.HoriMiniDualshock4);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.Dualshock4Controller);
                    }
                    catch (Exception) {/* ignore the failure */}

                    return ControllerType.HoriMiniDualshock4;
                }

                return ControllerType.Dualshock4Controller;
            case (int)reWASDServiceControllerType.DualSenseGamepad:
                // The HoriFightingCommander PS5 match is returned unsaved. A DualSense Edge match
                // is saved as SonyDualSenseEdge, with DualSenseGamepad as its base.
                if (UtilsCommon.IsVidPidHoriFightingCommanderOctaSonySvgPS5(vendorId, productId))
                    return ControllerType.HoriFightingCommanderOctaSonySvgPS5;
                if (UtilsCommon.IsVidPidSonyDualSenseEdge(vendorId, productId))
                {
                    try
                    {
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.SonyDualSenseEdge);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.DualSenseGamepad);
                    }
                    catch (Exception) {  /* ignore the failure */ }

                    return ControllerType.SonyDualSenseEdge;
                }

                return ControllerType.DualSenseGamepad;
            case (int)reWASDServiceControllerType.DualSenseController:
                // This code has only the Edge test, saved as SonyDualSenseEdgeController with
                // DualSenseController as its base.
                if (UtilsCommon.IsVidPidSonyDualSenseEdge(vendorId, productId))
                {
                    try
                    {
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ControllerTypeEnum",
                            (int)ControllerType.SonyDualSenseEdgeController);
                        RegistryHelper.SetValue($"Controllers\\{controllerId}", "ServiceControllerTypeEnum",
                            (int)ControllerType.DualSenseController);
                    }
                    catch (Exception) {  /* ignore the failure */ }

                    return ControllerType.SonyDualSenseEdgeController;
                }

                return ControllerType.DualSenseController;

            // The engine cases match FromPhysicalType exactly: they only read EngineControllerType
            // and write nothing.
            case (int)reWASDServiceControllerType.EngineHIDController:
                if (controllerId > 0)
                    try
                    {
                        return ((reWASDCommon.Infrastructure.Enums.EngineControllerType)RegistryHelper.GetValue(
                            $"Controllers\\{controllerId}",
                            "EngineControllerType",
                            (int)reWASDCommon.Infrastructure.Enums.EngineControllerType.HIDController)).ToControllerTypeEnum();
                    }
                    catch
                    {
                        return ControllerType.EngineHIDController;
                    }

                return ControllerType.EngineHIDController;
            case (int)reWASDServiceControllerType.EngineCombinedController:
                if (controllerId > 0)
                    try
                    {
                        return ((reWASDCommon.Infrastructure.Enums.EngineControllerType)RegistryHelper.GetValue(
                            $"Controllers\\{controllerId}",
                            "EngineControllerType",
                            (int)reWASDCommon.Infrastructure.Enums.EngineControllerType.CombinedController)).ToControllerTypeEnum();
                    }
                    catch
                    {
                        return ControllerType.EngineCombinedController;
                    }

                return ControllerType.EngineCombinedController;
            // These four codes are rejected as OutOfSupported here, while FromPhysicalType sends
            // them to the SupportedControllers lookup.
            case (int)reWASDServiceControllerType.Dualshock4ControllerPC:
            case (int)reWASDServiceControllerType.Dualshock4ControllerPS4:
            case (int)reWASDServiceControllerType.DualSenseControllerPC:
            case (int)reWASDServiceControllerType.DualSenseControllerPS5:
                return ControllerType.OutOfSupported;
        }

        // The remaining in-range codes use the same first-match SupportedControllers lookup as
        // FromPhysicalType.
        return ControllersHelper.SupportedControllers
            .FirstOrDefault(x => x.Value.ServiceControllerType == physicalType).Value
            ?.ControllerType ?? ControllerType.OutOfSupported;
    }

    /// <summary>
    /// Picks the virtual gamepad kind for a ControllerType. Every Dualshock4 and DualSense type,
    /// Edge ones included, shares the Dualshock kind. XboxOneGamepad, XboxOneSGamepad and both
    /// Elite types share XboxOne. Anything unlisted, such as engine, Hori, XimNexus or keyboard
    /// types, falls to XInput, the same result as Xbox360.
    /// </summary>
    public static VirtualGamepadType ToVirtualType(ControllerType ct)
    {
        return ct switch
        {
            ControllerType.Xbox360 => VirtualGamepadType.XInput,
            ControllerType.XboxOneGamepad => VirtualGamepadType.XboxOne,
            ControllerType.XboxOneSGamepad => VirtualGamepadType.XboxOne,
            ControllerType.XBoxElite => VirtualGamepadType.XboxOne,
            ControllerType.XBoxElite2 => VirtualGamepadType.XboxOne,
            ControllerType.Dualshock4Controller => VirtualGamepadType.Dualshock,
            ControllerType.Dualshock4ControllerPC => VirtualGamepadType.Dualshock,
            ControllerType.DualSenseController => VirtualGamepadType.Dualshock,
            ControllerType.DualSenseGamepad => VirtualGamepadType.Dualshock,
            ControllerType.SonyDualSenseEdge => VirtualGamepadType.Dualshock,
            ControllerType.SonyDualSenseEdgeController => VirtualGamepadType.Dualshock,
            ControllerType.DualShock3 => VirtualGamepadType.DualShock3,
            ControllerType.SwitchPro => VirtualGamepadType.SwitchPro,
            _ => VirtualGamepadType.XInput
        };
    }

    /// <summary>
    /// Returns the lighting support group, or null when a type has none. Unlisted types such as
    /// Xbox360, XBoxElite, XimNexus and the Hori types get null. The four JCIQPlusDualKB types fall
    /// in the NintendoOnline group here even though ToPeripheralType calls them DualKeyboard.
    /// </summary>
    public static LEDSupportedDevice? ToLEDSupportedType(ControllerType ct)
    {
        // Null is what unmatched types return, because the switch has no default.
        LEDSupportedDevice? supportedLEDsForController = null;
        switch (ct)
        {
            case ControllerType.EngineHIDController:
            case ControllerType.EngineCombinedController:
            case ControllerType.EnginePSHIDController:
            case ControllerType.EnginePSCombinedController:
            case ControllerType.EngineNSController:
            case ControllerType.EngineXInputController:
                supportedLEDsForController = LEDSupportedDevice.EngineController;
                break;
            case ControllerType.Dualshock4Controller:
            case ControllerType.Dualshock4ControllerPC:
                supportedLEDsForController = LEDSupportedDevice.DualShock4; break;
            case ControllerType.DualSenseController:
            case ControllerType.SonyDualSenseEdgeController:
            case ControllerType.DualSenseGamepad:
            case ControllerType.SonyDualSenseEdge:
                supportedLEDsForController = LEDSupportedDevice.DualSense; break;
            case ControllerType.PS3Navigation:
                supportedLEDsForController = LEDSupportedDevice.PS3Navigation; break;
            case ControllerType.DualShock3:
            case ControllerType.Dualshock3PCEMU:
                supportedLEDsForController = LEDSupportedDevice.DualShock3; break;
            case ControllerType.SwitchPro:
            case ControllerType.JoyConL:
            case ControllerType.JoyConR:
            case ControllerType.JoyConDual:
                supportedLEDsForController = LEDSupportedDevice.Nintendo; break;
            case ControllerType.JCMiniplusL:
            case ControllerType.JCMiniplusR:
            case ControllerType.JCMiniplusGCControllerPLUS:
            case ControllerType.JCIQPlusDualKB_LMP_NoTurbo:
            case ControllerType.JCIQPlusDualKB_LMP_R2Turbo:
            case ControllerType.JCIQPlusDualKB_RMP_NoTurbo:
            case ControllerType.JCIQPlusDualKB_RMP_R2Turbo:
                supportedLEDsForController = LEDSupportedDevice.NintendoOnline; break;
            case ControllerType.SteamController:
                supportedLEDsForController = LEDSupportedDevice.Steam; break;
            // Only XBoxElite2 has a group; XBoxElite is not listed.
            case ControllerType.XBoxElite2:
                supportedLEDsForController = LEDSupportedDevice.XBoxElite2; break;
            case ControllerType.XboxOneGamepad:
            case ControllerType.XboxOneSGamepad:
                supportedLEDsForController = LEDSupportedDevice.XBoxOneSX; break;
            // Logitech, RazerNourError, BigBenInterkactive, Questcon and SteelSeriesIOSMFi share
            // the Flydigi group with FlydigiVader201.
            case ControllerType.Logitech:
            case ControllerType.RazerNourError:
            case ControllerType.BigBenInterkactive:
            case ControllerType.Questcon:
            case ControllerType.SteelSeriesIOSMFi:
            case ControllerType.FlydigiVader201:
                supportedLEDsForController = LEDSupportedDevice.Flydigi; break;
            case ControllerType.Keyboard:
            case ControllerType.KeyboardNoMouse:
            case ControllerType.KeyboardInsteadMouse:
                supportedLEDsForController = LEDSupportedDevice.Keyboards; break;
            case ControllerType.Mouse:
                supportedLEDsForController = LEDSupportedDevice.Mice; break;
        }

        return supportedLEDsForController;
    }

    /// <summary>
    /// Returns the statistics value for a ControllerType as a ulong. Some types borrow another
    /// family's value: ZeroWayAdapter reports as XBOXONE_GAMEPAD, XimNexus as XBOX360, and the
    /// Logitech group as FLY_VADER_201.
    /// </summary>
    public static ulong ToStatsType(ControllerType ct)
    {
        // 0 remains the result for GenericHIDController and for every unlisted type, such as
        // OutOfSupported.
        ulong statType = 0;
        switch (ct)
        {
            case ControllerType.Xbox360: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_XBOX360; break;
            case ControllerType.XboxOneGamepad: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_XBOXONE_GAMEPAD; break;
            case ControllerType.XBoxElite:
            case ControllerType.XBoxElite2: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_ELITE2; break;
            case ControllerType.Dualshock4Controller:
            case ControllerType.Dualshock4ControllerPC: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_DS4_CONTROLLER; break;
            case ControllerType.DualSenseGamepad:
            case ControllerType.DualSenseController:
            case ControllerType.SonyDualSenseEdge:
            case ControllerType.SonyDualSenseEdgeController: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_DS_CONTROLLER; break;
            case ControllerType.DualShock3:
            case ControllerType.Dualshock3PCEMU: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_DUALSHOCK3; break;
            case ControllerType.PS3Navigation: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_PS3NAVIGATION; break;
            case ControllerType.SwitchPro:
            case ControllerType.JoyConDual: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_SWITCHPRO; break;
            case ControllerType.JoyConL:
            case ControllerType.JoyConR: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_JOYCON; break;
            case ControllerType.XboxSeriesX: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_XBOX_SERIES_X; break;
            case ControllerType.LogitechXinput: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_LOGITECH_GAMEPAD; break;
            case ControllerType.SteamController:
            case ControllerType.SteamDeck: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_STEAM; break;
            case ControllerType.GameCube:
            case ControllerType.GameCubeAdapter: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_GAMECUBE; break;
            case ControllerType.EightBitDo:
            case ControllerType.EightBitDoPro:
            case ControllerType.EightBitDoUltimate: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_EIGHTBITDO; break;
            case ControllerType.GameSirController:
            case ControllerType.GameSirControllerXInput: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_GAMESIR; break;
            case ControllerType.PowerAFusion:
            case ControllerType.PowerAMOGAXP5AP:
            case ControllerType.PowerAEnhanced: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_POWERA; break;
            case ControllerType.NaconRevolution: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_NACON; break;
            // These Flydigi variants use a value separate from FlydigiVader201, which is grouped
            // further down with other brands.
            case ControllerType.FlydigiApex2:
            case ControllerType.FlydigiVader201PC82PID:
            case ControllerType.FlydigiVader201PC83PID:
            case ControllerType.FlydigiVadet201onSwitch: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_FLY_VADER_201_PC82_PC83; break;
            case ControllerType.ThrustmasterESwap: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_THRUSTMASTER; break;
            case ControllerType.WiiRemote:
            case ControllerType.WiiRemoteNunchuk:
            case ControllerType.WiiClassic:
            case ControllerType.WiiUPro: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_WII; break;
            case ControllerType.Logitech:
            case ControllerType.RazerNourError:
            case ControllerType.BigBenInterkactive:
            case ControllerType.Questcon:
            case ControllerType.SteelSeriesIOSMFi:
            case ControllerType.FlydigiVader201: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_FLY_VADER_201; break;
            case ControllerType.JCMiniplusL:
            case ControllerType.JCMiniplusR:
            case ControllerType.JCMiniplusGCControllerPLUS:
            case ControllerType.JCIQPlusDualKB_LMP_NoTurbo:
            case ControllerType.JCIQPlusDualKB_LMP_R2Turbo:
            case ControllerType.JCIQPlusDualKB_RMP_NoTurbo:
            case ControllerType.JCIQPlusDualKB_RMP_R2Turbo: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_NINTENDO_ONLINE; break;
            case ControllerType.RazerWolverine2XboxUnified: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_RAZER_WOLVERINE2; break;
            case ControllerType.GoogleStadia: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_STADIA; break;
            case ControllerType.ZeroWayAdapter: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_XBOXONE_GAMEPAD; break;
            case ControllerType.XimNexus: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_XBOX360; break;
            case ControllerType.HoriMiniDualshock4:
            case ControllerType.HoriFightingCommanderOctaSonySvgPS5:
            case ControllerType.HoriFightingCommanderOctaSonySvgPS4:
            case ControllerType.HoriFightingCommanderOctaSonySvgPC:
            case ControllerType.HoriFightingCommanderOctaXboxSvg: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_HORI; break;
            // Explicit empty case: GenericHIDController keeps the 0 set above.
            case ControllerType.GenericHIDController: break;
            case ControllerType.EngineHIDController:
            case ControllerType.EnginePSHIDController:
            case ControllerType.EngineNSController:
            case ControllerType.EngineXInputController:
            case ControllerType.EngineCombinedController:
            case ControllerType.EnginePSCombinedController:
                statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_ENGINECONTROLLER;
                break;
            case ControllerType.Keyboard:
            case ControllerType.KeyboardNoMouse:
            case ControllerType.KeyboardInsteadMouse: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_KEYBOARD; break;
            case ControllerType.Mouse: statType = (ulong)StatsTypes.UNPLUGGEDCONTROLLER_MOUSE; break;
        } // switch (ct)

        return statType;
    }

    /// <summary>
    /// Combines the peripheral kinds of all given types with bitwise OR, so the result reports
    /// every kind present and duplicates add nothing. For example, Keyboard and Mouse give Keyboard
    /// | Mouse, and a list of gamepads gives Controller. An empty list gives 0 cast to
    /// PeripheralType, and a null list throws when the foreach starts.
    /// </summary>
    public static PeripheralType ToPeripheralType(List<ControllerType> controllerTypes)
    {
        // The value accumulates in a byte, so each member is narrowed to byte before it is
        // combined.
        byte peripheralType = 0;

        foreach (var controllerType in controllerTypes)
        {
            peripheralType |= (byte)ToPeripheralType(controllerType);
        }

        // Cast back so callers can test individual kinds on the combined value.
        return (PeripheralType)peripheralType;
    }

    /// <summary>
    /// Classifies one type: the keyboard variants as Keyboard, Mouse as Mouse, and the four
    /// JCIQPlusDualKB types as DualKeyboard. Everything else, including OutOfSupported and 0, is
    /// Controller.
    /// </summary>
    private static PeripheralType ToPeripheralType(ControllerType controllerType) =>
        controllerType switch
        {
            ControllerType.Keyboard => PeripheralType.Keyboard,
            ControllerType.KeyboardNoMouse => PeripheralType.Keyboard,
            ControllerType.KeyboardInsteadMouse => PeripheralType.Keyboard,
            ControllerType.Mouse => PeripheralType.Mouse,
            ControllerType.JCIQPlusDualKB_LMP_NoTurbo => PeripheralType.DualKeyboard,
            ControllerType.JCIQPlusDualKB_LMP_R2Turbo => PeripheralType.DualKeyboard,
            ControllerType.JCIQPlusDualKB_RMP_NoTurbo => PeripheralType.DualKeyboard,
            ControllerType.JCIQPlusDualKB_RMP_R2Turbo => PeripheralType.DualKeyboard,
            _ => PeripheralType.Controller
        };
}
