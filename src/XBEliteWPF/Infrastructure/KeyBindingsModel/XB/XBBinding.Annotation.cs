using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XB
{
    /// <summary>
    /// What a binding view draws for this binding.
    /// </summary>
    public partial class XBBinding
    {
        /// <summary>
        /// In label mode: some activator has a label.
        /// </summary>
        public bool IsAnnotationShouldBeShownForDescription => IsAnyActivatorDescriptionPresent;

        /// <summary>
        /// In icon mode: some activator maps, jumps, rumbles or blocks inheritance.
        /// </summary>
        public bool IsAnnotationShouldBeShownForMapping(ControllerType controllerType)
        {
            return IsAnyActivatorVirtualMappingPresent || IsDoNotInheritPresent;
        }

        /// <summary>
        /// The remap mark: the control is unmapped, or sent as another control. A paddle moved
        /// onto another paddle slot does not count, as for the compiler's hardware remaps.
        /// </summary>
        public bool GetIsRemapedOrUnmappedShouldBeShown(ControllerType controllerType)
        {
            return IsUnmapped || (IsRemaped && (!XBUtils.IsPaddle(GamepadButtonDescription) || XBUtils.IsPaddleRemaped(GamepadButtonDescription, RemapedTo)));
        }
    }
}
