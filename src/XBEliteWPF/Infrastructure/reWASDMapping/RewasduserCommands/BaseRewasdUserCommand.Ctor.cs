using reWASDCommon.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands
{
    /// <summary>
    /// The constructor the command table and the command classes build their entries with.
    /// </summary>
    public partial class BaseRewasdUserCommand
    {
        /// <summary>
        /// displayName is the command's description and its name when displayNameStrId is 0 (no
        /// localized text); a toolTipStrId of 0 leaves it without a tooltip. The command type only
        /// tells the subclasses apart and is not kept.
        /// </summary>
        public BaseRewasdUserCommand(int id, string displayName, int displayNameStrId, string drawingResourceName, int toolTipStrId,
            PCKeyCategory keyCategory, RewasdUserCommandType rewasdUserCommandType = RewasdUserCommandType.Common)
            : base(displayName, null, displayName, null, keyCategory, null, drawingResourceName, displayNameStrId != 0 ? displayNameStrId : -1)
        {
            CommandId = id;
            ToolTip = toolTipStrId != 0 ? new Localizable(toolTipStrId) : null;
        }
    }
}
