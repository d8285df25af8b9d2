/*
 * Carries a slot list over JSON; if never assigned, Slots is null and serializes as null.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LicenseSlotsInfo
    {
        public List<Slot> Slots;
    }
}
