/*
 * Describes the controllers a profile targets and turns them into the forms the rest of the
 * program passes around: a semicolon-joined ID string and fixed 15-slot arrays of controller types
 * and IDs. Each ControllerProfileInfo is one device, and collections group devices under a family.
 * The array builders walk the collections in order and skip families marked None. After each
 * gamepad they may add slots for a matching entry of type 0x80000002, 0x80000001 or 0x60000000
 * taken from the full controller list. With validation on, the type array and the ID array are
 * filled in the same slot order.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using reWASDCommon.Utils.Converters;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.DataModels.ControllerProfileInfo
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ControllerProfileInfo
    {
        public ControllerType ControllerType { get; set; }
        public uint ServiceType { get; set; }
        /// <summary>
        /// An Id of 0 means none, and the CalculateID overloads leave such entries out.
        /// </summary>
        public ulong Id { get; set; } = 0;
        public ushort VendorId { get; set; }
        public ushort ProductId { get; set; }
        public bool AnalogTriggersPresent { get; set; }
        public bool GyroscopePresent { get; set; }
        public bool AccelerometerPresent { get; set; }
        public bool IsPS2 { get; set; }
        public bool TriggerRumbleMotorPresent { get; set; }
        public bool MotorRumbleMotorPresent { get; set; }
        public bool TouchpadPresent { get; set; } = false;
        public bool AdaptiveTriggersPresent { get; set; }
        /// <summary>
        /// Pairs this device with entries in the full controller list that share the same
        /// ContainerId.
        /// </summary>
        public Guid ContainerId { get; set; } = Guid.Empty;
        public bool RightHandDevice { get; set; } = false;
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class ControllerProfileInfoCollection
    {
        public ControllerFamily ControllerFamily { get; set; } = ControllerFamily.None;
        public List<ControllerProfileInfo> ControllerProfileInfos { get; set; } =
            new List<ControllerProfileInfo>();
    }

    public static class IControllerProfileInfoCollectionContainerExtensions
    {
        public static string CalculateID(this IControllerProfileInfoCollectionContainer zis)
        {
            var ret = string.Empty;
            // Returns null for a null list but an empty string for an empty list.
            if (zis.ControllerProfileInfoCollections == null) return null;

            foreach (var cpic in zis.ControllerProfileInfoCollections)
                ret += cpic.CalculateID() + ";";

            return ret.TrimEnd( ';' );
        }

        public static string CalculateID( this ControllerProfileInfoCollection cpic )
        {
            return cpic.ControllerProfileInfos.CalculateID();
        }

        public static string CalculateID( this List<ControllerProfileInfo> cpiArray )
        {
            var ret = string.Empty;
            foreach (var cpi in cpiArray)
            {
                // Zero IDs are skipped, so IDs 3, 0 and 8 give "3;8".
                if (cpi.Id != 0)
                    ret += cpi.Id.ToString() + ";";
            }
            return ret.TrimEnd( ';' );
        }

        public static ControllerType[] GetControllerTypes(
            this ControllerProfileInfoCollection[] controllerInfos,
            bool skipControllerTypeValidation = false,
            List<BelsaZo.REWASD_CONTROLLER_INFO> fullControllersList = null)
        {
            // Always 15 slots; any slot left unfilled keeps the enum's default value.
            var cta = new ControllerType[15];
            // Empty input yields 15 default slots, not null.
            if (controllerInfos.Length == 0) return cta;

            var index = 0;
            foreach (var cpic in controllerInfos)
            {
                if (cpic.ControllerFamily == ControllerFamily.None) continue;

                foreach (var cpi in cpic.ControllerProfileInfos)
                {
                    // With validation on, entries of type None take no slot; in skip mode they are
                    // kept. Both bounds equal 15, so entries beyond the fifteenth are dropped.
                    if (!skipControllerTypeValidation)
                        if (cpi.ControllerType == ControllerType.None
                            || index >= 15
                            || index >= cta.Length) continue;
                    if (skipControllerTypeValidation && index >= 15) continue;
                    if (skipControllerTypeValidation && index >= cta.Length) continue;
                    cta[index] = cpi.ControllerType;
                    index++;

                    // Only after a gamepad with a built-in keypad: the first full-list entry of
                    // type 0x80000002 with the same ContainerId takes the next slot. For example,
                    // gamepad A with a match followed by gamepad B fills slots A, A's extra entry,
                    // B.
                    if (index < cta.Length && cpi.ControllerType.IsGamepadWithBuiltInAnyKeypad() &&
                        fullControllersList != null &&
                        fullControllersList.Exists(x =>
                            x.Type == 0x80000002u &&
                            x.ContainerId == cpi.ContainerId))
                    {
                        // Uses the same predicate as Exists, so a match is known to exist here.
                        var kpi = fullControllersList.Find(x =>
                            x.Type == 0x80000002u &&
                            x.ContainerId == cpi.ContainerId);
                        cta[index] = ControllerTypeConverter.FromPhysicalType( kpi.Type );
                        index++;
                    }

                    // Same pattern for a gamepad with a built-in mouse and entries of type
                    // 0x80000001; a gamepad matching both gets both extra slots, keypad first.
                    if (index < cta.Length && cpi.ControllerType.IsGamepadWithBuiltInMouse() &&
                        fullControllersList != null &&
                        fullControllersList.Exists(x =>
                            x.Type == 0x80000001u &&
                            x.ContainerId == cpi.ContainerId))
                    {
                        var kpi = fullControllersList.Find(x =>
                            x.Type == 0x80000001u &&
                            x.ContainerId == cpi.ContainerId);
                        cta[index] = ControllerTypeConverter.FromPhysicalType( kpi.Type );
                        index++;
                    }

                    // Unlike the two cases above, this match ignores ContainerId, so every such
                    // handheld gets the same first 0x60000000 entry.
                    if ( index < cta.Length && cpi.ControllerType.IsHandheldDeviceWithSensor() && fullControllersList != null)
                    {
                        if ( fullControllersList.Exists(x =>
                            x.Type == 0x60000000u))
                        {
                            var sInfo = fullControllersList.Find(x =>
                                x.Type == 0x60000000u);
                            cta[index] = ControllerTypeConverter.FromPhysicalType(sInfo.Type);
                            index++;
                        }
                    }
                }
            }

            return cta;
        }

        public static UInt64[] GetControllerIds(
            this ControllerProfileInfoCollection[] controllerInfos,
            bool skipControllerTypeValidation = false,
            List<BelsaZo.REWASD_CONTROLLER_INFO> fullControllersList = null)
        {
            // Unfilled slots stay 0.
            var cta = new UInt64[15];
            if (controllerInfos.Length == 0) return cta;

            var index = 0;
            foreach (var cpic in controllerInfos)
            {
                if (cpic.ControllerFamily == ControllerFamily.None) continue;

                foreach (var cpi in cpic.ControllerProfileInfos)
                {
                    if (!skipControllerTypeValidation)
                        if (cpi.ControllerType == ControllerType.None
                            || index >= 15
                            || index >= cta.Length) continue;
                    if (skipControllerTypeValidation && index >= 15) continue;
                    if (skipControllerTypeValidation && index >= cta.Length) continue;
                    // In skip mode, an entry with Id 0 takes no slot in this array.
                    if (skipControllerTypeValidation && cpi.Id == 0) continue;
                    cta[index] = cpi.Id;
                    index++;

                    if (index < cta.Length && cpi.ControllerType.IsGamepadWithBuiltInAnyKeypad() &&
                        fullControllersList != null &&
                        fullControllersList.Exists(x =>
                            x.Type == 0x80000002u &&
                            x.ContainerId == cpi.ContainerId))
                    {
                        var kpi = fullControllersList.Find(x =>
                            x.Type == 0x80000002u &&
                            x.ContainerId == cpi.ContainerId);
                        // The extra slot holds the full-list entry's own Id, not a value from
                        // ControllerProfileInfo.
                        cta[index] = kpi.Id;
                        index++;
                    }

                    if (index < cta.Length && cpi.ControllerType.IsGamepadWithBuiltInMouse() &&
                        fullControllersList != null &&
                        fullControllersList.Exists(x =>
                            x.Type == 0x80000001u &&
                            x.ContainerId == cpi.ContainerId))
                    {
                        var kpi = fullControllersList.Find(x =>
                            x.Type == 0x80000001u &&
                            x.ContainerId == cpi.ContainerId);
                        cta[index] = kpi.Id;
                        index++;
                    }

                    if (index < cta.Length && cpi.ControllerType.IsHandheldDeviceWithSensor() && fullControllersList != null)
                    {
                        if (fullControllersList.Exists(x =>
                            x.Type == 0x60000000u))
                        {
                            var sInfo = fullControllersList.Find(x =>
                                x.Type == 0x60000000u);
                            cta[index] = sInfo.Id;
                            index++;
                        }
                    }
                }
            }

            return cta;
        }
    }
}
