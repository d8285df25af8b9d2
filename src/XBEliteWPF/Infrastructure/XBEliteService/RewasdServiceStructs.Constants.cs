/*
 * Lists byte sizes of the binary request, response and nested structs sent to and from the
 * background service, plus field sizes and offsets of the profile struct. Lookups join a struct
 * name with "_SIZE", "_SIZE_" plus a field, or "_OFFSET_" plus a field, then search this class's
 * public fields by reflection for that exact name. A name with no matching constant yields -1
 * instead of an error, so renaming a constant silently breaks any caller that builds its name.
 * Several sizes are sums of others, as noted below, and must change together.
 */
using System.Linq;
using System.Reflection;

namespace XBEliteWPF.Infrastructure.XBEliteService
{
    public static class ServiceStructSizes
    {
        /// <summary>
        /// Both headers are 8 bytes; replies such as DEL_PROFILES, SET_LED and SERVICE_STOP have
        /// that same total size of 8.
        /// </summary>
        public const int REWASD_REQUEST_HEADER_SIZE = 8;
        public const int REWASD_RESPONSE_HEADER_SIZE = 8;
        
        public const int  JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_SIZE = 4;
        public const int  JALRALIA_GAMEPAD_STICK_DEFLECTION_SIZE = 32;
        public const int  JALRALIA_KERNEL_REMAP_SIZE = 128;
        /// <summary>
        /// These part names follow the STRUCT_part_SIZE pattern, so
        /// GetServiceStructSize("JALRALIA_KERNEL_REMAP_Gamepad") returns 128, whereas
        /// GetServiceStructMemberSize("JALRALIA_KERNEL_REMAP", "Gamepad") looks for
        /// "JALRALIA_KERNEL_REMAP_SIZE_Gamepad" and returns -1.
        /// </summary>
        public const int  JALRALIA_KERNEL_REMAP_Gamepad_SIZE = 128;
        public const int  JALRALIA_KERNEL_REMAP_Keyboard_SIZE = 32;
        public const int  JALRALIA_KERNEL_REMAP_Mouse_SIZE = 2;
        public const int  JALRALIA_KERNEL_REMAP_Consumer_SIZE = 32;
        public const int  REWASD_BUTTON_MASK_SIZE = 4;
        public const int  REWASD_BUTTON_MACRO_SIZE = 32;
        public const int  REWASD_GET_VERSION_REQUEST_SIZE = 8;
        public const int  REWASD_GET_VERSION_RESPONSE_SIZE = 36;
        public const int  REWASD_LICENSE_CONTROL_REQUEST_SIZE = 65544;
        public const int  REWASD_LICENSE_CONTROL_RESPONSE_SIZE = 65544;
        public const int  REWASD_CONTROLLER_PROFILE_INFO_SIZE = 212;
        public const int  REWASD_GET_PROFILE_INFO_REQUEST_SIZE = 8;
        public const int  REWASD_GET_PROFILE_INFO_RESPONSE_SIZE = 27144;
        public const int  REWASD_GET_PROFILE_REQUEST_SIZE = 10;
        /// <summary>
        /// At 422464, this is 16 bytes more than REWASD_CONTROLLER_PROFILE_SIZE (422448), the same
        /// 16 given by the ADD_PROFILE without-profile size.
        /// </summary>
        public const int  REWASD_GET_PROFILE_RESPONSE_SIZE = 422464;
        public const int  REWASD_ADD_PROFILE_REQUEST_SIZE = 422464;
        /// <summary>
        /// The lookup appends "_SIZE" itself, so this constant is reached with
        /// GetServiceStructSize("REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile").
        /// </summary>
        public const int REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE = 16;
        public const int  REWASD_ADD_PROFILE_RESPONSE_SIZE = 14;
        public const int  REWASD_DEL_PROFILES_REQUEST_SIZE = 264;
        public const int  REWASD_DEL_PROFILES_RESPONSE_SIZE = 8;
        public const int  REWASD_CONTROLLER_INFO_SIZE = 648;
        public const int  REWASD_GET_CONTROLLER_LIST_REQUEST_SIZE = 8;
        public const int  REWASD_GET_CONTROLLER_LIST_RESPONSE_SIZE = 331784;
        public const int  REWASD_CONTROLLER_STATE_SIZE = 128;
        /// <summary>
        /// The total controller state size of 128 equals its Gamepad part, the largest of the four
        /// parts listed.
        /// </summary>
        public const int  REWASD_CONTROLLER_STATE_Gamepad_SIZE = 128;
        public const int  REWASD_CONTROLLER_STATE_Keyboard_SIZE = 32;
        public const int  REWASD_CONTROLLER_STATE_Mouse_SIZE = 40;
        public const int  REWASD_CONTROLLER_STATE_Consumer_SIZE = 72;
        public const int  REWASD_GET_CONTROLLER_STATE_REQUEST_SIZE = 20;
        public const int  REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE = 184;
        /// <summary>
        /// Subtracting gives 184 - 56 = 128, equal to REWASD_CONTROLLER_STATE_SIZE; the set request
        /// has the same relation, 156 - 28 = 128.
        /// </summary>
        public const int  REWASD_GET_CONTROLLER_STATE_RESPONSE_without_union_SIZE = 56;
        public const int  REWASD_SET_CONTROLLER_STATE_REQUEST_SIZE = 156;
        public const int  REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE = 28;
        public const int  REWASD_SET_CONTROLLER_STATE_RESPONSE_SIZE = 8;
        public const int  REWASD_SET_CONTROLLER_OPTIONS_REQUEST_SIZE = 64;
        public const int  REWASD_SET_CONTROLLER_OPTIONS_RESPONSE_SIZE = 8;
        public const int  REWASD_SET_VIBRATION_REQUEST_SIZE = 28;
        public const int  REWASD_SET_VIBRATION_RESPONSE_SIZE = 8;
        public const int  REWASD_SET_LED_REQUEST_SIZE = 32;
        public const int  REWASD_SET_LED_RESPONSE_SIZE = 8;
        public const int  REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST_SIZE = 48;
        public const int  REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE_SIZE = 8;
        /// <summary>
        /// Both generic sizes equal 422464, the largest request and response sizes listed, which
        /// are ADD_PROFILE_REQUEST and GET_PROFILE_RESPONSE.
        /// </summary>
        public const int  REWASD_REQUEST_SIZE = 422464;
        public const int  REWASD_RESPONSE_SIZE = 422464;
        public const int  REWASD_GET_PROFILE_STATE_REQUEST_SIZE = 10;
        public const int  REWASD_GET_PROFILE_STATE_RESPONSE_SIZE = 75792;
        public const int  REWASD_SET_PROFILE_STATE_REQUEST_SIZE = 341000;
        public const int  REWASD_SET_PROFILE_STATE_RESPONSE_SIZE = 8;
        public const int  REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE = 2664;
        public const int  REWASD_GET_RADIO_INFO_REQUEST_SIZE = 8;
        public const int  REWASD_RADIO_INFO_SIZE = 192;
        public const int  REWASD_GET_RADIO_INFO_RESPONSE_SIZE = 49160;
        public const int  REWASD_BLUETOOTH_DEVICE_INFO_SIZE = 512;
        public const int  REWASD_BLUETOOTH_SCAN_REQUEST_SIZE = 20;
        public const int  REWASD_BLUETOOTH_SCAN_RESPONSE_SIZE = 131080;
        public const int  REWASD_PAIR_CONTROLLER_REQUEST_SIZE = 544;
        public const int  REWASD_UNPAIR_CONTROLLER_REQUEST_SIZE = 16;
        public const int  REWASD_UNPAIR_CONTROLLER_RESPONSE_SIZE = 8;
        public const int  REWASD_ADD_ENGINE_CONTROLLER_REQUEST_SIZE = 32;
        public const int  REWASD_ADD_ENGINE_CONTROLLER_RESPONSE_SIZE = 12;
        public const int  REWASD_SERVICE_STOP_REQUEST_SIZE = 8;
        public const int  REWASD_SERVICE_STOP_RESPONSE_SIZE = 8;
        /// <summary>
        /// The offsets are not in ascending order. ProfileVariables at 17584 plus 2048 reaches the
        /// Buttons offset 19632, and Buttons plus 65536 reaches the Macros offset 85168. The Remap
        /// offset plus 1920 equals the full size 422448.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_SIZE = 422448;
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
            return GetConstantValue(serviceStructName + "_SIZE");
        }

