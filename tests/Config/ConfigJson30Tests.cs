/*
 * Exercises the 3.0 JSON profile model from text to objects and back. A full sample profile is
 * parsed with RewasdJson.FromJson, spot-checked at several depths, and serialized again with
 * ToJson to be compared with the source. Other tests check how masks compare, the error raised for
 * enum text the model does not know, and that the built-in profiles and the JSON schema can be
 * read from the product assembly. The schema test validates the shipped profiles, the
 * round-tripped sample and two incomplete documents. All tests start from the same constant
 * Profile, and resources go through the Read helper.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDConfigJSON_3_0;
using Xunit;

namespace Tests.Config
{
    // Profile files of schema 3.0: read and written as the JSON wrapper does it
    // (RewasdJson.FromJson, Serialize.ToJson), and the resources it loads by name.
    public class ConfigJson30Tests
    {
        // Mappings on the main layer and on shift 2, masks, a legacy shift modifier, device
        // settings per layer, virtual gamepad sticks, LED colours and a user command.
        const string Profile = """
        {
          "schemaVersion": 3.0,
          "appVersion": "6.2.1",
          "config": {
            "appName": "Game", "author": "me", "comment": "c", "description": "d",
            "processNames": [ "game.exe" ], "minTimeUnit": 1,
            "led": { "default": { "mode": "breath", "colors": [ [ 1, 2, 3 ] ], "loop": true },
                     "shifts": [ { "shiftId": 2, "mode": "solid", "colors": [ [ 4, 5, 6 ] ] } ] }
          },
          "devices": {
            "groups": [ { "id": 1, "name": "keyboard" } ],
            "hardware": [
              { "id": 1, "name": "gamepad",
                "default": {
                  "sticks": [ { "name": "left", "zones": [ { "name": "low", "x": 3000 } ], "sensitivity": { "x": 100, "y": 90 },
                                "diagonalZones": true, "rotation": 15, "curves": { "points": { "horizontal": [ { "id": 1, "travel": 8190, "value": 9000 } ] } } },
                              { "name": "gyro", "tilt": { } } ],
                  "triggers": [ { "name": "right", "zones": [ { "name": "high", "x": 250 } ], "highZoneMax": 255, "affectHardware": true, "adaptiveMode": 2 } ],
                  "analogButtons": [ { "buttonId": 7, "description": "A", "zones": [ { "name": "med", "x": 120 } ] } ],
                  "touchpads": [ { "id": 1, "mode": "digital", "deadzone": 5, "zoneClickRequired": true, "mouse": { "sensitivity": 8, "flickDuration": 100 } } ],
                  "vibration": [ { "motor": { "name": "left", "amplitude": 80, "insteadTriggerLeft": true } } ]
                },
                "shifts": [ { "shiftId": 2, "sticks": [ { "name": "right", "zones": [ { "name": "low", "x": 4000 } ] } ] } ] },
              { "id": 2, "name": "keyboard", "groupId": 1, "type": "standard", "keyboard": { "config": { "repeatMode": "random", "repeatValue": 50 } } },
              { "id": 3, "name": "mouse", "mouse": { "config": { "sensitivity": 4, "acceleration": 13 } }, "default": { "scrolls": { "scrollUpDelta": 3 } } }
            ],
            "virtual": { "gamepads": [ { "id": 1, "type": "ds4", "default": { "sticks": [ { "name": "left", "initialDeflection": 30, "multiplierY": 2 } ] },
                                          "shifts": [ { "shiftId": 1, "sticks": [ { "name": "right", "maxDeflection": 90 } ] } ] } ] }
          },
          "shifts": [ { "id": 1, "type": "toggle", "description": "Layer 1", "set": [ { "deviceId": 1, "buttonId": 5 } ], "unheritableMasks": [ 2 ] }, 4 ],
          "masks": [ { "id": 1, "set": [ { "deviceId": 1, "buttonId": 1, "description": "A" } ] },
                     { "id": 2, "set": [ { "deviceId": 1, "buttonId": 1 }, { "deviceId": 2, "buttonId": 30 } ] } ],
          "mappings": [
            { "condition": { "mask": { "id": 1, "activator": { "type": "single", "mode": "turbo", "params": { "delay": 20, "macro": true } } } },
              "description": "fire",
              "macros": [ { "gamepad": { "id": 1, "buttonId": 2, "action": "down" } }, { "pause": { "value": 30 } },
                          { "keyboard": { "buttonId": 30, "description": "A", "action": "up" } }, { "mouse": { "buttonId": 1, "wheel": "up", "action": "single_down" } },
                          { "rumble": { "amplitude": { "motor": { "left": 50 }, "trigger": { "right": 10 } }, "duration": 200, "macro": true } },
                          { "userCommand": { "id": 7 } }, { "break": { } } ] },
            { "condition": { "shiftId": 2, "mask": { "id": 2, "activator": { "type": "long", "mode": "hold_until_release" } } },
              "jumpToLayer": { "layer": 0, "delay": 100, "postpone": true } },
            { "condition": { "hardware": { "deviceId": 1, "buttonId": 3 } }, "hardware": { "unmap": true } },
            { "source": { "deviceId": 0, "element": "stick-left", "itemElement": "stick-left-up" },
              "action": { "isDisabled": false, "element": { "stickRight": { "element": "stick-right" } } } }
          ],
          "userCommands": [ { "id": 7, "type": 3, "name": "next slot" } ]
        }
        """;

        [Fact]
        public void ProfileReadsAndWritesBackUnchanged()
        {
            RewasdJson json = RewasdJson.FromJson(Profile);

            Assert.Equal(3.0, json.SchemaVersion);
            // The top-level shifts array mixes a full shift object with a bare number, and the
            // model accepts both. The first entry is reached through its ShiftShift object.
            Assert.Equal(ShiftTypeJson.Toggle, json.Shifts[0].ShiftShift.Type);
            // The bare 4 in the shifts array still gives an entry whose Id is 4.
            Assert.Equal(4, json.Shifts[1].Id);
            // A condition's shiftId puts the mapping on that layer; mapping 1 is bound to shift 2.
            Assert.Equal(2, json.Mappings[1].Condition.ShiftId);
            Assert.Equal(Mode.Turbo, json.Mappings[0].Condition.Mask.Activator.Mode);
            // Macro step 3 is the mouse step, and its "single_down" text must map to
            // Action.SingleDown.
            Assert.Equal(Action.SingleDown, json.Mappings[0].Macros[3].Mouse.Action);
            // Mapping 3 uses the source/action form instead of condition/macros; its dashed
            // element names such as "stick-left-up" become Element values.
            Assert.Equal(Element.StickLeftUp, json.Mappings[3].Source.ItemElement);

            string written = json.ToJson();
            // Both sides are parsed into token trees and compared, so whitespace and property
            // order do not matter, but a field that is dropped, added or changed fails the test.
            // Passing the written text as the message shows the whole output when the comparison
            // fails.
            Assert.True(JToken.DeepEquals(JToken.Parse(Profile), JToken.Parse(written)), written);
        }

        [Fact]
        public void MaskRepeatsAreFoundBySetNotById()
        {
            RewasdJson json = RewasdJson.FromJson(Profile);
            // This mask has a different Id (9 instead of 1) and a different description ("other"
            // instead of "A"), but the same single device/button pair as mask 1.
            var again = new MaskMask { Id = 9, Set = new() { new Set { DeviceId = 1, ButtonId = 1, Description = "other" } } };

            // Equal to mask 1 even though Id and description differ, so equality looks at the
            // device and button pairs of the set.
            Assert.True(json.Masks[0].MaskMask.Equals(again));
            // Mask 2 has two pairs (1/1 and 2/30), so one shared pair does not make it equal.
            Assert.False(json.Masks[1].MaskMask.Equals(again));
        }

        [Fact]
        public void UnknownEnumTextFailsWithAMessageTheLoaderTakesForADamagedFile()
        {
            // Only the activator mode contains "turbo", so only that enum value becomes unknown.
            // ThrowsAny also accepts types derived from JsonException.
            var e = Assert.ThrowsAny<JsonException>(() => RewasdJson.FromJson(Profile.Replace("\"turbo\"", "\"turbo2\"")));
            // The test checks only this fragment of the message, not the full text.
            Assert.Contains("is not a valid", e.Message);
        }

        [Fact]
        public void BuiltInProfilesAndSchemaAreEmbeddedUnderTheNamesTheCodeAsks()
        {
            Assembly product = typeof(RewasdJson).Assembly;
            // The schema is itself an embedded resource, deserialized with Manatee.Json rather
            // than Newtonsoft.
            var schema = new Manatee.Json.Serialization.JsonSerializer().Deserialize<Manatee.Json.Schema.JsonSchema>(
                Manatee.Json.JsonValue.Parse(Read(product, "reWASDCommon.Infrastructure.JSONModel.configjsonschema.ConfigJSONSchema_3.0.json")));

            // Each built-in profile must both load through the model (Devices not null) and pass
            // the schema; the name is the assertion message so a failure shows which profile
            // broke.
            foreach (var name in new[] { "Default", "LizardMode", "SteamDeckLizardMode" })
            {
                string text = Read(product, $"reWASDCommon.Profiles.{name}.rewasd");
                Assert.NotNull(RewasdJson.FromJson(text).Devices);
                Assert.True(schema.Validate(Manatee.Json.JsonValue.Parse(text)).IsValid, name);
            }
            // The round-tripped sample must stay valid under the schema, not just equal to its
            // source.
            Assert.True(schema.Validate(Manatee.Json.JsonValue.Parse(RewasdJson.FromJson(Profile).ToJson())).IsValid);
            // Fails validation, so the schema needs more than schemaVersion at the top level.
            Assert.False(schema.Validate(Manatee.Json.JsonValue.Parse("""{ "schemaVersion": 3.0 }""")).IsValid);
            // Also fails, so the schema needs more than this minimal devices block with one
            // hardware entry holding only id and name.
            Assert.False(schema.Validate(Manatee.Json.JsonValue.Parse("""{ "schemaVersion": 3.0, "devices": { "hardware": [ { "id": 1, "name": "pad" } ] } }""")).IsValid);
        }

        /// <summary>
        /// Reads a manifest resource by its full dotted name as one string. The name must match
        /// exactly, including namespace and file extension.
        /// </summary>
        static string Read(Assembly assembly, string name)
        {
            using Stream stream = assembly.GetManifestResourceStream(name);
            // GetManifestResourceStream returns null for a name that is not embedded; this
            // assertion gives a clear failure instead of a NullReferenceException on the next
            // line.
            Assert.NotNull(stream);
            return new StreamReader(stream).ReadToEnd();
        }
    }
}
