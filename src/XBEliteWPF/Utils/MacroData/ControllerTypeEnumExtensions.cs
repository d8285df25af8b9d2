using reWASDCommon.Utils.Converters;

namespace XBEliteWPF.Utils.MacroData
{
    /// <summary>
    /// The profile compiler's reading of a controller's service code: unlike
    /// ControllerTypeExtensions.ConvertPhysicalTypeToEnum it passes the controller id, so a console
    /// gamepad whose exact model the user chose (stored per controller id) comes back as that model.
    /// </summary>
    public static class ControllerTypeEnumExtensions
    {
        /// <summary>
        /// The receiver is not read. An id of 0 gives the plain type of the code.
        /// </summary>
        public static ControllerTypeEnum ConvertPhysicalTypeToEnum(this ControllerTypeEnum ct, uint physicalType, ulong controllerId)
        {
            return ControllerTypeConverter.FromPhysicalType(physicalType, controllerId);
        }
    }
}
