/*
 * Carries preview bytes, which Json.NET writes as a base64 string, plus optional error text.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class OverlayCirclePreviewResult
    {
        public byte[] PreviewWindow { get; set; }

        public string ErrorText { get; set; }
    }
}
