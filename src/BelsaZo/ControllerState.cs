/*
 * A controller's input and output state as the service reports and takes it: a 128-byte union
 * (REWASD_CONTROLLER_STATE_SIZE) read as a gamepad, keyboard, mouse or consumer state depending on
 * the controller type. As with the remap record, the four views are separate fields, Gamepad
 * first; REWASD_CONTROLLER_STATE_Extensions writes and reads the 128-byte block.
 *
 * Sizes follow ServiceStructSizes (Gamepad 128, Keyboard 32, Mouse 40, Consumer 72). The field
 * order, and the widths the code does not fix (DS3 pressures), are this project's own choice (see
 * README); the rest of each view is kept as reserved bytes.
 */
using System.Runtime.InteropServices;

namespace BelsaZo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_FINGER_DATA
    {
        public ushort X;
        public ushort Y;

        public static REWASD_FINGER_DATA CreateBlankInstance()
        {
            return new REWASD_FINGER_DATA();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_STATE_Gamepad
    {
        /// <summary>JALRALIA_GAMEPAD_* button bits.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ulong[] Buttons;

        public ushort LeftTrigger;
        public ushort RightTrigger;
        public short LeftStickX;
        public short LeftStickY;
        public short RightStickX;
        public short RightStickY;
        public short TiltX;
        public short TiltY;
        public long GyroXDelta;
        public long GyroYDelta;
        public long GyroZDelta;
        public long AccelXDelta;
        public long AccelYDelta;
        public long AccelZDelta;
        public float QuaternionW;
        public float QuaternionX;
        public float QuaternionY;
        public float QuaternionZ;
        public REWASD_FINGER_DATA LeftFinger;
        public REWASD_FINGER_DATA RightFinger;
        public byte LeftMotor;
        public byte RightMotor;
        public byte LeftTriggerMotor;
        public byte RightTriggerMotor;
        public byte RedLed;
        public byte GreenLed;
        public byte BlueLed;
        public byte UserLeds;
        public byte DS3PressureCross;
        public byte DS3PressureCircle;
        public byte DS3PressureSquare;
        public byte DS3PressureTriangle;
        public byte DS3PressureL1;
        public byte DS3PressureR1;
        public byte DS3PressureDpadUp;
        public byte DS3PressureDpadDown;
        public byte DS3PressureDpadLeft;
        public byte DS3PressureDpadRight;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        private byte[] _reserved;

        public static REWASD_CONTROLLER_STATE_Gamepad CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_STATE_Gamepad { Buttons = new ulong[2], _reserved = new byte[6] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_STATE_Keyboard
    {
        /// <summary>One bit per pressed key scan code.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Keys;

        public static REWASD_CONTROLLER_STATE_Keyboard CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_STATE_Keyboard { Keys = new byte[32] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_STATE_Mouse
    {
        /// <summary>Bit n set: mouse button n + 1 is pressed.</summary>
        public byte Buttons;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 39)]
        private byte[] _reserved;

        public static REWASD_CONTROLLER_STATE_Mouse CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_STATE_Mouse { _reserved = new byte[39] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_STATE_Consumer
    {
        /// <summary>One bit per pressed consumer button.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Buttons;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        private byte[] _reserved;

        public static REWASD_CONTROLLER_STATE_Consumer CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_STATE_Consumer { Buttons = new byte[32], _reserved = new byte[40] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_STATE
    {
        public REWASD_CONTROLLER_STATE_Gamepad Gamepad;
        public REWASD_CONTROLLER_STATE_Keyboard Keyboard;
        public REWASD_CONTROLLER_STATE_Mouse Mouse;
        public REWASD_CONTROLLER_STATE_Consumer Consumer;

        public static REWASD_CONTROLLER_STATE CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_STATE
            {
                Gamepad = REWASD_CONTROLLER_STATE_Gamepad.CreateBlankInstance(),
                Keyboard = REWASD_CONTROLLER_STATE_Keyboard.CreateBlankInstance(),
                Mouse = REWASD_CONTROLLER_STATE_Mouse.CreateBlankInstance(),
                Consumer = REWASD_CONTROLLER_STATE_Consumer.CreateBlankInstance()
            };
        }
    }
}
