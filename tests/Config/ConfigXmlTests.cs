/*
 * Writes small profile files of each XML format version into a temporary folder and reads them
 * back through that version's generated LoadFromFile. It then asserts on the object tree that
 * comes back. Versions 1.0 to 2.0 are read only: 1.0 uses one element per button and layer, 1.1
 * switches to generic elements keyed by id and name attributes, 1.2 adds rumble, per-axis and
 * trigger settings, and 2.0 adds grouped activators with ordered macro steps. The 2.1 test builds
 * a file in memory, saves it, loads it again and compares, and then checks that a save into a
 * missing folder fails. Each test's files live in a folder that Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Config
{
    // Profile files of the XML formats 1.0 to 2.1, read through each format's LoadFromFile the way
    // the versioned wrappers read them (and, for 2.1, written back through SaveToFile).
    public class ConfigXmlTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// fresh temporary folder.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory("xmlprofiles").FullName;

        /// <summary>
        /// The recursive delete also removes the files the tests wrote, including the saved 2.1
        /// file.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Writes the XML text under the given name in the test folder and returns the full path,
        /// because LoadFromFile takes a path and not text.
        /// </summary>
        string Write(string name, string xml)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void Version10()
        {
            // In 1.0 the element names themselves name the button, stick direction and layer: Main
            // holds the base layer and Shift_2 the second shift layer, each split into Common and
            // XBElite parts.
            var file = reWASDConfigXML_1_0.reWASD.LoadFromFile(Write("v10.rewasd", """
                <reWASD>
                  <Config>
                    <AppName>Game</AppName>
                    <Mouse><Sensitivity>6</Sensitivity></Mouse>
                    <LeftStickZones><Low>7000</Low><Med>16000</Med><High>24000</High></LeftStickZones>
                    <Main>
                      <Common>
                        <Button_1><Mapping><Key>DIK_SPACE</Key></Mapping></Button_1>
                        <LeftStick_Up><Mapping><Key>DIK_W</Key></Mapping></LeftStick_Up>
                        <LeftTrigger_Zone><High>MOUSE_BTN_1</High></LeftTrigger_Zone>
                      </Common>
                      <XBElite>
                        <A><HardwareConfig>REWASD_B</HardwareConfig></A>
                        <LeftStick><HardwareConfig><ResponseCurves>Aggressive</ResponseCurves><Invert_Y_Axis>true</Invert_Y_Axis></HardwareConfig></LeftStick>
                        <LeftUpperPaddle><Mapping><Key>DIK_E</Key></Mapping></LeftUpperPaddle>
                      </XBElite>
                    </Main>
                    <Shift_2>
                      <CommonShift><Button_3><Mapping><Key>DIK_R</Key><ShiftEnable>true</ShiftEnable></Mapping></Button_3></CommonShift>
                    </Shift_2>
                  </Config>
                </reWASD>
                """));

            var config = file.Config;
            Assert.Equal("Game", config.AppName);
            // Numeric settings such as sensitivity and zone limits come back as strings, not
            // numbers.
            Assert.Equal("6", config.Mouse.Sensitivity);
            Assert.Equal("24000", config.LeftStickZones.High);
            // Key is a collection even when the file has one key, so Single() checks that exactly
            // one was read.
            Assert.Equal("DIK_SPACE", config.Main.Common.Button_1.Mapping.Key.Single().ToString());
            Assert.Equal("DIK_W", config.Main.Common.LeftStick_Up.Mapping.Key.Single().ToString());
            // A trigger zone holds key values directly under its zone name (High), with no Mapping
            // wrapper.
            Assert.Equal("MOUSE_BTN_1", config.Main.Common.LeftTrigger_Zone.High.Single().ToString());
            Assert.Equal(reWASDConfigXML_1_0.MappingHardwareEnum.REWASD_B, config.Main.XBElite.A.HardwareConfig);
            // B is not in the file, yet its HardwareConfig reads as REWASD_NONE, so an absent
            // button falls back to that value.
            Assert.Equal(reWASDConfigXML_1_0.MappingHardwareEnum.REWASD_NONE, config.Main.XBElite.B.HardwareConfig);
            Assert.Equal(reWASDConfigXML_1_0.ResponseCurvesEnum.Aggressive, config.Main.XBElite.LeftStick.HardwareConfig.ResponseCurves);
            Assert.True(config.Main.XBElite.LeftStick.HardwareConfig.Invert_Y_Axis);
            // RightStick is absent and its HardwareConfig is null, unlike the enum-typed button
            // setting above.
            Assert.Null(config.Main.XBElite.RightStick.HardwareConfig);
            Assert.Equal("DIK_E", config.Main.XBElite.LeftUpperPaddle.Mapping.Key.Single().ToString());
            Assert.True(config.Shift_2.CommonShift.Button_3.Mapping.ShiftEnable);
            // Shift_1 is not in the file, yet the whole chain down to Key can be walked without
            // null checks and Key is just empty.
            Assert.Empty(config.Shift_1.CommonShift.Button_3.Mapping.Key);
        }

        [Fact]
        public void Version11()
        {
            // In 1.1, buttons, sticks, triggers and shifts are repeated elements told apart by id
            // or name attributes; process names stay one semicolon-separated string.
            var file = reWASDConfigXML_1_1.rewasd.LoadFromFile(Write("v11.rewasd", """
                <rewasd version="1.1">
                  <config><process_name>a.exe;b.exe</process_name><mouse_sensitivity value="5" /></config>
                  <common>
                    <button id="1"><mapping description="jump"><key name="DIK_SPACE" /><hardware id="2" /></mapping></button>
                    <stick name="left">
                      <button><mapping><key name="DIK_C" /></mapping></button>
                      <analog><axis name="y"><mapping><hardware id="stick_left_invert_y" /></mapping></axis>
                              <direction name="up"><mapping><key name="DIK_W" /></mapping></direction></analog>
                      <zones><zone name="low" value="7000"><mapping><key name="DIK_LSHIFT" /></mapping></zone></zones>
                      <curves><horizontal id="1" travel="8000" value="9000" /></curves>
                    </stick>
                    <trigger name="right"><analog><mapping><key name="MOUSE_BTN_1" /></mapping></analog>
                      <zones><zone name="high" value="900" /></zones></trigger>
                  </common>
                  <shifts><shift button_id="5"><button id="3"><mapping><key name="DIK_R" /></mapping></button></shift></shifts>
                </rewasd>
                """));

            // The version attribute is read as a decimal, so "1.1" compares equal to 1.1m.
            Assert.Equal(1.1m, file.version);
            Assert.Equal("a.exe;b.exe", file.config.process_name.Value);
            Assert.Equal("5", file.config.mouse_sensitivity.value);
            // Button ids are strings and have to be searched with Find, while stick, axis,
            // direction and zone names below are enums.
            var button = file.common.button.Find(x => x.id == "1");
            Assert.Equal(("DIK_SPACE", "jump", "2"), (button.mapping.key[0].name, button.mapping.description, button.mapping.hardware.id));
            var stick = file.common.stick.Find(x => x.name == reWASDConfigXML_1_1.stickName.left);
            Assert.Equal("DIK_C", stick.button.mapping.key[0].name);
            // The y axis of the left stick is mapped to a hardware id string, not to a key.
            Assert.Equal("stick_left_invert_y", stick.analog.axis.Find(x => x.name == reWASDConfigXML_1_1.axisName.y).mapping.hardware.id);
            Assert.Equal("DIK_W", stick.analog.direction.Find(x => x.name == reWASDConfigXML_1_1.directionName.up).mapping.key[0].name);
            var zone = stick.zones.Find(x => x.name == reWASDConfigXML_1_1.zoneName.low);
            Assert.Equal(("7000", "DIK_LSHIFT"), (zone.value, zone.mapping.key[0].name));
            Assert.Equal("9000", stick.curves.horizontal.Find(x => x.id == "1").value);
            // Single() asserts that exactly one trigger was read, since only one trigger element
            // is present.
            var trigger = file.common.trigger.Single();
            Assert.Equal(("MOUSE_BTN_1", "900"), (trigger.analog.mapping.key[0].name, trigger.zones.Single().value));
            var shift = file.shifts.Single();
            // A shift is keyed by the button that activates it (button_id "5") and holds its own
            // buttons.
            Assert.Equal(("5", "DIK_R"), (shift.button_id, shift.button.Single().mapping.key[0].name));
        }

        [Fact]
        public void Version12()
        {
            // Version 1.2 adds disable_copying, rumble blocks, separate x/y stick sensitivity, a
            // y_value on zones and max/hardware_apply on triggers.
            var file = reWASDConfigXML_1_2.rewasd.LoadFromFile(Write("v12.rewasd", """
                <rewasd version="1.2">
                  <common>
                    <button id="7"><mapping disable_copying="true" />
                      <rumble><amplitude name="motor_left" value="60" /><duration value="25" /></rumble></button>
                    <button id="8"><mapping><key name="DIK_Q" /></mapping></button>
                    <stick name="right" x_sensitivity="120" y_sensitivity="80">
                      <zones><zone name="med" value="16000" y_value="15000" /></zones></stick>
                    <trigger name="left" max="250" hardware_apply="true" />
                  </common>
                </rewasd>
                """));

            var rumbling = file.common.button.Find(x => x.id == "7");
            // disable_copying is read from a mapping element that has no children.
            Assert.True(rumbling.mapping.disable_copying);
            Assert.Equal("25", rumbling.rumble.duration.value);
            Assert.Equal("60", rumbling.rumble.amplitude.Find(x => x.name == reWASDConfigXML_1_2.rumbleAmplitudeName.motor_left).value);
            // A button without a rumble element gets a null rumble, so code reading it must check
            // for null.
            Assert.Null(file.common.button.Find(x => x.id == "8").rumble);
            var stick = file.common.stick.Single();
            Assert.Equal(("120", "80", "15000"), (stick.x_sensitivity, stick.y_sensitivity, stick.zones.Single().y_value));
            var trigger = file.common.trigger.Single();
            Assert.True(trigger.hardware_apply);
            Assert.Equal("250", trigger.max);
            // The left stick High zone constant is pinned to 24461 by casting the enum to its
            // numeric value.
            Assert.Equal(24461, (ushort)reWASDConfigXML_1_2.LeftStickZones.High);
        }

        [Fact]
        public void Version20()
        {
            // In 2.0 a mapping holds activators grouped by type (single, long, release, ...). Each
            // activator's macro steps are separate element lists tied together by a string order
            // attribute.
            var file = reWASDConfigXML_2_0.rewasd.LoadFromFile(Write("v20.rewasd", """
                <rewasd version="2">
                  <common>
                    <button id="1"><mapping>
                      <activators>
                        <single mode="turbo" times="3" pause="5" delay="2" description="fire">
                          <key order="0" name="DIK_SPACE" action="down" /><pause order="1" value="10" />
                          <rumble order="2"><amplitude name="trigger_right" value="40" /><duration value="20" /></rumble>
                          <key order="3" name="DIK_SPACE" action="up" /><break order="4" />
                        </single>
                        <long mode="onetime"><key order="0" name="DIK_E" action="single_down" /></long>
                        <release mode="toggle" />
                      </activators>
                    </mapping></button>
                    <stick name="left"><mouse_sensitivity value="9" /></stick>
                  </common>
                  <shifts><shift button_id="6" toggle="true" /></shifts>
                </rewasd>
                """));

            var activators = file.common.button.Single().mapping.activators;
            var single = activators.single;
            // The pause attribute of the activator reads into pause1, because the name pause is
            // taken by the list of pause steps checked two lines below.
            Assert.Equal(("turbo", "3", "5", "2", "fire"), (single.mode, single.times, single.pause1, single.delay, single.description));
            // Steps of one type are kept in their own list, so a step is found by its order value;
            // "3" is the second DIK_SPACE key, the release.
            Assert.Equal(reWASDConfigXML_2_0.activatorKeyAction.up, single.key.Find(x => x.order == "3").action);
            Assert.Equal("10", single.pause.Single().value);
            Assert.Equal("20", single.rumble.Single().duration.value);
            // break is a C# keyword, so the break-step list is reached as @break; the same holds
            // for @long and @double.
            Assert.Equal("4", single.@break.Single().order);
            Assert.Equal(reWASDConfigXML_2_0.activatorKeyAction.single_down, activators.@long.key.Single().action);
            Assert.Equal("toggle", activators.release.mode);
            // No double activator was written, so it is null rather than empty.
            Assert.Null(activators.@double);
            Assert.Equal("9", file.common.stick.Single().mouse_sensitivity.value);
            // A shift's toggle attribute is read as a bool.
            Assert.True(file.shifts.Single().toggle);
        }

        [Fact]
        public void Version21WritesAndReadsBack()
        {
            // The constructor already creates config, config.app_name and the common lists, since
            // the following lines use them without creating them.
            var file = new reWASDConfigXML_2_1.rewasd { version = 2.1m, app_version = "6.2.1" };
            file.config.app_name.Value = "Game";
            file.common.button.Add(new reWASDConfigXML_2_1.button { id = "1", description = "A" });
            // A new button already has a mapping, so only its activators object is assigned; the
            // set of activators is created here with single and start.
            var activators = file.common.button[0].mapping.activators = new reWASDConfigXML_2_1.activators
            {
                single = new reWASDConfigXML_2_1.activatorSingle { mode = "repeat", times = "4" },
                start = new reWASDConfigXML_2_1.activatorStart { mode = reWASDConfigXML_2_1.activatorBaseModes.toggle, expert = true },
            };
            activators.single.key.Add(new reWASDConfigXML_2_1.activatorKey { order = "0", name = "DIK_SPACE", action = reWASDConfigXML_2_1.activatorKeyAction.down });
            activators.single.pause.Add(new reWASDConfigXML_2_1.activatorPause { order = "1", value = "10" });
            var stick = new reWASDConfigXML_2_1.stick { name = reWASDConfigXML_2_1.stickName.left, x_sensitivity = "110" };
            stick.curves.horizontal.Add(new reWASDConfigXML_2_1.point { id = "1", travel = "8000", value = "9000" });
            // A direction's mapping also exists from construction, but its activators use the
            // zoneAndDirectionActivators type, not the button activators type.
            var up = new reWASDConfigXML_2_1.direction { name = reWASDConfigXML_2_1.directionName.up };
            up.mapping.activators = new reWASDConfigXML_2_1.zoneAndDirectionActivators { single = new reWASDConfigXML_2_1.activatorSingle { mode = "hold_until_release" } };
            up.mapping.activators.single.key.Add(new reWASDConfigXML_2_1.activatorKey { order = "0", name = "DIK_W" });
            stick.analog.direction.Add(up);
            // The zone keeps both the x value 24000 and the separate y_value 23000, and the
            // read-back checks the y one.
            stick.zones.Add(new reWASDConfigXML_2_1.zone { name = reWASDConfigXML_2_1.zoneName.high, value = "24000", y_value = "23000" });
            file.common.stick.Add(stick);
            file.shifts.Add(new reWASDConfigXML_2_1.shift { button_id = "5", toggle = true, description = "B" });

            string path = Path.Combine(_dir, "v21.rewasd");
            // SaveToFile reports failure through its bool result and the out exception; the
            // exception text becomes the assertion message.
            Assert.True(file.SaveToFile(path, out Exception exception), exception?.ToString());
            // The saved file starts with an XML declaration.
            Assert.StartsWith("<?xml", File.ReadAllText(path));

            var back = reWASDConfigXML_2_1.rewasd.LoadFromFile(path);
            Assert.Equal((2.1m, "6.2.1", "Game"), (back.version, back.app_version, back.config.app_name.Value));
            var single = back.common.button.Single().mapping.activators.single;
            Assert.Equal(("repeat", "4", "DIK_SPACE", "10"), (single.mode, single.times, single.key.Single().name, single.pause.Single().value));
            Assert.Equal(reWASDConfigXML_2_1.activatorBaseModes.toggle, back.common.button[0].mapping.activators.start.mode);
            Assert.True(back.common.button[0].mapping.activators.start.expert);
            // Release was never set, and after the round trip it is still null, so unset
            // activators are not created on load.
            Assert.Null(back.common.button[0].mapping.activators.release);
            var backStick = back.common.stick.Single();
            Assert.Equal(("110", "9000"), (backStick.x_sensitivity, backStick.curves.horizontal.Single().value));
            Assert.Equal("DIK_W", backStick.analog.direction.Single().mapping.activators.single.key.Single().name);
            Assert.Equal("23000", backStick.zones.Single().y_value);
            Assert.Equal(("5", true, "B"), (back.shifts.Single().button_id, back.shifts.Single().toggle, back.shifts.Single().description));

            // Saving into a folder that does not exist returns false and hands back the exception
            // instead of throwing it.
            Assert.False(file.SaveToFile(Path.Combine(_dir, "missing", "x.rewasd"), out exception));
            Assert.NotNull(exception);
        }
    }
}
