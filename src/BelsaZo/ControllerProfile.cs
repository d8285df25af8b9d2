/*
 * A mapping profile as the service stores it (REWASD_ADD_PROFILE / REWASD_GET_PROFILE): for up to
 * 15 physical controllers their type and id, the masks and options of the profile, the virtual
 * controller the profile presents, 256 profile variables, 2048 button macros with their 256 KiB
 * macro table, and one kernel remap record per controller.
 *
 * Layout (Pack 1): the fields ServiceStructSizes names (Type, VirtualType, Id,
 * HiddenControllersMask, NumMacroButtons, PowerDownTimeout, Reserved, Global, ProfileVariables,
 * Buttons, Macros, Remap) sit at the offsets and sizes it states; the first 420528 bytes
 * (REWASD_CONTROLLER_PROFILE_without_union_SIZE) are the header, followed on the wire by 15
 * remap records of 128 bytes (REWASD_CONTROLLER_PROFILE_Extensions.GetBytes/FillWithBytes), for
 * 422448 bytes in all. The other fields the code uses have no stated place: where they sit in the
 * gaps, and their widths where the code does not fix them, is this project's own choice (see
 * README); the rest of the gaps are reserved bytes.
 */
using System.Runtime.InteropServices;

namespace BelsaZo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_BUTTON_MASK
    {
        /// <summary>Button number (REWASD_BUTTON_VALUE_MASK) and REWASD_BUTTON_FLAG_WAIT_RELEASE.</summary>
        public ushort ButtonAndFlags;

        /// <summary>One bit per controller of the profile the button is read from.</summary>
        public ushort ControllerMask;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_BUTTON_MACRO
    {
        /// <summary>The button combination that starts the macros (REWASD_MAX_MACRO_BUTTONS).</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_MACRO_BUTTONS)]
        public REWASD_BUTTON_MASK[] Buttons;

        /// <summary>Offset of the press macro in the profile's macro table.</summary>
        public uint PressMacro;

        /// <summary>Offset of the release macro in the profile's macro table.</summary>
        public uint ReleaseMacro;

        /// <summary>REWASD_MACRO_FEATURE_FLAG bits.</summary>
        public uint FeatureFlags;

        /// <summary>REWASD_MACRO_* bits.</summary>
        public ushort Flags;

        public byte MaxVarNumber;
        public byte MacroDelay;

        public static REWASD_BUTTON_MACRO CreateBlankInstance()
        {
            return new REWASD_BUTTON_MACRO { Buttons = new REWASD_BUTTON_MASK[JalraLiaReWASDService.REWASD_MAX_MACRO_BUTTONS] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct REWASD_CONTROLLER_PROFILE
    {
        public const int REWASD_CONTROLLERS_MAX_COUNT = JalraLiaReWASDService.REWASD_MAX_PHYSICAL_CONTROLLERS;

        // @0: service controller type codes (REWASD_CONTROLLER_TYPE_*), one per controller.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLERS_MAX_COUNT)]
        public uint[] Type;

        // @60: service controller type code of the virtual controller.
        public uint VirtualType;

        // @64
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLERS_MAX_COUNT)]
        public ulong[] Id;

        // @184: bits 0-7 flags, 8-15 slot, 16-23 second flag byte, 32-63 slots wrapper id.
        public ulong GuiContext;
        public uint GuiContextExtended;
        public uint VirtualFlags;
        public uint FeatureFlags;

        // @204
        public ushort HiddenControllersMask;
        public ushort WriteControllersMask;
        public ushort ExclusiveControllersMask;
        public ushort PaddleLockMask;
        public ushort MaxVirtualButtons;

        // @214
        public ushort NumMacroButtons;

        // @216: JalraLiaDeviceStatFlags bits.
        public ulong DeviceStatFlags;
        public ulong AuthControllerId;
        public ulong RemoteBthAddr;
        public uint GimxBaudRate;
        public uint GimxPortFlags;

        // @248
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLERS_MAX_COUNT)]
        public byte[] PowerDownTimeout;

        // @263
        [MarshalAs(UnmanagedType.U1)]
        public bool Enabled;

        public ushort BroadcastFlags;
        public ushort CheatFlags;
        public ushort SwitchProLeftStickDeadzone;
        public ushort SwitchProRightStickDeadzone;

        [MarshalAs(UnmanagedType.U1)]
        public bool CheatsEnabled;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 43)]
        private byte[] _reserved273;

        // @316
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Reserved;

        private byte _reserved319;

        // @320
        public byte Global;

        // @321
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_COM_PORT_NAME_LENGTH)]
        public char[] GimxPortName;

        // @353: four points per controller, the virtual controller (index 15) included.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (REWASD_CONTROLLERS_MAX_COUNT + 1) * JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS)]
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] LeftStickSquarenessPoints;

        // @609
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (REWASD_CONTROLLERS_MAX_COUNT + 1) * JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS)]
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[] RightStickSquarenessPoints;

        // @865
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16719)]
        private byte[] _reserved865;

        // @17584
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public long[] ProfileVariables;

        // @19632
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_MACROS)]
        public REWASD_BUTTON_MACRO[] Buttons;

        // @85168
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MACRO_TABLE_SIZE)]
        public byte[] Macros;

        // @347312: the table states Remap 73216 bytes after the end of Macros.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 73216)]
        private byte[] _reserved347312;

        // @420528: the union records; on the wire each is 128 bytes (see the header comment).
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLERS_MAX_COUNT)]
        public JALRALIA_KERNEL_REMAP[] Remap;

        public static REWASD_CONTROLLER_PROFILE CreateBlankInstance()
        {
            var buttons = new REWASD_BUTTON_MACRO[JalraLiaReWASDService.REWASD_MAX_MACROS];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = REWASD_BUTTON_MACRO.CreateBlankInstance();
            }

            return new REWASD_CONTROLLER_PROFILE
            {
                Type = new uint[REWASD_CONTROLLERS_MAX_COUNT],
                Id = new ulong[REWASD_CONTROLLERS_MAX_COUNT],
                PowerDownTimeout = new byte[REWASD_CONTROLLERS_MAX_COUNT],
                _reserved273 = new byte[43],
                Reserved = new byte[3],
                GimxPortName = new char[JalraLiaReWASDService.REWASD_MAX_COM_PORT_NAME_LENGTH],
                LeftStickSquarenessPoints = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[(REWASD_CONTROLLERS_MAX_COUNT + 1) * JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS],
                RightStickSquarenessPoints = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[(REWASD_CONTROLLERS_MAX_COUNT + 1) * JalraLiaReWASDService.JALRALIA_GAMEPAD_NUM_DEFLECTION_POINTS],
                _reserved865 = new byte[16719],
                ProfileVariables = new long[256],
                Buttons = buttons,
                Macros = new byte[JalraLiaReWASDService.REWASD_MACRO_TABLE_SIZE],
                _reserved347312 = new byte[73216],
                Remap = GeneratorUtils.CreateInitializedArray<JALRALIA_KERNEL_REMAP>(REWASD_CONTROLLERS_MAX_COUNT)
            };
        }
    }

    /// <summary>One entry of the service's profile list (REWASD_GET_PROFILE_INFO); 212 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_PROFILE_INFO
    {
        public ushort ProfileId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 210)]
        private byte[] _reserved;

        public static REWASD_CONTROLLER_PROFILE_INFO CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_PROFILE_INFO { _reserved = new byte[210] };
        }
    }
}