        /// <summary>
        /// For example, ("REWASD_CONTROLLER_PROFILE", "Buttons") builds
        /// "REWASD_CONTROLLER_PROFILE_SIZE_Buttons" and returns 65536.
        /// </summary>
        public static int GetServiceStructMemberSize(string serviceStructName, string fieldName)
        {
            return GetConstantValue(serviceStructName + "_SIZE_" + fieldName);
        }

        public static int GetServiceStructMemberOffset(string serviceStructName, string fieldName)
        {
            // With the same arguments this builds "REWASD_CONTROLLER_PROFILE_OFFSET_Buttons" and
            // returns 19632.
            return GetConstantValue(serviceStructName + "_OFFSET_" + fieldName);
        }

        public static int GetConstantValue(string constantName)
        {
            int constantValue = -1;

            // GetFields returns public fields, which in this class are all int constants, so
            // GetRawConstantValue yields a boxed int that the cast unboxes.
            FieldInfo[] constants = typeof(ServiceStructSizes).GetFields();

            // The match is exact and case-sensitive; a null or unknown name matches nothing and
            // leaves the -1. Any and First each scan the array, so a hit walks it twice.
            if (constants.Any(fi => fi.Name == constantName))
            {
                constantValue = (int)constants.First(fi => fi.Name == constantName).GetRawConstantValue();
            }

            return constantValue;
        }
    }
}
