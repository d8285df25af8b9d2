/*
 * Request body pairing a string ID with a list of slots; Json.NET serializes every public
 * property.
 */
using reWASDCommon.Infrastructure.Enums;
using System.Collections.Generic;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class ClearSlotInfo
    {
        public string ID { get; set; }

        public List<Slot> Slots { get; set; }
    }
}
