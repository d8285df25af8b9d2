/*
 * Like the config variant, but it names a preset instead of a Guid. All three values are
 * init-only.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SavePresetParams<T>
    {
        public string ClientId { get; init; }

        public string Name { get; init; }

        public T ConfigData { get; init; }
    }
}
