/*
 * A request that names an ID and one slot, the single-slot counterpart of ClearSlotInfo.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class SelectSlotInfo
    {
        public string ID { get; set; }

        public Slot Slot { get; set; }
    }
}
