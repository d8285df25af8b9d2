/*
 * Carries the virtual keyboard repeat mode and its repeat value in milliseconds, defaulting to
 * Native and 10; a bare new KeyboardData() zero-fills instead.
 */
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure
{
    public struct KeyboardData
    {
        public KeyboardRepeatType VirtualKeyboardRepeatRate;
        public ushort VirtualKeyboardRepeatValueInMs;

        public KeyboardData(KeyboardRepeatType virtualKeyboardRepeatRate = KeyboardRepeatType.Native, ushort virtualKeyboardRepeatValueInMs = 10)
        {
            VirtualKeyboardRepeatRate = virtualKeyboardRepeatRate;
            VirtualKeyboardRepeatValueInMs = virtualKeyboardRepeatValueInMs;
        }
    }

}
