/*
 * Splits the range from Low up to a maximum into three zone thresholds.
 */
using Newtonsoft.Json;
using System;

namespace reWASDCommon.Infrastructure.KeyBindingsModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ZoneValues
    {
        public ushort Low { get; set; }
        public ushort Med { get; set; }
        public ushort High { get; set; }
        public ushort RightDeadZone { get; set; }
        public ZoneValues(ushort maxValue, ushort low = 10)
        {
            RightDeadZone = maxValue;
            Low = low;
            // The division is integer division, done before Floor: maxValue 100 and low 10 give
            // (100-10)/3 = 30, so Med is 40 and High is 10+60 = 70.
            Med = (ushort)Math.Floor((double)(Low + (RightDeadZone - Low) / 3));
            High = (ushort)Math.Floor((double)(Low + (RightDeadZone - Low) / 3 * 2));
        }
    }
}
