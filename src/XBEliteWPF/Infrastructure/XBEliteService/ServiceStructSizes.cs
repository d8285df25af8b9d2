/*
 * Holds fixed byte sizes and field offsets for the buffers sent to and received from the service,
 * as public int constants named after each structure. The Get methods build a constant name from a
 * structure name, and optionally a field name, using a fixed pattern. GetConstantValue then reads
 * that constant by reflection and returns -1 when no constant has that exact name. Many sizes are
 * derived from others by arithmetic, so changing one usually means changing the sizes built from
 * it.
 */
using System.Linq;
using System.Reflection;

namespace XBEliteWPF.Infrastructure.XBEliteService
{
    public static class ServiceStructSizes
    {
        /// <summary>
        /// Several whole-message sizes below equal an 8-byte header plus a payload. For example,
        /// the license control sizes are 8 + 65536 = 65544.
        /// </summary>
        public const int REWASD_REQUEST_HEADER_SIZE = 8;

        public const int REWASD_RESPONSE_HEADER_SIZE = 8;

        #region JALRALIA_GAMEPAD_STICK_DEFLECTION

        public const int JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_SIZE = 4;

        /// <summary>
        /// Equals eight points of JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_SIZE (8 × 4 = 32). This
        /// matches the four horizontal plus four vertical points that ThumbstickSensitivity builds.
        /// </summary>
        public const int JALRALIA_GAMEPAD_STICK_DEFLECTION_SIZE = 32;
        #endregion

        #region JALRALIA_KERNEL_REMAP

        public const int JALRALIA_KERNEL_REMAP_SIZE = 128;

        /// <summary>
        /// These names put the member before _SIZE. They resolve through
        /// GetServiceStructSize("JALRALIA_KERNEL_REMAP_Gamepad"), not through
        /// GetServiceStructMemberSize, which expects {struct}_SIZE_{field}.
        /// </summary>
        public const int JALRALIA_KERNEL_REMAP_Gamepad_SIZE = 128;

        public const int JALRALIA_KERNEL_REMAP_Keyboard_SIZE = 32;

        public const int JALRALIA_KERNEL_REMAP_Mouse_SIZE = 2;

        public const int JALRALIA_KERNEL_REMAP_Consumer_SIZE = 32;
        #endregion

        public const int REWASD_BUTTON_MASK_SIZE = 4;

        public const int REWASD_BUTTON_MACRO_SIZE = 32;

        #region REWASD_GET_VERSION

        public const int REWASD_GET_VERSION_REQUEST_SIZE = 8;

        public const int REWASD_GET_VERSION_RESPONSE_SIZE = 32;
        #endregion

        #region REWASD_LICENSE_CONTROL

        public const int REWASD_LICENSE_CONTROL_REQUEST_SIZE = 65544;

        public const int REWASD_LICENSE_CONTROL_RESPONSE_SIZE = 65544;
        #endregion

        #region REWASD_CONTROLLER_PROFILE_INFO

        public const int REWASD_CONTROLLER_PROFILE_INFO_SIZE = 212;

        public const int REWASD_GET_PROFILE_INFO_REQUEST_SIZE = 8;

        /// <summary>
        /// Equals 8 plus 128 entries of REWASD_CONTROLLER_PROFILE_INFO_SIZE: 8 + 128 × 212 = 27144.
        /// </summary>
        public const int REWASD_GET_PROFILE_INFO_RESPONSE_SIZE = 27144;
        #endregion

        #region REWASD_GET_PROFILE

        public const int REWASD_GET_PROFILE_REQUEST_SIZE = 10;

        /// <summary>
        /// Equals REWASD_CONTROLLER_PROFILE_SIZE plus 16 (422460 + 16), the same figure as the
        /// add-profile request.
        /// </summary>
        public const int REWASD_GET_PROFILE_RESPONSE_SIZE = 422476;
        #endregion

        #region REWASD_ADD_PROFILE

        public const int REWASD_ADD_PROFILE_REQUEST_SIZE = 422476;

        /// <summary>
        /// Subtracting this from the add-profile request leaves exactly
        /// REWASD_CONTROLLER_PROFILE_SIZE: 422476 − 16 = 422460.
        /// </summary>
        public const int REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE = 16;

        public const int REWASD_ADD_PROFILE_RESPONSE_SIZE = 14;
        #endregion

        #region REWASD_DEL_PROFILES

