/*
 * Base for the keyboards and other key-only peripherals of this catalog: a subclass supplies its
 * key list, which is serialized as "Keys", and every such device gets the Peripheral info type.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers.Base
{
    /// <summary>
    /// Peripheral described only by the keys it offers.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedPeripheral : SupportedControllerInfo
    {
        [JsonProperty(nameof(Keys))]
        public abstract List<SupportedKey> Keys { get; }

        public SupportedPeripheral() : base(SupportedControllerType.Peripheral)
        {
        }
    }
}
