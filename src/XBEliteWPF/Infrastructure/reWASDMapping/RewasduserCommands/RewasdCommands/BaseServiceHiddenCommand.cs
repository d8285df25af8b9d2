/*
 * Base for commands that carry a RewasdHiddenServiceCommand instead of display data. The
 * constructor passes an empty name, string id 0 and an empty drawing resource, so only the id and
 * the hidden command value distinguish instances.
 */
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Runtime.Serialization;


namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public abstract class BaseServiceHiddenCommand : BaseExecutableRewasdUserCommand
    {
        public RewasdHiddenServiceCommand RewasdHiddenServiceCommand { get; set; }

        public BaseServiceHiddenCommand(int id, RewasdHiddenServiceCommand rewasdHiddenServiceCommand,
            RewasdUserCommandType rewasdUserCommandType = RewasdUserCommandType.Common) :
            base(id, "", 0, "", rewasdUserCommandType)
        {
            RewasdHiddenServiceCommand = rewasdHiddenServiceCommand;
        }

        protected BaseServiceHiddenCommand()
        { }

        protected BaseServiceHiddenCommand(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
