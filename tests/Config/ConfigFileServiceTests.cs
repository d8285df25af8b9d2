using System;
using System.IO;
using reWASDCommon;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Infrastructure.XML;
using XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel;
using Xunit;

namespace Tests.Config
{
    // The parts of loading and saving profiles that run without WPF. ConfigData (its overlay menu
    // and LED colours) and the key table KeyScanCodeV2 (its drawings) load WPF, so ParseConfigFile,
    // the JSON reader and writer and the XML readers' binding work are followed through the code.
    public class ConfigFileServiceTests : IDisposable
    {
        readonly string _dir = Directory.CreateTempSubdirectory("configfiles").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        string Write(string name, string text)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void XmlProfilesGoToTheReaderOfTheirVersion()
        {
            var service = new ConfigFileService();
            var cases = new (string Xml, double Version)[]
            {
                ("<reWASD><Config><AppName>Game</AppName></Config></reWASD>", 1.0),
                ("<rewasd version=\"1.1\"><common /></rewasd>", 1.1),
                ("<?xml version=\"1.0\"?><!-- saved --><rewasd version=\"1.2\" />", 1.2),
                ("<rewasd version=\"2\"><common /></rewasd>", 2.0),
                ("<rewasd app_version=\"6.2.1\" version=\"2.1\"><common /></rewasd>", 2.1),
            };

            foreach (var (xml, expected) in cases)
            {
                double version = 0;
                Assert.True(service.XMLGetVersion(Write("p.rewasd", xml), ref version), xml);
                Assert.Equal(expected, version);
            }

            double none = 0;
            Assert.False(service.XMLGetVersion(Write("p.rewasd", "<profile version=\"2.1\" />"), ref none));
        }

        [Fact]
        public void BuiltInProfilesComeFromTheProgramsResources()
        {
            foreach (var name in new[] { "Default.rewasd", "LizardMode.rewasd", "SteamDeckLizardMode.rewasd" })
            {
                Assert.False(File.Exists(name));
                Assert.Equal(3.0, new ConfigJSON_3_0().GetVersionFromFile(name));
            }

            Assert.Contains("\"Default profile\"", new ConfigFileService().GetDefaultConfig());
        }

        [Fact]
        public void ProfileFailingTheSchemaIsRefusedBeforeAnythingIsRead()
        {
            string valid = Write("valid.rewasd", """{ "schemaVersion": 3.0, "devices": { "hardware": [ { "id": 1, "name": "gamepad" } ] } }""");
            string noDevices = Write("nodevices.rewasd", """{ "schemaVersion": 3.0, "config": { "appName": "Game" } }""");
            string badDevice = Write("baddevice.rewasd", """{ "schemaVersion": 3.0, "devices": { "hardware": [ { "id": 1, "name": "pad" } ] } }""");

            Assert.True(new ConfigJSON_3_0().SchemaValidateConfig(valid));

            // ParseConfigFile turns this exception into false; the refusal comes before the data
            // (not given here) is touched.
            foreach (var refused in new[] { noDevices, badDevice })
            {
                var e = Assert.Throws<InvalidDataException>(() => new ConfigJSON_3_0().ReadBindingsFromFile(refused, null, out var result, null, true));
                Assert.Contains("schema 3.0", e.Message);
            }
        }

        [Fact]
        public void XmlTextThatIsNoProfileComesBackAsAnException()
        {
            var readers = new Func<string, (bool, Exception)>[]
            {
                text => (new reWASDconfigWrapper_1_0().ReadBindingsFromXmlContent(text, null, out var e), e),
                text => (new reWASDconfigWrapper_1_1().ReadBindingsFromXmlContent(text, null, out var e), e),
                text => (new reWASDconfigWrapper_1_2().ReadBindingsFromXmlContent(text, null, out var e), e),
                text => (new reWASDconfigWrapper_2_0().ReadBindingsFromXmlContent(text, null, out var e), e),
                text => (new reWASDconfigWrapper_2_1().ReadBindingsFromXmlContent(text, null, out var e), e),
            };

            foreach (var read in readers)
            {
                var (result, exception) = read("<rewasd version=\"2.1\"><common>");
                Assert.False(result);
                Assert.IsType<InvalidOperationException>(exception);
            }
        }

    }

    // Writing the relations file asks the mapping service to open the file to every user, so this
    // runs with the service tests, against their stand-in.
    [Collection(Tests.Service.ServicePipeCollection.Name)]
    public class RelationsFileTests : IDisposable
    {
        readonly string _dir = Directory.CreateTempSubdirectory("relations").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void RelationsFileRoundTrips()
        {
            var relations = new ExternalDeviceRelationsCollection
            {
                new ExternalDeviceRelation
                {
                    ExternalDeviceType = ExternalDeviceType.Firmware, ExternalDeviceSerialPort = "COM3", ExternalDeviceAlias = "Desk",
                    ExternalClientMacAddress = 0x112233445566, ExternalClientConsoleType = ConsoleType.PS4, ExternalClientAlias = "PS4",
                    ControllerId = "1234", ControllerDescription = "Pad", GameName = "Game", ConfigName = "Main",
                },
                new ExternalDeviceRelation
                {
                    ExternalDeviceType = ExternalDeviceType.Firmware, ExternalDeviceSerialPort = "COM3", ExternalDeviceAlias = "Desk",
                    ExternalClientMacAddress = 0x112233445566, ExternalClientConsoleType = ConsoleType.PS4, ExternalClientAlias = "PS4",
                    ControllerId = "5678", ControllerDescription = "Stick", GameName = "Game", ConfigName = "Other",
                },
            };
            string path = Path.Combine(_dir, "relations.json");

            relations.Serialize(path);
            var back = new ExternalDeviceRelationsCollection();
            Assert.True(back.Deserialize(path));

            Assert.Equal(2, back.Count);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(relations[i].ExternalDeviceId, back[i].ExternalDeviceId);
                Assert.Equal((relations[i].ExternalClientMacAddress, relations[i].ExternalClientConsoleType, relations[i].ControllerId, relations[i].GameName, relations[i].ConfigName),
                             (back[i].ExternalClientMacAddress, back[i].ExternalClientConsoleType, back[i].ControllerId, back[i].GameName, back[i].ConfigName));
            }
        }
    }
}
