/*
 * An abstract step between the base user command and concrete commands that run their own action:
 * subclasses supply Execute, which takes a profile id and reports success as a bool. Its public
 * constructor fixes the key category to CMDUserCommand and the tooltip string id to 0. The
 * parameterless and serialization constructors pass straight through to the base so that derived
 * types can be rebuilt.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using System;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands
{
    [Serializable]
    public abstract class BaseExecutableRewasdUserCommand : BaseRewasdUserCommand
    {
        /// <summary>
        /// Callers choose only the user command type, which defaults to Common; the category and
        /// the tooltip id are fixed here.
        /// </summary>
        public BaseExecutableRewasdUserCommand(
            int id,
            string displayName,
            int displayNameStrId,
            string drawingResourceName,
            RewasdUserCommandType rewasdUserCommandType = RewasdUserCommandType.Common)
            : base(
                 id,
                 displayName,
                 displayNameStrId,
                 drawingResourceName,
                 0,
                 PCKeyCategory.CMDUserCommand,
                 rewasdUserCommandType)
        {
        }

        protected BaseExecutableRewasdUserCommand()
        {
        }

        /// <summary>
        /// Needed so derived types can be deserialized through the base constructor; this class
        /// reads no entries of its own.
        /// </summary>
        public BaseExecutableRewasdUserCommand(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// returns  true if successfully executed
        /// </summary>
        public abstract bool Execute(ulong profileID);
    }
}
