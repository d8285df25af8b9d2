/*
 * Carries a client id, a config Guid and typed config data. The init-only setters fix all three
 * once the object is created or deserialized.
 */
using Newtonsoft.Json;
using System;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SaveConfigParams<T>
    {
        public string ClientId { get; init; }

        public Guid Id { get; init; }

        public T ConfigData { get; init; }
    }
}
