/*
 * Drives the light effects through the gamepad ColorOrchestrator and the third-party orchestrator,
 * and checks the write log that LedSdk keeps for each device name and id. Each test uses its own
 * ids so the logs never mix. Timings come from LedTimings and are checked with a small margin
 * below and a wide margin above, since delays can only run late.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalraLia.NET.Base.ColorStuff;
using LedDevices;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.LED;
using reWASDProtocol.Infrastructure.Enums;
using Xunit;
using GamepadOrchestrator = reWASDCommon.Infrastructure.LED.Orchestrator.ColorOrchestrator;
using ThirdPartyOrchestrator = reWASDCommon._3dPartyManufacturersAPI.ColorOrchestrator;
using ThirdPartyDeviceInfo = reWASDCommon._3dPartyManufacturersAPI.LEDDeviceInfo;

namespace Tests.Led
{
    // The light effects as the program plays them: an orchestrator over the colour changer it is
    // made with, checked on what the stand-in LED device received.
    public class LedEffectsTests
    {
        /// <summary>
        /// Builds an orchestrator for a DualShock4 with the given id and opens the LedSdk device
        /// with the same name and id. That device's Writes list shows what the orchestrator sent.
        /// </summary>
        private static (GamepadOrchestrator, LedDevice) Gamepad(ulong id)
        {
            var info = new LEDDeviceInfo(id, ControllerType.DualShock4, LEDSupportedDevice.DualShock4);
            return (new GamepadOrchestrator(new LedDeviceColorChanger(), info), LedSdk.Open(nameof(LEDSupportedDevice.DualShock4), id));
        }

        /// <summary>
        /// Polls every 10 ms, up to 1000 times (about ten seconds), until done holds. It returns
        /// the log either way, so a timeout shows up as a failed assertion rather than a hang.
        /// </summary>
        private static async Task<List<LedWrite>> WaitFor(LedDevice device, Func<List<LedWrite>, bool> done)
        {
            for (int i = 0; i < 1000 && !done(device.Writes); i++)
                await Task.Delay(10);
            return device.Writes;
        }

        [Fact]
        public async Task SolidColourIsWrittenOnceAndResetWhenItsDurationEndsOrOnStop()
        {
            var (orchestrator, device) = Gamepad(101);
            int done = 0;
            // 300 is the duration in ms; the callback counts how often an effect ends on its own.
            orchestrator.SetColorMode(new zColor(255, 10, 20, 30), LEDColorMode.Solid, 300, () => done++);
            await WaitFor(device, w => w.Count > 0);
            // A request while one runs is ignored.
            orchestrator.SetColorMode(new zColor(255, 99, 99, 99), LEDColorMode.Solid, 300, () => done++);
            var writes = await WaitFor(device, w => w.Count >= 2);
            // Leaves time for any stray extra write to appear, so the exact list below would catch
            // it.
            await Task.Delay(50);
            Assert.Equal(new[] { LedWriteKind.Color, LedWriteKind.Reset }, writes.Select(w => w.Kind));
            Assert.Equal((10, 20, 30), (writes[0].R, writes[0].G, writes[0].B));
            // The reset follows the 300 ms duration; the upper bound allows for slow scheduling.
            Assert.InRange(writes[1].AtMs - writes[0].AtMs, 290, 3000);
            Assert.Equal(1, done);

            // Stop before the end resets the light and skips the callback; a second Stop does nothing.
            orchestrator.SetColorMode(new zColor(255, 1, 2, 3), LEDColorMode.Solid, 5000, () => done++);
            await WaitFor(device, w => w.Count >= 3);
            orchestrator.Stop(true);
            orchestrator.Stop(true);
            await Task.Delay(100);
            // Skip(2) drops the first effect's colour and reset. Despite two Stop calls, the
            // second effect must add only its colour and one reset.
            Assert.Equal(new[] { LedWriteKind.Color, LedWriteKind.Reset }, device.Writes.Skip(2).Select(w => w.Kind));
            // Still 1, because a stopped effect does not run its callback.
            Assert.Equal(1, done);
        }

        [Fact]
        public async Task ShimmerAndBreathFadeInTheStepsAndTimesLedTimingsSet()
        {
            var (shimmer, shimmerDevice) = Gamepad(102);
            var (breath, breathDevice) = Gamepad(103);
            var red = new zColor(255, 255, 0, 0);
            shimmer.SetColorMode(red, LEDColorMode.Shimmer, 10000);
            breath.SetColorMode(red, LEDColorMode.Breath, 10000);

            int step = LedTimings.FixedGradientUpdateTimingMS;
            foreach (var (device, saturateMS, fullColorMS) in new[]
            {
                (shimmerDevice, LedTimings.Shimmer.SaturateMS, LedTimings.Shimmer.FullColorTimeMS),
                (breathDevice, LedTimings.Breath.SaturateMS, LedTimings.Breath.FullColorTimeMS)
            })
            {
                // One fade is a write every step ms from black up towards the colour and ends on the
                // full colour; the fade back down starts on the full colour after the hold.
                int steps = (saturateMS + step - 1) / step;
                // steps is saturateMS divided by step, rounded up; for example, 1000 ms at 30 ms
                // per step gives 34. Waiting for steps + 2 writes covers the rise, its closing
                // full colour and the first write after the hold.
                var writes = await WaitFor(device, w => w.Count > steps + 1);
                // Write k has red floor(255 * k * step / saturateMS), so write 0 is black. With
                // 1000 and 30, write 1 is floor(7.65) = 7.
                Assert.Equal(Enumerable.Range(0, steps).Select(k => (byte)Math.Floor(255 * ((double)(k * step) / saturateMS))), writes.Take(steps).Select(w => w.R));
                Assert.All(writes.Take(steps + 2), w => Assert.Equal((LedWriteKind.Color, 0, 0), (w.Kind, w.G, w.B)));
                // Write steps ends the rise on full red, and write steps + 1 starts the fall on
                // full red too.
                Assert.Equal((255, 255), (writes[steps].R, writes[steps + 1].R));
                // The rise spans steps intervals of step ms.
                Assert.InRange(writes[steps].AtMs - writes[0].AtMs, steps * step - 5, steps * step + 3000);
                // The gap between the two full-red writes is the hold, FullColorTimeMS.
                Assert.InRange(writes[steps + 1].AtMs - writes[steps].AtMs, fullColorMS - 5, fullColorMS + 3000);
            }
            shimmer.Stop(true);
            breath.Stop(true);
        }

        [Fact]
        public async Task StroboscopeFlashesTheColourAndBlackOncePerFlashDelay()
        {
            var (orchestrator, device) = Gamepad(104);
            orchestrator.SetColorMode(new zColor(255, 0, 0, 255), LEDColorMode.Stroboscope, 10000);
            var writes = await WaitFor(device, w => w.Count >= 6);
            orchestrator.Stop(true);

            // Blue alternates between the colour's 255 and black's 0, one write per flash.
            Assert.Equal(new byte[] { 255, 0, 255, 0, 255, 0 }, writes.Take(6).Select(w => w.B));
            int flashMS = LedTimings.Stroboscope.DelayBetweenFlashesMS;
            // Six writes span five flash delays.
            Assert.InRange(writes[5].AtMs - writes[0].AtMs, 5 * flashMS - 5, 5 * flashMS + 3000);
        }

        [Fact]
        public async Task PlayerLightsBlinkOneByOneOrAllTogetherUntilCancelledThenStopResetsTheDevice()
        {
            // One changer and one orchestrator drive both devices in turn, so the later Stop with
            // no device reaches both.
            var changer = new reWASDCommon._3dPartyManufacturersAPI.ThirdPartyDeviceColorChanger();
            var orchestrator = new ThirdPartyOrchestrator(changer);
            int blinkMS = LedTimings.PlayerLed.WarningBlinkingMS;

            // The one-by-one mode lights player lights 1, 2, 4 and 8 in turn with all-off writes
            // between, then wraps back to 1. Together lights all four (15) and all off,
            // alternately.
            foreach (var (mode, id, masks) in new[]
            {
                (LEDBlinkMode.Сonsistently, 201UL, new byte[] { 1, 0, 2, 0, 4, 0, 8, 0, 1 }),
                (LEDBlinkMode.Together, 202UL, new byte[] { 15, 0, 15, 0 })
            })
            {
                var info = new ThirdPartyDeviceInfo(id, 0, LEDSupportedDevice.DualShock3);
                var device = LedSdk.Open(nameof(LEDSupportedDevice.DualShock3), id);
                var cts = new CancellationTokenSource();
                var blinking = orchestrator.DoUserLedBlinking(cts.Token, info, mode, blinkMS);
                var writes = await WaitFor(device, w => w.Count >= masks.Length);
                cts.Cancel();
                // Awaiting a cancelled blink may throw OperationCanceledException, which is
                // expected here.
                try { await blinking; } catch (OperationCanceledException) { }

                Assert.Equal(masks, writes.Take(masks.Length).Select(w => w.PlayerLights));
                int n = masks.Length - 1;
                Assert.InRange(writes[n].AtMs - writes[0].AtMs, n * blinkMS - 5, n * blinkMS + 3000);
                int count = device.Writes.Count;
                // After cancellation no more writes may arrive, even across two blink periods.
                await Task.Delay(2 * blinkMS);
                Assert.Equal(count, device.Writes.Count);

                // Stopping one device writes a reset to that device.
                orchestrator.Stop(info);
                Assert.Equal(LedWriteKind.Reset, device.Writes.Last().Kind);
            }

            // The device-less Stop releases every device the changer drove.
            await orchestrator.Stop();
            // Each device has two resets: one from its own Stop and one from the Stop with no
            // device.
            Assert.All(new[] { 201UL, 202UL }, id => Assert.Equal(2, LedSdk.Open(nameof(LEDSupportedDevice.DualShock3), id).Writes.Count(w => w.Kind == LedWriteKind.Reset)));
        }
    }
}
