using System.Windows;
using System.Windows.Media;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// The drawings a binding view shows for a controller's button and for an activator, looked up
    /// in the application's resources; null when there is none.
    /// </summary>
    public static partial class XBUtils
    {
        /// <summary>
        /// The button's icon on the given controller (ControllersHelper's resource name); with no
        /// controller type, ControllersHelper's default controller is drawn.
        /// </summary>
        public static Drawing GetAnnotationDrawingForGamepadButton(GamepadButton gamepadButton, ControllerType? controllerType, bool extendedMode)
        {
            string resourceName = controllerType.HasValue
                ? ControllersHelper.GetAnnotationDrawingResourceNameForGamepadButton(gamepadButton, controllerType.Value, extendedMode)
                : ControllersHelper.GetAnnotationDrawingResourceNameForGamepadButton(gamepadButton, ExtendedMode: extendedMode);
            return Application.Current?.TryFindResource(resourceName) as Drawing;
        }

        /// <summary>
        /// The mark of an activator, under the key "Activator" and the activator's name
        /// (ActivatorLong, ActivatorDouble, ...).
        /// </summary>
        public static Drawing GetDrawingForActivatorType(ActivatorType activatorType)
        {
            return Application.Current?.TryFindResource("Activator" + activatorType) as Drawing;
        }
    }
}
