/*
 * A periodic timer that keeps its period to about a millisecond (the thread-pool timers tick at
 * the system clock resolution, about 15 ms on Windows). It starts when made and raises OnTimer
 * every interval on its own background thread until Stop; Enabled tells whether it still runs.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace JalraLia.NET.Common.Utils
{
    public class AccurateTimer
    {
        private readonly int _intervalMs;
        private volatile bool _enabled;

        public event EventHandler OnTimer;

        public AccurateTimer(int intervalMs)
        {
            _intervalMs = Math.Max(1, intervalMs);
            _enabled = true;
            new Thread(Run) { IsBackground = true, Name = nameof(AccurateTimer) }.Start();
        }

        public bool Enabled => _enabled;

        public void Stop()
        {
            _enabled = false;
        }

        private void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long next = _intervalMs;
            while (_enabled)
            {
                long wait = next - clock.ElapsedMilliseconds;
                if (wait > 1)
                    Thread.Sleep((int)wait - 1);
                while (clock.ElapsedMilliseconds < next)
                    Thread.SpinWait(20);

                if (!_enabled)
                    break;
                OnTimer?.Invoke(this, EventArgs.Empty);
                next += _intervalMs;
            }
        }
    }
}
