/*
 * Keys-only controller description. The constructor fixes InfoType to Peripheral, and subclasses
 * supply the key list, which is serialized as Keys along with the base type, InfoType and icon
 * members.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedPeripheral : SupportedControllerInfo, ISupportedPeripheral
    {
        [JsonProperty("Keys")]
        public abstract List<SupportedKey> Keys { get; }

        public SupportedPeripheral() : base(SupportedControllerType.Peripheral)
        {
        }
    }
}
