/*
 * The batch service-code-to-ControllerType conversion under the name the compiler calls
 * (ControllerTypeExtensions.ConvertPhysicalTypesToEnums(ControllerType.Unknown, codes, ids)); it
 * goes through ControllerTypeConverter, as ConvertPhysicalTypeToEnum does for one code.
 */
using reWASDCommon.Utils.Converters;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static partial class ControllerTypeExtensions
    {
        /// <summary>
        /// The receiver is not read; ids pair with the codes as in ControllerTypeConverter.FromPhysicalTypes.
        /// </summary>
        public static ControllerType[] ConvertPhysicalTypesToEnums(this ControllerType ct, uint[] array, ulong[] ids = null)
        {
            return ControllerTypeConverter.FromPhysicalTypes(array, ids);
        }
    }
}
