/*
 * Defines PadMeta, a JSON-serializable struct for one pad. It holds the pad number, service
 * profile id, pad ids, an input report, a packet counter and a microsecond total. A static helper
 * creates a new instance.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.UDP
{
    /// <summary>
    /// OptOut serializes every public member, properties and fields alike, unless a member is
    /// marked to be ignored.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public struct PadMeta
    {
        public byte PadNum
        {
            get;
            set;
        }

        public ushort ServiceProfileId
        {
            get;
            set;
        }

        public ulong[] PadIds
        {
            get;
            set;
        }

        public byte[] InputReport;
        public uint PacketCounter;
        public ulong totalMicroSec;
    }
    public static class PadData
    {
        /// <summary>
        /// The caller's padIds array is stored by reference, so later changes to it show in the
        /// result. InputReport stays null until it is assigned.
        /// </summary>
        public static PadMeta InitializeNewPadMeta(byte padNum, ushort serviceProfileId, ulong[] padIds)
        {
            return new PadMeta
            {
                PadNum = padNum,
                ServiceProfileId = serviceProfileId,
                PadIds = padIds,
                PacketCounter = 0,
                totalMicroSec = 0
            };
        }
	}
}
