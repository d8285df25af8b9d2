/*
 * The service-code-to-ControllerType conversions under the names the service client, the compiler
 * and the profile code call (ControllerType.Unknown.ConvertPhysicalTypeToEnum(code),
 * ControllerTypeExtensions.ConvertPhysicalTypesToEnums(ControllerType.Unknown, codes, ids)), the
 * reverse of ConvertEnumToPhysicalType; both go through ControllerTypeConverter.
 */
using reWASDCommon.Utils.Converters;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static partial class ControllerTypeExtensions
    {
        /// <summary>
        /// The type the service code stands for, as the converter reads it with no controller id
        /// (so the stored per-controller choice of a console gamepad is not consulted). The
        /// receiver is not read.
        /// </summary>
        public static ControllerType ConvertPhysicalTypeToEnum(this ControllerType ct, uint physicalType)
        {
            return ControllerTypeConverter.FromPhysicalType(physicalType);
        }

        /// <summary>
        /// The receiver is not read; ids pair with the codes as in ControllerTypeConverter.FromPhysicalTypes.
        /// </summary>
        public static ControllerType[] ConvertPhysicalTypesToEnums(this ControllerType ct, uint[] array, ulong[] ids = null)
        {
            return ControllerTypeConverter.FromPhysicalTypes(array, ids);
        }
    }
}
