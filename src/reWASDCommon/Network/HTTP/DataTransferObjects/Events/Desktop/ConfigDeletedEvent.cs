/*
 * An event tagged EventType.ConfigDeleted that identifies a config by client id, game name and
 * config name. It derives from BaseEvent directly, so it has no controller fields, and it has the
 * same shape as ConfigSavedEvent.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ConfigDeletedEvent : BaseEvent
    {
        public string ClientID
        {
            get;
            set;
        }

        public string GameName
        {
            get;
            set;
        }

        public string ConfigName
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the three strings as given, with no checks for null.
        /// </summary>
        public ConfigDeletedEvent(string clientID, string gameName, string configName) : base(EventType.ConfigDeleted)
        {
            ClientID = clientID;
            GameName = gameName;
            ConfigName = configName;
        }

        
        internal static BaseEvent GetTestInstance()
        {
            return new ConfigDeletedEvent("clientId", "gameName", "configName"); 
        }
    }
}
