/*
 * The service-codes-to-ControllerTypes conversion under the name the older callers use
 * (ControllerType.Unknown.ConvertPhysicalTypesToEnums(codes, ids)); it goes through
 * ControllerTypeConverter, which refines each code and falls back to the catalog.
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
