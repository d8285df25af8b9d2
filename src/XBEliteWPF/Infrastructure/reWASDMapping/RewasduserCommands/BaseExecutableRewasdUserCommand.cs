/*
 * Defines a user command base that runs against a profile id, and a serializable user command base
 * that carries a numeric CommandId plus static shortcuts into a shared command table.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Runtime.Serialization;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands
{
    [Serializable]
    public abstract class BaseExecutableRewasdUserCommand : BaseRewasdUserCommand
    {
        public abstract bool Execute(ulong profileID);
        /// <summary>
        /// Fixes the key category to CMDUserCommand and passes 0 for the base's fifth argument, so
        /// derived commands choose only id, names, icon and command type.
        /// </summary>
        public BaseExecutableRewasdUserCommand(int id, string displayName, int displayNameStrId, string drawingResourceName, 
            RewasdUserCommandType rewasdUserCommandType = RewasdUserCommandType.Common) :
            base(id, displayName, displayNameStrId, drawingResourceName, 0, PCKeyCategory.CMDUserCommand, rewasdUserCommandType)
        { }

        protected BaseExecutableRewasdUserCommand()
        { }
        public BaseExecutableRewasdUserCommand(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public partial class BaseRewasdUserCommand : BaseRewasdMapping
    {
        /// <summary>
        /// Serialized as "Id" in JSON but as "CommandId" through ISerializable.
        /// </summary>
        [JsonProperty("Id")]
        public int CommandId { get; set; }

        protected BaseRewasdUserCommand()
        { }

        public BaseRewasdUserCommand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry current = enumerator.Current;
                // Scans every stored entry but reads only "CommandId", the key GetObjectData
                // writes. If that key is absent, CommandId stays 0.
                if (current.Name == "CommandId")
                {
                    CommandId = (int)info.GetValue(current.Name, typeof(int));
                    continue;
                }
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("CommandId", CommandId);
        }



        /// <summary>
        /// Reads from the table on every access. REWASD_USER_COMMAND_TABLE must first be assigned
        /// with at least five entries; otherwise a NullReferenceException or
        /// IndexOutOfRangeException follows.
        /// </summary>
        public static BaseRewasdUserCommand SwitchGyroAxis => REWASD_USER_COMMAND_TABLE[3];
        public static BaseRewasdUserCommand ResetTilt => REWASD_USER_COMMAND_TABLE[4];

        public static BaseRewasdUserCommand[] REWASD_USER_COMMAND_TABLE;
    }
}
