/*
 * Runs timed LED effects through one device changer. SetColor and SetUserLedBlinking each work in
 * two steps. First, under a short gate, they decide whether to drop the call and cancel the
 * running effect. Then, under a second semaphore, they create a fresh token, start an effect loop
 * on the main dispatcher and poll until durationMS passes or the token is cancelled. The shimmer,
 * heartbeat and breath effects are built from DoGradient; strobe, rainbow and player-light
 * blinking loop on their own, and every effect runs until the shared token is cancelled. The token
 * fields and the two flags are shared by all requests and by both Stop overloads.
 */
using JalraLia.NET.Common.Utils;
using reWASD3rdPartyHelper.Enums;
using reWASDCommon.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace reWASDCommon._3dPartyManufacturersAPI
{
    public class ColorOrchestrator
    {
        #region Fields protected
        /// <summary>
        /// Writes colours and player lights to the hardware, and also supplies every timing value
        /// the effects use.
        /// </summary>
        IBasicDeviceColorChanger _deviceColorChanger;

        /// <summary>
        /// Belongs to the effect that is running now; each request replaces it once it holds the
        /// run semaphore, and Stop or a newer request cancels it.
        /// </summary>
        CancellationTokenSource _ctSource;
        CancellationToken _ct;

        /// <summary>
        /// Set from the moment a request passes the gate until its wait loop ends.
        /// </summary>
        bool _operationIsInProgress;
        /// <summary>
        /// While this and _operationIsInProgress are both set, new SetColor and SetUserLedBlinking
        /// calls return at once, and both Stop overloads return early unless removeBlocker is true.
        /// </summary>
        bool _ignoreSubsequentCallsUntillDone;

        #endregion Fields protected

        #region Fields private

        /// <summary>
        /// Allows one effect run at a time; a new request cancels the current token under the gate
        /// below, which ends the running request's wait and frees this semaphore.
        /// </summary>
        readonly AsyncSemaphore _colorOrchestratorSetColorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// Guards the short check-and-cancel step, so flag checks and cancellation from concurrent
        /// calls do not interleave.
        /// </summary>
        readonly AsyncSemaphore _colorOrchestratorStopInsideSetColorSemaphore = new AsyncSemaphore(1);

        #endregion Fields private

        #region ctor
        public ColorOrchestrator(IBasicDeviceColorChanger deviceColorChanger)
        {
            _deviceColorChanger = deviceColorChanger;
        }
        #endregion ctor

        #region Public Methods

        /// <summary>
        /// Blinks the player lights for durationMS, polling every waitStep ms. executeAfterDone
        /// runs only if the full duration passes without cancellation.
        /// </summary>
        public async Task SetUserLedBlinking(LEDDeviceInfo ledDeviceInfo, int blinkMS, int durationMS, LEDBlinkMode blinkMode, int waitStep = 10, bool ignoreSubsequentCallsUntillDone = false, Action executeAfterDone = null)
        {
            using (await new AsyncLock(_colorOrchestratorStopInsideSetColorSemaphore).LockAsync())
            {
                await Task.Delay(1);
                Tracer.TraceWrite($"ColorOrchestrator.SetUserLedBlinking id:{ledDeviceInfo.DeviceID} blinkMS:{blinkMS}");
                // A running request that asked to finish first blocks this call completely, and
                // the LEDs are left untouched.
                if (_ignoreSubsequentCallsUntillDone && _operationIsInProgress)
                {
                    Tracer.TraceWriteTag(" - LEDService", "ColorOrchestrator.SetUserLedBlinking ignoreSubsequentCallsUntillDone and operation in progress. Ignore this call");
                    return;
                }
                if (ignoreSubsequentCallsUntillDone)
                {
                    _ignoreSubsequentCallsUntillDone = true;
                }
                _operationIsInProgress = true;
                // Passing false cancels the running effect without clearing the device. Stop
                // returns early while _ignoreSubsequentCallsUntillDone is set, including when this
                // call has just set it, so the token is cancelled directly below in that case.
                Stop(ledDeviceInfo, false);
                if (_ignoreSubsequentCallsUntillDone)
                {
                    _ctSource?.Cancel();
                }
            }
            using (await new AsyncLock(_colorOrchestratorSetColorSemaphore).LockAsync())
            {
                // A new token for this run; the effect started below captures this value of _ct.
                _ctSource = new CancellationTokenSource();
                _ct = _ctSource.Token;
                // The blinking task is not awaited: how long it runs is decided by the polling
                // loop below and by cancellation.
                ThreadHelper.ExecuteInMainDispatcher(() =>
                {
                    DoUserLedBlinking(_ct, ledDeviceInfo, blinkMode, blinkMS);
                });
                // Elapsed time is a difference of Environment.TickCount values. For example,
                // durationMS 3000 with waitStep 10 polls about 300 times.
                var ms = Environment.TickCount;
                while (Environment.TickCount - ms < durationMS && !_ct.IsCancellationRequested)
                {
                    await Task.Delay(waitStep);
                }
                // Only a run that reached its full duration clears the flags and the device and
                // invokes the callback; after a cancelled run, the flags and the LEDs are left to
                // whoever cancelled it.
                if (!_ct.IsCancellationRequested)
                {
                    _operationIsInProgress = false;
                    _ignoreSubsequentCallsUntillDone = false;
                    Stop(ledDeviceInfo);
                    executeAfterDone?.Invoke();
                }
            }
        }

        /// <summary>
        /// Uses the same gate-then-run flow as SetUserLedBlinking. colorMode picks the effect:
        /// Solid is a single write to the changer with durationMS, while the other modes loop until
        /// the token is cancelled.
        /// </summary>
        public async Task SetColor(Color color, LEDDeviceInfo ledDeviceInfo, LEDColorMode colorMode, int durationMS, int waitStep = 10, bool ignoreSubsequentCallsUntillDone = false, Action executeAfterDone = null)
        {
            using (await new AsyncLock(_colorOrchestratorStopInsideSetColorSemaphore).LockAsync())
            {
                await Task.Delay(1);
                Tracer.TraceWrite($"ColorOrchestrator.SetColor id:{ledDeviceInfo.DeviceID} cm:{colorMode}");
                if (_ignoreSubsequentCallsUntillDone && _operationIsInProgress)
                {
                    Tracer.TraceWriteTag(" - LEDService", "ColorOrchestrator.SetColor ignoreSubsequentCallsUntillDone and operation in progress. Ignore this call");
                    return;
                }
                if (ignoreSubsequentCallsUntillDone)
                {
                    _ignoreSubsequentCallsUntillDone = true;
                }
                _operationIsInProgress = true;
                Stop(ledDeviceInfo, false);
                if (_ignoreSubsequentCallsUntillDone)
                {
                    _ctSource?.Cancel();
                }
            }
            using (await new AsyncLock(_colorOrchestratorSetColorSemaphore).LockAsync())
            {
                _ctSource = new CancellationTokenSource();
                _ct = _ctSource.Token;
                ThreadHelper.ExecuteInMainDispatcher(() =>
                {
                    // A mode not listed here starts nothing, and the method simply waits out
                    // durationMS.
                    switch (colorMode)
                    {
                        case LEDColorMode.Solid:
                            _deviceColorChanger.SetColor(color, ledDeviceInfo, LEDColorMode.Solid, durationMS, false);
                            return;
                        case LEDColorMode.Shimmer:
                            DoShimmer(_ct, ledDeviceInfo, color);
                            return;
                        case LEDColorMode.Heartbeat:
                            DoHeartbeat(_ct, ledDeviceInfo, color);
                            return;
                        case LEDColorMode.Stroboscope:
                            DoStroboScope(_ct, ledDeviceInfo, color);
                            return;
                        case LEDColorMode.Breath:
                            DoBreath(_ct, ledDeviceInfo, color);
                            return;
                        case LEDColorMode.Rainbow:
                            DoRainbow(_ct, ledDeviceInfo);
                            return;
                    }
                });
                var ms = Environment.TickCount;
                while (Environment.TickCount - ms < durationMS && !_ct.IsCancellationRequested)
                {
                    await Task.Delay(waitStep);
                }
                if (!_ct.IsCancellationRequested)
                {
                    _operationIsInProgress = false;
                    _ignoreSubsequentCallsUntillDone = false;
                    Stop(ledDeviceInfo);
                    executeAfterDone?.Invoke();
                }
            }
        }


        /// <summary>
        /// Cancels the current effect on every device. removeBlocker clears both flags first, so
        /// the stop goes through even during a request that asked to finish first.
        /// </summary>
        public async Task Stop(bool stopDeviceColorChanger = true, bool removeBlocker = false)
        {
            Tracer.TraceWrite($"ColorOrchestrator.Stop global stopDeviceColorChanger:{stopDeviceColorChanger} removeBlocker:{removeBlocker}");
            if (removeBlocker)
            {
                _operationIsInProgress = false;
                _ignoreSubsequentCallsUntillDone = false;

            }
            if (_ignoreSubsequentCallsUntillDone)
            {
                return;
            }
            _ctSource?.Cancel();

            if (stopDeviceColorChanger)
            {
                _deviceColorChanger.Stop(true, false, true, true);
            }
        }
        /// <summary>
        /// Does the same for one device. SetColor and SetUserLedBlinking call it with
        /// stopDeviceColorChanger false, so they only cancel the token.
        /// </summary>
        public void Stop(LEDDeviceInfo ledDeviceInfo, bool stopDeviceColorChanger = true, bool removeBlocker = false)
        {
            Tracer.TraceWrite($"ColorOrchestrator.Stop id:{ledDeviceInfo.DeviceID} t:{ledDeviceInfo.DeviceType} stopDeviceColorChanger:{stopDeviceColorChanger} removeBlocker:{removeBlocker}");
            if (removeBlocker)
            {
                _operationIsInProgress = false;
                _ignoreSubsequentCallsUntillDone = false;

            }
            if (_ignoreSubsequentCallsUntillDone)
            {
                return;
            }
            _ctSource?.Cancel();

            if (stopDeviceColorChanger)
            {
                _deviceColorChanger.Stop(ledDeviceInfo, true, false);
            }
        }

        /// <summary>
        /// Each cycle fades from black to the colour, holds it, fades back to black, then pauses,
        /// with all timings taken from the changer. Cancellation is checked at the top of each
        /// cycle; the delays that take the token can also end the loop when it is cancelled.
        /// </summary>
        public async Task DoShimmer(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, Color color)
        {
            while (true)
            {
                Tracer.TraceWrite($"ColorOrchestrator.DoShimmer id:{ledDeviceInfo.DeviceID} loop begining ct:{ct.GetHashCode()}");
                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDShimmerToSaturateMS, Colors.Black, color);
                await Task.Delay(_deviceColorChanger.LEDShimmerBeatFullColorTimeMS, ct);
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDShimmerToSaturateMS, color, Colors.Black);
                await Task.Delay(_deviceColorChanger.LEDShimmerDelayMS, ct);
            }
        }

        /// <summary>
        /// Each cycle gives two pulses: LEDHeartBeatDelay1MS separates them, and
        /// LEDHeartBeatDelay2MS follows the second.
        /// </summary>
        public async Task DoHeartbeat(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, Color color)
        {
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDHeartBeatColorToSaturateMS, Colors.Black, color);
                await Task.Delay(_deviceColorChanger.LEDHeartBeatFullColorTimeMS, ct);
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDHeartBeatColorToSaturateMS, color, Colors.Black);
                await Task.Delay(_deviceColorChanger.LEDHeartBeatDelay1MS, ct);

                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDHeartBeatColorToSaturateMS, Colors.Black, color);
                await Task.Delay(_deviceColorChanger.LEDHeartBeatFullColorTimeMS, ct);
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDHeartBeatColorToSaturateMS, color, Colors.Black);
                await Task.Delay(_deviceColorChanger.LEDHeartBeatDelay2MS, ct);
            }
        }

        public async Task DoUserLedBlinking(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, LEDBlinkMode blinkMode, int blinkMS)
        {
            // In Сonsistently (one-by-one) mode the mask 1 << slots lights one of the four player
            // lights in turn (0b0001, 0b0010, 0b0100, 0b1000, then back to the first). Any other
            // mode lights all four at once with 0b1111.
            byte slots = 0;
            while (true)
            {
                // The sleep runs on a pool thread and the token is checked only around it, so a
                // cancel during the sleep takes effect up to blinkMS later.
                await Task.Run(() =>
                 {
                     Thread.Sleep(blinkMS);
                 }, ct);
                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await _deviceColorChanger.SetUserLed(ledDeviceInfo, (byte)(blinkMode == LEDBlinkMode.Сonsistently ? 1 << slots : 0b00001111));
                if (blinkMode == LEDBlinkMode.Сonsistently)
                {
                    slots++;
                    if (slots == 4)
                    {
                        slots = 0;
                    }
                }

                await Task.Run(() =>
                {
                    Thread.Sleep(blinkMS);
                }, ct);

                if (ct.IsCancellationRequested)
                {
                    break;
                }
                // Each on phase is followed by an off phase with mask 0, and each phase lasts
                // blinkMS.
                await _deviceColorChanger.SetUserLed(ledDeviceInfo, 0);
            }
        }
        /// <summary>
        /// Alternates the solid colour and black, holding each for
        /// LEDStroboscopeDelayBetweenFlashesMS. The token is checked before every write, so a
        /// cancel never lands a flash after it.
        /// </summary>
        public async Task DoStroboScope(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, Color color)
        {
            while (true)
            {
                await Task.Run(() =>
                {
                    Thread.Sleep(_deviceColorChanger.LEDStroboscopeDelayBetweenFlashesMS);
                }, ct);

                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await _deviceColorChanger.SetColor(color, ledDeviceInfo, LEDColorMode.Solid, 5000, false);

                await Task.Run(() =>
                {
                    Thread.Sleep(_deviceColorChanger.LEDStroboscopeDelayBetweenFlashesMS);
                }, ct);

                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await _deviceColorChanger.SetColor(Colors.Black, ledDeviceInfo, LEDColorMode.Solid, 5000, false);
            }
        }

        /// <summary>
        /// Follows the same pattern as DoShimmer, using the breath timings.
        /// </summary>
        public async Task DoBreath(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, Color color)
        {
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    break;
                }
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDBreathToSaturateMS, Colors.Black, color);
                await Task.Delay(_deviceColorChanger.LEDBreathBeatFullColorTimeMS, ct);
                await DoGradient(ct, ledDeviceInfo, _deviceColorChanger.LEDBreathToSaturateMS, color, Colors.Black);
                await Task.Delay(_deviceColorChanger.LEDBreathDelayMS, ct);
            }
        }

        /// <summary>
        /// Each timer tick adds LEDRainbowColorUpdateDelayMS to msPassed. Only the fractional part
        /// of progress feeds Rainbow, so the colours repeat every LEDRainbowTransitionTimeSec. For
        /// example, with a 50 ms delay and 5 s, each tick advances progress by 0.01 and the cycle
        /// wraps after 5000 ms.
        /// </summary>
        public async Task DoRainbow(CancellationToken ct, LEDDeviceInfo ledDeviceInfo)
        {
            int msPassed = 0;
            var timer = new System.Timers.Timer(_deviceColorChanger.LEDRainbowColorUpdateDelayMS);
            timer.AutoReset = true;
            timer.Elapsed += async (sender, args) =>
            {
                if (ct.IsCancellationRequested)
                {
                    timer.Stop();
                    return;
                }
                msPassed += _deviceColorChanger.LEDRainbowColorUpdateDelayMS;
                double progress = (double)msPassed / _deviceColorChanger.LEDRainbowTransitionTimeSec / 1000;
                Color to = Rainbow(progress - Math.Truncate(progress));
                if (!ct.IsCancellationRequested)
                {
                    await _deviceColorChanger.SetColor(to, ledDeviceInfo, LEDColorMode.Solid, 5000, false);
                }
            };
            await _deviceColorChanger.SetColor(Rainbow(0), ledDeviceInfo, LEDColorMode.Solid, 5000, false);
            timer.Start();
            // The polling keeps the method alive until cancellation so the timer can be stopped
            // here; the handler also stops the timer itself once it sees the cancel.
            do
            {
                await Task.Delay(_deviceColorChanger.LEDRainbowColorUpdateDelayMS, ct);
            } while (!ct.IsCancellationRequested);
            timer.Stop();
        }

        /// <summary>
        /// Walks the hue wheel in six segments of one sixth each. The integer part of div picks the
        /// segment, and its fraction ramps one channel up (ascending) or down (descending). For
        /// example, 0.25 gives div 1.5, segment 1 and descending 128, so (128,255,0). Because of
        /// Math.Abs, -0.25 maps the same as 0.25.
        /// </summary>
        public static Color Rainbow(double progress)
        {
            double div = (Math.Abs(progress % 1) * 6);
            var ascending = (int)(div % 1 * 255);
            var descending = (int)(255 - ascending);
            switch ((int)div)
            {
                case 0:
                    return Color.FromArgb(255, 255, (byte)ascending, 0);
                case 1:
                    return Color.FromArgb(255, (byte)descending, 255, 0);
                case 2:
                    return Color.FromArgb(255, 0, 255, (byte)ascending);
                case 3:
                    return Color.FromArgb(255, 0, (byte)descending, 255);
                case 4:
                    return Color.FromArgb(255, (byte)ascending, 0, 255);
                default: // case 5:
                    return Color.FromArgb(255, 255, 0, (byte)descending);
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Blends linearly channel by channel and floors the result to a byte; alpha is always 255.
        /// </summary>
        private Color Interpolate(Color color1, Color color2, double fraction)
        {
            double r = Interpolate(color1.R, color2.R, fraction);
            double g = Interpolate(color1.G, color2.G, fraction);
            double b = Interpolate(color1.B, color2.B, fraction);
            return Color.FromArgb(255, (byte)Math.Floor(r), (byte)Math.Floor(g), (byte)Math.Floor(b));
        }

        private double Interpolate(double d1, double d2, double fraction)
        {
            // A fraction between 0 and 1 gives a value between d1 and d2; for example, 0 to 200 at
            // 0.25 gives 50.
            return Math.Abs(d1 + (d2 - d1) * fraction);
        }

        /// <summary>
        /// Writes from, then on each AccurateTimer tick adds timerStep to msPassed and writes the
        /// blended colour until msPassed reaches transitionTimeMS. By default timerStep is
        /// transitionTimeMS/100 rounded up. For example, 750 ms gives 8 ms steps: the 94th tick
        /// reaches 752, and progress is clamped to 1.
        /// </summary>
        public async Task DoGradient(CancellationToken ct, LEDDeviceInfo ledDeviceInfo, int transitionTimeMS, Color from, Color to)
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }
            int msPassed = 0;
            int timerStep = (int)Math.Ceiling(transitionTimeMS / 100.0);
            if (_deviceColorChanger.UseFixedGradientUpdateTimimg)
            {
                timerStep = _deviceColorChanger.FixedGradientUpdateTimimgMS;
            }
            await _deviceColorChanger.SetColor(from, ledDeviceInfo, LEDColorMode.Solid, 5000, false);
            var timer = new AccurateTimer(timerStep);
            timer.OnTimer += async (sender, args) =>
            {
                if (ct.IsCancellationRequested || msPassed >= transitionTimeMS)
                {
                    timer.Stop();
                    return;
                }
                msPassed += timerStep;
                double progress = (double)msPassed / transitionTimeMS;
                if (progress > 1)
                {
                    progress = 1;
                }
                Color to2 = Interpolate(from, to, progress);
                await _deviceColorChanger.SetColor(to2, ledDeviceInfo, LEDColorMode.Solid, 5000, false);
            };
            // Waits in timerStep slices until the timer stops itself (Enabled becomes false) or
            // the token is cancelled.
            do
            {
                await Task.Delay(timerStep, ct);
            } while (!ct.IsCancellationRequested && timer.Enabled);
            timer.Stop();
            // Writes exactly to, so the effect always ends on the target colour before the
            // caller's next step.
            if (!ct.IsCancellationRequested)
            {
                await _deviceColorChanger.SetColor(to, ledDeviceInfo, LEDColorMode.Solid, 5000, false);
            }
        }
        #endregion Private Methods
    }

}
