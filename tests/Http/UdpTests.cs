/*
 * Checks a pad made by PadData.InitializeNewPadMeta and placed in a GamepadUdpServerState. Its
 * JSON has exactly six named properties, starts with a null InputReport and a PacketCounter of
 * zero, and reads back with the pad number, profile id and ids it was given.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Infrastructure.UDP;
using reWASDCommon.Network.HTTP.DataTransferObjects;
using Xunit;

namespace Tests.Http
{
    public class UdpTests
    {
        [Fact]
        public void ANewPadStartsWithNoReportAndZeroCountersAndTravelsWithTheServerState()
        {
            PadMeta pad = PadData.InitializeNewPadMeta(2, 7, new ulong[] { 0xAABB, 0xCCDD });
            var state = new GamepadUdpServerState { PadList = new() { pad }, IsUdpRunning = true, Port = 26760 };

            JObject json = JObject.FromObject(state);
            JObject padJson = (JObject)json["PadList"][0];
            // Ordinal sorting puts the capitalised names before totalMicroSec, which is why the
            // expected list ends with it.
            Assert.Equal(new[] { "InputReport", "PacketCounter", "PadIds", "PadNum", "ServiceProfileId", "totalMicroSec" },
                padJson.Properties().Select(p => p.Name).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.Equal(JTokenType.Null, padJson["InputReport"].Type);
            Assert.Equal(0, (int)padJson["PacketCounter"]);

            PadMeta back = JsonConvert.DeserializeObject<GamepadUdpServerState>(json.ToString()).PadList[0];
            // 2 and 7 come back as PadNum and ServiceProfileId, and the second id comes back as
            // 0xCCDD.
            Assert.Equal((2, 7, 0xCCDDUL), (back.PadNum, back.ServiceProfileId, back.PadIds[1]));
        }
    }
}
