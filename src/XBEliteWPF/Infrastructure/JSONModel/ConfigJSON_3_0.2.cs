/*
 * Converts between in-memory mapping settings and a versioned JSON config model. It turns a JSON
 * macro mode and its repeat, interval and delay numbers into a sequence type plus clamped ref
 * outputs. It builds a four-point horizontal and vertical stick curve from per-stick defaults
 * overridden by JSON curve points. Most of the remaining methods are get-or-create accessors over
 * the JSON tree, starting from a cached root field. Each accessor returns the existing node,
 * returns null when createOnDemand is false, or otherwise creates, attaches and returns a new one.
 * Device and group ids are stored one-based in the JSON, and the callers' indexes are shifted to
 * match.
 */
using JalraLia.NET.Common;
using JalraLia.NET.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        #region Macro and Key SeqType utilities

        /// <summary>
        /// Maps the nullable JSON mode to a lowercase mode string. It then sets the turbo or toggle
        /// flag, or, for repeat mode only, the repeat count, and clamps interval and key delay into
        /// the ref outputs. Each ref output is written only when its JSON value passes its check,
        /// so the caller's prior value stands otherwise. The return is HoldUntilRelease only for
        /// hold_until_release; every other mode returns Onetime, and its character travels in the
        /// flags and counts.
        /// </summary>
        private reWASDCommon.Infrastructure.Enums.MacroSequenceType ConvertToMacroSequenceType(
            reWASDConfigJSON_3_0.Mode? jsonmode,
            long? jsonRepeatCount,
            long? jsonRepeatInterval,
            long? jsonKeyDelay,
            ref bool turboFlag,
            ref bool toggleFlag,
            ref int repeatCount,
            ref int repeatInterval,
            ref int keyDelay)
        {
            // A null mode returns before any ref parameter is written, so flags, repeat count,
            // interval and key delay all stay as the caller passed them.
            if (jsonmode is null)
                return reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;

            string mode;
            if (jsonmode is not null)
            {
                // The mode string chosen here is what the Is...MacroSequenceType helpers and the
                // final comparisons test. An enum value outside the five listed cases returns
                // Onetime early, again leaving every ref untouched.
                switch (jsonmode)
                {
                    case reWASDConfigJSON_3_0.Mode.HoldUntilRelease:
                        mode = @"hold_until_release";
                        break;

                    case reWASDConfigJSON_3_0.Mode.Onetime:
                        mode = @"onetime";
                        break;

                    case reWASDConfigJSON_3_0.Mode.Repeat:
                        mode = @"repeat";
                        break;

                    case reWASDConfigJSON_3_0.Mode.Toggle:
                        mode = @"toggle";
                        break;

                    case reWASDConfigJSON_3_0.Mode.Turbo:
                        mode = @"turbo";
                        break;

                    default:
                        return reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
                }
            }
            else
                return reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;

            // At most one of the three branches runs. Flags are only ever set to true here and
            // never cleared, so a caller that passes true keeps true.
            if (IsTurboMacroSequenceType(mode))
                turboFlag = true;
            else if (IsToggleMacroSequenceType(mode))
                toggleFlag = true;
            else if (IsRepeatMacroSequenceType(mode))
            {
                // The repeat count is read only in repeat mode and only when positive, and is
                // capped at 9999; for example 12000 becomes 9999. A zero or negative count leaves
                // repeatCount as passed. A value beyond the Int32 range makes Convert.ToInt32
                // throw before the cap can apply.
                if (jsonRepeatCount is not null)
                {
                    if (jsonRepeatCount > 0)
                    {
                        repeatCount = Convert.ToInt32(jsonRepeatCount);
                        if (repeatCount > 9999)
                            repeatCount = 9999;
                    }
                }
            }

            // The interval is read for every mode, not only repeat, and must be strictly positive.
            if (jsonRepeatInterval is not null)
            {
                if (jsonRepeatInterval > 0)
                {
                    repeatInterval = Convert.ToInt32(jsonRepeatInterval);

                    // The cap depends on turboFlag as it stands after the branch above, including
                    // a true passed in by the caller. Turbo allows up to 60000; anything else
                    // allows up to 2550. For example, 5000 stays 5000 for turbo but becomes 2550
                    // for toggle.
                    if (turboFlag)
                    {
                        if (repeatInterval > 60000)
                            repeatInterval = 60000;
                    }
                    else
                    {
                        if (repeatInterval > 2550)
                            repeatInterval = 2550;
                    }
                }
            }

            // Unlike the interval, a key delay of zero is accepted and written. Values above 500
            // are capped; for example 750 becomes 500.
            if (jsonKeyDelay is not null)
            {
                if (jsonKeyDelay >= 0)
                {
                    keyDelay = Convert.ToInt32(jsonKeyDelay);
                    if (keyDelay > 500)
                        keyDelay = 500;
                }
            }

            // Only hold_until_release gets its own return value. Turbo, toggle, repeat and onetime
            // all fall through to Onetime.
            if (mode == @"hold_until_release")
                return reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
            else if (mode == @"onetime")
                return reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;

            return reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
        }

        #endregion Macro and Key SeqType utilities

        #region Stick deflection

        /// <summary>
        /// Starts from a blank deflection and fills default points 0 and 2 according to the stick
        /// kind. It mirrors those into points 1 and 3 and into the vertical axis, then overlays
        /// JSON points by Id, where Id 1 to 4 map to indexes 0 to 3. The two axes are overlaid
        /// independently. Null curves, null Points, or a null or empty axis list keep that axis's
        /// defaults.
        /// </summary>
        private BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection([CanBeNull] reWASDConfigJSON_3_0.Curves curves, reWASDCommon.Infrastructure.Enums.Stick stick)
        {
            // Defaults
            BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // Only indexes 0 and 2 get explicit defaults in each of the three branches; indexes 1
            // and 3 are filled by the copies below.
            if (stick == reWASDCommon.Infrastructure.Enums.Stick.Gyro)
            {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8000;
                stickDeflection.HorizontalPoint[0].NewValue = 16000;
                stickDeflection.HorizontalPoint[2].TravelDistance = 16384;
                stickDeflection.HorizontalPoint[2].NewValue = 32768;
            }
            else if (stick == reWASDCommon.Infrastructure.Enums.Stick.TrackPad1 || stick == reWASDCommon.Infrastructure.Enums.Stick.TrackPad2)
            {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 9584;
                stickDeflection.HorizontalPoint[2].TravelDistance = 28000;
                stickDeflection.HorizontalPoint[2].NewValue = 32768;
            }
            else
            {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 8195;
                stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
                stickDeflection.HorizontalPoint[2].NewValue = 24575;
            }

            // Point 1 copies point 0 and point 3 copies point 2, and the vertical axis copies the
            // horizontal one. A curve with no JSON points therefore has two distinct points per
            // axis, the same on both axes.
            stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
            stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];
            stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
            stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
            stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
            stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];

            // With no curve data, the defaults built above are the whole result.
            if (curves == null)
                return stickDeflection;

            // A null Points object and a null list are treated alike. An empty list also skips the
            // overlay, so its defaults survive.
            List<reWASDConfigJSON_3_0.AnalogButtonId> horizontal = curves.Points?.Horizontal;
            if (horizontal != null)
            {
                if (horizontal.Count > 0)
                {
                    // Id 1 overwrites index 0. If several entries share an Id, Find takes the
                    // first.
                    if (horizontal.Exists(x => x.Id == 1))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId FirstPoint = horizontal.Find(x => x.Id == 1);
                        stickDeflection.HorizontalPoint[0].TravelDistance = (ushort)FirstPoint.Travel;
                        stickDeflection.HorizontalPoint[0].NewValue = (ushort)FirstPoint.Value;
                    }

                    // Id 2 without Id 3 is stored at index 2 instead of index 1, and index 1
                    // becomes a copy of index 0. For example, ids 1, 2 and 4 give points [p1, p1,
                    // p2, p4]. When Id 3 is present, Id 2 goes to index 1.
                    if (horizontal.Exists(x => x.Id == 2))
                    {
                        if (!horizontal.Exists(x => x.Id == 3))
                        {
                            stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                            reWASDConfigJSON_3_0.AnalogButtonId FourthPoint1 = horizontal.Find(x => x.Id == 2);
                            stickDeflection.HorizontalPoint[2].TravelDistance = (ushort)FourthPoint1.Travel;
                            stickDeflection.HorizontalPoint[2].NewValue = (ushort)FourthPoint1.Value;
                        }
                        else
                        {
                            reWASDConfigJSON_3_0.AnalogButtonId SecondPoint = horizontal.Find(x => x.Id == 2);
                            stickDeflection.HorizontalPoint[1].TravelDistance = (ushort)SecondPoint.Travel;
                            stickDeflection.HorizontalPoint[1].NewValue = (ushort)SecondPoint.Value;
                        }
                    }

                    // Id 3 always takes index 2, replacing whatever the Id 2 branch may have put
                    // there.
                    if (horizontal.Exists(x => x.Id == 3))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId ThirdPoint = horizontal.Find(x => x.Id == 3);
                        stickDeflection.HorizontalPoint[2].TravelDistance = (ushort)ThirdPoint.Travel;
                        stickDeflection.HorizontalPoint[2].NewValue = (ushort)ThirdPoint.Value;
                    }
                    // Once the list is non-empty, index 3 is reset to index 2, so the default
                    // point 3 never survives. Only Id 4 gives index 3 its own value. For example,
                    // ids 1 and 3 alone give [p1, default, p3, p3].
                    stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

                    if (horizontal.Exists(x => x.Id == 4))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId FourthPoint = horizontal.Find(x => x.Id == 4);
                        stickDeflection.HorizontalPoint[3].TravelDistance = (ushort)FourthPoint.Travel;
                        stickDeflection.HorizontalPoint[3].NewValue = (ushort)FourthPoint.Value;
                    }
                }
            }

            // The vertical axis follows the same Id rules. Its starting values are the per-stick
            // defaults copied earlier, not the JSON horizontal points, so a horizontal-only curve
            // leaves vertical at its defaults.
            List<reWASDConfigJSON_3_0.AnalogButtonId> vertical = curves.Points?.Vertical;
            if (vertical != null)
            {
                if (vertical.Count > 0)
                {
                    if (vertical.Exists(x => x.Id == 1))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId FirstPoint = vertical.Find(x => x.Id == 1);
                        stickDeflection.VerticalPoint[0].TravelDistance = (ushort)FirstPoint.Travel;
                        stickDeflection.VerticalPoint[0].NewValue = (ushort)FirstPoint.Value;
                    }

                    if (vertical.Exists(x => x.Id == 2))
                    {
                        if (!vertical.Exists(x => x.Id == 3))
                        {
                            stickDeflection.VerticalPoint[1] = stickDeflection.VerticalPoint[0];
                            reWASDConfigJSON_3_0.AnalogButtonId SecondPoint1 = vertical.Find(x => x.Id == 2);
                            stickDeflection.VerticalPoint[2].TravelDistance = (ushort)SecondPoint1.Travel;
                            stickDeflection.VerticalPoint[2].NewValue = (ushort)SecondPoint1.Value;
                        }
                        else
                        {
                            reWASDConfigJSON_3_0.AnalogButtonId SecondPoint = vertical.Find(x => x.Id == 2);
                            stickDeflection.VerticalPoint[1].TravelDistance = (ushort)SecondPoint.Travel;
                            stickDeflection.VerticalPoint[1].NewValue = (ushort)SecondPoint.Value;
                        }
                    }

                    if (vertical.Exists(x => x.Id == 3))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId ThirdPoint = vertical.Find(x => x.Id == 3);
                        stickDeflection.VerticalPoint[2].TravelDistance = (ushort)ThirdPoint.Travel;
                        stickDeflection.VerticalPoint[2].NewValue = (ushort)ThirdPoint.Value;
                    }
                    stickDeflection.VerticalPoint[3] = stickDeflection.VerticalPoint[2];

                    if (vertical.Exists(x => x.Id == 4))
                    {
                        reWASDConfigJSON_3_0.AnalogButtonId FourthPoint = vertical.Find(x => x.Id == 4);
                        stickDeflection.VerticalPoint[3].TravelDistance = (ushort)FourthPoint.Travel;
                        stickDeflection.VerticalPoint[3].NewValue = (ushort)FourthPoint.Value;
                    }
                }
            }

            return stickDeflection;
        }

        #endregion Stick deflection

        #region json utilities

        /// <summary>
        /// Builds an empty root model with no config, mappings, devices or lists set.
        /// </summary>
        private reWASDConfigJSON_3_0.RewasdJson JsonCreate()
        {
            return new reWASDConfigJSON_3_0.RewasdJson();
        }

        /// <summary>
        /// Returns the cached root when present. Its default flag is false, unlike most accessors
        /// here, so a plain call never creates a root. With true, a new root is stored in the
        /// cached field, and later calls return that same instance.
        /// </summary>
        private reWASDConfigJSON_3_0.RewasdJson JsonGet(bool createOnDemand = false)
        {
            if (_reWASDconfigJson is not null)
                return _reWASDconfigJson;

            if (!createOnDemand)
                return null;

            _reWASDconfigJson = JsonCreate();
            return _reWASDconfigJson;
        }

        /// <summary>
        /// A null root returns null even when createOnDemand is true; only the Config node is ever
        /// created here.
        /// </summary>
        private reWASDConfigJSON_3_0.RewasdJsonConfig JsonGetConfig(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.Config is not null)
                return json.Config;

            if (!createOnDemand)
                return null;

            json.Config = new reWASDConfigJSON_3_0.RewasdJsonConfig();
            return json.Config;
        }

        /// <summary>
        /// Returns false only when the config exists and MinTimeUnit is exactly 1. A null root, a
        /// missing config or a null MinTimeUnit all return true. The config is looked up with
        /// createOnDemand false, so this check never adds a config node.
        /// </summary>
        private bool IsConvertPauseUnitsToMs(ref reWASDConfigJSON_3_0.RewasdJson json)
        {
            // Default
            if (json is null)
                return true;

            reWASDConfigJSON_3_0.RewasdJsonConfig rewasdconfig = JsonGetConfig(ref json, false);
            if (rewasdconfig is null)
                return true;

            if (rewasdconfig.MinTimeUnit is not null)
            {
                if (rewasdconfig.MinTimeUnit == 1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Passes its own flag to JsonGetConfig, so with true one call can create both the config
        /// and its Led node. With false, a missing config returns null.
        /// </summary>
        private reWASDConfigJSON_3_0.LedClass JsonGetConfigLedClass(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            reWASDConfigJSON_3_0.RewasdJsonConfig config = JsonGetConfig(ref json, createOnDemand);
            if (config is null)
                return null;

            if (config.Led is not null)
                return config.Led;

            if (!createOnDemand)
                return null;

            config.Led = new reWASDConfigJSON_3_0.LedClass();
            return config.Led;
        }

        /// <summary>
        /// Unlike the root-based accessors, a null LedClass with createOnDemand true is replaced in
        /// the caller's ref variable by a new LedClass. This method attaches that new object to no
        /// config.
        /// </summary>
        private reWASDConfigJSON_3_0.LedDefaultClass JsonGetConfigLedDefaultClass(ref reWASDConfigJSON_3_0.LedClass ledClass, bool createOnDemand = true)
        {
            if (ledClass is null)
            {
                if (!createOnDemand)
                    return null;

                ledClass = new reWASDConfigJSON_3_0.LedClass();
            }

            if (ledClass.Default is not null)
                return ledClass.Default;

            if (!createOnDemand)
                return null;

            ledClass.Default = new reWASDConfigJSON_3_0.LedDefaultClass();
            return ledClass.Default;
        }

        /// <summary>
        /// Handles a null LedClass the same way as the default accessor above: a new one is written
        /// back through ref when creating, and is left unattached here.
        /// </summary>
        private List<reWASDConfigJSON_3_0.LedShiftElement> JsonGetConfigLedShiftElementList(ref reWASDConfigJSON_3_0.LedClass ledClass, bool createOnDemand = true)
        {
            if (ledClass is null)
            {
                if (!createOnDemand)
                    return null;

                ledClass = new reWASDConfigJSON_3_0.LedClass();
            }

            if (ledClass.Shifts is not null)
                return ledClass.Shifts;

            if (!createOnDemand)
                return null;

            ledClass.Shifts = new List<reWASDConfigJSON_3_0.LedShiftElement>();
            return ledClass.Shifts;
        }

        /// <summary>
        /// Works on the root's shift list with the usual get-or-create rule; a null root always
        /// yields null.
        /// </summary>
        private List<reWASDConfigJSON_3_0.Shift> JsonGetShiftList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.Shifts is not null)
                return json.Shifts;

            if (!createOnDemand)
                return null;

            json.Shifts = new List<reWASDConfigJSON_3_0.Shift>();
            return json.Shifts;
        }

        /// <summary>
        /// Works on the root's mapping list with the usual get-or-create rule.
        /// </summary>
        private List<reWASDConfigJSON_3_0.Mapping> JsonGetMappingList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.Mappings is not null)
                return json.Mappings;

            if (!createOnDemand)
                return null;

            json.Mappings = new List<reWASDConfigJSON_3_0.Mapping>();
            return json.Mappings;
        }

        /// <summary>
        /// Works on the root's user command list with the usual get-or-create rule.
        /// GetUserCommandId below relies on it.
        /// </summary>
        private List<reWASDConfigJSON_3_0.UserCommandElement> JsonGetUserCommandsList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.UserCommands is not null)
                return json.UserCommands;

            if (!createOnDemand)
                return null;

            json.UserCommands = new List<reWASDConfigJSON_3_0.UserCommandElement>();
            return json.UserCommands;
        }

        /// <summary>
        /// Finds the user command whose Type equals the command's CommandId and returns its Id.
        /// When it is missing and createOnDemand is true, a new element is added with Id one above
        /// the current maximum, or 1 for an empty list; for example, existing ids 1, 2 and 5 give
        /// 6, so gaps are not reused. Ids created here start at 1. Zero is returned for a null root
        /// or command, or when nothing is found and creation is off.
        /// </summary>
        private long GetUserCommandId(ref reWASDConfigJSON_3_0.RewasdJson json, XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.BaseRewasdUserCommand ruc, bool createOnDemand = true)
        {
            if (json is null || ruc is null)
                return 0;

            List<reWASDConfigJSON_3_0.UserCommandElement> list = JsonGetUserCommandsList(ref json, createOnDemand);
            if (list is null)
                return 0;

            reWASDConfigJSON_3_0.UserCommandElement userCommand = list.Find(x => x.Type == ruc.CommandId);
            if (userCommand is null)
            {
                if (!createOnDemand)
                    return 0;

                // The Max branch runs only when the list is non-empty, so Max never sees an empty
                // sequence.
                long index = list.Count == 0 ? 1 : list.Max(x => x.Id) + 1;

                userCommand = new reWASDConfigJSON_3_0.UserCommandElement()
                {
                    Id = index,
                    Type = ruc.CommandId,
                    Name = ruc.Description
                };

                list.Add(userCommand);
            }

            return userCommand.Id;
        }

        /// <summary>
        /// Works on the root's mask list with the usual get-or-create rule.
        /// </summary>
        private List<reWASDConfigJSON_3_0.Mask> JsonGetMaskList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.Masks is not null)
                return json.Masks;

            if (!createOnDemand)
                return null;

            json.Masks = new List<reWASDConfigJSON_3_0.Mask>();
            return json.Masks;
        }

        /// <summary>
        /// When creating, a null config is replaced in the caller's ref variable by a new config
        /// that this method attaches to no root. The process name list is then created on it as
        /// needed.
        /// </summary>
        private List<string> JsonGetConfigProcessNames(ref reWASDConfigJSON_3_0.RewasdJsonConfig jsonConfig, bool createOnDemand = true)
        {
            if (jsonConfig is null)
            {
                if (!createOnDemand)
                    return null;

                jsonConfig = new reWASDConfigJSON_3_0.RewasdJsonConfig();
            }

            if (jsonConfig.ProcessNames is not null)
                return jsonConfig.ProcessNames;

            if (!createOnDemand)
                return null;

            jsonConfig.ProcessNames = new List<string>();
            return jsonConfig.ProcessNames;
        }

        /// <summary>
        /// Gets or creates the root's Devices node, which holds both the hardware list and the
        /// group list.
        /// </summary>
        private reWASDConfigJSON_3_0.Devices JsonGetDevices(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            if (json.Devices is not null)
                return json.Devices;

            if (!createOnDemand)
                return null;

            json.Devices = new reWASDConfigJSON_3_0.Devices();
            return json.Devices;
        }

        /// <summary>
        /// Chains through JsonGetDevices with the same flag, so with true one call can create both
        /// Devices and its Hardware list.
        /// </summary>
        private List<reWASDConfigJSON_3_0.HardwareDevice> JsonGetDevicesHardwareList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            reWASDConfigJSON_3_0.Devices devices = JsonGetDevices(ref json, createOnDemand);
            if (devices is null)
                return null;

            if (devices.Hardware is not null)
                return devices.Hardware;

            if (!createOnDemand)
                return null;

            devices.Hardware = new List<reWASDConfigJSON_3_0.HardwareDevice>();
            return devices.Hardware;
        }

        /// <summary>
        /// Takes a zero-based deviceIndex. Lookup and creation both use Id deviceIndex + 1, so
        /// index 0 becomes Id 1. The match is by Id alone, so an existing entry with that Id is
        /// returned whatever its name, type or group. A groupIndex of -1 leaves GroupId unset;
        /// otherwise it is stored one-based, so groupIndex 0 gives GroupId 1.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareDevice GetGamepadHardware(ref reWASDConfigJSON_3_0.RewasdJson json, byte deviceIndex, bool createOnDemand = true, int groupIndex = -1)
        {
            // The hardware list is fetched with the same createOnDemand, so it is not created
            // when createOnDemand is false.
            List<reWASDConfigJSON_3_0.HardwareDevice> hardwareList = JsonGetDevicesHardwareList(ref json, createOnDemand);
            if (hardwareList is null)
                return null;

            reWASDConfigJSON_3_0.HardwareDevice hardware = JsonGetDeviceHardware(deviceIndex, ref hardwareList);
            if (hardware is not null)
                return hardware;

            if (!createOnDemand)
                return null;

            hardware = new reWASDConfigJSON_3_0.HardwareDevice()
            {
                Id = deviceIndex + 1,
                Name = @"gamepad"
            };

            if (groupIndex != -1)
                hardware.GroupId = groupIndex + 1;

            hardwareList.Add(hardware);

            return hardware;
        }

        /// <summary>
        /// Here deviceIndex is already one-based. The lookup passes deviceIndex - 1, and
        /// JsonGetDeviceHardware adds the one back, and a new entry gets Id = deviceIndex. So
        /// peripheral index 3 means Id 3, while gamepad index 3 means Id 4. Both kinds share one
        /// hardware list and match by Id only.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareDevice GetPeripheralHardware(ref reWASDConfigJSON_3_0.RewasdJson json, byte groupIndex, byte deviceIndex, string name, reWASDConfigJSON_3_0.HardwareDeviceType? type, bool createOnDemand = true)
        {
            // The device list is always created. GroupId is stored one-based.
            List<reWASDConfigJSON_3_0.HardwareDevice> hardwareList = JsonGetDevicesHardwareList(ref json, true);
            if (hardwareList is null)
                return null;

            // The byte is promoted to int before the subtraction, so deviceIndex 0 looks up Id 0
            // rather than wrapping around.
            reWASDConfigJSON_3_0.HardwareDevice hardware = JsonGetDeviceHardware(deviceIndex - 1, ref hardwareList);

            if (hardware is not null)
                return hardware;

            if (!createOnDemand)
                return null;

            // Type is set only when supplied, so a null type leaves the new device's Type unset.
            if (type is not null)
                hardware = new reWASDConfigJSON_3_0.HardwareDevice()
                {
                    Id = deviceIndex,
                    Name = name,
                    Type = type,
                    GroupId = groupIndex + 1
                };
            else
                hardware = new reWASDConfigJSON_3_0.HardwareDevice()
                {
                    Id = deviceIndex,
                    Name = name,
                    GroupId = groupIndex + 1
                };

            hardwareList.Add(hardware);

            return hardware;
        }

        /// <summary>
        /// Matches on both the one-based Id and the exact Name. An existing group with the same Id
        /// but another name is not matched, so with createOnDemand true a second group with that Id
        /// is added. The group list is always fetched with creation on, whatever the flag.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareGroup JsonGetGroup(ref reWASDConfigJSON_3_0.RewasdJson json, byte groupIndex, string description, bool createOnDemand = true)
        {
            List<reWASDConfigJSON_3_0.HardwareGroup> hardwareGroups = JsonGetGroupsHardwareList(ref json, true);
            if (hardwareGroups is null)
                return null;

            if (hardwareGroups.Exists(x => x.Id == (groupIndex + 1) && x.Name == description))
                return hardwareGroups.Find(x => x.Id == (groupIndex + 1) && x.Name == description);

            if (!createOnDemand)
                return null;

            reWASDConfigJSON_3_0.HardwareGroup hardwareGroup = new reWASDConfigJSON_3_0.HardwareGroup()
            {
                Id = groupIndex + 1,
                Name = description
            };

            hardwareGroups.Add(hardwareGroup);

            return hardwareGroup;
        }

        /// <summary>
        /// Chains through JsonGetDevices with the same flag, as the hardware list accessor does.
        /// </summary>
        private List<reWASDConfigJSON_3_0.HardwareGroup> JsonGetGroupsHardwareList(ref reWASDConfigJSON_3_0.RewasdJson json, bool createOnDemand = true)
        {
            if (json is null)
                return null;

            reWASDConfigJSON_3_0.Devices devices = JsonGetDevices(ref json, createOnDemand);
            if (devices is null)
                return null;

            if (devices.Groups is not null)
                return devices.Groups;

            if (!createOnDemand)
                return null;

            devices.Groups = new List<reWASDConfigJSON_3_0.HardwareGroup>();
            return devices.Groups;
        }

        /// <summary>
        /// Converts the zero-based index to the stored one-based Id, so 0 finds Id 1. A null or
        /// empty list returns null. When Ids repeat, Find returns the first match.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareDevice JsonGetDeviceHardware(int deviceIndex, ref List<reWASDConfigJSON_3_0.HardwareDevice> hardwareDevices)
        {
            if (hardwareDevices is null)
                return null;

            if (hardwareDevices.Count == 0)
                return null;

            if (!hardwareDevices.Exists(x => x.Id == (deviceIndex + 1)))
                return null;

            return hardwareDevices.Find(x => x.Id == (deviceIndex + 1));
        }

        /// <summary>
        /// The shiftId is matched as given, with no offset; callers apply their own, as
        /// GetTouchpadHardware does. A new entry has only ShiftId set. With creation off, a missing
        /// list or missing entry both yield null.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareDeviceShift JsonGetDeviceHardwareShift(ref reWASDConfigJSON_3_0.HardwareDevice hardwareDevice, int shiftId, bool createOnDemand = true)
        {
            if (hardwareDevice is null)
                return null;

            if (hardwareDevice.Shifts is null)
            {
                if (!createOnDemand)
                    return null;

                hardwareDevice.Shifts = new List<reWASDConfigJSON_3_0.HardwareDeviceShift>();
            }

            if (!hardwareDevice.Shifts.Exists(x => x.ShiftId == shiftId))
            {
                if (createOnDemand)
                {
                    hardwareDevice.Shifts.Add(new reWASDConfigJSON_3_0.HardwareDeviceShift()
                    {
                        ShiftId = shiftId
                    });
                }
                else
                {
                    return null;
                }
            }

            return hardwareDevice.Shifts.Find(x => x.ShiftId == shiftId);
        }

        /// <summary>
        /// Gets or creates the device's Default section; a null device always yields null.
        /// </summary>
        private reWASDConfigJSON_3_0.HardwareDeviceDefault JsonGetDeviceHardwareDefault(ref reWASDConfigJSON_3_0.HardwareDevice hardwareDevice, bool createOnDemand = true)
        {
            if (hardwareDevice is null)
                return null;

            if (hardwareDevice.Default is not null)
                return hardwareDevice.Default;

            if (!createOnDemand)
                return null;

            hardwareDevice.Default = new reWASDConfigJSON_3_0.HardwareDeviceDefault();
            return hardwareDevice.Default;
        }

        /// <summary>
        /// When creating, this fills in whatever is missing along the path: the default section,
        /// its touchpad list, and a touchpad with the given Id. A new touchpad starts in Analog
        /// mode. A null default section is replaced in the caller's ref variable, and this method
        /// attaches that replacement to no device.
        /// </summary>
        private reWASDConfigJSON_3_0.TouchpadElement JsonGetDeviceHardwareTouchpad(ref reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware, int id, bool createOnDemand = true)
        {
            if (defaultHardware is null && createOnDemand)
                defaultHardware = new reWASDConfigJSON_3_0.HardwareDeviceDefault();

            if (defaultHardware is null)
                return null;

            if (defaultHardware.Touchpads is null && createOnDemand)
                defaultHardware.Touchpads = new List<reWASDConfigJSON_3_0.TouchpadElement>();

            if (defaultHardware.Touchpads is null)
                return null;

            if (!defaultHardware.Touchpads.Exists(x => x.Id == id))
            {
                if (createOnDemand)
                {
                    defaultHardware.Touchpads.Add(new reWASDConfigJSON_3_0.TouchpadElement()
                    {
                        Id = id,
                        Mode = reWASDConfigJSON_3_0.TouchpadMode.Analog
                    });
                }
                else
                {
                    return null;
                }
            }

            return defaultHardware.Touchpads.Find(x => x.Id == id);
        }

        /// <summary>
        /// Applies the same rules as the default-section overload, but on a shift section: missing
        /// pieces are created only when createOnDemand is true. A new shift section made here has
        /// no ShiftId set and is attached to nothing.
        /// </summary>
        private reWASDConfigJSON_3_0.TouchpadElement JsonGetDeviceHardwareTouchpad(ref reWASDConfigJSON_3_0.HardwareDeviceShift shiftHardware, int id, bool createOnDemand = true)
        {
            if (shiftHardware is null && createOnDemand)
                shiftHardware = new reWASDConfigJSON_3_0.HardwareDeviceShift();

            if (shiftHardware is null)
                return null;

            if (shiftHardware.Touchpads is null && createOnDemand)
                shiftHardware.Touchpads = new List<reWASDConfigJSON_3_0.TouchpadElement>();

            if (shiftHardware.Touchpads is null)
                return null;

            if (!shiftHardware.Touchpads.Exists(x => x.Id == id))
            {
                if (createOnDemand)
                {
                    shiftHardware.Touchpads.Add(new reWASDConfigJSON_3_0.TouchpadElement()
                    {
                        Id = id,
                        Mode = reWASDConfigJSON_3_0.TouchpadMode.Analog
                    });
                }
                else
                {
                    return null;
                }
            }

            return shiftHardware.Touchpads.Find(x => x.Id == id);
        }

        /// <summary>
        /// Only reads: every inner call passes createOnDemand false, so a missing device, section
        /// or touchpad returns null and nothing is added to the tree. deviceIndex is zero-based, as
        /// for gamepads. isShift picks the default section or the shift section whose ShiftId is
        /// the shiftNum enum value plus one.
        /// </summary>
        private reWASDConfigJSON_3_0.TouchpadElement GetTouchpadHardware(byte deviceIndex, ref reWASDConfigJSON_3_0.RewasdJson json, int id, bool isShift, reWASDCommon.Enums.ShiftModificatorNum shiftNum = reWASDCommon.Enums.ShiftModificatorNum.Shift1)
        {
            if (json is null)
                return null;

            List<reWASDConfigJSON_3_0.HardwareDevice> hardwareList = JsonGetDevicesHardwareList(ref json, false);
            if (hardwareList is null)
                return null;

            reWASDConfigJSON_3_0.HardwareDevice hardware = JsonGetDeviceHardware(deviceIndex, ref hardwareList);
            if (hardware is null)
                return null;

            if (!isShift)
            {
                reWASDConfigJSON_3_0.HardwareDeviceDefault defaultHardware = JsonGetDeviceHardwareDefault(ref hardware, false);
                if (defaultHardware is not null)
                    return JsonGetDeviceHardwareTouchpad(ref defaultHardware, id, false);
            }
            else
            {
                reWASDConfigJSON_3_0.HardwareDeviceShift shift = JsonGetDeviceHardwareShift(ref hardware, (int)shiftNum + 1, false);
                if (shift is not null)
                    return JsonGetDeviceHardwareTouchpad(ref shift, id, false);
            }

            return null;
        }

        #endregion json utilities
    }
}
