/*
 * A hidden command a compiled profile raises to switch the shift, the slot or the overlay view
 * (the profile compiler writes its CommandId into the macro, looked up in the command table by its
 * RewasdHiddenServiceCommand). When the service reports it back, Execute hands it to the
 * application's event processor for the profile that raised it.
 */
using System;
using System.Runtime.Serialization;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Services.Interfaces;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public class ServiceHiddenCommand : BaseServiceHiddenCommand
    {
        /// <summary>
        /// The handler of hidden commands, set by the application; with none set a command is not
        /// executed.
        /// </summary>
        public static IEventProcessor EventProcessor { get; set; }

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
            IEventProcessor eventProcessor = EventProcessor;
            if (eventProcessor == null)
                return false;
            eventProcessor.ProcessHiddenServiceCommand((ushort)profileID, RewasdHiddenServiceCommand);
            return true;
        }
    }
}
