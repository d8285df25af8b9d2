/*
 * What a button of an enable-remap dialog does; the GUI sends the chosen ones back in
 * EnableRemapBundle.UserActions so the compiler does not ask the same question again.
 * The numbers are this project's own choice (see README).
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum EnableRemapButtonAction
{
    NoAction = 0,
    Empty,
    Cancel,
    CancelApply,
    ConfigIsEmpty,
    DontRemindAboutUnmappedMouse,
    DontRemindAboutUnmappedMouseNoLayers,
    ExternalDeviceError,
    FixUnmappedMouse,
    JumpToLayerDeadEnd,
    SteamExtended,
    UnmappedMouseApplyInCaseConfigCantBeChanged,
    UnmappedMouseApplyWithConfigChanges,
    UnmappedMouseApplyWithoutConfigChanges,
    UnmappedMouseInformational,
    VirtualControllerMode,
    VirtualUsbHubError
}
