/*
 * Holds the four-slot profile set of one controller group: per-slot arrays of enabled flags,
 * service ids, profiles, states and amiibo data, all indexed 0 to 3, plus a separate slot manager
 * profile. CreateBlankInstance allocates these arrays and tags every profile's GuiContext with the
 * wrapper id and slot; the query methods index the arrays directly, so they need that allocation.
 * Device queries read the Id and Type arrays of the first profile with user config, while slot
 * queries scan Enabled.
 */
using reWASDCommon.Utils;
using BelsaZo;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XBEliteWPF.Infrastructure
{
    public class REWASD_CONTROLLER_PROFILE_EX
    {
        /// <summary>
        /// Placed in the upper 32 bits of every GuiContext built by CreateBlankInstance.
        /// </summary>
        public uint SlotsWrapperId;
        /// <summary>
        /// Sized 15, unlike the four-entry slot arrays; HasMouse and HasKeyboard search it for
        /// fixed type codes.
        /// </summary>
        public uint[] ControllerPhysicalTypes;
        public uint SlotManagerSessionId;
        public ushort SlotManagerProfileId;
        public REWASD_CONTROLLER_PROFILE SlotManagerProfile;
        /// <summary>
        /// Enabled, the service id arrays, Profiles, ProfilesState, both ExternalClient arrays and
        /// Amiibo share one index: entry i belongs to slot i.
        /// </summary>
        public bool[] Enabled;
        public uint[] ServiceSessionIds;
        public ushort[] ServiceProfileIds;
        public REWASD_CONTROLLER_PROFILE[] Profiles;
        public REWASD_GET_PROFILE_STATE_RESPONSE[] ProfilesState;
        public bool[] ExternalClientDisconnected;
        public int[] ExternalClientReconnectTryCounter;
        public AmiiboWrapper[] Amiibo;

        /// <summary>
        /// A slotsWrapperId of 0 is replaced by XBUtils.RNGRandomUInt32(), so passing 0 gives a new
        /// wrapper id on each call.
        /// </summary>
        public static REWASD_CONTROLLER_PROFILE_EX CreateBlankInstance(uint slotsWrapperId = 0)
        {
            var result = new REWASD_CONTROLLER_PROFILE_EX
            {
                SlotsWrapperId = (slotsWrapperId != 0 ? slotsWrapperId : Utils.XBUtilModel.XBUtils.RNGRandomUInt32()),
                ControllerPhysicalTypes = BelsaZo.GeneratorUtils.CreateInitializedArray<uint>(15),
                Enabled = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(4),
                ServiceSessionIds = BelsaZo.GeneratorUtils.CreateInitializedArray<uint>(4),
                ServiceProfileIds = BelsaZo.GeneratorUtils.CreateInitializedArray<ushort>(4),
                Profiles = BelsaZo.GeneratorUtils.CreateInitializedArray<REWASD_CONTROLLER_PROFILE>(4),
                ProfilesState = BelsaZo.GeneratorUtils.CreateInitializedArray<REWASD_GET_PROFILE_STATE_RESPONSE>(4),
                ExternalClientDisconnected = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(4),
                ExternalClientReconnectTryCounter = BelsaZo.GeneratorUtils.CreateInitializedArray<int>(4),
                Amiibo = BelsaZo.GeneratorUtils.CreateInitializedArray<AmiiboWrapper>(4),
            };

            // Wrapper id moved to the high half: 0x12345678 becomes 0x1234567800000000; the low
            // half is left for the tags below.
            var GuiContext = (((ulong)result.SlotsWrapperId << 32) & 0xFFFFFFFF00000000ul);

            result.SlotManagerProfile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            result.SlotManagerProfile.Enabled = true;
            result.SlotManagerProfile.GuiContext = GuiContext;
            // Low bit 1 marks the slot manager, giving 0x1234567800000001 in the example; it also
            // gets BroadcastFlags value 2, while slot profiles get 4.
            result.SlotManagerProfile.GuiContext |= 1ul;
            result.SlotManagerProfile.BroadcastFlags |= 2;

            for (int i = 0; i < 4; ++i)
            {
                result.Profiles[i] = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
                result.Profiles[i].GuiContext = GuiContext;
                // Slot index goes into bits 8 to 15, so slot 3 gets 0x1234567800000300 and slot 0
                // keeps a low half of 0, distinct from the manager's 1.
                result.Profiles[i].GuiContext |= (uint)((i << 8) & 0xFF00);
                result.Profiles[i].BroadcastFlags |= 4;
                // Gives each slot an empty 572-byte data buffer and 7-byte UID, which Load and
                // UnLoad rely on.
                result.Amiibo[i].CreateBlankInstance();
            }

            return result;
        }

        /// <summary>
        /// Maps the id to a slot through ServiceProfileIds and returns that slot's profile, or null
        /// when no slot holds the id.
        /// </summary>
        public REWASD_CONTROLLER_PROFILE? FindProfileById(ushort profileId)
        {
            int index = Array.IndexOf(ServiceProfileIds, profileId);
            if (index < 0 || Profiles.Length < index)
                return null;

            return Profiles[index];
        }

        /// <summary>
        /// Returns the profile of the first slot whose amiibo UID matches and that is enabled; a
        /// matching but disabled slot is passed over.
        /// </summary>
        public REWASD_CONTROLLER_PROFILE? FindProfileByAmiiboUid(byte[] amiiboUid)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (Amiibo[i].IsUidEqual(amiiboUid) && Enabled[i])
                    return Profiles[i];
            }

            return null;
        }

        /// <summary>
        /// Returns (Id, Type) pairs from the lowest-indexed profile with user config, keeping only
        /// entries whose type converts to a gamepad, and with onlyLEDSupportedGamepads also
        /// requiring LED support. The list is empty when that profile's Id or Type is null or their
        /// lengths differ.
        /// </summary>
        public List<Tuple<UInt64, uint>> GetGamepadIdTypes(bool onlyLEDSupportedGamepads = false)
        {
            var result = new List<Tuple<UInt64, uint>>();
            var lastNonEmptyProfile = Profiles.FirstOrDefault(p => p.IsSlotWithUserConfig());
            if (lastNonEmptyProfile.Id == null || lastNonEmptyProfile.Type == null || lastNonEmptyProfile.Id.Length != lastNonEmptyProfile.Type.Length)
                return result;

            for (int i = 0; i < lastNonEmptyProfile.Id.Length; i++)
            {
                ulong Id = lastNonEmptyProfile.Id[i];
                uint Type = lastNonEmptyProfile.Type[i];

                ControllerTypeEnum ctrlType = ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(Type);
                if (ctrlType.IsGamepad())
                {
                    if (onlyLEDSupportedGamepads == false || ctrlType.IsLedAllowed())
                    {
                        result.Add(new Tuple<UInt64, uint>(Id, Type));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts every Type of that profile, gamepad or not, to an LED device kind and drops
        /// those with no kind; Distinct then leaves one entry per kind, so two controllers of one
        /// kind yield one.
        /// </summary>
        public List<LEDSupportedDevice> GetLedSupportedDevices()
        {
            List<LEDSupportedDevice> result = new List<LEDSupportedDevice>();
            var lastNonEmptyProfile = Profiles.FirstOrDefault(p => p.IsSlotWithUserConfig());
            if (lastNonEmptyProfile.Id == null || lastNonEmptyProfile.Type == null || lastNonEmptyProfile.Id.Length != lastNonEmptyProfile.Type.Length)
                return result;

            for (int i = 0; i < lastNonEmptyProfile.Id.Length; i++)
            {
                uint Type = lastNonEmptyProfile.Type[i];

                var ledType = ControllerTypeEnum.Unknown.ConvertPhysicalTypeToEnum(Type).ConvertEnumToLEDSupportedType();
                if (ledType != null)
                    result.Add((LEDSupportedDevice)ledType);
            }
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Returns the highest enabled index cast to Slot, or Slot1 when none is enabled; with
        /// indexes 1 and 2 enabled it returns (Slot)2.
        /// </summary>
        public Slot GetCurrentSlot()
        {
            Slot result = Slot.Slot1;
            for (int i = 0; i < Profiles.Length; i++)
            {
                if (Enabled[i])
                    result = (Slot)i;
            }
            return result;
        }

        /// <summary>
        /// Returns the lowest-indexed enabled profile, or null when no slot is enabled; with
        /// indexes 1 and 2 enabled it returns Profiles[1].
        /// </summary>
        public REWASD_CONTROLLER_PROFILE? GetCurrentSlotProfile()
        {
            for (int i = 0; i < Profiles.Length; i++)
            {
                if (Enabled[i])
                    return Profiles[i];
            }
            return null;
        }

        /// <summary>
        /// Collects the non-zero service profile ids in slot order, then the slot manager id if
        /// non-zero; ids [3, 0, 5, 0] with manager 9 give [3, 5, 9].
        /// </summary>
        public ushort[] GetAllProfileIds()
        {
            List<ushort> result = new List<ushort>();
            for (int i = 0; i < 4; ++i)
            {
                if (ServiceProfileIds[i] != 0)
                    result.Add(ServiceProfileIds[i]);
            }

            if (SlotManagerProfileId != 0)
                result.Add(SlotManagerProfileId);

            return result.ToArray();
        }

        /// <summary>
        /// Builds a ';'-separated list of the non-zero controller ids of the first profile with
        /// user config, skipping controllers in hiddenControlers (matched on both Id and Type) and
        /// repeats; ids [5, 0, 7, 5] give "5;7".
        /// </summary>
        public string GetID(List<REWASD_CONTROLLER_INFO> hiddenControlers = null)
        {
            string resultId = "";
            var lastNonEmptyProfile = Profiles.FirstOrDefault(p => p.IsSlotWithUserConfig());
            // Null here, but an empty string when every id is zero or hidden, so callers must
            // handle both.
            if (lastNonEmptyProfile.Id == null)
                return null;

            for (int i = 0; i < lastNonEmptyProfile.Id.Length; i++)
            {
                if (lastNonEmptyProfile.Id[i] == 0)
                    continue;

                if (hiddenControlers != null && hiddenControlers.Exists(x => x.Id == lastNonEmptyProfile.Id[i] && x.Type == lastNonEmptyProfile.Type[i]))
                    continue;

                // An id already listed is skipped; each id is matched as a whole ';'-terminated
                // entry, so 12 is still added after 123.
                if (!(";" + resultId).Contains(";" + lastNonEmptyProfile.Id[i].ToString() + ";"))
                    resultId = resultId + lastNonEmptyProfile.Id[i].ToString() + ";";
            }

            return resultId.TrimEnd(';');

        }

        public bool HasMouse()
        {
            return ControllerPhysicalTypes.Contains(0x80000001u);
        }

        public bool HasKeyboard()
        {
            return ControllerPhysicalTypes.Contains(0x80000000u);
        }

        #region External devices


        public bool IsExternalBluetoothPresent()
        {
            return Profiles.Any(x => x.IsExternalDeviceWithBluetoothPresent());
        }

        public bool IsUdpPresent()
        {
            return Profiles.Any(x => x.IsUdpPresent());
        }

        public bool IsExternalGIMXPresent()
        {
            return Profiles.Any(x => x.IsExternalDeviceWithSerialPortPresent());
        }

        public bool IsExternalGIMXEqual(string externalDeviceId)
        {
            return Profiles.Any(x => x.IsExternalDeviceWithSerialPortPresent() && x.IsExternalDeviceEqual(externalDeviceId));
        }

        /// <summary>
        /// Only Bluetooth and GIMX are recognised; any other type reports false.
        /// </summary>
        public bool IsExternalDevicePresent(ExternalDeviceType externalDeviceType)
        {
            switch (externalDeviceType)
            {
                case ExternalDeviceType.Bluetooth:  return IsExternalBluetoothPresent();
                case ExternalDeviceType.GIMX:       return IsExternalGIMXPresent();
                default:                            return false;
            }
        }

        /// <summary>
        /// For Bluetooth the id is not compared and the result equals presence; for GIMX some slot
        /// must have a serial-port device matching the id.
        /// </summary>
        public bool IsExternalDeviceEqual(ExternalDeviceType externalDeviceType, string externalDeviceId)
        {
            switch (externalDeviceType)
            {
                case ExternalDeviceType.Bluetooth:  return IsExternalBluetoothPresent();
                case ExternalDeviceType.GIMX:       return IsExternalGIMXEqual(externalDeviceId);
                default:                            return false;
            }
        }

        /// <summary>
        /// Udp presence is not counted here; IsUdpPresent reports it separately.
        /// </summary>
        public bool IsAnyExternalDevicePresent()
        {
            return IsExternalBluetoothPresent() || IsExternalGIMXPresent();
        }

        #endregion

        /// <summary>
        /// Holds one slot's amiibo image and its UID; CreateBlankInstance must run first, since
        /// Load and UnLoad read the buffer lengths.
        /// </summary>
        public class AmiiboWrapper
        {
            public bool AmiiboLoaded;
            public byte[] AmiiboData;
            public byte[] AmiiboUid;
            public void CreateBlankInstance()
            {
                AmiiboLoaded = false;
                AmiiboData = new byte[572];
                AmiiboUid = new byte[7];
            }

            /// <summary>
            /// Accepts input up to the buffer size, clears both buffers and copies the input to the
            /// start; longer input is ignored and the loaded flag stays unchanged.
            /// </summary>
            public void Load(byte[] amiiboData)
            {
                if (amiiboData.Length <= AmiiboData.Length && AmiiboData.Length != 0 && AmiiboUid.Length != 0)
                {
                    Array.Clear(AmiiboData, 0, AmiiboData.Length);
                    Array.Clear(AmiiboUid, 0, AmiiboUid.Length);
                    Buffer.BlockCopy(amiiboData, 0, AmiiboData, 0, amiiboData.Length);
                    // The check tests the 572-byte buffer, not the input, so it passes after
                    // CreateBlankInstance; the UID takes bytes 0, 1, 2, 4, 5, 6 and 7, skipping
                    // byte 3, and bytes beyond a short input read as zero.
                    if (AmiiboData.Length >= 8)
                    {
                        AmiiboUid[0] = AmiiboData[0];
                        AmiiboUid[1] = AmiiboData[1];
                        AmiiboUid[2] = AmiiboData[2];
                        AmiiboUid[3] = AmiiboData[4];
                        AmiiboUid[4] = AmiiboData[5];
                        AmiiboUid[5] = AmiiboData[6];
                        AmiiboUid[6] = AmiiboData[7];
                    }
                    AmiiboLoaded = true;
                }
            }

            /// <summary>
            /// Zeroes both buffers but keeps them allocated, so a later Load can reuse them.
            /// </summary>
            public void UnLoad()
            {
                if (AmiiboData.Length != 0 && AmiiboUid.Length != 0)
                {
                    Array.Clear(AmiiboData, 0, AmiiboData.Length);
                    Array.Clear(AmiiboUid, 0, AmiiboUid.Length);
                }
                AmiiboLoaded = false;
            }

            public bool IsLoaded()
            {
                return AmiiboLoaded;
            }

            public bool IsUidEqual(byte[] amiiboUid)
            {
                return UtilsCommon.CompareTwoByteArrays(AmiiboUid, amiiboUid);
            }
        }
    }
}
