/*
 * Plays a timed light effect on one device through the colour changer, then resets the light and
 * runs the caller's callback. SetColorMode starts SetColorModeAsync, which creates a cancellation
 * source, starts the chosen effect and waits out the duration on the same token. The cancellation
 * source is the only shared state: while it is set, no new run can start, and ResetCtSource clears
 * it, called either by FinishTask at the end or by Stop from outside. Every effect is built from
 * single colour writes, timed delays and stepwise gradients between two colours.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JalraLia.NET.Base.ColorStuff;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Orchestrator
{
    public class ColorOrchestrator : IColorOrchestrator
    {
        private readonly IColorChanger _colorChanger;
        private readonly LEDDeviceInfo _deviceInfo;

        /// <summary>
        /// Set when a run starts and cleared by ResetCtSource; IsInProgress reads it, and
        /// cancelling its token ends both the effect and the duration wait.
        /// </summary>
        private CancellationTokenSource _ctSource;

        private readonly object _ctLock = new object();

        public ColorOrchestrator(IColorChanger colorChanger, LEDDeviceInfo deviceInfo)
        {
            _colorChanger = colorChanger;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Returns without waiting, so the effect and the duration timer carry on in the
        /// background; executeAfterDone runs only if the full duration passes without Stop.
        /// </summary>
        public void SetColorMode(zColor color, LEDColorMode colorMode, int durationMS, Action executeAfterDone = null)
        {
            SetColorModeAsync(color, colorMode, durationMS, executeAfterDone);
        }
        
        private async Task SetColorModeAsync(zColor color, LEDColorMode colorMode, int durationMS, Action executeAfterDone)
        {
            // A call made while another run is active is ignored rather than replacing it, and a
            // zero or negative duration does nothing.
            CancellationToken ct;
            lock (_ctLock)
            {
                if (IsInProgress || durationMS <= 0)
                    return;

                _ctSource = new CancellationTokenSource();

                ct = _ctSource.Token;
            }
            try
            {
                await Task.Run(async () =>
                {
                    RunColorMode(colorMode, color, ct);
                    await Task.Delay(durationMS, ct);
                }, ct);
            }
            catch (TaskCanceledException)
            {
                // Task.Delay throws this when Stop cancels the token; the run ends here without
                // FinishTask, so the callback is skipped and Stop alone decides whether the light
                // is reset.
                return;
            }
            catch (Exception ex)
            {
                Tracer.TraceWriteTag(" - LEDService", $"ColorOrchestrator.SetLedMode() exception - {ex.Message}", false);
                return;
            }

            // Reached only after the full duration has elapsed.
            FinishTask(executeAfterDone);
        }

        public void Stop(bool resetLeds)
        {
            // Returns false when nothing is running, so calling Stop twice, or after the run has
            // finished, leaves the light untouched.
            var res = ResetCtSource();
            if (!res)
                return;

            if (resetLeds)
                _colorChanger.Reset(_deviceInfo);
        }

        private void FinishTask(Action executeAfterDone)
        {
            // If Stop has already cleared the source, this returns false and neither the reset nor
            // the callback happens.
            var res = ResetCtSource();
            if (!res)
                return;

            _colorChanger.Reset(_deviceInfo);
            
            executeAfterDone?.Invoke();
        }

        private bool ResetCtSource()
        {
            lock (_ctLock)
            {
                if (!IsInProgress)
                    return false;

                // Cancelling before disposing lets effect loops that still hold the token stop at
                // their next delay; setting the field to null then makes IsInProgress false, so a new
                // run can start.
                _ctSource.Cancel();
                _ctSource.Dispose();
                _ctSource = null;

                return true;
            }
        }

        private bool IsInProgress => _ctSource != null;

        private async Task RunColorMode(LEDColorMode colorMode, zColor color, CancellationToken ct)
        {
            // None writes black and Solid writes the colour once; Stroboscope, Breath and Rainbow
            // loop until the token is cancelled, while Shimmer and Heartbeat play their sequence
            // once.
            switch (colorMode)
            {
                case LEDColorMode.None:
                    _colorChanger.SetColor(_deviceInfo, new zColor(Colors.Black));
                    break;
                case LEDColorMode.Solid:
                    _colorChanger.SetColor(_deviceInfo, color);
                    break;
                case LEDColorMode.Shimmer:
                    await DoShimmer(_deviceInfo, color, ct);
                    break;
                case LEDColorMode.Heartbeat:
                    await DoHeartbeat(_deviceInfo, color, ct);
                    break;
                case LEDColorMode.Stroboscope:
                    await DoStroboscope(_deviceInfo, color, ct);
                    break;
                case LEDColorMode.Breath:
                    await DoBreath(_deviceInfo, color, ct);
                    break;
                case LEDColorMode.Rainbow:
                    await DoRainbow(_deviceInfo, ct);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(colorMode), colorMode, null);
            }
        }
        
        /// <summary>
        /// Fades from black up to the colour, holds at full colour, fades back to black and ends
        /// with a pause.
        /// </summary>
        private async Task DoShimmer(LEDDeviceInfo ledDeviceInfo, zColor color, CancellationToken ct)
        {
            await DoGradient(ledDeviceInfo, LedTimings.Shimmer.SaturateMS, new zColor(Colors.Black), color, ct);
            await Task.Delay(LedTimings.Shimmer.FullColorTimeMS, ct);
            await DoGradient(ledDeviceInfo, LedTimings.Shimmer.SaturateMS, color, new zColor(Colors.Black), ct);
            await Task.Delay(LedTimings.Shimmer.DelayMS, ct);
        }
        
        /// <summary>
        /// Plays two pulses in a row, each a fade up, a hold and a fade down, with Delay1MS between
        /// them and Delay2MS after the second.
        /// </summary>
        private async Task DoHeartbeat(LEDDeviceInfo ledDeviceInfo, zColor color, CancellationToken ct)
        {
            await DoGradient(ledDeviceInfo, LedTimings.Heartbeat.SaturateMS, new zColor(Colors.Black), color, ct);
            await Task.Delay(LedTimings.Heartbeat.FullColorTimeMS, ct);
            await DoGradient(ledDeviceInfo, LedTimings.Heartbeat.SaturateMS, color, new zColor(Colors.Black), ct);
            await Task.Delay(LedTimings.Heartbeat.Delay1MS, ct);
            await DoGradient(ledDeviceInfo, LedTimings.Heartbeat.SaturateMS, new zColor(Colors.Black), color, ct);
            await Task.Delay(LedTimings.Heartbeat.FullColorTimeMS, ct);
            await DoGradient(ledDeviceInfo, LedTimings.Heartbeat.SaturateMS, color, new zColor(Colors.Black), ct);
            await Task.Delay(LedTimings.Heartbeat.Delay2MS, ct);
        }
        
        /// <summary>
        /// On and off phases last the same time; the loop ends only through the exception
        /// Task.Delay throws on cancellation.
        /// </summary>
        private async Task DoStroboscope(LEDDeviceInfo ledDeviceInfo, zColor color, CancellationToken ct)
        {
            while(true)
            {
                await Task.Delay(LedTimings.Stroboscope.DelayBetweenFlashesMS, ct);
                _colorChanger.SetColor(ledDeviceInfo, color);
                await Task.Delay(LedTimings.Stroboscope.DelayBetweenFlashesMS, ct);
                _colorChanger.SetColor(ledDeviceInfo, new zColor(Colors.Black));                
            }
        }

        /// <summary>
        /// Uses the same steps as DoShimmer, but with Breath timings, and repeats them until
        /// cancelled.
        /// </summary>
        private async Task DoBreath(LEDDeviceInfo ledDeviceInfo, zColor color, CancellationToken ct)
        {
            while (true)
            {
                await DoGradient(ledDeviceInfo, LedTimings.Breath.SaturateMS, new zColor(Colors.Black), color, ct);
                await Task.Delay(LedTimings.Breath.FullColorTimeMS, ct);
                await DoGradient(ledDeviceInfo, LedTimings.Breath.SaturateMS, color, new zColor(Colors.Black), ct);
                await Task.Delay(LedTimings.Breath.DelayMS, ct);
            }
        }

        private async Task DoRainbow(LEDDeviceInfo ledDeviceInfo, CancellationToken ct)
        {
            int timeMS = 0;
            // Starts at pure red before the first delay.
            _colorChanger.SetColor(ledDeviceInfo, Rainbow(0));

            while (true)
            {
                timeMS += LedTimings.Rainbow.ColorUpdateDelayMS;
                // Gives elapsed time in units of one full cycle; with a 5-second transition, 2500
                // ms gives 0.5, and subtracting the whole part on the next line maps 7500 ms to
                // 0.5 as well.
                var progress = (double) timeMS / LedTimings.Rainbow.TransitionTimeSec / 1000;
                var rainbowColor = Rainbow(progress - Math.Truncate(progress));
                _colorChanger.SetColor(ledDeviceInfo, rainbowColor);
                await Task.Delay(LedTimings.Rainbow.ColorUpdateDelayMS, ct);
            }
         }
        
        private async Task DoGradient(LEDDeviceInfo ledDeviceInfo, int transitionTimeMS,
            zColor from, zColor to, CancellationToken ct)
        {
            // Uses a fixed step when configured, otherwise one hundredth of the transition rounded
            // up; 500 ms gives 5 ms steps and 250 ms gives 3 ms steps.
            var timerStep = LedTimings.UseFixedGradientUpdateTimimg 
                ? LedTimings.FixedGradientUpdateTimingMS 
                : (int) Math.Ceiling(transitionTimeMS / (double) 100);
            
            var msPassed = 0;
            while (msPassed < transitionTimeMS)
            {
                // With 500 ms and 5 ms steps the fractions run 0, 0.01 up to 0.99, and the loop
                // exits once msPassed reaches 500, so the last write in the loop is at 0.99 and the
                // end colour is written after the loop.
                var fraction = (double) msPassed / transitionTimeMS;
                if (fraction > 1)
                    fraction = 1;

                var color = Interpolate(from, to, fraction);
                _colorChanger.SetColor(ledDeviceInfo, color);

                await Task.Delay(timerStep, ct);
                msPassed += timerStep;
            }

            _colorChanger.SetColor(ledDeviceInfo, to);
        }
        
        /// <summary>
        /// Blends each channel separately and forces full alpha; going from R 0 to R 200 at
        /// fraction 0.25 gives R 50.
        /// </summary>
        private static zColor Interpolate(zColor color1, zColor color2, double fraction)
        {
            byte r = Interpolate(color1.R, color2.R, fraction);
            byte g = Interpolate(color1.G, color2.G, fraction);
            byte b = Interpolate(color1.B, color2.B, fraction);
            return new zColor(255, r, g, b);
        }

        private static byte Interpolate(double d1, double d2, double fraction) {
            // Floor truncates the blended value; with byte ends and a fraction between 0 and 1 the
            // result stays within 0 to 255.
            return (byte)Math.Floor(Math.Abs(d1 + (d2 - d1) * fraction));
        }

        /// <summary>
        /// Walks the hue circle in six equal segments, raising or lowering one channel across each;
        /// progress 0.25 gives div 1.5, segment 1, ascending 127 and descending 128, so the colour
        /// is R 128, G 255, B 0.
        /// </summary>
        private static zColor Rainbow(double progress)
        {
            // Math.Abs and % 1 keep div between 0 and just under 6 for any progress, so the
            // default branch covers segment 5.
            var div = Math.Abs(progress % 1) * 6;
            var ascending = (byte)(div % 1 * 255);
            var descending = (byte)(255 - ascending);

            switch ((int)div)
            {
                case 0:  return new zColor(255, 255, ascending, 0); // RED
                case 1:  return new zColor(255, descending, 255, 0);// YELLOW
                case 2:  return new zColor(255, 0, 255, ascending);  // GREEN
                case 3:  return new zColor(255, 0, descending, 255); // LIGHT BLUE
                case 4:  return new zColor(255, ascending, 0, 255);  // BLUE
                default: return new zColor(255, 255, 0, descending);    // MAGENTA
            }
        }
    }
}
