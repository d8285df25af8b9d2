/*
 * The result of an overlay circle preview: the preview as raw bytes, plus error text.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class OverlayCirclePreviewResult
    {
		public byte[] PreviewWindow { get; set; }

		public string ErrorText { get; set; }
    }
}
