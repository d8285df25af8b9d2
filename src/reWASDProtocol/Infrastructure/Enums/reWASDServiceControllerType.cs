/*
 * Controller type codes the service reports for gamepads whose model the GUI refines further
 * (ControllerTypeConverter). Where the service's constants name the code
 * (BelsaZo.JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_*) the value is that code; the PC/PS4/PS5
 * mode codes and the combined engine codes are this project's own choice (see README).
 * EngineCombinedToIntegratedXInput is the highest code the converter accepts.
 */
using static BelsaZo.JalraLiaReWASDService;

namespace reWASDProtocol.Infrastructure.Enums;

public enum reWASDServiceControllerType : uint
{
    Xbox360Gamepad = REWASD_CONTROLLER_TYPE_XBOX_360,
    XboxOneGamepad = REWASD_CONTROLLER_TYPE_XBOX_ONE,
    XboxOneSGamepad = REWASD_CONTROLLER_TYPE_XBOX_SERIES_X,
    Dualshock4Gamepad = REWASD_CONTROLLER_TYPE_DUALSHOCK4_USB,
    DualSenseGamepad = REWASD_CONTROLLER_TYPE_DUALSENSE_USB,
    DualSenseController = REWASD_CONTROLLER_TYPE_DUALSENSE_BT,
    Dualshock4ControllerPC = 27,
    Dualshock4ControllerPS4 = 28,
    DualSenseControllerPC = 29,
    DualSenseControllerPS5 = 30,
    EngineHIDController = REWASD_CONTROLLER_TYPE_ENGINE_GAMEPAD,
    EngineCombinedController = REWASD_CONTROLLER_TYPE_ENGINE_TOUCHPAD,
    EngineCombinedToIntegratedXInput = REWASD_CONTROLLER_TYPE_HID
}
