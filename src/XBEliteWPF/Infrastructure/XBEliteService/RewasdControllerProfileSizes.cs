/*
 * Holds the size and field-offset constants for the profile message and name-based lookups for
 * them. A lookup builds a constant name from a struct name, a "_SIZE", "_SIZE_" or "_OFFSET_" part
 * and a field name, then finds a public field with that exact name by reflection. The reflection
 * reads ServiceStructSizes, not this class, so a name resolves only if ServiceStructSizes declares
 * it. The profile constants here appear there under the same names and with the same values.
 */
using System.Linq;
using System.Reflection;

namespace XBEliteWPF.Infrastructure.XBEliteService
{
    public static class RewasdControllerProfileSizes
    {
        public const int REWASD_CONTROLLER_PROFILE_SIZE = 422448;
        /// <summary>
        /// The size without the union, 420528, equals the Remap offset, and 420528 plus the Remap
        /// size 1920 gives the full size 422448.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_without_union_SIZE = 420528;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Type = 0;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_VirtualType = 60;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Id = 64;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_NumMacroButtons = 214;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_HiddenControllersMask = 204;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Global = 320;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Reserved = 316;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_PowerDownTimeout = 248;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_ProfileVariables = 17584;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Buttons = 19632;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Macros = 85168;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Remap = 420528;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Type = 60;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_VirtualType = 4;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Id = 120;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_NumMacroButtons = 2;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_HiddenControllersMask = 2;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Global = 1;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Reserved = 3;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_PowerDownTimeout = 15;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_ProfileVariables = 2048;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Buttons = 65536;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Macros = 262144;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Remap = 1920;


        public static int GetServiceStructSize(string serviceStructName)
        {
            // For example, "REWASD_CONTROLLER_PROFILE" builds "REWASD_CONTROLLER_PROFILE_SIZE" and
            // returns 422448.
            return GetConstantValue(serviceStructName + "_SIZE");
        }

        public static int GetServiceStructMemberSize(string serviceStructName, string fieldName)
        {
            return GetConstantValue(serviceStructName + "_SIZE_" + fieldName);
        }

        /// <summary>
        /// For example, ("REWASD_CONTROLLER_PROFILE", "Remap") builds
        /// "REWASD_CONTROLLER_PROFILE_OFFSET_Remap" and returns 420528.
        /// </summary>
        public static int GetServiceStructMemberOffset(string serviceStructName, string fieldName)
        {
            return GetConstantValue(serviceStructName + "_OFFSET_" + fieldName);
        }

        public static int GetConstantValue(string constantName)
        {
            // The -1 result stands for an unknown name, so callers must test for it before using
            // the value as a length or an offset.
            int constantValue = -1;

            FieldInfo[] constants = typeof(ServiceStructSizes).GetFields();

            if (constants.Any(fi => fi.Name == constantName))
            {
                constantValue = (int)constants.First(fi => fi.Name == constantName).GetRawConstantValue();
            }

            return constantValue;
        }
    }
}
