/*
 * The driver's per-controller remap record, a 128-byte union (JALRALIA_KERNEL_REMAP_SIZE) read as
 * a gamepad, keyboard, mouse or consumer remap depending on the controller. The four views are
 * kept here as separate fields, Gamepad first: JALRALIA_HID_REMAP_Extensions.GetBytes writes the
 * view that fits the controller type into a 128-byte block and FillWithBytes (which the byte[]
 * constructor calls) reads one block into all four views.
 *
 * Sizes follow ServiceStructSizes (Gamepad 128, Keyboard 32, Mouse 2, Consumer 32). The order of
 * the gamepad fields is this project's own choice (see README); their widths are the ones the
 * code assigns, and the four stick deltas are one byte each so that the record fills 128 bytes.
 */
using System.Runtime.InteropServices;
using XBEliteWPF.Utils.Extensions;

namespace BelsaZo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_KERNEL_REMAP_Gamepad
    {
        /// <summary>JALRALIA_REMAP_* / JALRALIA_UNMAP_* bits.</summary>
        public uint Flags;

        /// <summary>Per physical button, the button it is mapped to (JALRALIA_GAMEPAD_BUTTON_MAPPING_*).</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_GAMEPAD_PHYSICAL_BUTTONS)]
        public byte[] Buttons;

        /// <summary>One bit per physical button that is unmapped.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_GAMEPAD_PHYSICAL_BUTTONS / 8)]
        public byte[] UnmappedButtons;

        public byte LeftTrigger;
        public byte RightTrigger;
        public ushort LeftTriggerMin;
        public ushort LeftTriggerMax;
        public ushort RightTriggerMin;
        public ushort RightTriggerMax;
        public byte LeftStickX;
        public byte LeftStickY;
        public byte RightStickX;
        public byte RightStickY;
        public sbyte LeftStickXDelta;
        public sbyte LeftStickYDelta;
        public sbyte RightStickXDelta;
        public sbyte RightStickYDelta;
        public JALRALIA_GAMEPAD_STICK_DEFLECTION LeftStickCurve;
        public JALRALIA_GAMEPAD_STICK_DEFLECTION RightStickCurve;

        [MarshalAs(UnmanagedType.U1)]
        public bool LeftStickCurveRadial;

        [MarshalAs(UnmanagedType.U1)]
        public bool RightStickCurveRadial;

        public byte ScaleFactorLeftMotor;
        public byte ScaleFactorRightMotor;
        public byte ScaleFactorLeftTriggerMotor;
        public byte ScaleFactorRightTriggerMotor;

        public static JALRALIA_KERNEL_REMAP_Gamepad CreateBlankInstance()
        {
            return new JALRALIA_KERNEL_REMAP_Gamepad
            {
                Buttons = new byte[JalraLiaReWASDService.REWASD_MAX_GAMEPAD_PHYSICAL_BUTTONS],
                UnmappedButtons = new byte[JalraLiaReWASDService.REWASD_MAX_GAMEPAD_PHYSICAL_BUTTONS / 8],
                LeftStickCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance(),
                RightStickCurve = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance()
            };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_KERNEL_REMAP_Keyboard
    {
        /// <summary>One bit per key scan code that is unmapped.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] UnmappedKeys;

        public static JALRALIA_KERNEL_REMAP_Keyboard CreateBlankInstance()
        {
            return new JALRALIA_KERNEL_REMAP_Keyboard { UnmappedKeys = new byte[32] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_KERNEL_REMAP_Mouse
    {
        /// <summary>Bit JALRALIA_MOUSE_BUTTON n set: that mouse button or direction is unmapped.</summary>
        public ushort UnmappedButtons;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_KERNEL_REMAP_Consumer
    {
        /// <summary>One bit per consumer button that is unmapped.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] UnmappedButtons;

        public static JALRALIA_KERNEL_REMAP_Consumer CreateBlankInstance()
        {
            return new JALRALIA_KERNEL_REMAP_Consumer { UnmappedButtons = new byte[32] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JALRALIA_KERNEL_REMAP
    {
        public JALRALIA_KERNEL_REMAP_Gamepad Gamepad;
        public JALRALIA_KERNEL_REMAP_Keyboard Keyboard;
        public JALRALIA_KERNEL_REMAP_Mouse Mouse;
        public JALRALIA_KERNEL_REMAP_Consumer Consumer;

        /// <summary>Reads one 128-byte remap block into all four views.</summary>
        public JALRALIA_KERNEL_REMAP(byte[] bytes) : this()
        {
            this.FillWithBytes(bytes);
        }

        public static JALRALIA_KERNEL_REMAP CreateBlankInstance()
        {
            return new JALRALIA_KERNEL_REMAP
            {
                Gamepad = JALRALIA_KERNEL_REMAP_Gamepad.CreateBlankInstance(),
                Keyboard = JALRALIA_KERNEL_REMAP_Keyboard.CreateBlankInstance(),
                Consumer = JALRALIA_KERNEL_REMAP_Consumer.CreateBlankInstance()
            };
        }

    }
}
