/*
 * Input for an overlay circle preview: its size, whether mappings and descriptions are shown, the
 * monitor's width and height, and the alignment.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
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
