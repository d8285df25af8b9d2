/*
 * Base for the JSON-serializable descriptions of a supported controller. Opt-in serialization
 * writes only the four JsonProperty members. Subclasses supply the controller type and icon names,
 * and the constructor fixes InfoType.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedControllerInfo : ISupportedControllerInfo
    {
        [JsonProperty("ControllerType")]
        public abstract ControllerTypeEnum ControllerType { get; }
        [JsonProperty("InfoType")]
        public SupportedControllerType InfoType { get; private set; }
        [JsonProperty("Icon")]
        public abstract string Icon { get; }
        [JsonProperty("IconBT")]
        public abstract string IconBT { get; }

        /// <summary>
        /// InfoType has a private setter and is set only here, so the kind passed by the subclass
        /// constructor stays fixed for the object's life.
        /// </summary>
        public SupportedControllerInfo(SupportedControllerType type)
        {
            InfoType = type;
        }
    }
}
