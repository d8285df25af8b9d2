/*
 * Pairs an integer shift number with a name, both as public serialized fields.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ShiftInfo
    {
        public int Shift;
        public string Name;
    }
}
