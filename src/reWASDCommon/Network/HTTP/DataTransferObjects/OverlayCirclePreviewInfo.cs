/*
 * Holds overlay circle preview settings: size, mapping and description visibility, monitor width
 * and height, and alignment. All are plain properties that default to zero or false.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class OverlayCirclePreviewInfo
    {
        public int Size { get; set; }

        public bool IsShowOverlayMappings { get; set; }

        public bool IsShowOverlayDescriptions { get; set; }

        public int MonitorWidth { get; set; }

        public int MonitorHeight { get; set; }

        public DTOverlay.AlignType OverlayAlign { get; set; }

    }
}
