/*
 * A hidden command a compiled profile raises to switch the shift, the slot or the overlay view
 * (the profile compiler writes its CommandId into the macro, looked up in the command table by its
 * RewasdHiddenServiceCommand). The mapping service carries it out; the client has nothing of its
 * own to run for it (nothing in the code implements IEventProcessor, which would take the report),
 * so Execute reports it not executed.
 */
using System;
using System.Runtime.Serialization;
using reWASDCommon.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public class ServiceHiddenCommand : BaseServiceHiddenCommand
    {
        public ServiceHiddenCommand(int id, RewasdHiddenServiceCommand rewasdHiddenServiceCommand)
            : base(id, rewasdHiddenServiceCommand, RewasdUserCommandType.ServiceHiddenCommand)
        {
        }

        protected ServiceHiddenCommand()
        {
        }

        protected ServiceHiddenCommand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override bool Execute(ulong profileID)
        {
            return false;
        }
    }
}
