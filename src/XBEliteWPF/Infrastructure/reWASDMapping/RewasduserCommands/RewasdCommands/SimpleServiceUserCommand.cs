using reWASDCommon.Infrastructure.Enums;
using System;
#if NETCOREAPP
using System.Runtime.Serialization;
#endif

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public class SimpleServiceUserCommand : BaseRewasdUserCommand
    {
        public RewasdUserServiceCommand RewasdUserServiceCommand { get; set; }

        public SimpleServiceUserCommand
            (
            int id,
            string displayName,
            int displayNameStrId,
            string drawingResourcename,
            RewasdUserServiceCommand rewasdUserServiceCommand,
            int toolTipStrId = 0,
            // The command table passes 2 here for the commands it lists last (third-person,
            // steering, flight-sim and driving commands); nothing reads it.
            int tableGroup = 0
            )
            : base(id, displayName, displayNameStrId, drawingResourcename,
                   toolTipStrId, PCKeyCategory.RewasdUserCommand, RewasdUserCommandType.SimpleServiceUserCommand)
        {
            RewasdUserServiceCommand = rewasdUserServiceCommand;
        }

        protected SimpleServiceUserCommand() : base()
        {
        }

#if NETCOREAPP
        protected SimpleServiceUserCommand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
#endif
    }
}
