/*
 * The hidden commands of the command table: one ServiceHiddenCommand for each shift, shift toggle,
 * slot and overlay command the profile compiler looks up. They follow the user commands, each with
 * its table index as its id.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands
{
    public partial class BaseRewasdUserCommand
    {
        private static readonly RewasdHiddenServiceCommand[] HIDDEN_COMMANDS =
        {
            RewasdHiddenServiceCommand.Shift0Activated,
            RewasdHiddenServiceCommand.Shift1Activated,
            RewasdHiddenServiceCommand.Shift2Activated,
            RewasdHiddenServiceCommand.Shift3Activated,
            RewasdHiddenServiceCommand.Shift4Activated,
            RewasdHiddenServiceCommand.Slot1Activated,
            RewasdHiddenServiceCommand.Slot2Activated,
            RewasdHiddenServiceCommand.Slot3Activated,
            RewasdHiddenServiceCommand.Slot4Activated,
            RewasdHiddenServiceCommand.OverlayShowGamepad,
            RewasdHiddenServiceCommand.OverlayShowMappings,
            RewasdHiddenServiceCommand.OverlayShowMappingDescriptions,
            RewasdHiddenServiceCommand.Shift1ActivatedToggle,
            RewasdHiddenServiceCommand.Shift2ActivatedToggle,
            RewasdHiddenServiceCommand.Shift3ActivatedToggle,
            RewasdHiddenServiceCommand.Shift4ActivatedToggle
        };

        /// <summary>
        /// Runs after the table's initializer, so the user commands keep their ids.
        /// </summary>
        static BaseRewasdUserCommand()
        {
            var table = new List<BaseRewasdUserCommand>(REWASD_USER_COMMAND_TABLE);
            foreach (RewasdHiddenServiceCommand hiddenCommand in HIDDEN_COMMANDS)
                table.Add(new ServiceHiddenCommand(table.Count, hiddenCommand));
            REWASD_USER_COMMAND_TABLE = table.ToArray();
        }
    }
}
