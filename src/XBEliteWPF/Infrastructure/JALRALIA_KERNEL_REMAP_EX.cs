/*
 * Holds one controller remap: a 32-entry button table, trigger and stick axis assignments, trigger
 * ranges, two stick curves and the service-level remap. Build instances with CreateBlankInstance,
 * because the plain constructor leaves the button table null and every button method reads it.
 * Writing a zero button value stores it and also sets that button's bit in the service remap's
 * unmapped-button bitmask; a nonzero value leaves the bitmask as it is.
 */
using BelsaZo;
using System;

namespace XBEliteWPF.Infrastructure
{
    public class JALRALIA_KERNEL_REMAP_EX
    {
        public JALRALIA_KERNEL_REMAP ServiceRemap;

        private byte[] _gamepadButtons;

        public byte GamepadLeftTrigger;
        public byte GamepadRightTrigger;

        public ushort GamepadLeftTriggerMin;
        public ushort GamepadLeftTriggerMax;
        public ushort GamepadRightTriggerMin;
        public ushort GamepadRightTriggerMax;

        public byte GamepadLeftStickX;
        public byte GamepadLeftStickY;
        public byte GamepadRightStickX;
        public byte GamepadRightStickY;

        public JALRALIA_GAMEPAD_STICK_DEFLECTION GamepadLeftStickCurve;
        public JALRALIA_GAMEPAD_STICK_DEFLECTION GamepadRightStickCurve;

        static public JALRALIA_KERNEL_REMAP_EX CreateBlankInstance()
        {
            JALRALIA_KERNEL_REMAP_EX rt = new JALRALIA_KERNEL_REMAP_EX();

            rt.GamepadLeftStickX = 35;
            rt.GamepadLeftStickY = 36;
            rt.GamepadRightStickX = 37;
            rt.GamepadRightStickY = 38;

            rt.GamepadLeftTrigger = 33;
            rt.GamepadRightTrigger = 34;
            // Both trigger ranges become 0 to 32768, since the minimums keep their default of
            // zero.
            rt.GamepadLeftTriggerMax = 32768;
            rt.GamepadRightTriggerMax = 32768;

            // Indices 0 to 31 map to bitmask bytes 0 to 3; for example, index 31 maps to byte 3,
            // bit 7.
            rt._gamepadButtons = new byte[32];

            rt.GamepadLeftStickCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            rt.GamepadRightStickCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            rt.ServiceRemap = JALRALIA_KERNEL_REMAP.CreateBlankInstance();

            return rt;
        }

        public bool SetGamepadButton(int gamepadButtonIndex, byte value)
        {
            // An out-of-range index returns false and changes nothing, whereas GetGamepadButton
            // throws.
            if( gamepadButtonIndex < 0 || gamepadButtonIndex >= _gamepadButtons.Length )
            {
                return false;
            }
            _gamepadButtons[gamepadButtonIndex] = value;

            if(value == 0)
            {
                //Button disabled
                byte index = (byte)(gamepadButtonIndex / 8);
                // Example: index 13 gives byte 13 / 8 = 1 and mask 1 << (13 % 8) = 0x20.
                byte mask = (byte)(1 << gamepadButtonIndex % 8);

                ServiceRemap.Gamepad.UnmappedButtons[index] |= mask;
            }

            return true;
        }
        public byte GetGamepadButton(int gamepadButtonIndex)
        {
            if( gamepadButtonIndex < 0 || gamepadButtonIndex >= _gamepadButtons.Length )
            {
                throw new Exception($"JALRALIA_KERNEL_REMAP_EX GetGamepadButton: Invalid GamepadButtonIndex: {gamepadButtonIndex}");
            }
            return _gamepadButtons[gamepadButtonIndex];
        }

        public byte[] GetGamepadButtonsArray()
        {
            // The internal array itself is returned, so writing into it changes the table without
            // updating the unmapped bitmask.
            return _gamepadButtons; 
        }
        public bool SetGamepadButtonsArray(byte[] input)
        {
            if (input == null)
            {
                return false;
            }
            // Only a full 32-entry array is accepted; a shorter or longer one is rejected before
            // any entry is written.
            if (input.Length != _gamepadButtons.Length)
            {
                return false;
            } 
            for (int i = 0; i < input.Length; ++i)
            {
                // Each entry goes through SetGamepadButton so that zeros also mark the bitmask;
                // its return value can be ignored because i is always in range here.
                SetGamepadButton(i, input[i]);
            }
            return true;
        }
    }
}
