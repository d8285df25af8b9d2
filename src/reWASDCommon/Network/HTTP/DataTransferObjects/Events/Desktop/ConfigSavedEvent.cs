/*
 * An event tagged EventType.ConfigSaved that carries the client id, game name and config name as
 * three settable string properties filled by the constructor.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ConfigSavedEvent : BaseEvent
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

        public ConfigSavedEvent(string clientID, string gameName, string configName) : base(EventType.ConfigSaved)
        {
            ClientID = clientID;
            GameName = gameName;
            ConfigName = configName;
        }

        internal static BaseEvent GetTestInstance()
        {
            // A sample built from placeholder strings and returned as BaseEvent, like the other
            // events' GetTestInstance methods.
            return new ConfigSavedEvent("clientId", "gameName", "configName");
        }
    }
}
