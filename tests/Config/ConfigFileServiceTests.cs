/*
 * Covers reading and writing profile files outside WPF: the XML version probe, the built-in
 * profiles, refusal of files that fail the JSON schema or cannot be parsed, the XML readers'
 * handling of broken text, and the relations files. ConfigFileServiceTests writes its inputs into
 * a temporary folder that Dispose removes. SavedFilesTests saves real profiles through
 * ConfigFileService and checks the written JSON. It also cleans up a file written beside its
 * folder. It shares a collection with the service tests, so xUnit does not run it in parallel with
 * them.
 */
using System;
using System.IO;
using reWASDCommon;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Infrastructure.XML;
using XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel;
using XBEliteWPF.Utils.XBUtilModel;
using JalraLia.NET.Base.ColorStuff;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Config
{
    // The parts of loading and saving profiles that run without WPF. The JSON reader's LED colour
    // (System.Windows.Media.Color) and the key table KeyScanCodeV2 (its drawings) load WPF, so
    // reading a profile, saving bindings and the XML migration are followed through the code.
    public class ConfigFileServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes with its contents.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory("configfiles").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Reusing a name overwrites the file, which the version test relies on by rewriting
        /// p.rewasd for every case.
        /// </summary>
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
            // Each case pairs an XML text with the version to report. The first case has a reWASD
            // root and no version attribute, and reads as 1.0. The fourth case's "2" reads as 2.0.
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
                // version is reset in each pass so that a value left by the previous case cannot
                // pass.
                double version = 0;
                // The XML text is the assertion message, so a failure names its case.
                Assert.True(service.XMLGetVersion(Write("p.rewasd", xml), ref version), xml);
                Assert.Equal(expected, version);
            }

            double none = 0;
            // A root named profile is refused even though it carries a version attribute.
            Assert.False(service.XMLGetVersion(Write("p.rewasd", "<profile version=\"2.1\" />"), ref none));
        }

        [Fact]
        public void BuiltInProfilesComeFromTheProgramsResources()
        {
            foreach (var name in new[] { "Default.rewasd", "LizardMode.rewasd", "SteamDeckLizardMode.rewasd" })
            {
                // The files are absent from the working folder, so the version has to come from
                // the program's resources.
                Assert.False(File.Exists(name));
                Assert.Equal(3.0, new ConfigJSON_3_0().GetVersionFromFile(name));
            }

            Assert.Contains("\"Default profile\"", new ConfigFileService().GetDefaultConfig());
        }

        [Fact]
        public void MissingFileAndFileFailingTheSchemaAreRefused()
        {
            var service = new ConfigFileService();
            // The three JSON files differ in one point each. valid has a hardware device named
            // gamepad, noDevices has no devices section, and badDevice names its device pad.
            string valid = Write("valid.rewasd", """{ "schemaVersion": 3.0, "devices": { "hardware": [ { "id": 1, "name": "gamepad" } ] } }""");
            string noDevices = Write("nodevices.rewasd", """{ "schemaVersion": 3.0, "config": { "appName": "Game" } }""");
            string badDevice = Write("baddevice.rewasd", """{ "schemaVersion": 3.0, "devices": { "hardware": [ { "id": 1, "name": "pad" } ] } }""");

            // Refused before the reader gives the data its five layers.
            foreach (var refused in new[] { Path.Combine(_dir, "none.rewasd"), noDevices, badDevice })
            {
                Assert.False(service.ParseConfigFile(refused, out var data, out _), refused);
                // Every refused file leaves data at one layer, which a successful read changes to
                // five.
                Assert.Equal(1, data.LayersCount);
            }

            // A profile passing the schema is read into five layers (here the read then stops in
            // the LED reader, which loads WPF, so its result is not asserted).
            service.ParseConfigFile(valid, out var read, out _);
            Assert.Equal(5, read.LayersCount);
        }

        [Fact]
        public void ProfilesThatCannotBeReadComeBackFalse()
        {
            // An XML version that is no number, and a JSON file holding no profile object.
            Assert.False(new ConfigFileService().ParseConfigFile(Write("badversion.rewasd", "<rewasd version=\"new\" />"), out _, out _));
            Assert.False(new ConfigJSON_3_0().ReadBindingsFromFile(Write("null.rewasd", "null"), XBUtils.CreateConfigData(false), false, new XBEliteWPF.Infrastructure.JsonInfo()));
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
                // The text stops after an opened common element. Each reader returns false and
                // hands the exception back through its out parameter instead of throwing it.
                var (result, exception) = read("<rewasd version=\"2.1\"><common>");
                Assert.False(result);
                Assert.IsType<InvalidOperationException>(exception);
            }
        }

        [Fact]
        public void EmptyNameInTheRelationsFileIsWrittenAsAnEmptyString()
        {
            var relations = new reWASDRelationsJSON_1_0.reWASDRelationsJson
            {
                SchemaVersion = 1.0,
                Relations = new() { new reWASDRelationsJSON_1_0.Relation { ControllerId = "1", ControllerDescription = "", AppName = "Game", ConfigName = "" } },
            };

            var back = reWASDRelationsJSON_1_0.reWASDRelationsJson.FromJson(reWASDRelationsJSON_1_0.Serialize.ToJson(relations)).Relations[0];
            // All four fields are compared as one tuple, so both empty strings must survive the
            // round trip alongside the filled ones.
            Assert.Equal(("1", "", "Game", ""), (back.ControllerId, back.ControllerDescription, back.AppName, back.ConfigName));
        }

    }

    // Writing a profile or the relations file asks the mapping service to open the file to every
    // user, so these run with the service tests, against their stand-in.
    [Collection(Tests.Service.ServicePipeCollection.Name)]
    public class SavedFilesTests : IDisposable
    {
        readonly string _dir = Directory.CreateTempSubdirectory("saved").FullName;

        // The program joins folder and name with '\'; off Windows that names a file beside the folder.
        string Saved(string name) => _dir + "\\" + name;

        public void Dispose()
        {
            // This file is deleted before the folder because, off Windows, Saved names a file
            // beside _dir that the recursive delete does not reach.
            File.Delete(Saved("Game.rewasd"));
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProfileIsSavedAsJson30UnderTheRewasdName()
        {
            // Three layers, fewer than the main layer and Shift1-4 the writer knows; the settings
            // here touch no key (every binding reaches the key table, which loads WPF).
            var data = XBUtils.CreateConfigData(false);
            // Index 0 is the main layer and index 2 the second shift, whose settings are saved as
            // shiftId 2 below.
            data.SetLayersCount(3);
            data.AdditionalData[0].LEDSettings.LEDColorMode = LEDColorMode.Breath;
            // The leading 255 does not appear in the saved colour; only 1, 2, 3 are written.
            data.AdditionalData[0].LEDSettings.LEDColor = new zColor(255, 1, 2, 3);
            data.AdditionalData[2].LEDSettings.LEDColorMode = LEDColorMode.Solid;
            data.AdditionalData[2].LEDSettings.LEDColor = new zColor(255, 4, 5, 6);

            // The path ends in .xml, but the file actually written is Game.rewasd, located through
            // Saved.
            Assert.True(new ConfigFileService().SaveConfigFile(Path.Combine(_dir, "Game.xml"), data, out var exception), exception?.ToString());

            string saved = Saved("Game.rewasd");
            // The written file must pass the same schema check the reader applies.
            Assert.True(new ConfigJSON_3_0().SchemaValidateConfig(saved));
            var json = JObject.Parse(File.ReadAllText(saved));
            Assert.Equal(3.0, (double)json["schemaVersion"]);
            var led = json["config"]["led"];
            Assert.Equal(("breath", "[1,2,3]"), ((string)led["default"]["mode"], led["default"]["colors"][0].ToString(Newtonsoft.Json.Formatting.None)));
            // shifts[0] belongs to layer 2, so layer 1, given no LED settings here, has no entry
            // ahead of it.
            Assert.Equal((2, "solid", "[4,5,6]"), ((int)led["shifts"][0]["shiftId"], (string)led["shifts"][0]["mode"], led["shifts"][0]["colors"][0].ToString(Newtonsoft.Json.Formatting.None)));
        }

        [Fact]
        public void ProfileThatCannotBeOpenedIsNotSaved()
        {
            // Its folder does not exist, so the file cannot be opened.
            string inMissingFolder = Path.Combine(_dir, "missing", "sub", "Game.xml");

            // The save returns false and reports the IOException through the out parameter rather
            // than throwing.
            Assert.False(new ConfigFileService().SaveConfigFile(inMissingFolder, XBUtils.CreateConfigData(false), out var exception));
            Assert.IsType<IOException>(exception);
        }

        [Fact]
        public void CurveEndingOnARepeatedPointIsSavedWithThreePoints()
        {
            // Each axis repeats its third point as the fourth; the vertical axis ends elsewhere
            // than the horizontal one.
            var data = XBUtils.CreateConfigData(false);
            var curve = data.FindSubConfigGamepad(0).MainXBBindingCollection.LeftStickDirectionalGroup.Sensitivity;
            // Travel and value are set equal, so each axis is a straight line whose last two
            // points coincide.
            ushort[] horizontal = { 1000, 3000, 20000, 20000 }, vertical = { 1000, 3000, 22000, 22000 };
            for (int i = 0; i < 4; i++)
            {
                (curve.HorizontalPoint[i].TravelDistance, curve.HorizontalPoint[i].NewValue) = (horizontal[i], horizontal[i]);
                (curve.VerticalPoint[i].TravelDistance, curve.VerticalPoint[i].NewValue) = (vertical[i], vertical[i]);
            }

            Assert.True(new ConfigFileService().SaveConfigFile(Path.Combine(_dir, "Game.xml"), data, out var exception), exception?.ToString());

            // The path leads to the first hardware device's default layer and its first stick.
            var points = JObject.Parse(File.ReadAllText(Saved("Game.rewasd")))["devices"]["hardware"][0]["default"]["sticks"][0]["curves"]["points"];
            Assert.Equal((3, 3), (((JArray)points["horizontal"]).Count, ((JArray)points["vertical"]).Count));
        }

        [Fact]
        public void RelationsFileRoundTrips()
        {
            // Both relations share one external device on COM3 and differ in controller,
            // description and config name.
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
                // ExternalDeviceId is never assigned above, yet the round trip must reproduce it
                // equal.
                Assert.Equal(relations[i].ExternalDeviceId, back[i].ExternalDeviceId);
                Assert.Equal((relations[i].ExternalClientMacAddress, relations[i].ExternalClientConsoleType, relations[i].ControllerId, relations[i].GameName, relations[i].ConfigName),
                             (back[i].ExternalClientMacAddress, back[i].ExternalClientConsoleType, back[i].ControllerId, back[i].GameName, back[i].ConfigName));
            }
        }
    }
}