        public const int REWASD_DEL_PROFILES_REQUEST_SIZE = 264;

        public const int REWASD_DEL_PROFILES_RESPONSE_SIZE = 8;
        #endregion

        public const int REWASD_CONTROLLER_INFO_SIZE = 648;

        #region REWASD_GET_CONTROLLER_LIST

        public const int REWASD_GET_CONTROLLER_LIST_REQUEST_SIZE = 8;

        /// <summary>
        /// Equals 8 + 512 × REWASD_CONTROLLER_INFO_SIZE = 8 + 512 × 648 = 331784.
        /// </summary>
        public const int REWASD_GET_CONTROLLER_LIST_RESPONSE_SIZE = 331784;
        #endregion

        public const int REWASD_CONTROLLER_STATE_SIZE = 128;

        public const int REWASD_CONTROLLER_STATE_Gamepad_SIZE = 128;

        public const int REWASD_CONTROLLER_STATE_Keyboard_SIZE = 32;

        public const int REWASD_CONTROLLER_STATE_Mouse_SIZE = 40;

        public const int REWASD_CONTROLLER_STATE_Consumer_SIZE = 72;

        #region REWASD_GET_CONTROLLER_STATE

        public const int REWASD_GET_CONTROLLER_STATE_REQUEST_SIZE = 20;

        /// <summary>
        /// Equals the union-free part plus REWASD_CONTROLLER_STATE_SIZE: 56 + 128 = 184. The
        /// set-state request follows the same split: 28 + 128 = 156.
        /// </summary>
        public const int REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE = 184;

        public const int REWASD_GET_CONTROLLER_STATE_RESPONSE_without_union_SIZE = 56;
        #endregion

        #region REWASD_SET_CONTROLLER_STATE

        public const int REWASD_SET_CONTROLLER_STATE_REQUEST_SIZE = 156;

        public const int REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE = 28;

        public const int REWASD_SET_CONTROLLER_STATE_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_SET_CONTROLLER_OPTIONS

        public const int REWASD_SET_CONTROLLER_OPTIONS_REQUEST_SIZE = 64;

        public const int REWASD_SET_CONTROLLER_OPTIONS_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_SET_VIBRATION

        public const int REWASD_SET_VIBRATION_REQUEST_SIZE = 28;

        public const int REWASD_SET_VIBRATION_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_SET_LED

        public const int REWASD_SET_LED_REQUEST_SIZE = 32;

        public const int REWASD_SET_LED_RESPONSE_SIZE = 8;

        #endregion

        #region REWASD_SET_ADAPTIVE_TRIGGERS

        public const int REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST_SIZE = 48;

        public const int REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE_SIZE = 8;

        #endregion

        /// <summary>
        /// Matches the largest request size declared here, the add-profile request at 422476. The
        /// response below likewise matches the get-profile response.
        /// </summary>
        public const int REWASD_REQUEST_SIZE = 422476;

        public const int REWASD_RESPONSE_SIZE = 422476;

        #region REWASD_GET_PROFILE_STATE

        public const int REWASD_GET_PROFILE_STATE_REQUEST_SIZE = 10;

        public const int REWASD_GET_PROFILE_STATE_RESPONSE_SIZE = 75792;

        #endregion

        #region REWASD_SET_PROFILE_STATE

        public const int REWASD_SET_PROFILE_STATE_REQUEST_SIZE = 341000;

        public const int REWASD_SET_PROFILE_STATE_RESPONSE_SIZE = 8;
        #endregion

        public const int REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE = 2664;

        #region REWASD_GET_RADIO_INFO_REQUEST

        public const int REWASD_GET_RADIO_INFO_REQUEST_SIZE = 8;

        public const int REWASD_RADIO_INFO_SIZE = 192;

        /// <summary>
        /// Equals 8 + 256 × 192 = 49160. The Bluetooth scan response follows the same shape with
        /// 512-byte entries: 8 + 256 × 512 = 131080.
        /// </summary>
        public const int REWASD_GET_RADIO_INFO_RESPONSE_SIZE = 49160;
        #endregion

        public const int REWASD_BLUETOOTH_DEVICE_INFO_SIZE = 512;

        #region REWASD_BLUETOOTH_SCAN

        public const int REWASD_BLUETOOTH_SCAN_REQUEST_SIZE = 20;

