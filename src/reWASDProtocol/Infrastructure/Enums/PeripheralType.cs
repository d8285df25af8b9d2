/*
 * The kinds of input a group of controllers offers, OR-combined into one byte by
 * ControllerTypeConverter.ToPeripheralType. The bits are this project's own choice (see README).
 */
namespace reWASDProtocol.Infrastructure.Enums;

[System.Flags]
public enum PeripheralType : byte
{
    Controller = 0x01,
    Keyboard = 0x02,
    Mouse = 0x04,
    DualKeyboard = 0x08
}
