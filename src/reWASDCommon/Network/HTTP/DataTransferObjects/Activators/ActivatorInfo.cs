/*
 * Describes one activator by type, name and description for JSON transfer. The constructor sets
 * all three, and they stay settable afterwards.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Activators
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ActivatorInfo
    {
        public ActivatorType Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The desc parameter fills Description, and all three values are stored exactly as given,
        /// including null.
        /// </summary>
        public ActivatorInfo(ActivatorType type, string name, string desc)
        {
            Type = type;
            Name = name;
            Description = desc;
        }
    }
}