        public const int REWASD_BLUETOOTH_SCAN_RESPONSE_SIZE = 131080;

        #endregion

        #region REWASD_PAIR_CONTROLLER

        public const int REWASD_PAIR_CONTROLLER_REQUEST_SIZE = 544;

        #endregion

        #region REWASD_UNPAIR_CONTROLLER

        public const int REWASD_UNPAIR_CONTROLLER_REQUEST_SIZE = 16;

        public const int REWASD_UNPAIR_CONTROLLER_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_ADD_ENGINE_CONTROLLER

        public const int REWASD_ADD_ENGINE_CONTROLLER_REQUEST_SIZE = 32;

        public const int REWASD_ADD_ENGINE_CONTROLLER_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_SERVICE_STOP
        public const int REWASD_SERVICE_STOP_REQUEST_SIZE = 8;

        public const int REWASD_SERVICE_STOP_RESPONSE_SIZE = 8;
        #endregion

        #region REWASD_CONTROLLER_PROFILE

        /// <summary>
        /// Equals the union-free size plus the Remap member: 420540 + 1920 = 422460. Remap's offset
        /// is also 420540, so Remap ends exactly at the end of the profile.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_SIZE = 422460;

        public const int REWASD_CONTROLLER_PROFILE_without_union_SIZE = 420540;

        /// <summary>
        /// Offsets are declared out of address order; for example, HiddenControllersMask at 220 is
        /// listed after NumMacroButtons at 230. Sort by value when checking for overlaps. Each
        /// offset pairs with the _SIZE_ constant of the same field name.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Type = 0;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_VirtualType = 60;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Id = 64;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_StopMacrosMask = 200;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_NumMacroButtons = 230;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_HiddenControllersMask = 220;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Global = 332;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Reserved = 328;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_PowerDownTimeout = 264;

        /// <summary>
        /// ProfileVariables runs to 17596 + 2048 = 19644, where Buttons starts. Buttons runs to
        /// 19644 + 65536 = 85180, where Macros starts.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_ProfileVariables = 17596;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Buttons = 19644;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Macros = 85180;

        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Remap = 420540;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Type = 60;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_VirtualType = 4;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Id = 120;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_StopMacrosMask = 16;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_NumMacroButtons = 2;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_HiddenControllersMask = 2;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Global = 1;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Reserved = 2;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_PowerDownTimeout = 15;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_ProfileVariables = 2048;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Buttons = 65536;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Macros = 262144;

        public const int REWASD_CONTROLLER_PROFILE_SIZE_Remap = 1920;

        #endregion

        /// <summary>
        /// Appends _SIZE to the name, so "REWASD_CONTROLLER_PROFILE" reads 422460. An unknown name
        /// yields -1.
        /// </summary>
        public static int GetServiceStructSize(string serviceStructName) => GetConstantValue($"{serviceStructName}_SIZE");

        /// <summary>
        /// Builds {struct}_SIZE_{field}, so ("REWASD_CONTROLLER_PROFILE", "Macros") reads 262144.
        /// Field names must match the suffix exactly, including case.
        /// </summary>
        public static int GetServiceStructMemberSize(string serviceStructName, string fieldName) => GetConstantValue($"{serviceStructName}_SIZE_{fieldName}");

        /// <summary>
        /// Builds {struct}_OFFSET_{field}, so ("REWASD_CONTROLLER_PROFILE", "Remap") reads 420540.
        /// </summary>
        public static int GetServiceStructMemberOffset(string serviceStructName, string fieldName) =>
            GetConstantValue($"{serviceStructName}_OFFSET_{fieldName}");
        /// <summary>
        /// Returns the value of the public field whose name matches exactly, with case-sensitive
        /// comparison. Because -1 means not found, callers must tell it apart from a real size.
        /// </summary>
        public static int GetConstantValue(string constantName)
        {
            int result = -1;

            // GetFields() with no flags returns public static and instance fields, which covers
            // every constant here. Constants have no storage, so their values are read with
            // GetRawConstantValue.
            FieldInfo[] fieldInfos = typeof(ServiceStructSizes).GetFields();

            if (fieldInfos.Any(fi => fi.Name == constantName))
            {
                // Every constant in this class is an int, so the boxed raw value unboxes directly.
                result = (int)fieldInfos.First(fi => fi.Name == constantName).GetRawConstantValue();
            }

            return result;
        }
    }
}
