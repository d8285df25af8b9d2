/*
 * The service-code-to-ControllerType conversions under the names the older callers use
 * (ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerType.Unknown, code)); both go
 * through ControllerTypeConverter, which refines the code and falls back to the catalog.
 */
using reWASDCommon.Utils.Converters;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static partial class ControllerTypeExtensions
    {
        /// <summary>
        /// The receiver is not read.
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
