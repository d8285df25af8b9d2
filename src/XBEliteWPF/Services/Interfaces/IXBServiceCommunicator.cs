/*
 * Declares the asynchronous calls the WPF side makes to a controller-remapping service, each
 * returning a Task that the caller awaits. Controllers are addressed by a ulong id together with a
 * uint type, and profiles by a ushort service profile id. Many calls come in two forms: one
 * returns the raw reply inside ServiceResponseWrapper, and another reduces it to a list, a bool, a
 * GamepadState or a Slot. The interface holds no state and fixes no call order; both belong to
 * whatever implements it.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;
using XBEliteWPF.Infrastructure;
using BelsaZo;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IXBServiceCommunicator
    {
        /// <summary>
        /// oldProfileId and flags default to 0, and the remap bundle and response default to null,
        /// so a caller can send a profile without any remap-enable context. skipValidation defaults
        /// to false. The controller type is an array, so one profile may name several controller
        /// types.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_ADD_PROFILE_RESPONSE>> AddProfile(REWASD_CONTROLLER_PROFILE profile, ControllerTypeEnum[] controllerType, ushort oldProfileId = 0, 
            ushort flags = 0, bool showGuiMessages = false, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null, bool skipValidation = false);
        Task<ServiceResponseWrapper<REWASD_GET_VERSION_RESPONSE>> GetVersion();
        Task<ServiceResponseWrapper<REWASD_GET_PROFILE_INFO_RESPONSE>> GetProfileInfo();
        Task<ServiceResponseWrapper<REWASD_GET_PROFILE_RESPONSE>> GetProfile(ushort serviceProfileId);
        /// <summary>
        /// isPoller defaults to false here and in GetControllerState, so ordinary callers need not
        /// pass it.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_GET_PROFILE_STATE_RESPONSE>> GetProfileState(ushort serviceProfileId, bool isPoller = false);
        /// <summary>
        /// DeleteAllProfiles, DeleteProfile and DeleteProfiles share one reply type,
        /// REWASD_DEL_PROFILES_RESPONSE, whether they remove every profile, one id or an array of
        /// ids.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteAllProfiles();
        Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteProfile(ushort serviceProfileId);
        Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteProfiles(ushort[] serviceProfileIDs);
        /// <summary>
        /// Returns the wrapped reply, while GetControllersList below returns only the controller
        /// list, with disableFilters and traceControllers both off by default.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_GET_CONTROLLER_LIST_RESPONSE>> GetControllersResponse();
        Task<ServiceResponseWrapper<REWASD_GET_CONTROLLER_STATE_RESPONSE>> GetControllerState(ulong id, uint type, bool isPoller = false);
        Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetControllerState(REWASD_SET_CONTROLLER_STATE_REQUEST newRequest);
        Task<List<REWASD_CONTROLLER_INFO>> GetControllersList(bool disableFilters = false, bool traceControllers = false);
        Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetProfilesList();
        /// <summary>
        /// Needs the ControllerTypeEnum as well as the id and type pair, unlike GetControllerState;
        /// returnElitePhysSlot defaults to false.
        /// </summary>
        Task<GamepadState> GetControllerPressedButtons(ulong id, uint type, ControllerTypeEnum controllerType, bool returnElitePhysSlot = false);
        Task<GamepadState> GetVirtualGamepadPressedButtons(ushort serviceProfileId);
        Task<byte[]> GetVirtualControllerReport(ushort serviceProfileId);
        /// <summary>
        /// Returns Slot? rather than Slot, so callers must handle a null result; GetProfileSlot
        /// below returns a non-nullable Slot.
        /// </summary>
        Task<Slot?> GetActivePhysicalSlot(ulong id, uint type, ControllerTypeEnum controllerType);
        Task<ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>> GetRadioInfoResponse();
        Task<List<REWASD_RADIO_INFO>> GetRadioInfoList();
        Task<bool> IsControllerPressedButton(ulong id, uint type, ControllerTypeEnum controllerType);
        /// <summary>
        /// The LED setters take an optional profileId, flag and flagOverride, and the ...Default
        /// variants below have none of these three parameters.
        /// </summary>
        Task<bool> SetGamepadUserLed(ulong id, uint type, byte userLeds, ushort profileId = 0, uint flag = 0, bool flagOverride = false);
        Task<bool> SetGamepadRGBLed(ulong id, uint type, byte red, byte green, byte blue, ushort profileId = 0, uint flag = 0, bool flagOverride = false);
        Task<bool> SetGamepadUserLedDefault(ulong id, uint type, byte userLeds);
        Task<bool> SetDualSenseMicLedOptions(ulong id, uint type, bool pulsation = false);
        Task<bool> SetGamepadRGBLedDefault(ulong id, uint type, byte red, byte green, byte blue);
        /// <summary>
        /// profileVariablesMask and profileVariables default to null alongside setProfileVariables
        /// = false, so a plain enable or disable call passes none of them.
        /// </summary>
        Task<bool> SetProfileActiveState(ushort serviceProfileId, bool enabled = true, bool debugMacroCommands = false, bool debugMaskProcessing = false, bool setProfileVariables = false, byte[] profileVariablesMask = null, long[] profileVariables = null);
        Task<Slot> GetProfileSlot(ushort serviceProfileId);
        Task<ServiceResponseWrapper<REWASD_SET_PROFILE_STATE_RESPONSE>> SetProfileState(REWASD_SET_PROFILE_INFO[] info, bool setProfileVariables = false);
        /// <summary>
        /// Takes the profile ids and their statuses as two separate arrays rather than as pairs.
        /// </summary>
        Task<bool> SetProfilesActiveState(ushort[] serviceProfileId, bool[] status, bool showGuiMessages = false, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null);
        Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_OPTIONS_RESPONSE>> SetControllerOptions(REWASD_SET_CONTROLLER_OPTIONS_REQUEST newRequest);
        /// <summary>
        /// Each trigger has its own flag and byte array, all false or null by default, along with
        /// an optional profileId.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE>> SetAdaptiveTrigger(ulong id, uint type, bool leftTrigger = false, bool rightTrigger = false, byte[] leftAdaptiveTriggerData = null, byte[] rightAdaptiveTriggerData = null, ushort profileId = 0);
        Task<bool> ControllerKeyboardMouseInput(ulong id, uint type);
        Task<bool> ControllerDisableBluetoothPowerManagement(ulong id, uint type);
        Task<bool> ControllerPowerDown(ulong id, uint type);
        Task<bool> ControllerChangeMasterAddress(ulong id, uint type, ulong masterBthAddr);
        Task<bool> ControllerStartManualSoftwareGyroReCalibration(ulong id, uint type);
        Task<bool> ControllerStartManualHardwareGyroReCalibration(ulong id, uint type);
        Task<bool> ControllerUpdateGyroCalibrationMode(ulong id, uint type);
        Task<bool> ControllerTiltMode(ulong id, uint type, bool tiltMode2 = false);
        /// <summary>
        /// Returns a plain Task, so the caller learns that the call finished but gets no success
        /// value; rumbleDuration 300 and amplitude 50 apply when they are omitted. ReinitService,
        /// SetFileUsersFullAccess and the two Delete... calls below also return a plain Task.
        /// </summary>
        Task SendControllerVibration(ulong id, uint type, ushort rumbleDuration = 300, byte amplitude = 50, ushort profileId = 0);
        Task ReinitService(bool checkServices = true);
        Task SetFileUsersFullAccess(string filePath);
        Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetExclusiveCaptureProfilesList();
        Task DeleteExclusiveCaptureProfiles();
        /// <summary>
        /// Returns a list, so a single id may match zero or several profiles.
        /// </summary>
        Task<List<REWASD_CONTROLLER_PROFILE_EX>> FindExclusiveCaptureProfile(ulong id);
        Task DeleteNintendoConsoleHoneypotProfiles();
        Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetNintendoConsoleHoneypotProfilesList();
        Task<ServiceResponseWrapper<REWASD_ADD_ENGINE_CONTROLLER_RESPONSE>> AddEngineController(ulong id);
        /// <summary>
        /// SetEngineControllerState has three overloads: one takes a full request, and the other
        /// two take an id and type with either a REWASD_CONTROLLER_STATE or a
        /// REWASD_CONTROLLER_STATE_Gamepad.
        /// </summary>
        Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(REWASD_SET_CONTROLLER_STATE_REQUEST newRequest);
        Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(ulong id, uint type, REWASD_CONTROLLER_STATE controllerState);
        Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(ulong id, uint type, REWASD_CONTROLLER_STATE_Gamepad gamepadState);
    }
}
