// Stand-in for the vendor LED SDKs behind the light code (a controller's light bar and player
// lights; Razer keyboards and mice), which are devices this machine does not have. It lights
// nothing: each device, opened by its kind and id, records the colours and player-light masks it
// is sent, in order and with the time each came, and every hand-back to the device's own light.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LedDevices
{
    /// <summary>
    /// One write a device received: a colour (A, R, G, B), a player-light mask, or a reset.
    /// AtMs counts milliseconds on one clock shared by all devices.
    /// </summary>
    public readonly record struct LedWrite(LedWriteKind Kind, byte A, byte R, byte G, byte B, byte PlayerLights, double AtMs);

    public enum LedWriteKind
    {
        Color,
        PlayerLights,
        Reset
    }

    public sealed class LedDevice
    {
        private readonly List<LedWrite> _writes = new List<LedWrite>();

        internal LedDevice()
        {
        }

        public void SetColor(byte a, byte r, byte g, byte b) => Add(new LedWrite(LedWriteKind.Color, a, r, g, b, 0, LedSdk.NowMs));

        public void SetPlayerLights(byte mask) => Add(new LedWrite(LedWriteKind.PlayerLights, 0, 0, 0, 0, mask, LedSdk.NowMs));

        /// <summary>Hands the light back to the device's own effect.</summary>
        public void Reset() => Add(new LedWrite(LedWriteKind.Reset, 0, 0, 0, 0, 0, LedSdk.NowMs));

        /// <summary>A copy of what the device received so far.</summary>
        public List<LedWrite> Writes
        {
            get
            {
                lock (_writes)
                    return _writes.ToList();
            }
        }

        private void Add(LedWrite write)
        {
            lock (_writes)
                _writes.Add(write);
        }
    }

    public static class LedSdk
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly Dictionary<(string, ulong), LedDevice> Opened = new Dictionary<(string, ulong), LedDevice>();

        internal static double NowMs => Clock.Elapsed.TotalMilliseconds;

        /// <summary>The device of that kind and id; the same one on every call.</summary>
        public static LedDevice Open(string kind, ulong id)
        {
            lock (Opened)
            {
                if (!Opened.TryGetValue((kind, id), out var device))
                    Opened[(kind, id)] = device = new LedDevice();
                return device;
            }
        }
    }
}
