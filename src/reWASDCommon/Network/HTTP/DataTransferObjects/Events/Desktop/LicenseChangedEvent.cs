/*
 * A desktop event carrying a license check result and an OnlineActivation flag, both set by the
 * constructor. Its Type is fixed to LicenseChanged.
 */
using Newtonsoft.Json;
using reWASDProtocol.Events;
using System;
using XBEliteWPF;
using XBEliteWPF.License.Licensing.ComStructures;
using XBEliteWPF.Services;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LicenseChangedEvent : IBaseEvent
    {
        /// <summary>
        /// Getter-only, so it is serialized but never set from JSON, while Result and
        /// OnlineActivation stay settable.
        /// </summary>
        public EventType Type => EventType.LicenseChanged;

        public LicenseCheckResult Result { get; set; }

        public bool OnlineActivation { get; set; }

        public LicenseChangedEvent(LicenseCheckResult result, bool onlineActivation)
        {
            Result = result;
            OnlineActivation = onlineActivation;
        }
    }
}
