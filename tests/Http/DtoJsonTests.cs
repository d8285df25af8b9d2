/*
 * Checks how Json.NET reads and writes the HTTP data transfer objects. reWASDConstants keeps its
 * initial values for fields absent from the JSON and writes its repeat rate by name, and the
 * request and result bodies follow the shapes their attributes give.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Network.HTTP.DataTransferObjects;
using Xunit;

namespace Tests.Http
{
    public class DtoJsonTests
    {
        [Fact]
        public void ConstantsKeepTheirDefaultsForWhatTheJsonOmits()
        {
            // Only two fields are given, so every other field must keep the value set at
            // construction.
            var constants = JsonConvert.DeserializeObject<reWASDConstants>("{\"MouseSensitivity\":7,\"VirtualKeyboardRepeatRate\":\"Slow\"}");

            Assert.Equal(7, constants.MouseSensitivity);
            Assert.Equal(KeyboardRepeatType.Slow, constants.VirtualKeyboardRepeatRate);
            Assert.Equal(32768, constants.TriggerMaxValue);
            Assert.Equal(Constants.SingleWaitTimeInMs, constants.SingleWaitTimeInMs);
            // A default instance writes the enum as the string Native, not as a number.
            Assert.Equal("Native", (string)JObject.FromObject(new reWASDConstants())["VirtualKeyboardRepeatRate"]);
        }

        [Fact]
        public void RequestBodiesReadAndWriteTheShapesTheirAttributesGive()
        {
            var id = Guid.NewGuid();
            // The nested ConfigData is read as RenameConfigParams because of the generic argument.
            var save = JsonConvert.DeserializeObject<SaveConfigParams<RenameConfigParams>>(
                $"{{\"ClientId\":\"phone\",\"Id\":\"{id}\",\"ConfigData\":{{\"Name\":\"old\",\"NewName\":\"new\"}}}}");
            Assert.Equal(("phone", id, "new"), (save.ClientId, save.Id, save.ConfigData.NewName));

            var preview = JObject.FromObject(new OverlayCirclePreviewResult { PreviewWindow = new byte[] { 1, 2, 3 } });
            // Json.NET writes a byte array as Base64: bytes 1, 2, 3 become AQID and read back to
            // the same bytes.
            Assert.Equal("AQID", (string)preview["PreviewWindow"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, preview.ToObject<OverlayCirclePreviewResult>().PreviewWindow);

            // Slot is written as a number, and Slot3 gives 2.
            Assert.Equal(2, (int)JObject.FromObject(new SelectSlotInfo { ID = "1", Slot = Slot.Slot3 })["Slot"]);
            // The number 4 in OverlayAlign reads back as Center.
            Assert.Equal(DTOverlay.AlignType.Center,
                JsonConvert.DeserializeObject<OverlayCirclePreviewInfo>("{\"OverlayAlign\":4}").OverlayAlign);
        }
    }
}
