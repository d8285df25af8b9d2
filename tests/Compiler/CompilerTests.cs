/*
 * Calls the macro compiler's static routines on configs and bindings built in memory, then checks
 * the byte streams and profile structures they return and the licence flags they raise. Non-public
 * routines are reached by reflection through CallCompiler, PrepareCurve, HardwareMap and a few
 * local lambdas. Each of these passes an argument array and, after Invoke, reads ref and out
 * results back from that same array by position. TwoLayerPad, Analyzer and CompileActivators build
 * the common inputs: a gamepad sub config with a main layer and one shift layer, and an analyzer
 * set up as for no connected controller. The helpers keep no state, and each test builds its own
 * config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using BelsaZo;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDCommon.MacroCompilers;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.MacroData;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Compiler
{
    /// <summary>
    /// The profile compiler's entry points that run without WPF (see README, "Profile compiler"),
    /// on configs built through the model: a stick curve with a dead zone, the licence gates, the
    /// per-layer hardware remap and the layer manager that switches it, a macro and a hold shift
    /// compiled into the macro table, the shared button routines, the variable scripts and the
    /// JSON context of the enable-remap request.
    /// </summary>
    public class CompilerTests
    {
        /// <summary>One gamepad sub config with a main and one shift layer.</summary>
        private static ConfigData TwoLayerPad(out MainXBBindingCollection main, out BaseXBBindingCollection shift)
        {
            // AddShift runs after the sub config is added, and the new layer is then read back
            // from main, so the shift collection handed out belongs to the main collection handed
            // out.
            var config = new ConfigData();
            main = new MainXBBindingCollection();
            config.Add(new SubConfigData(config, main, ControllerFamily.Gamepad, 0));
            config.AddShift();
            shift = main.ShiftXBBindingCollections[0];
            return config;
        }

        /// <summary>The analyzer as CompileConfigToControllerProfileSlot makes it when no controller is connected.</summary>
        private static MacroCompiler.ConfigDataAnalyzer Analyzer(ConfigData config, LicenseData licence) =>
            new MacroCompiler.ConfigDataAnalyzer(config, licence, null, false, false, 0, 0, config.VirtualDevicePerformance, null);

        /// <summary>
        /// Returns the same array it was given because Invoke writes ref and out results back into
        /// it, so callers read updated arguments by index, as args[0] for the profile. A name that
        /// matches no non-public static method leaves GetMethod returning null.
        /// </summary>
        private static object[] CallCompiler(string name, params object[] args)
        {
            typeof(MacroCompiler).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            return args;
        }

        /// <summary>
        /// Returns the first offset at which part occurs, or -1 through the FirstOrDefault default.
        /// For example, part {2,3} in {1,2,3} gives 1. If part is one byte longer than bytes, the
        /// range is empty and the result is -1. If it is longer still, the negative count makes
        /// Enumerable.Range throw. Callers assert a result above 0, which also requires the pattern
        /// not to start the stream.
        /// </summary>
        private static int IndexOf(byte[] bytes, byte[] part) =>
            Enumerable.Range(0, bytes.Length - part.Length + 1).FirstOrDefault(i => bytes.Skip(i).Take(part.Length).SequenceEqual(part), -1);

        /// <summary>Compiles a binding's activators for a pad on slot 0 (bit 1), as CompileGamepadBinding does.</summary>
        private static bool CompileActivators(ConfigData config, XBBinding binding, LicenseData licence, out bool needMacro, out bool needAdvancedMapping)
        {
            // A blank profile and one-entry lists describe a single Xbox 360 controller on mask 1,
            // the bit of slot 0. They go in by ref, so the compiler may write into them.
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            var conditions = new List<MacroCompiler.MaskItemConditionCompiler>();
            var types = new List<ControllerType> { ControllerType.Xbox360 };
            var masks = new List<int> { 1 };
            var limits = new MaxDeflectionData();
            // The limits are sized to the config's layer count, one value per layer, as the
            // max-deflection test shows with three values for three layers.
            limits.InitMaxDeflectionData(config.LayersCount);
            bool cheats = false, needRapidFire = false, needRadialMenu = false;
            // Only the macro and advanced-mapping needs are handed back; cheats, rapid fire and
            // radial menu results are discarded.
            needMacro = needAdvancedMapping = false;
            // The return value is the compiler's success flag. The compiled streams are left on
            // binding.MacroCompilerButtonBinding, where the macro test reads them.
            return binding.MacroCompilerButtonBinding.CompileActivators(Analyzer(config, licence), ref profile, ref conditions, ref types, ref masks, true, false, false,
                ref cheats, licence, new MouseData(), new KeyboardData(), limits, binding.HostCollection.SubConfigData.MainXBBindingCollection.VirtualDeviceSettings,
                ref needMacro, ref needRapidFire, ref needAdvancedMapping, ref needRadialMenu, false);
        }

        private static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareCurve(ControllerType controllerType,
            XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups.BaseDirectionalAnalogGroup group, LicenseData licence, out bool needAdvancedMapping)
        {
            var method = typeof(MacroCompiler).GetMethod("PrepareDirectionalGroupDeflection", BindingFlags.NonPublic | BindingFlags.Static);
            var args = new object[] { controllerType, group, JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance(), licence, false, true, false };
            var points = (List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>)method.Invoke(null, args);
            // The by-ref advanced-mapping flag comes back only in the argument array, so it is
            // read from args[4] after Invoke rather than from the false placed there.
            needAdvancedMapping = (bool)args[4];
            return points;
        }

        /// <summary>A preset "delay" curve: allowed without the advanced feature only on pads mapped in hardware.</summary>
        private static JALRALIA_GAMEPAD_STICK_DEFLECTION DelayCurve()
        {
            var delay = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            // The default curve fills both axes first; only indices 0 to 3 are replaced below.
            XBUtils.SetStickCurveDeflectionDefault(ref delay);
            // The loop variable is each axis's point array itself, so assigning its elements
            // changes delay, which is returned only after both axes are done.
            foreach (var points in new[] { delay.HorizontalPoint, delay.VerticalPoint })
            {
                // Each preset point is written into two neighbouring indices, so each axis holds
                // two distinct points, each repeated once.
                points[0] = points[1] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint1TravelDistance, NewValue = Constants.StickDeflectionDelayPoint1NewValue };
                points[2] = points[3] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint2TravelDistance, NewValue = Constants.StickDeflectionDelayPoint2NewValue };
            }
            return delay;
        }

        [Fact]
        public void StickCurveWithDeadZoneBecomesDeflectionCommands()
        {
            var layer = new MainXBBindingCollection();
            var stick = layer.LeftStickDirectionalGroup;
            // XLow is the dead-zone edge; the expected values below measure travel on a 32768
            // scale.
            stick.XLow = 4096;
            stick.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(DelayCurve());

            // On a Steam pad with an empty licence, this preset is expected not to raise the
            // advanced-mapping need; the next test shows Xbox 360 raising it.
            var points = PrepareCurve(ControllerType.Steam, stick, new LicenseData(), out var needAdvancedMapping);

            Assert.False(needAdvancedMapping);
            // The dead zone holds the output at 0 up to XLow, and the curve is squeezed behind it.
            Assert.Equal(5, points.Count);
            Assert.Equal(4096, points[0].TravelDistance);
            Assert.Equal(0, points[0].NewValue);
            // Squeezing maps a preset travel T to 4096 + T * (32768 - 4096) / 32768, i.e. 4096 + T
            // * 28672 / 32768. For example, T = 16384 would land at 4096 + 14336 = 18432.
            Assert.Equal(4096 + Constants.StickDeflectionDelayPoint1TravelDistance * (32768 - 4096) / 32768, points[1].TravelDistance);
            Assert.Equal(Constants.StickDeflectionDelayPoint1NewValue, points[1].NewValue);

            // Each point becomes two 4-byte commands, one for its travel and one for its output,
            // so five points give the 40 bytes asserted next.
            var bytes = MacroCompiler.InitDeflection(ref points);
            Assert.Equal(40, bytes.Length);
            // Each command is 0x96, a variable number and a little-endian 16-bit value. Here
            // 0x00,0x10 is 4096, the first point's travel, and 0x00,0x00 is its output 0. The next
            // point uses variables 0x34 and 0x35.
            Assert.Equal(new byte[] { 0x96, 0x32, 0x00, 0x10, 0x96, 0x33, 0x00, 0x00 }, bytes.Take(8));
            // The travel bytes are computed from the point because the squeezed value depends on
            // the preset constant; % 256 gives the low byte and / 256 the high byte.
            Assert.Equal(new byte[] { 0x96, 0x34, (byte)(points[1].TravelDistance % 256), (byte)(points[1].TravelDistance / 256), 0x96, 0x35, 0x03, 0x20 }, bytes.Skip(8).Take(8));
        }

        [Fact]
        public void CurveTheLicenceDoesNotCoverIsLeftOutAndFlagged()
        {
            var layer = new MainXBBindingCollection();
            var stick = layer.RightStickDirectionalGroup;
            stick.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(DelayCurve());
            var defaultCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetStickCurveDeflectionDefault(ref defaultCurve);
            // The expected fallback is the default stick curve prepared with the same XLow. The
            // compiler is checked to substitute exactly this when the licence does not cover the
            // preset.
            var defaultPoints = MacroCompiler.PrepareDeflectionPointsForCompiler(ref defaultCurve, true, stick.XLow);

            // An Xbox 360 pad needs the advanced mapping feature for a preset curve.
            var locked = PrepareCurve(ControllerType.Xbox360, stick, new LicenseData(), out var needAdvancedMapping);
            Assert.True(needAdvancedMapping);
            // The locked result equals the default point for point, so the preset is dropped whole
            // rather than partly applied.
            Assert.Equal(defaultPoints.Select(p => (p.TravelDistance, p.NewValue)), locked.Select(p => (p.TravelDistance, p.NewValue)));

            // Only the licence differs from the call above, and with advanced mapping unlocked the
            // preset survives: its second point carries the delay output.
            var unlocked = PrepareCurve(ControllerType.Xbox360, stick, new LicenseData(isAdvancedMappingFeatureUnlocked: true), out needAdvancedMapping);
            Assert.False(needAdvancedMapping);
            Assert.Equal(Constants.StickDeflectionDelayPoint1NewValue, unlocked[1].NewValue);

            // A hand-drawn gyro curve falls back to the gyro's own default, not the stick's.
            var gyro = layer.GyroTiltDirectionalGroup;
            var custom = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetGyroCurveDeflectionDefault(ref custom);
            // The gyro default is prepared before any value is changed, so gyroDefaultPoints holds
            // the untouched default to compare against.
            var gyroDefaultPoints = MacroCompiler.PrepareDeflectionPointsForCompiler(ref custom, true, gyro.XLow);
            // Raising one output point by one is enough to make the curve differ from the gyro
            // default.
            custom.HorizontalPoint[1].NewValue += 1;
            gyro.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(custom);
            // Unlike the stick preset, this changed curve needs the feature even on the Steam pad,
            // and the gyro default comes back in its place.
            var gyroPoints = PrepareCurve(ControllerType.Steam, gyro, new LicenseData(), out needAdvancedMapping);
            Assert.True(needAdvancedMapping);
            Assert.Equal(gyroDefaultPoints.Select(p => (p.TravelDistance, p.NewValue)), gyroPoints.Select(p => (p.TravelDistance, p.NewValue)));
        }

        /// <summary>Runs the per-layer gamepad hardware map for a two-layer Xbox 360 profile on slot 2.</summary>
        private static JALRALIA_KERNEL_REMAP[,] HardwareMap(MainXBBindingCollection main, LicenseData licence, out bool needAdvancedMapping, out bool unmapping)
        {
            // The analyzer is created without running any constructor, so every field it holds is
            // at its default value.
            var analyzer = RuntimeHelpers.GetUninitializedObject(typeof(MacroCompiler.ConfigDataAnalyzer));
            // The second dimension is the layer, one column per layer of the two-layer profile.
            // The tests read row 2, the slot passed as the second argument.
            var remap = new JALRALIA_KERNEL_REMAP[15, 2];
            // The booleans from position 7 on all start false. Positions 7 and 10 are read back
            // after Invoke as the advanced-mapping need and the unmapping flag.
            var args = new object[] { analyzer, 2, main, remap, new REWASD_CONTROLLER_PROFILE(), ControllerType.Xbox360, (byte)2,
                false, false, false, false, licence, null, false, false, "" };
            typeof(MacroCompiler).GetMethod("PrepareGamepadHardwareProfileMap", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            needAdvancedMapping = (bool)args[7];
            unmapping = (bool)args[10];
            return (JALRALIA_KERNEL_REMAP[,])args[3];
        }

        [Fact]
        public void GamepadHardwareMapPutsEachLayersRemapInItsSlotAndGatesRemapsOnTheLicence()
        {
            var main = new MainXBBindingCollection();
            // The sub config object is not kept; it is built only for its effect on main, with no
            // parent config.
            new SubConfigData(null, main, ControllerFamily.Gamepad, 0);
            // AddShift gives main the shift layer that appears as column 1 of the remap.
            main.AddShift(ShiftType.Common, -1);
            var shift = main.ShiftXBBindingCollections[0];
            // Mapping BUTTON_1 to Unmapped in the shift layer is what the map records as 0 in that
            // column only.
            shift[GamepadButton.BUTTON_1] = new XBBinding(shift, GamepadButtonDescription.Button1, GamepadButtonDescription.Unmapped);

            // An unmap in layer 1 lands only there; layer 0 keeps the pad's own button (slot i holds i + 1).
            var remap = HardwareMap(main, new LicenseData(), out var needAdvancedMapping, out var unmapping);
            Assert.Equal(1, remap[2, 0].Gamepad.Buttons[0]);
            Assert.Equal(0, remap[2, 1].Gamepad.Buttons[0]);
            Assert.True(unmapping);
            Assert.False(needAdvancedMapping);

            // A hardware remap on an Xbox 360 pad needs the advanced mapping feature.
            main[GamepadButton.BUTTON_2] = new XBBinding(main, GamepadButtonDescription.Button2, GamepadButtonDescription.Button3);
            remap = HardwareMap(main, new LicenseData(), out needAdvancedMapping, out _);
            Assert.True(needAdvancedMapping);
            Assert.Equal(3, remap[2, 0].Gamepad.Buttons[1]);
            Assert.Equal(3, remap[2, 1].Gamepad.Buttons[1]);
            // Only the licence differs from the previous call, so the need flag depends on the
            // licence alone.
            HardwareMap(main, new LicenseData(isAdvancedMappingFeatureUnlocked: true), out needAdvancedMapping, out _);
            Assert.False(needAdvancedMapping);
        }

        [Fact]
        public void MainLayerButtonLimitsReachOnlyTheLayersThatInheritIt()
        {
            var config = new ConfigData();
            var main = new MainXBBindingCollection();
            config.Add(new SubConfigData(config, main, ControllerFamily.Gamepad, 0));
            config.AddShift();
            config.AddShift();
            // Layers 0 and 2 get their own virtual left stick limit; layer 1 gets none and reads
            // 32768 below.
            config.GetShiftVirtualSticks(0).VirtualLeftStick.MaxDeflection = 16000;
            config.GetShiftVirtualSticks(2).VirtualLeftStick.MaxDeflection = 20000;
            var shift1 = main.ShiftXBBindingCollections[0];
            // Layer 1's own binding of BUTTON_1 is what sets it apart from the main layer in the
            // limits below.
            shift1[GamepadButton.BUTTON_1] = new XBBinding(shift1, GamepadButtonDescription.Button1, GamepadButtonDescription.Button2);

            // Asks GamepadGenerateMaxDeflections for BUTTON_1 across 3 layers in the given mode.
            // The result holds one virtual left stick limit per layer.
            MaxDeflectionData Limits(byte modeIndex) => (MaxDeflectionData)typeof(MacroCompiler).GetMethod("GamepadGenerateMaxDeflections", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { 3, main, GamepadButton.BUTTON_1, modeIndex });

            // Layer 1 binds the button itself, so the main macro never runs there; layer 2 inherits it.
            Assert.Equal(new ushort[] { 16000, 32768, 16000 }, Limits(0).VirtualLeftStickMaxDeflection);
            // In mode 0, the main layer's 16000 is copied to layer 2, which inherits the button,
            // but not to layer 1. In mode 2, only layer 2 takes its own 20000, and layers 0 and 1
            // stay at 32768.
            Assert.Equal(new ushort[] { 32768, 32768, 20000 }, Limits(2).VirtualLeftStickMaxDeflection);
        }

        [Fact]
        public void MacroOfAButtonGoesToTheMacroTableOrIsLeftOutWithoutTheLicence()
        {
            // Only the main layer's BUTTON_1 is given a macro; the shift layer stays untouched.
            var config = TwoLayerPad(out var main, out _);
            var binding = main[GamepadButton.BUTTON_1];
            var macro = binding.SingleActivator.MacroSequence;
            // The sequence type decides the licence check. Set to Onetime, the macro compiles with
            // the licence used first; set to HoldUntilRelease further down, it does not.
            macro.MacroSequenceType = MacroSequenceType.Onetime;
            macro.Add(new MacroGamepadBinding(GamepadButtonDescription.Button3, MacroKeyType.Down));
            macro.Add(new MacroPause(50));
            macro.Add(new MacroGamepadBinding(GamepadButtonDescription.Button3, MacroKeyType.Up));

            // Both macro and advanced mapping are unlocked, so neither need flag may be raised.
            Assert.True(CompileActivators(config, binding, new LicenseData(isMacroFeatureUnlocked: true, isAdvancedMappingFeatureUnlocked: true), out var needMacro, out var needAdvancedMapping));
            Assert.False(needMacro || needAdvancedMapping);
            // The output bit 0x8000 appears little-endian as 0x00,0x80 after each button command,
            // and the 50 ms delay as the four bytes 50,0,0,0 after 0x15. The press stream is 16
            // bytes long.
            byte[] press = binding.MacroCompilerButtonBinding.CompiledPressMacroBytes;
            byte[] release = binding.MacroCompilerButtonBinding.CompiledReleaseMacroBytes;
            // Virtual pad (output bit 0x8000) button 3 down, a 50 ms delay, button 3 up, return.
            Assert.Equal(new byte[] { 0x5A, 0x00, 0x80, 2, 0, 0x15, 50, 0, 0, 0, 0x5B, 0x00, 0x80, 2, 0, 0 }, press);
            // The one-time macro puts everything in the press stream, leaving the release stream
            // empty.
            Assert.Empty(release);

            // The entry of the slot's macro table: offsets of the two streams, the trigger button and its controller mask.
            var args = CallCompiler("AddMacrosToList", REWASD_CONTROLLER_PROFILE.CreateBlankInstance(), 0u, 0, binding, new List<byte[]>(), 0u, 0u,
                new ushort[] { 0x8001, 0, 0, 0 }, new ushort[] { 1, 0, 0, 0 }, 202u, 0u, 0u, binding.FeatureFlags, false, false, false, false, false, "");
            // Positions 0, 4 and 5 of the array are by-ref arguments, all updated by the call: the
            // profile, the list of streams and the running byte count.
            var profile = (REWASD_CONTROLLER_PROFILE)args[0];
            Assert.Equal(1u, (uint)profile.NumMacroButtons);
            // PressMacro and ReleaseMacro are offsets into the streams laid end to end. Press
            // starts at 0 and release at press.Length, here 16.
            Assert.Equal((0u, (uint)press.Length), (profile.Buttons[0].PressMacro, profile.Buttons[0].ReleaseMacro));
            // ButtonAndFlags 0x8001 and mask 1 come from the first entries of the two ushort
            // arrays passed in.
            Assert.Equal((0x8001, 1), (profile.Buttons[0].Buttons[0].ButtonAndFlags, profile.Buttons[0].Buttons[0].ControllerMask));
            Assert.Equal(12u, profile.Buttons[0].FeatureFlags); // advanced mapping (4) and macro (8) in use
            Assert.Equal(new[] { press, release }, (List<byte[]>)args[4]);
            // The running length grows by both streams, 16 + 0, so a following macro would start
            // after them.
            Assert.Equal(press.Length + release.Length, (int)(uint)args[5]);

            // Held until release, two pad commands need the advanced mapping feature: nothing is compiled.
            macro.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
            // The same binding is compiled again, this time without the advanced-mapping licence.
            // The compile fails, and the press stream from the first run is not kept as compiled.
            Assert.False(CompileActivators(config, binding, new LicenseData(isMacroFeatureUnlocked: true), out _, out needAdvancedMapping));
            Assert.True(needAdvancedMapping);
            Assert.False(binding.MacroCompilerButtonBinding.IsCompiledPressMacroBytesNotNull);
        }

        [Fact]
        public void ShiftButtonJumpsToItsLayerAsHoldOrToggleAsTheLicenceAllows()
        {
            var config = TwoLayerPad(out var main, out var shift);
            var hold = main[GamepadButton.BUTTON_5];
            hold.SingleActivator.JumpToShift = 1;
            // FillEmpty creates a release activator in the shift layer, so the jump back to layer
            // 0 happens on release; that makes BUTTON_5 a hold shift. BUTTON_6 jumps back on its
            // single activator instead, a toggle.
            shift[GamepadButton.BUTTON_5].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
            shift[GamepadButton.BUTTON_5].ReleaseActivator.JumpToShift = 0;
            var toggle = main[GamepadButton.BUTTON_6];
            toggle.SingleActivator.JumpToShift = 1;
            shift[GamepadButton.BUTTON_6].SingleActivator.JumpToShift = 0;

            // Compiles only the jump-to-layer part of a binding for one Xbox 360 pad on mask 1. It
            // returns the press stream and hands back only the rapid-fire need.
            byte[] JumpToLayer(XBBinding binding, LicenseData licence, out bool needRapidFire)
            {
                var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
                var conditions = new List<MacroCompiler.MaskItemConditionCompiler>();
                var types = new List<ControllerType> { ControllerType.Xbox360 };
                var masks = new List<int> { 1 };
                bool needMacro = false, needAdvanced = false, needRadial = false;
                needRapidFire = false;
                Assert.True(binding.MacroCompilerButtonBinding.CompileJumpToLayer(Analyzer(config, licence), config.LayersCount, ref profile, ref conditions, ref types, ref masks,
                    false, licence, main.VirtualDeviceSettings, ref needMacro, ref needRapidFire, ref needAdvanced, ref needRadial));
                return binding.MacroCompilerButtonBinding.CompiledPressMacroBytes;
            }

            // Runs in layer 0 only (209 on the current-layer variable, 27 bytes); a hold shift then sets
            // global 45 to 0 through local 32, a toggle writes 206, 45, 1; both switch the mode to layer 1 (202, 32, 1).
            var rapidFire = new LicenseData(isTurboFeatureUnlocked: true, isToggleFeatureUnlocked: true);
            // With turbo and toggle unlocked, neither shift kind needs rapid fire.
            byte[] press = JumpToLayer(hold, rapidFire, out var needRapidFire);
            Assert.False(needRapidFire);
            Assert.Equal(new byte[] { 209, (byte)MacroCompiler.GlobalVar.CurrentLayer, 0, 27, 0 }, press.Take(5));
            Assert.Equal(new byte[] { 150, 32, 0, 0, 201, 45, 32, 150, 32, 0, 0, 202, 32, 1 }, press.Skip(5).Take(14));
            // The toggle writes global 45 directly with 206, 45, 1 (3 bytes). The hold goes
            // through local 32 with 7 bytes, so the toggle's part is four bytes shorter.
            Assert.Equal(new byte[] { 206, 45, 1, 150, 32, 0, 0, 202, 32, 1 }, JumpToLayer(toggle, rapidFire, out _).Skip(5).Take(10));

            // Without turbo and toggle a toggle shift is compiled as a hold shift and the feature is flagged.
            Assert.Equal(press, JumpToLayer(toggle, new LicenseData(), out needRapidFire));
            // The missing turbo and toggle licence shows up as the rapid-fire need.
            Assert.True(needRapidFire);
        }

        [Fact]
        public void LayerManagerSwitchesInEachLayersRemapOfEveryControllerInTheProfile()
        {
            var config = TwoLayerPad(out var main, out var shift);
            // The two layers remap different buttons, Button2 to Button3 in main and Button1 to
            // Button4 in shift, so each layer's case must carry its own remap.
            main[GamepadButton.BUTTON_2] = new XBBinding(main, GamepadButtonDescription.Button2, GamepadButtonDescription.Button3);
            shift[GamepadButton.BUTTON_1] = new XBBinding(shift, GamepadButtonDescription.Button1, GamepadButtonDescription.Button4);
            // The advanced feature is unlocked so the hardware map keeps both remaps instead of
            // raising the flag.
            var remap = HardwareMap(main, new LicenseData(isAdvancedMappingFeatureUnlocked: true), out _, out _);
            var profileWithPad = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            // Only slot 2 is given an id and the Xbox 360 type, matching row 2 of the remap.
            profileWithPad.Id[2] = 0x10;
            profileWithPad.Type[2] = (uint)ControllerType.Xbox360;
            var args = CallCompiler("CompileLayerManager", 2, remap, profileWithPad, config, new MacroCompiler.RadialMenuVirtualGlobalButtons(),
                new LicenseData(), 0u, 0u, new List<byte[]>(), 0u, false);
            // The manager's script is the first stream added to the list passed at position 8.
            byte[] script = ((List<byte[]>)args[8])[0];
            Assert.Equal(178, ((REWASD_CONTROLLER_PROFILE)args[2]).Buttons[0].MaxVarNumber);
            // Each layer's case (0xCC on the layer variable) holds the pad's slot bit (slot 2) and its 128-byte remap of that layer.
            for (byte layer = 0; layer < 2; layer++)
            {
                // Each layer's case is located by its header bytes. The remap command begins 8
                // bytes after the header's start.
                int at = IndexOf(script, new byte[] { 0xCC, (byte)MacroCompiler.LocalVar.Temp3, layer, 3, 0, 6 });
                Assert.True(at > 0);
                // Each case holds a 0xEC,0x04,0x00 command followed by the layer's remap row
                // serialized for Xbox 360, 3 + 128 = 131 bytes in all.
                Assert.Equal(new byte[] { 0xEC, 0x04, 0x00 }.Concat(remap[2, layer].GetBytes(ControllerType.Xbox360)), script.Skip(at + 8).Take(3 + 128));
            }
        }

        [Fact]
        public void SlotManagerProfileSwitchesProfilesWithAnElitePadsOwnSlot()
        {
            var pads = new ControllerProfileInfoCollection { ControllerFamily = ControllerFamily.Gamepad };
            // Pad 0 is an Elite 2 with id 0x10; its controller type is what supplies the slot
            // buttons seen below.
            pads.ControllerProfileInfos[0].Id = 0x10;
            pads.ControllerProfileInfos[0].ControllerType = ControllerType.XboxElite2;
            // The 7 given here reappears in the upper 32 bits of GuiContext below.
            var profiles = REWASD_CONTROLLER_PROFILE_EX.CreateBlankInstance(7);
            // There is one service profile id per slot. Their low bytes, 0x11 to 0x44, reappear
            // after the stop and start commands.
            profiles.ServiceProfileIds = new ushort[] { 0x111, 0x222, 0x333, 0x444 };

            // Without the slot feature the hotkeys are left out; the pad's own slot switch is compiled.
            Assert.True(MacroCompiler.CompileSlotManagerProfile(ref profiles, new LicenseData(), new[] { pads }, null, null, null, null, null,
                new MacroCompiler.MacroCompilerEnableRemapUserSettingsParams()));
            var profile = profiles.SlotManagerProfile;
            Assert.Equal((7ul << 32) | (ulong)XBEliteWPF.Infrastructure.reWASDMapping.PointSelectors.eGuiContextFlags.SlotManager, profile.GuiContext);
            Assert.Equal(3u, (uint)profile.NumMacroButtons);
            // Entry 0 seeds the slot variable; entries 1 and 2 run on the Elite 2's slot buttons (19, 20) of pad 0.
            Assert.Equal(new (ushort, ushort)[] { (0, 0), (19, 1), (20, 1) }, profile.Buttons.Take(3).Select(b => (b.Buttons[0].ButtonAndFlags, b.Buttons[0].ControllerMask)));
            // In slot 4 the other three profiles are stopped (231) and slot 4's started (230).
            byte[] press = profile.Macros.Skip((int)profile.Buttons[1].PressMacro).Take((int)(profile.Buttons[1].ReleaseMacro - profile.Buttons[1].PressMacro)).ToArray();
            // The press stream is cut out of Macros using the entry's offsets, with release minus
            // press as its length. Its last 22 bytes are the slot-4 case.
            Assert.Equal(new byte[] { 174, 158, 4, 0, 3, 0, 6, 12, 0, 231, 0x11, 1, 231, 0x22, 2, 231, 0x33, 3, 230, 0x44, 4, 0 }, press.TakeLast(22));
        }

        [Fact]
        public void TouchpadSwipesAndZoomShorterThanOneStepAreCompiledAsOneStep()
        {
            // The lists are empty, so these routines are called with no controller conditions,
            // types or masks.
            var conditions = new List<MacroCompiler.MaskItemConditionCompiler>();
            var types = new List<ControllerType>();
            var masks = new List<int>();
            // Each tuple pairs a compiler routine name with one gesture it handles. All three
            // routines take the same seven arguments.
            foreach (var (name, button) in new[] { ("CompileVirtualGamepadTouchpadSwipeOneFinger", GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP),
                ("CompileVirtualGamepadTouchpadSwipeTwoFingers", GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT), ("CompileVirtualGamepadTouchpadZoom", GamepadButton.BTN_TOUCHPAD_ZOOM_IN) })
            {
                // 2 ms is under one 4 ms step: the step counter (0xA1) is set to 1.
                var bytes = (byte[])typeof(MacroCompiler).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { false, conditions, types, masks, button, 2UL, false });
                Assert.True(IndexOf(bytes, new byte[] { 0x96, 0xA1, 1, 0 }) > 0);
            }
        }

        [Fact]
        public void SharedButtonRoutinesHoldThreeVariablesPerLayer()
        {
            // Release: every layer's button, mapping and mapping-lock variable, then the four specials.
            byte[] release = MacroCompiler.CompileVirtualGlobalDigitalButtonCommonFunctionRelease(2);
            // The release routine for two layers opens by setting local 34 to 0.
            Assert.Equal(new byte[] { 0x96, 34, 0, 0 }, release.Take(4));
            // Ten 8-byte commands follow, and the third byte of each is read: three variables for
            // each of two layers, then the four specials, 6 + 4 = 10.
            Assert.Equal(new byte[] { 163, 164, 176, 177, 189, 190, 158, 159, 160, 161 }, Enumerable.Range(0, 10).Select(i => release[4 + 8 * i + 2]));
            // After 4 + 8 * 10 = 84 bytes, the stream ends with 8, 102.
            Assert.Equal(new byte[] { 8, 102 }, release.Skip(84));
            Assert.Equal(new byte[] { 8, 91 }, MacroCompiler.CompileVirtualGlobalDigitalButtonCommonFunctionProcess(13).TakeLast(2));
            // Index 14 yields null, whereas 13 still yields a routine.
            Assert.Null(MacroCompiler.CompileVirtualGlobalDigitalButtonCommonFunctionProcess(14));
        }

        [Fact]
        public void VariableScriptsUseTheCommandBytesAndSlotNumbers()
        {
            var global = (byte)MacroCompiler.GlobalVar.CurrentLayer;
            var local = (byte)MacroCompiler.LocalVar.ReleaseTime;
            // The enum values are pinned first because the expected bytes below spell them out as
            // 1 and 2.
            Assert.Equal(1, global);
            Assert.Equal(2, local);

            // setVarLocalToNumber local = 1, then setVarLocalToGlobal global <- local.
            Assert.Equal(new byte[] { 0x96, 2, 1, 0, 0xC9, 1, 2 }, MacroCompiler.SetVarGlobalTrue(global, local));
            Assert.Equal(new byte[] { 0x96, 2, 0, 0, 0xC9, 1, 2 }, MacroCompiler.SetVarGlobalFalse(global, local));
            // varMask on the bit, then 0 or 1 into the local.
            Assert.Equal(new byte[] { 0xD0, 1, 5, 7, 0, 0x96, 2, 0, 0, 6, 4, 0, 0x96, 2, 1, 0 }, MacroCompiler.SetVarGlobalBitToLocal(global, local, 5));
        }

        [Fact]
        public void EnableRemapRequestRoundTripsThroughItsJsonContext()
        {
            // The context writes the property name exactly as declared in C#, which the Contains
            // check below requires.
            var request = new MacroCompiler.MacroCompilerEnableRemapInputParams { CurrentControllerId = "42", IsAllControllersOffline = true, ShowGuiMessages = true };

            var json = JsonSerializer.Serialize(request, MacroCompilerEnableRemapInputParamsContext.Default.MacroCompilerEnableRemapInputParams);
            Assert.Contains("\"CurrentControllerId\":\"42\"", json);

            // Reading back through the same context must return every value set above.
            var back = JsonSerializer.Deserialize(json, MacroCompilerEnableRemapInputParamsContext.Default.MacroCompilerEnableRemapInputParams);
            Assert.Equal("42", back.CurrentControllerId);
            Assert.True(back.IsAllControllersOffline);
            Assert.True(back.ShowGuiMessages);
        }

        [Fact]
        public void MainLayerTriggerEffectIsCompiledAndAShiftOnlyTriggerIsReset()
        {
            var main = new MainXBBindingCollection();
            new SubConfigData(null, main, ControllerFamily.Gamepad, 0);
            main.AddShift(ShiftType.Common, -1);
            // Only the main layer sets a left trigger effect: mode 1, start resistance 3, force 7.
            main.AdaptiveLeftTriggerSettings = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.Custom) { Mode = 1, StartResistance = 3, Force = 7 };
            // The right trigger effect exists only in the shift layer.
            main.ShiftXBBindingCollections[0].AdaptiveRightTriggerSettings = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.Custom) { Mode = 2, Force = 9 };
            var method = typeof(MacroCompiler).GetMethod("CompileAdaptiveTriggerSettings", BindingFlags.NonPublic | BindingFlags.Static);

            // Controller index 2 gives the controller bit 1 << 2 = 4, which appears as 4,0 in the
            // trigger commands.
            var bytes = (byte[])method.Invoke(null, new object[] { (byte)2, ControllerType.SonyDualSenseUSB, main, false, false });
            // Left: mode header, ten cleared slots, the mode-1 parameters, the trigger command for controller bit 4.
            Assert.Equal(56 + 48, bytes.Length);
            Assert.Equal(new byte[] { 150, 50, 1, 0 }, bytes.Take(4));
            // Offset 44 is the 4-byte mode header plus ten cleared slots of 4 bytes each. The 12
            // bytes from there end the left block at 56.
            Assert.Equal(new byte[] { 150, 51, 3, 0, 150, 52, 7, 0, 88, 4, 0, 50 }, bytes.Skip(44).Take(12));
            // Right has only a shift effect: the main layer resets it (mode 5, no parameters).
            Assert.Equal(new byte[] { 150, 50, 5, 0 }, bytes.Skip(56).Take(4));
            // The right block is 4 header bytes, 40 cleared bytes and the 4-byte command 89, 48 in
            // all, with no parameters.
            Assert.Equal(new byte[] { 89, 4, 0, 50 }, bytes.Skip(100));

            // With both options true, nothing is compiled, and the result is an empty array rather
            // than null.
            Assert.Empty((byte[])method.Invoke(null, new object[] { (byte)2, ControllerType.SonyDualSenseUSB, main, true, true }));
            // For Xbox 360, the routine returns null, unlike the empty array above.
            Assert.Null(method.Invoke(null, new object[] { (byte)2, ControllerType.Xbox360, main, false, false }));
        }
    }
}
