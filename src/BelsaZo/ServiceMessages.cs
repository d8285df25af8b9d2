/*
 * Requests the client sends over the service pipe and the replies it reads back. Each starts with
 * an 8-byte header: a request's total size and command code (REWASD_COMMANDS), a reply's size and
 * status (0 is success). Sizes follow ServiceStructSizes; fields the code uses come first, in an
 * order that is this project's own choice where the code does not state it (see README), and the
 * rest of each message is reserved bytes. Messages that carry a union (profile remaps, controller
 * state) are sent and read by the REWASD_REQUEST_RESPONSE_Extensions methods: the union field is
 * last, and the bytes before it are the message as the service sees it.
 */
using System.Runtime.InteropServices;

namespace BelsaZo
{
    /// <summary>
    /// With Pack = 1 the two uints sit at offsets 0 and 4 with no padding, so every request below
    /// begins with exactly these 8 bytes and its own fields start at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_REQUEST_HEADER
    {
        /// <summary>
        /// Counts the header too. A request that is only a header, such as the get-version one, has
        /// Size 8.
        /// </summary>
        public uint Size;
        /// <summary>
        /// CreateBlankInstance leaves this 0, like every other field it does not set. The code for
        /// the operation has to be written before the request is sent.
        /// </summary>
        public uint Command;
    }

    /// <summary>
    /// Same layout as the request header, two uints at offsets 0 and 4, so every reply's own fields
    /// also start at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_RESPONSE_HEADER
    {
        public uint Size;
        public uint Status;
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_VERSION_REQUEST
    {
        /// <summary>
        /// The header is the whole request. Nothing follows it, so the struct and the bytes sent
        /// are both 8 bytes.
        /// </summary>
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// Returns the all-zero struct. There are no array fields to allocate, so new() is enough.
        /// </summary>
        public static REWASD_GET_VERSION_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_VERSION_REQUEST();
        }
    }

    /// <summary>36 bytes; the service and driver version data after the header is not read by the client.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_VERSION_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// Private and never read, it only makes the struct span offsets 8 to 35, so a full 36-byte
        /// reply fits when unmarshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        private byte[] _reserved;

