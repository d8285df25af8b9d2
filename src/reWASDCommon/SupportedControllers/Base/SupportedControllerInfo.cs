/*
 * Abstract base for supported-controller descriptions that Json.NET serializes by opt-in, so only
 * the four marked properties are written: three that subclasses supply and InfoType, fixed by the
 * constructor.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;

namespace reWASDCommon.SupportedControllers.Base
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedControllerInfo : ISupportedControllerInfo
    {
        [JsonProperty(nameof(ControllerType))]
        public abstract ControllerTypeEnum ControllerType { get; }

        [JsonProperty(nameof(Icon))]
        public abstract string Icon { get; }
        [JsonProperty(nameof(IconBT))]
        public abstract string IconBT { get; }

        [JsonProperty(nameof(InfoType))]
        public SupportedControllerType InfoType { get; private set; }

        /// <summary>
        /// InfoType is set only here; no shown code changes it later.
        /// </summary>
        public SupportedControllerInfo(SupportedControllerType type)
        {
            InfoType = type;
        }
    }
}
