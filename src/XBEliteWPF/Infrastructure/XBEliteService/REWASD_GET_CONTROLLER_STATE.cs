/*
 * Holds one controller state snapshot: a 64-bit button field, two unsigned 16-bit trigger values
 * and four signed 16-bit stick axes.
 */
namespace XBEliteWPF.Infrastructure.XBEliteService
{
    public struct REWASD_GET_CONTROLLER_STATE
    {
        public ulong Buttons;
        public ushort LeftTrigger;
        public ushort RightTrigger;
        public short LeftThumbstickX;
        public short LeftThumbstickY;
        public short RightThumbstickX;
        public short RightThumbstickY;
    }
}
