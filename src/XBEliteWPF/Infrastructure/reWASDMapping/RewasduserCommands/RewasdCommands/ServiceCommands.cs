/*
 * Declares two command shapes that differ in which service command value they carry. The hidden
 * kind is abstract and extends the executable base, so subclasses must implement Execute. It is
 * built from only an id and a RewasdHiddenServiceCommand, with its display name, string id and
 * drawing resource left blank. The simple kind extends the plain user command, stores a
 * RewasdUserServiceCommand, and is the type the built-in command table is filled with.
 */
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using System;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public abstract class BaseServiceHiddenCommand : BaseExecutableRewasdUserCommand
    {
        public RewasdHiddenServiceCommand RewasdHiddenServiceCommand { get; set; }

        /// <summary>
        /// Display fields are passed as blank values, and the user command type takes the
        /// executable base's default of Common.
        /// </summary>
        public BaseServiceHiddenCommand(int id, RewasdHiddenServiceCommand rewasdHiddenServiceCommand) : base(
            id, 
            "", 
            0, 
            "")
        {
            RewasdHiddenServiceCommand = rewasdHiddenServiceCommand;
        }

        protected BaseServiceHiddenCommand()
        {
        }

        protected BaseServiceHiddenCommand(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class SimpleServiceUserCommand : BaseRewasdUserCommand
    {
        public RewasdUserServiceCommand RewasdUserServiceCommand { get; set; }

        /// <summary>
        /// toolTipStrId defaults to 0 and goes to the base as the tooltip string id; the category
        /// is fixed at RewasdUserCommand.
        /// </summary>
        public SimpleServiceUserCommand(
            int id, 
            string displayName,
            int displayNameStrId,
            string drawingResourcename,
            RewasdUserServiceCommand rewasdUserServiceCommand, 
            int toolTipStrId = 0) : base(
                id,
                displayName,
                displayNameStrId,
                drawingResourcename,
                toolTipStrId, 
                PCKeyCategory.RewasdUserCommand)
        {
            RewasdUserServiceCommand = rewasdUserServiceCommand;
        }

        protected SimpleServiceUserCommand()
        {
        }

        protected SimpleServiceUserCommand(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
