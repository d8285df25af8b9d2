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
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Compiler
{
    /// <summary>
    /// The profile compiler's pieces that build without WPF: a stick curve with a dead zone turned
    /// into deflection commands, the licence gate on curves, the variable scripts and the JSON
    /// context of the enable-remap request.
    /// </summary>
    public class CompilerTests
    {
        private static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareCurve(ControllerType controllerType,
            XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups.BaseDirectionalAnalogGroup group, LicenseData licence, out bool needAdvancedMapping)
        {
            var method = typeof(MacroCompiler).GetMethod("PrepareDirectionalGroupDeflection", BindingFlags.NonPublic | BindingFlags.Static);
            var args = new object[] { controllerType, group, JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance(), licence, false, true, false };
            var points = (List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>)method.Invoke(null, args);
            needAdvancedMapping = (bool)args[4];
            return points;
        }

        /// <summary>A preset "delay" curve: allowed without the advanced feature only on pads mapped in hardware.</summary>
        private static JALRALIA_GAMEPAD_STICK_DEFLECTION DelayCurve()
        {
            var delay = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetStickCurveDeflectionDefault(ref delay);
            foreach (var points in new[] { delay.HorizontalPoint, delay.VerticalPoint })
            {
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
            stick.XLow = 4096;
            stick.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(DelayCurve());

            var points = PrepareCurve(ControllerType.Steam, stick, new LicenseData(), out var needAdvancedMapping);

            Assert.False(needAdvancedMapping);
            // The dead zone holds the output at 0 up to XLow, and the curve is squeezed behind it.
            Assert.Equal(5, points.Count);
            Assert.Equal(4096, points[0].TravelDistance);
            Assert.Equal(0, points[0].NewValue);
            Assert.Equal(4096 + Constants.StickDeflectionDelayPoint1TravelDistance * (32768 - 4096) / 32768, points[1].TravelDistance);
            Assert.Equal(Constants.StickDeflectionDelayPoint1NewValue, points[1].NewValue);

            var bytes = MacroCompiler.InitDeflection(ref points);
            Assert.Equal(40, bytes.Length);
            Assert.Equal(new byte[] { 0x96, 0x32, 0x00, 0x10, 0x96, 0x33, 0x00, 0x00 }, bytes.Take(8));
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
            var defaultPoints = MacroCompiler.PrepareDeflectionPointsForCompiler(ref defaultCurve, true, stick.XLow);

            // An Xbox 360 pad needs the advanced mapping feature for a preset curve.
            var locked = PrepareCurve(ControllerType.Xbox360, stick, new LicenseData(), out var needAdvancedMapping);
            Assert.True(needAdvancedMapping);
            Assert.Equal(defaultPoints.Select(p => (p.TravelDistance, p.NewValue)), locked.Select(p => (p.TravelDistance, p.NewValue)));

            var unlocked = PrepareCurve(ControllerType.Xbox360, stick, new LicenseData(isAdvancedMappingFeatureUnlocked: true), out needAdvancedMapping);
            Assert.False(needAdvancedMapping);
            Assert.Equal(Constants.StickDeflectionDelayPoint1NewValue, unlocked[1].NewValue);

            // A hand-drawn gyro curve falls back to the gyro's own default, not the stick's.
            var gyro = layer.GyroTiltDirectionalGroup;
            var custom = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetGyroCurveDeflectionDefault(ref custom);
            var gyroDefaultPoints = MacroCompiler.PrepareDeflectionPointsForCompiler(ref custom, true, gyro.XLow);
            custom.HorizontalPoint[1].NewValue += 1;
            gyro.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(custom);
            var gyroPoints = PrepareCurve(ControllerType.Steam, gyro, new LicenseData(), out needAdvancedMapping);
            Assert.True(needAdvancedMapping);
            Assert.Equal(gyroDefaultPoints.Select(p => (p.TravelDistance, p.NewValue)), gyroPoints.Select(p => (p.TravelDistance, p.NewValue)));
        }

        /// <summary>Runs the per-layer gamepad hardware map for a two-layer Xbox 360 profile on slot 2.</summary>
        private static JALRALIA_KERNEL_REMAP[,] HardwareMap(MainXBBindingCollection main, LicenseData licence, out bool needAdvancedMapping, out bool unmapping)
        {
            var analyzer = RuntimeHelpers.GetUninitializedObject(typeof(MacroCompiler.ConfigDataAnalyzer));
            var remap = new JALRALIA_KERNEL_REMAP[15, 2];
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
            new SubConfigData(null, main, ControllerFamily.Gamepad, 0);
            main.AddShift(ShiftType.Common, -1);
            var shift = main.ShiftXBBindingCollections[0];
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
            config.GetShiftVirtualSticks(0).VirtualLeftStick.MaxDeflection = 16000;
            config.GetShiftVirtualSticks(2).VirtualLeftStick.MaxDeflection = 20000;
            var shift1 = main.ShiftXBBindingCollections[0];
            shift1[GamepadButton.BUTTON_1] = new XBBinding(shift1, GamepadButtonDescription.Button1, GamepadButtonDescription.Button2);

            MaxDeflectionData Limits(byte modeIndex) => (MaxDeflectionData)typeof(MacroCompiler).GetMethod("GamepadGenerateMaxDeflections", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { 3, main, GamepadButton.BUTTON_1, modeIndex });

            // Layer 1 binds the button itself, so the main macro never runs there; layer 2 inherits it.
            Assert.Equal(new ushort[] { 16000, 32768, 16000 }, Limits(0).VirtualLeftStickMaxDeflection);
            Assert.Equal(new ushort[] { 32768, 32768, 20000 }, Limits(2).VirtualLeftStickMaxDeflection);
        }

        [Fact]
        public void VariableScriptsUseTheCommandBytesAndSlotNumbers()
        {
            var global = (byte)MacroCompiler.GlobalVar.CurrentLayer;
            var local = (byte)MacroCompiler.LocalVar.ReleaseTime;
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
            var request = new MacroCompiler.MacroCompilerEnableRemapInputParams { CurrentControllerId = "42", IsAllControllersOffline = true, ShowGuiMessages = true };

            var json = JsonSerializer.Serialize(request, MacroCompilerEnableRemapInputParamsContext.Default.MacroCompilerEnableRemapInputParams);
            Assert.Contains("\"CurrentControllerId\":\"42\"", json);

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
            main.AdaptiveLeftTriggerSettings = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.Custom) { Mode = 1, StartResistance = 3, Force = 7 };
            main.ShiftXBBindingCollections[0].AdaptiveRightTriggerSettings = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.Custom) { Mode = 2, Force = 9 };
            var method = typeof(MacroCompiler).GetMethod("CompileAdaptiveTriggerSettings", BindingFlags.NonPublic | BindingFlags.Static);

            var bytes = (byte[])method.Invoke(null, new object[] { (byte)2, ControllerType.SonyDualSenseUSB, main, false, false });
            // Left: mode header, ten cleared slots, the mode-1 parameters, the trigger command for controller bit 4.
            Assert.Equal(56 + 48, bytes.Length);
            Assert.Equal(new byte[] { 150, 50, 1, 0 }, bytes.Take(4));
            Assert.Equal(new byte[] { 150, 51, 3, 0, 150, 52, 7, 0, 88, 4, 0, 50 }, bytes.Skip(44).Take(12));
            // Right has only a shift effect: the main layer resets it (mode 5, no parameters).
            Assert.Equal(new byte[] { 150, 50, 5, 0 }, bytes.Skip(56).Take(4));
            Assert.Equal(new byte[] { 89, 4, 0, 50 }, bytes.Skip(100));

            Assert.Empty((byte[])method.Invoke(null, new object[] { (byte)2, ControllerType.SonyDualSenseUSB, main, true, true }));
            Assert.Null(method.Invoke(null, new object[] { (byte)2, ControllerType.Xbox360, main, false, false }));
        }
    }
}
