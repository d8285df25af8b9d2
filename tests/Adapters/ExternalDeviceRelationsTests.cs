/*
 * Checks that adapter relations survive a save and load through the JSON relations file. Live
 * ExternalDeviceRelation objects are copied into the file model with CopyToModel and serialized.
 * The raw JSON is then inspected, and the file is deserialized and copied back with CopyFromModel
 * for a relation-by-relation comparison. Each test works in its own temporary directory, which its
 * finally block deletes.
 */
using System.IO;
using System.Linq;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Utils.Extensions;
using Xunit;
using RelationsFile = XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsCollection;

namespace Tests.Adapters
{
    // Saving hands the written file to the service for its access rights (the shared service
    // client, so this runs with the service tests and their service stand-in). The file keeps the
    // authorising gamepad's type and names it by the type's description.
    [Collection(Tests.Service.ServicePipeCollection.Name)]
    public class ExternalDeviceRelationsTests
    {
        [Fact]
        public void RelationsRoundTripThroughTheRelationsFileWithOneRecordPerAdapter()
        {
            // The ESP32 adapter carries every setting the file must keep (alias, baud rate, dongle
            // MAC, LED flag); relations 0 and 1 share this one object.
            var esp32 = new ExternalDevice { DeviceType = ExternalDeviceType.ESP32, SerialPort = "COM4", Alias = "desk", BaudRate = 500000, HardwareDongleBluetoothMacAddress = "A4:CF:12:00:00:01", HardwareDongleLedPresent = true };
            var gimx = new ExternalDevice { DeviceType = ExternalDeviceType.GIMX, SerialPort = "COM3" };
            // The console MAC is a number here; the file holds it as colon-separated hex text, and
            // loading turns it back into the same number (both asserted below).
            var ps5 = new ExternalClient { MacAddress = 0xA4CF12000002, ConsoleType = ConsoleType.PS5, Alias = "living room" };
            var relations = new ExternalDeviceRelationsCollection
            {
                new ExternalDeviceRelation("123;456", "pad", "Game", "Config", esp32, ps5, new GamepadAuth("789", ControllerType.SonyDualSenseUSB.GetDescription(), ControllerType.SonyDualSenseUSB)),
                new ExternalDeviceRelation("321", null, "Game", "Other", esp32, null, null),
                new ExternalDeviceRelation("654", "pad 2", "Game 2", "Config", gimx, null, null),
                // No game: left out of the file.
                new ExternalDeviceRelation("999", null, "", "Config", gimx, null, null),
            };

            // A fresh temporary directory per run, removed recursively in the finally block even
            // when an assertion fails.
            string folder = DSUtils.GetTemporaryDirectory();
            string file = Path.Combine(folder, "relations.json");
            try
            {
                var saved = new RelationsFile();
                // The file model, not the live collection, is what gets serialized.
                relations.CopyToModel(saved);
                Assert.True(saved.Serialize(file));
                // A file that cannot be written is reported, not thrown.
                Assert.False(saved.Serialize(Path.Combine(folder, "missing", "relations.json")));

                var json = JObject.Parse(File.ReadAllText(file));
                // The four relations use only two adapter objects (esp32 twice, gimx twice), so
                // the adapter list has two entries.
                Assert.Equal(2, ((JArray)json["externalAdapters"]).Count);
                // Adapter ids count from 1 in first-use order: relations 0 and 1 point at esp32
                // (1) and relation 2 at gimx (2); the game-less relation writes no record, leaving
                // three.
                Assert.Equal(new long[] { 1, 1, 2 }, json["relations"].Select(r => (long)r["externalAdapterId"]));
                // The target console is kept by its MAC address as text.
                Assert.Equal("A4:CF:12:00:00:02", (string)json["relations"][0]["externalTarget"]["address"]);

                var read = new RelationsFile();
                Assert.True(read.Deserialize(file));
                var loaded = new ExternalDeviceRelationsCollection();
                loaded.CopyFromModel(read);

                Assert.Equal(3, loaded.Count);
                for (int i = 0; i < 3; i++)
                    Assert.True(relations[i].Equals(loaded[i]), $"relation {i}");
                // The id text "123;456" comes back split at the semicolon into two numbers.
                Assert.Equal(new ulong[] { 123, 456 }, loaded[0].ControllerIds);
                // Relation 1 takes these settings from the shared adapter record, so they match
                // what esp32 was given.
                Assert.Equal((500000u, true, "desk"), (loaded[1].ExternalDevice.BaudRate, loaded[1].ExternalDevice.HardwareDongleLedPresent, loaded[1].ExternalDevice.Alias));
                Assert.Equal((ControllerType.SonyDualSenseUSB, "living room"), (loaded[0].AuthGamepad.ControllerType, loaded[0].ExternalClient.Alias));
                Assert.Equal(0xA4CF12000002ul, loaded[0].ExternalClient.MacAddress);
                // Relation 2 was saved with no client; the loaded one gets a client marked Dummy
                // instead of null.
                Assert.True(loaded[2].ExternalClient.Dummy);

                File.WriteAllText(file, "not a relations file");
                Assert.False(new RelationsFile().Deserialize(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavingTwiceWithOneWriterWritesEachRecordOnce()
        {
            var gimx = new ExternalDevice { DeviceType = ExternalDeviceType.GIMX, SerialPort = "COM3" };
            var saved = new RelationsFile();
            new ExternalDeviceRelationsCollection { new ExternalDeviceRelation("654", null, "Game", "Config", gimx, null, null) }.CopyToModel(saved);

            string folder = DSUtils.GetTemporaryDirectory();
            string file = Path.Combine(folder, "relations.json");
            try
            {
                // The writer is used directly rather than through RelationsFile.Serialize, and the
                // same instance saves twice to one path.
                var writer = new XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsJSON_1_0();
                Assert.True(writer.SaveRelationsToFile(file, saved));
                Assert.True(writer.SaveRelationsToFile(file, saved));

                var read = new RelationsFile();
                Assert.True(read.Deserialize(file));
                // Two saves still read back as one record: nothing from the first save is appended
                // to or repeated by the second.
                Assert.Single(read);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
