/*
 * Checks the JSON shape of the event classes sent over HTTP. The first test uses reflection to
 * find every concrete BaseEvent and compares that set with a table of expected Type names. It
 * serialises each class's own sample and, for all but the two controller events, reads it back and
 * requires identical JSON; it then checks fields of some samples and of two events that do not
 * derive from BaseEvent. The second test runs the same round trip on hand-built emulator and
 * system events and checks a few field shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Network.HTTP.DataTransferObjects.Events;
using reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop;
using reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator;
using reWASDCommon.Network.HTTP.DataTransferObjects.Events.System;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.License.Licensing.ComStructures;
using Xunit;

namespace Tests.Http
{
    public class EventJsonTests
    {
        // Each desktop event's own sample (its GetTestInstance) goes out with its kind by name and
        // reads back as its own class through its constructor, giving the same JSON again. The two
        // controller events carry an interface, which Json.NET writes but cannot read back.
        [Fact]
        public void DesktopEventsGoOutWithTheirKindByNameAndReadBackAsTheirOwnClass()
        {
            // Maps each concrete BaseEvent to the Type value its JSON must carry. Several differ
            // from the class names; for example, ControllerConnectedEvent goes out as
            // ControllerAdded.
            var expected = new Dictionary<Type, string>
            {
                [typeof(AllControllersDisconnectedEvent)] = "AllControllersDisconnected",
                [typeof(AllControllersDisconnectedUIEvent)] = "UIAllControllersDisconnected",
                [typeof(BatteryLevelChangedEvent)] = "BatteryLevel",
                [typeof(BatteryLevelChangedUIEvent)] = "UIBatteryLevel",
                [typeof(CompositeSettingsChangedEvent)] = "CompositeSettingsChanged",
                [typeof(ConfigAppliedEvent)] = "ConfigApplied",
                [typeof(ConfigSavedEvent)] = "ConfigSaved",
                [typeof(ConfigDeletedEvent)] = "ConfigDeleted",
                [typeof(ConfigRenamedEvent)] = "ConfigRenamed",
                [typeof(ControllerConnectedEvent)] = "ControllerAdded",
                [typeof(ControllerChangedEvent)] = "ControllerChanged",
            };
            Type[] types;
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly fails to
            // load. The exception still lists the loaded types, with null for the failures, so the
            // nulls are dropped and the test goes on with the rest.
            try { types = typeof(BaseEvent).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            // Every non-abstract BaseEvent needs a static, non-public, parameterless
            // GetTestInstance. If one lacks it, GetMethod returns null and the call fails the
            // test.
            var samples = types
                .Where(t => typeof(BaseEvent).IsAssignableFrom(t) && !t.IsAbstract)
                .ToDictionary(t => t, t => (BaseEvent)t.GetMethod("GetTestInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null));
            // Both key sets are sorted by name so order does not matter. A new event class with no
            // row in expected fails here rather than at the lookup below.
            Assert.Equal(expected.Keys.OrderBy(t => t.Name), samples.Keys.OrderBy(t => t.Name));

            foreach (var (type, sample) in samples)
            {
                string json = JsonConvert.SerializeObject(sample);
                Assert.Equal(expected[type], (string)JObject.Parse(json)["Type"]);
                // These two still have their Type value checked; only the read-back is skipped.
                if (type == typeof(ControllerConnectedEvent) || type == typeof(ControllerChangedEvent))
                    continue;
                object back = JsonConvert.DeserializeObject(json, type);
                Assert.IsType(type, back);
                // Re-serialising the object read back and comparing the strings shows that every
                // written property was read back with the same value.
                Assert.Equal(json, JsonConvert.SerializeObject(back));
            }

            var battery = JObject.FromObject(samples[typeof(BatteryLevelChangedEvent)]);
            Assert.Equal("High", (string)battery["BatteryLevel"]);
            // ChargingState goes out as a number, while BatteryLevel goes out by name.
            Assert.Equal(1, (int)battery["ChargingState"]);
            Assert.Equal(99, (int)battery["BatteryLevelPercent"]);
            Assert.Equal("Slot1", (string)JObject.FromObject(samples[typeof(ConfigAppliedEvent)])["Slot"]);
            // Parameters is a nested object that holds NewPath.
            Assert.Equal("newPath", (string)JObject.FromObject(samples[typeof(ConfigRenamedEvent)])["Parameters"]["NewPath"]);

            // The events outside BaseEvent fix their kind in a getter-only Type.
            var license = new LicenseChangedEvent(new LicenseCheckResult { Message = "ok", TrialDaysLeft = 3 }, true);
            string licenseJson = JsonConvert.SerializeObject(license);
            Assert.Equal("LicenseChanged", (string)JObject.Parse(licenseJson)["Type"]);
            var licenseBack = JsonConvert.DeserializeObject<LicenseChangedEvent>(licenseJson);
            // The event read back must carry both the nested result and the constructor's flag.
            Assert.Equal((3, true), (licenseBack.Result.TrialDaysLeft, licenseBack.OnlineActivation));

            var outdated = new ExternalDeviceOutdatedEvent(new ExternalDevice { SortIndex = 2 });
            string outdatedJson = JsonConvert.SerializeObject(outdated);
            Assert.Equal("ExternalDeviceOutdated", (string)JObject.Parse(outdatedJson)["Type"]);
            // The nested ExternalDevice must survive the round trip with its SortIndex.
            Assert.Equal(2, JsonConvert.DeserializeObject<ExternalDeviceOutdatedEvent>(outdatedJson).ExternalDevice.SortIndex);
        }

        // LEDStateChangedEvent is left to the code: its zColor has a constructor taking the WPF
        // colour, which Json.NET's constructor search loads, and WPF is not on this machine.
        [Fact]
        public void EmulatorAndSystemEventsGoOutWithTheirKindByNameAndReadBackAsTheirOwnClass()
        {
            // Each event is paired with the Type value its JSON must carry. Both heartbeats share
            // the name Heartbeat, so the kind alone does not tell them apart.
            var events = new (object Event, string Kind)[]
            {
                (new EmulatorHeartbeatEvent(), "Heartbeat"),
                (new VibrateEvent(1, 2, 3, 4), "Vibrate"),
                (new VirtualGamepadChangedEvent(null), "VirtualGamepad"),
                (new SystemHeartbeatEvent(), "Heartbeat"),
                (new InputLocaleIdChangedEvent(0x0409), "InputLanguage"),
                (new KeyboardLockedKeysChangedEvent(new List<byte> { 0x14, 0x90 }), "LockedKeys"),
            };
            foreach (var (sample, kind) in events)
            {
                string json = JsonConvert.SerializeObject(sample);
                Assert.Equal(kind, (string)JObject.Parse(json)["Type"]);
                // The sample's runtime type is passed in, so each event reads back as its own
                // class.
                object back = JsonConvert.DeserializeObject(json, sample.GetType());
                Assert.IsType(sample.GetType(), back);
                Assert.Equal(json, JsonConvert.SerializeObject(back));
            }

            // events[1] is the VibrateEvent; its four constructor arguments land in the four motor
            // fields in order.
            var vibrate = JObject.FromObject(events[1].Event);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { "LeftMotor", "RightMotor", "LeftTriggerMotor", "RightTriggerMotor" }.Select(n => (int)vibrate[n]));
            Assert.Equal(0x0409, (int)JObject.FromObject(events[4].Event)["LID"]);
            // A List of bytes is written as a JSON array, unlike a byte array, which Json.NET
            // writes as Base64.
            Assert.Equal(JTokenType.Array, JObject.FromObject(events[5].Event)["LockedKeys"].Type);
            // Built with null, the event writes VirtualGamepadType as an explicit null rather than
            // leaving it out.
            Assert.Equal(JTokenType.Null, JObject.FromObject(events[2].Event)["VirtualGamepadType"].Type);
        }
    }
}
