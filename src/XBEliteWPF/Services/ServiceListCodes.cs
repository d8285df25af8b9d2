using BelsaZo;

namespace XBEliteWPF.Services
{
    /// <summary>
    /// Vendor ids (REWASD_CONTROLLER_INFO.VendorId) and device type codes (.Type) the service
    /// client's controller list filter compares with. Microsoft, Mad Catz, Razer and Valve (Steam)
    /// are their USB vendor ids. The code gives no number for the Azeron 360 and Ipega vendors nor
    /// for the Apple keyboards' type codes: those are this project's own (see README), numbers no
    /// device reports (0xFFFF is not a vendor id; type codes above 0xFFFFFFF0 are unused), so the
    /// filters on them skip nothing.
    /// </summary>
    public enum HardwareControllerType : uint
    {
        Microsoft = 0x045E,
        MadCatz = 0x0738,
        Razer = 0x1532,
        Steam = 0x28DE,
        Azeron360_1 = 0xFFFF,
        IpegaSwitchToPS4 = 0xFFFF,
        AppleWiredKeyboard = 0xFFFFFFF1,
        AppleAppleWirelessKeyboard = 0xFFFFFFF2
    }

    /// <summary>
    /// Product ids (REWASD_CONTROLLER_INFO.ProductId) of the companion and virtual devices the
    /// controller list filter skips. The code gives none of these numbers: they are this project's
    /// own (see README), 0xFFFF, which no device of these vendors reports, so those filters skip
    /// nothing.
    /// </summary>
    public enum ProductIdHardwareControllerType : uint
    {
        Azeron360_Kissit = 0xFFFF,
        Azeron360_Disson = 0xFFFF,
        IpegaSwitchToPS4_2 = 0xFFFF,
        Microsoft_1 = 0xFFFF,
        Microsoft_2 = 0xFFFF,
        Steam_1 = 0xFFFF,
        Steam_2 = 0xFFFF,
        Steam_3 = 0xFFFF,
        Steam_4 = 0xFFFF
    }

    /// <summary>Device class type codes (REWASD_CONTROLLER_INFO.Type).</summary>
    public enum ControllerClass : uint
    {
        MOUSE = JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_MOUSE
    }

    /// <summary>
    /// Marks the client sets in REWASD_CONTROLLER_INFO.Properties on an engine controller (a
    /// peripheral gamepad). The service's property bits (JalraLiaReWASDService.
    /// REWASD_CONTROLLER_PROPERTY_*) take bits 0-30; these two are this project's own: bit 31,
    /// which the service does not use, and bit 30 (advanced calibration), which nothing in the
    /// client reads.
    /// </summary>
    public enum ControllerProperty : uint
    {
        REWASD_CONTROLLER_PROPERTY_IS_GAMEPAD = 0x40000000,
        REWASD_CONTROLLER_PROPERTY_IS_PERIPHERAL = 0x80000000
    }

    /// <summary>First byte of a licence-control payload (REWASD_LICENSE_CONTROL_SUBCOMMAND).</summary>
    public enum LicenseFlags : byte
    {
        LICENSE_FLAG_ALLOW_ALL_FOR_USERS_FILE = REWASD_LICENSE_CONTROL_SUBCOMMAND.REWASD_LICENSE_CONTROL_SUBCOMMAND_SET_FILE_USERS_WRITE_ACCESS
    }
}