        /// <summary>
        /// Code outside the struct cannot reach the private array, so this factory is where it gets
        /// its 28 elements. A by-value array shorter than its SizeConst makes marshalling throw.
        /// </summary>
        public static REWASD_GET_VERSION_RESPONSE CreateBlankInstance()
        {
            return new REWASD_GET_VERSION_RESPONSE
            {
                _reserved = new byte[28]
            };
        }
    }

    /// <summary>65544 bytes: the licence-control payload, its first byte a REWASD_LICENSE_CONTROL_SUBCOMMAND.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_LICENSE_CONTROL_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// The length constant is cast to int because attribute arguments must be int constant
        /// expressions. It therefore has to be a compile-time value within int range.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)JalraLiaReWASDService.MAX_REWASD_LICENSE_DATA_LENGTH)]
        public byte[] Buffer;

        public static REWASD_LICENSE_CONTROL_REQUEST CreateBlankInstance()
        {
            // Buffer is allocated at full length even for a short payload. Bytes past the payload
            // stay zero.
            return new REWASD_LICENSE_CONTROL_REQUEST
            {
                Buffer = new byte[(int)JalraLiaReWASDService.MAX_REWASD_LICENSE_DATA_LENGTH]
            };
        }
    }

    /// <summary>65544 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_LICENSE_CONTROL_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// Same length as the request buffer, so a reply can carry as much licence data as a
        /// request sends.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)JalraLiaReWASDService.MAX_REWASD_LICENSE_DATA_LENGTH)]
        public byte[] Buffer;

        public static REWASD_LICENSE_CONTROL_RESPONSE CreateBlankInstance()
        {
            return new REWASD_LICENSE_CONTROL_RESPONSE
            {
                Buffer = new byte[(int)JalraLiaReWASDService.MAX_REWASD_LICENSE_DATA_LENGTH]
            };
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_INFO_REQUEST
    {
        /// <summary>
        /// Header only: 8 bytes, with no profile selector.
        /// </summary>
        public REWASD_REQUEST_HEADER Header;

        public static REWASD_GET_PROFILE_INFO_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_PROFILE_INFO_REQUEST();
        }
    }

    /// <summary>27144 bytes: one entry per profile slot of the service.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_INFO_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// Exactly 128 entries. The stated 27144 bytes minus the 8-byte header leaves 27136, which
        /// is 212 bytes per entry.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public REWASD_CONTROLLER_PROFILE_INFO[] Info;

        public static REWASD_GET_PROFILE_INFO_RESPONSE CreateBlankInstance()
        {
            // The array is built at its declared 128 elements so it can be marshalled; a shorter
            // array cannot be.
            return new REWASD_GET_PROFILE_INFO_RESPONSE
            {
                Info = GeneratorUtils.CreateInitializedArray<REWASD_CONTROLLER_PROFILE_INFO>(128)
            };
        }
    }

    /// <summary>10 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// Sits at offset 8, right after the header. With Pack = 1 the request is 10 bytes and is
        /// not padded to 12.
        /// </summary>
        public ushort ProfileId;

        public static REWASD_GET_PROFILE_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_PROFILE_REQUEST();
        }
    }

    /// <summary>16 bytes before the profile; REWASD_REQUEST_RESPONSE_Extensions.FillWithBytes reads the profile after them.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// A ushort at offset 8 (offsets 8 and 9), directly after the header.
        /// </summary>
        public ushort ProfileId;

        /// <summary>
        /// Without U1 a bool marshals as a 4-byte Win32 BOOL, which would move every later field by
        /// 3 bytes. This keeps it to one byte, at offset 10.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Enabled;

        /// <summary>
        /// Sits at offset 11, as its name says (8 header + 2 id + 1 flag). It keeps SessionId at
        /// offset 12.
        /// </summary>
        private byte _reserved11;

        /// <summary>
        /// Offsets 12 to 15, which is why 16 bytes come before the profile.
        /// </summary>
        public uint SessionId;

        /// <summary>
        /// Starts at offset 16. It has to stay the last field, since the fixed fields above define
        /// the prefix the profile is read after.
        /// </summary>
        public REWASD_CONTROLLER_PROFILE Profile;

        public static REWASD_GET_PROFILE_RESPONSE CreateBlankInstance()
        {
            // Uses the profile's own factory. A default profile would leave any array fields null,
            // and marshalling it would then fail.
            return new REWASD_GET_PROFILE_RESPONSE
            {
                Profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance()
            };
        }
    }

    /// <summary>16 bytes before the profile (REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE); REWASD_REQUEST_RESPONSE_Extensions.GetBytes appends the profile. Flags: REWASD_ADD_PROFILE_FLAG_*.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_ADD_PROFILE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// OldProfileId (offset 8) and Flags (offset 10) are both ushort. REWASD_ADD_PROFILE_FLAG_*
        /// bits above bit 15 do not fit in Flags.
        /// </summary>
        public ushort OldProfileId;

        public ushort Flags;

        /// <summary>
        /// Offsets 12 to 15, padding the prefix to 16 bytes so the appended profile starts at the
        /// same offset as in the get-profile reply.
        /// </summary>
        private uint _reserved12;

        public REWASD_CONTROLLER_PROFILE Profile;

        public static REWASD_ADD_PROFILE_REQUEST CreateBlankInstance()
        {
            return new REWASD_ADD_PROFILE_REQUEST
            {
                Profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance()
            };
        }
    }

    /// <summary>14 bytes: the id and session the service gave the profile.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_ADD_PROFILE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public ushort ProfileId;

        /// <summary>
        /// At offset 10, not a multiple of 4. Pack = 1 keeps it there, and the marshaller copies it
        /// as it lies.
        /// </summary>
        public uint SessionId;

        public static REWASD_ADD_PROFILE_RESPONSE CreateBlankInstance()
        {
            return new REWASD_ADD_PROFILE_RESPONSE();
        }
    }

    /// <summary>264 bytes: up to 128 profile ids.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_DEL_PROFILES_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// 128 ushorts make 256 bytes, and 8 + 256 = 264. The factory leaves every slot 0, so any
        /// slot not set holds 0.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public ushort[] ProfileId;

        public static REWASD_DEL_PROFILES_REQUEST CreateBlankInstance()
        {
            return new REWASD_DEL_PROFILES_REQUEST
            {
                ProfileId = new ushort[128]
            };
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_DEL_PROFILES_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_DEL_PROFILES_RESPONSE CreateBlankInstance()
        {
            return new REWASD_DEL_PROFILES_RESPONSE();
        }
    }

    /// <summary>10 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_STATE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// Same layout as the get-profile request: id at offset 8, 10 bytes in all.
        /// </summary>
        public ushort ProfileId;

        public static REWASD_GET_PROFILE_STATE_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_PROFILE_STATE_REQUEST();
        }
    }

    /// <summary>75792 bytes, parsed whole by REWASD_REQUEST_RESPONSE_Extensions.FillWithBytes. The virtual controller state is the last 128 bytes of the reply; as the last field here its Gamepad view lines up with them.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_PROFILE_STATE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// One byte at offset 8, kept to a single byte by U1 as in the get-profile reply.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Enabled;

        /// <summary>
        /// Offsets 9 to 11. They put VirtualType on offset 12 and, after it, GuiContext on the
        /// 8-byte boundary at 16.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        private byte[] _reserved9;

        public uint VirtualType;

        public ulong GuiContext;

        public uint GuiContextExtended;

        /// <summary>
        /// Offsets 28 to 31, so the Id array starts at offset 32.
        /// </summary>
        private uint _reserved28;

        /// <summary>
        /// Id holds 8 bytes per entry and Type 4 bytes per entry, both REWASD_CONTROLLERS_MAX_COUNT
        /// long. The name _reserved276 fits only when that count is 15: 32 + 15 × 8 + 15 × 4 + 64 =
        /// 276.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT)]
        public ulong[] Id;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT)]
        public uint[] Type;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] VirtualControllerReport;

        /// <summary>
        /// Runs from offset 276 to 75664. 276 + 75388 = 75664, and 75664 + 128 = 75792, the full
        /// reply, so the state union lands on the reply's last 128 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 75388)]
        private byte[] _reserved276;

        /// <summary>
        /// Must stay last so that its Gamepad view covers the final 128 bytes.
        /// </summary>
        public REWASD_CONTROLLER_STATE VirtualControllerState;

        public static REWASD_GET_PROFILE_STATE_RESPONSE CreateBlankInstance()
        {
            // Each call allocates about 75 KB, almost all of it the reserved block. All arrays are
            // built at their SizeConst lengths so the struct can be marshalled.
            return new REWASD_GET_PROFILE_STATE_RESPONSE
            {
                _reserved9 = new byte[3],
                Id = new ulong[REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT],
                Type = new uint[REWASD_CONTROLLER_PROFILE.REWASD_CONTROLLERS_MAX_COUNT],
                VirtualControllerReport = new byte[64],
                _reserved276 = new byte[75388],
                VirtualControllerState = REWASD_CONTROLLER_STATE.CreateBlankInstance()
            };
        }
    }

    /// <summary>2664 bytes (REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE): one profile of a REWASD_SET_PROFILE_STATE request. Flags: REWASD_SET_PROFILE_INFO_FLAG bits; AmiiboIndex picks one of REWASD_MAX_AMIIBOS; ProfileVariablesMask has one bit per profile variable.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_PROFILE_INFO
    {
        public ushort ProfileId;

        /// <summary>
        /// A uint at offset 2, not 4-aligned, which Pack = 1 allows.
        /// </summary>
        public uint Flags;

        public byte AmiiboIndex;

        /// <summary>
        /// Offsets 7 to 11. Code outside the struct cannot set this private array, so instances not
        /// built by CreateBlankInstance leave it null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        private byte[] _reserved7;

        /// <summary>
        /// Starts at offset 12. For the entry to be 2664 bytes, this array takes 2664 − 12 − 32 −
        /// 2048 = 572 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_AMIIBO_SIZE)]
        public byte[] Amiibo;

        /// <summary>
        /// 32 bytes give 256 bits, one for each of the 256 ProfileVariables entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] ProfileVariablesMask;

        /// <summary>
        /// 256 longs take 2048 bytes, the bulk of each entry.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public long[] ProfileVariables;

        public static REWASD_SET_PROFILE_INFO CreateBlankInstance()
        {
            return new REWASD_SET_PROFILE_INFO
            {
                _reserved7 = new byte[5],
                Amiibo = new byte[JalraLiaReWASDService.REWASD_AMIIBO_SIZE],
                ProfileVariablesMask = new byte[32],
                ProfileVariables = new long[256]
            };
        }
    }

    /// <summary>341000 bytes; only Header.Size bytes (the entries in use) are sent.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_PROFILE_STATE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// 128 × 2664 = 340992 bytes, plus the 8-byte header gives 341000. Sending three entries
        /// means Header.Size = 8 + 3 × 2664 = 8000, with the used entries placed first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public REWASD_SET_PROFILE_INFO[] Info;

        public static REWASD_SET_PROFILE_STATE_REQUEST CreateBlankInstance()
        {
            // All 128 entries are created up front, even when only a few are filled and sent.
            return new REWASD_SET_PROFILE_STATE_REQUEST
            {
                Info = GeneratorUtils.CreateInitializedArray<REWASD_SET_PROFILE_INFO>(128)
            };
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_PROFILE_STATE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_PROFILE_STATE_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_PROFILE_STATE_RESPONSE();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_CONTROLLER_LIST_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public static REWASD_GET_CONTROLLER_LIST_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_CONTROLLER_LIST_REQUEST();
        }
    }

    /// <summary>331784 bytes: up to REWASD_MAX_CONTROLLERS_IN_SERVICE controllers.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_CONTROLLER_LIST_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// The 331784-byte total leaves 331776 bytes after the header for this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_CONTROLLERS_IN_SERVICE)]
        public REWASD_CONTROLLER_INFO[] Controller;

        public static REWASD_GET_CONTROLLER_LIST_RESPONSE CreateBlankInstance()
        {
            return new REWASD_GET_CONTROLLER_LIST_RESPONSE
            {
                Controller = GeneratorUtils.CreateInitializedArray<REWASD_CONTROLLER_INFO>(JalraLiaReWASDService.REWASD_MAX_CONTROLLERS_IN_SERVICE)
            };
        }
    }

    /// <summary>20 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_CONTROLLER_STATE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// The 8-byte Id at offset 8 and the 4-byte Type at offset 16 together pick the controller.
        /// The request ends at 20 bytes.
        /// </summary>
        public ulong Id;

        public uint Type;

        public static REWASD_GET_CONTROLLER_STATE_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_CONTROLLER_STATE_REQUEST();
        }
    }

    /// <summary>56 bytes before the 128-byte state union (184 in all); the state is read by REWASD_REQUEST_RESPONSE_Extensions.FillWithBytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_CONTROLLER_STATE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// Offsets 8 to 55. It moves the state union to offset 56, so 56 + 128 = 184 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        private byte[] _reserved8;

        public REWASD_CONTROLLER_STATE State;

        public static REWASD_GET_CONTROLLER_STATE_RESPONSE CreateBlankInstance()
        {
            return new REWASD_GET_CONTROLLER_STATE_RESPONSE
            {
                _reserved8 = new byte[48],
                State = REWASD_CONTROLLER_STATE.CreateBlankInstance()
            };
        }
    }

    /// <summary>28 bytes before the 128-byte state union (156 in all); REWASD_REQUEST_RESPONSE_Extensions.GetBytes appends the state.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_CONTROLLER_STATE_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        public uint Type;

        /// <summary>
        /// One byte at offset 20, kept to one byte by U1. The 7 reserved bytes that follow bring
        /// the prefix to 28.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Capture;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        private byte[] _reserved21;

        /// <summary>
        /// Starts at offset 28 and must stay last, so the appended state follows the 28-byte
        /// prefix.
        /// </summary>
        public REWASD_CONTROLLER_STATE State;

        public static REWASD_SET_CONTROLLER_STATE_REQUEST CreateBlankInstance()
        {
            return new REWASD_SET_CONTROLLER_STATE_REQUEST
            {
                _reserved21 = new byte[7],
                State = REWASD_CONTROLLER_STATE.CreateBlankInstance()
            };
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_CONTROLLER_STATE_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_CONTROLLER_STATE_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_CONTROLLER_STATE_RESPONSE();
        }
    }

    /// <summary>64 bytes; Flags: REWASD_SET_CONTROLLER_OPTIONS_FLAG bits saying which of the fields apply.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_CONTROLLER_OPTIONS_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        public uint Type;

        /// <summary>
        /// Offset 20. The fields after it sit at 24 (MasterBthAddr), 32, 40 and 48 (gyro deltas,
        /// signed), and 56 and 60 (the two frequencies), ending at 64.
        /// </summary>
        public uint Flags;

        /// <summary>
        /// A 48-bit Bluetooth device address fits in the low six bytes of this ulong.
        /// </summary>
        public ulong MasterBthAddr;

        public long GyroXCalibrationDelta;

        public long GyroYCalibrationDelta;

        public long GyroZCalibrationDelta;

        public uint NintendoSwitchLowerFrequency;

        public uint NintendoSwitchUpperFrequency;

        public static REWASD_SET_CONTROLLER_OPTIONS_REQUEST CreateBlankInstance()
        {
            // Every field starts at 0, Flags included, so no option applies until bits are set.
            return new REWASD_SET_CONTROLLER_OPTIONS_REQUEST();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_CONTROLLER_OPTIONS_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_CONTROLLER_OPTIONS_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_CONTROLLER_OPTIONS_RESPONSE();
        }
    }

    /// <summary>28 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_VIBRATION_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        public uint Type;

        /// <summary>
        /// Offset 20. The four motor bytes follow at 22 to 25, and _reserved26 pads to 28.
        /// </summary>
        public ushort ProfileId;

        public byte LeftMotor;

        public byte RightMotor;

        public byte LeftTriggerMotor;

        public byte RightTriggerMotor;

        private ushort _reserved26;

        public static REWASD_SET_VIBRATION_REQUEST CreateBlankInstance()
        {
            return new REWASD_SET_VIBRATION_REQUEST();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_VIBRATION_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_VIBRATION_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_VIBRATION_RESPONSE();
        }
    }

    /// <summary>32 bytes; Flags: REWASD_SET_LED_FLAG bits.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_LED_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        public uint Type;

        /// <summary>
        /// Offset 20. Red, Green and Blue are at 24 to 26, UserLeds at 27, ProfileId at 28, and
        /// _reserved30 closes the 32 bytes.
        /// </summary>
        public uint Flags;

        public byte Red;

        public byte Green;

        public byte Blue;

        public byte UserLeds;

        public ushort ProfileId;

        private ushort _reserved30;

        public static REWASD_SET_LED_REQUEST CreateBlankInstance()
        {
            return new REWASD_SET_LED_REQUEST();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_LED_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_LED_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_LED_RESPONSE();
        }
    }

    /// <summary>48 bytes; Flags: REWASD_COMMAND_SET_ADAPTIVE_TRIGGER_LEFT/RIGHT, the effect data of each trigger 11 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        public uint Type;

        public ushort ProfileId;

        /// <summary>
        /// At offset 22, right after the 2-byte ProfileId and not 4-aligned. The trigger data
        /// follows at 26 and 37, ending at 48.
        /// </summary>
        public uint Flags;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] LeftAdaptiveTriggerData;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] RightAdaptiveTriggerData;

        public static REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST CreateBlankInstance()
        {
            // Both 11-byte arrays are allocated at full length. A trigger whose flag is clear
            // still sends its 11 zero bytes.
            return new REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST
            {
                LeftAdaptiveTriggerData = new byte[11],
                RightAdaptiveTriggerData = new byte[11]
            };
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE CreateBlankInstance()
        {
            return new REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_RADIO_INFO_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public static REWASD_GET_RADIO_INFO_REQUEST CreateBlankInstance()
        {
            return new REWASD_GET_RADIO_INFO_REQUEST();
        }
    }

    /// <summary>49160 bytes: up to REWASD_MAX_RADIOS radios.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_GET_RADIO_INFO_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// The 49160-byte total leaves 49152 bytes after the header for this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_RADIOS)]
        public REWASD_RADIO_INFO[] Info;

        public static REWASD_GET_RADIO_INFO_RESPONSE CreateBlankInstance()
        {
            return new REWASD_GET_RADIO_INFO_RESPONSE
            {
                Info = GeneratorUtils.CreateInitializedArray<REWASD_RADIO_INFO>(JalraLiaReWASDService.REWASD_MAX_RADIOS)
            };
        }
    }

    /// <summary>20 bytes; Flags: REWASD_BLUETOOTH_SCAN_FLAG_* bits.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_BLUETOOTH_SCAN_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public uint Flags;

        /// <summary>
        /// Offsets 12 to 19, after the 4-byte Flags at offset 8, to make the 20-byte request.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        private byte[] _reserved12;

        public static REWASD_BLUETOOTH_SCAN_REQUEST CreateBlankInstance()
        {
            return new REWASD_BLUETOOTH_SCAN_REQUEST
            {
                _reserved12 = new byte[8]
            };
        }
    }

    /// <summary>131080 bytes: up to REWASD_MAX_BLUETOOTH_DEVICES devices.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_BLUETOOTH_SCAN_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// The 131080-byte total leaves 131072 bytes after the header for this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = JalraLiaReWASDService.REWASD_MAX_BLUETOOTH_DEVICES)]
        public REWASD_BLUETOOTH_DEVICE_INFO[] Info;

        public static REWASD_BLUETOOTH_SCAN_RESPONSE CreateBlankInstance()
        {
            return new REWASD_BLUETOOTH_SCAN_RESPONSE
            {
                Info = GeneratorUtils.CreateInitializedArray<REWASD_BLUETOOTH_DEVICE_INFO>(JalraLiaReWASDService.REWASD_MAX_BLUETOOTH_DEVICES)
            };
        }
    }

    /// <summary>16 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_UNPAIR_CONTROLLER_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// A ulong at offset 8 holding the remote device's Bluetooth address. The request ends at
        /// 16 bytes.
        /// </summary>
        public ulong RemoteBthAddr;

        public static REWASD_UNPAIR_CONTROLLER_REQUEST CreateBlankInstance()
        {
            return new REWASD_UNPAIR_CONTROLLER_REQUEST();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_UNPAIR_CONTROLLER_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_UNPAIR_CONTROLLER_RESPONSE CreateBlankInstance()
        {
            return new REWASD_UNPAIR_CONTROLLER_RESPONSE();
        }
    }

    /// <summary>16 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_RESTART_BLUETOOTH_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        /// <summary>
        /// A ulong at offset 8 for the local radio's address, the same layout as the unpair
        /// request.
        /// </summary>
        public ulong LocalBthAddr;

        public static REWASD_RESTART_BLUETOOTH_REQUEST CreateBlankInstance()
        {
            return new REWASD_RESTART_BLUETOOTH_REQUEST();
        }
    }

    /// <summary>8 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_RESTART_BLUETOOTH_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        public static REWASD_RESTART_BLUETOOTH_RESPONSE CreateBlankInstance()
        {
            return new REWASD_RESTART_BLUETOOTH_RESPONSE();
        }
    }

    /// <summary>32 bytes, all sent.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_ADD_ENGINE_CONTROLLER_REQUEST
    {
        public REWASD_REQUEST_HEADER Header;

        public ulong Id;

        /// <summary>
        /// Offsets 16 to 31. They are sent as zeros, because the factory allocates them and nothing
        /// else can set them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] _reserved16;

        public static REWASD_ADD_ENGINE_CONTROLLER_REQUEST CreateBlankInstance()
        {
            return new REWASD_ADD_ENGINE_CONTROLLER_REQUEST
            {
                _reserved16 = new byte[16]
            };
        }
    }

    /// <summary>12 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_ADD_ENGINE_CONTROLLER_RESPONSE
    {
        public REWASD_RESPONSE_HEADER Header;

        /// <summary>
        /// Offsets 8 to 11, so the whole 12-byte reply can be read into this struct.
        /// </summary>
        private uint _reserved8;

        public static REWASD_ADD_ENGINE_CONTROLLER_RESPONSE CreateBlankInstance()
        {
            return new REWASD_ADD_ENGINE_CONTROLLER_RESPONSE();
        }
    }
}
