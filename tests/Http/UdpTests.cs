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
        // The DSU ("cemuhook") message codes: each request shares its number with its answer.
        [Fact]
        public void MessageTypesCarryTheDsuCodes()
        {
            Assert.Equal(0x100000, (int)CemuhookMessageType.DSUC_VersionReq);
            Assert.Equal((int)CemuhookMessageType.DSUC_VersionReq, (int)CemuhookMessageType.DSUS_VersionRsp);
            Assert.Equal(0x100001, (int)CemuhookMessageType.DSUS_PortInfo);
            Assert.Equal(0x100002, (int)CemuhookMessageType.DSUC_PadDataReq);
            Assert.Equal((int)CemuhookMessageType.DSUC_PadDataReq, (int)CemuhookMessageType.DSUS_PadDataRsp);
        }

        [Fact]
        public void ANewPadStartsWithNoReportAndZeroCountersAndTravelsWithTheServerState()
        {
            PadMeta pad = PadData.InitializeNewPadMeta(2, 7, new ulong[] { 0xAABB, 0xCCDD });
            var state = new GamepadUdpServerState { PadList = new() { pad }, IsUdpRunning = true, Port = 26760 };

            JObject json = JObject.FromObject(state);
            JObject padJson = (JObject)json["PadList"][0];
            Assert.Equal(new[] { "InputReport", "PacketCounter", "PadIds", "PadNum", "ServiceProfileId", "totalMicroSec" },
                padJson.Properties().Select(p => p.Name).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.Equal(JTokenType.Null, padJson["InputReport"].Type);
            Assert.Equal(0, (int)padJson["PacketCounter"]);

            PadMeta back = JsonConvert.DeserializeObject<GamepadUdpServerState>(json.ToString()).PadList[0];
            Assert.Equal((2, 7, 0xCCDDUL), (back.PadNum, back.ServiceProfileId, back.PadIds[1]));
        }
    }
}
