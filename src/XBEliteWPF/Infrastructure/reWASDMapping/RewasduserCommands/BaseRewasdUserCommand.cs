/*
 * Holds the numeric id that every reWASD user command carries, plus the static table of built-in
 * commands. The id is stored under two names: as "Id" for JSON, which writes only members marked
 * opt-in, and as "CommandId" for binary ISerializable data through GetObjectData and the matching
 * constructor. Each table entry's id equals its slot index, so the SwitchGyroAxis and ResetTilt
 * shortcuts read fixed slots.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using System;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public partial class BaseRewasdUserCommand : BaseRewasdMapping
    {
        /// <summary>
        /// The JSON name differs from the binary entry name "CommandId"; renaming either one stops
        /// data written under the old name from loading.
        /// </summary>
        [JsonProperty("Id")]
        public int CommandId {get; set;}

        protected BaseRewasdUserCommand()
        {
        }

        public BaseRewasdUserCommand(
           System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext context)
           : base(info, context)
        {
            // The entries are scanned instead of calling GetValue directly, because GetValue
            // throws when a name is absent; data without a "CommandId" entry leaves CommandId at
            // 0.
            foreach (System.Runtime.Serialization.SerializationEntry entry in info) {
                if (entry.Name == "CommandId") {
                    CommandId = (int)info.GetValue(entry.Name, typeof(int));
                }
            }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is added first so that a single SerializationInfo carries both levels; the
            // "CommandId" name must not clash with any name the base writes.
            base.GetObjectData(info, context);

            info.AddValue("CommandId", CommandId);
        }


        /// <summary>
        /// Each entry's id matches its slot, and slots 1 and 2 are null, so a lookup by id must
        /// check for null before use. Entries 10 and 11 share one drawing resource.
        /// </summary>
        public static BaseRewasdUserCommand[] REWASD_USER_COMMAND_TABLE = new BaseRewasdUserCommand[]
        {
            new SimpleServiceUserCommand(0, "Swap ABXY Gamepads", 470030,"REWASD:002_Feature_SwapPartygames", RewasdUserServiceCommand.SwapPartyGames, 470031),
            null,
            null,
            new SimpleServiceUserCommand(3, "Switch Gyro Axis", 470033,"REWASD:021_Feature_SwitchGyroControlAxis", RewasdUserServiceCommand.SwitchGyroControlAxis, 470034),
            new SimpleServiceUserCommand(4, "Reset Gyro And Tilt", 470035,"REWASD:020_Feature_ResetGyroAndTilt", RewasdUserServiceCommand.ResetTilt, 470036),
            new SimpleServiceUserCommand(5, "Re-Center Steering Stick", 470037,"REWASD:022_Feature_ResetSteeringStick", RewasdUserServiceCommand.ResetSteeringStick, 470038),
            new SimpleServiceUserCommand(6, "Toggle Third Person Controls", 470039,"REWASD:023_Feature_ToggleThirdPersonControls", RewasdUserServiceCommand.ToggleThirdPersonControls, 470040, 2),
            new SimpleServiceUserCommand(7, "Switch Steering Style", 470041,"REWASD:028_Feature_SwitchSteeringStyle", RewasdUserServiceCommand.SwitchSteeringStyle, 470042, 2),
            new SimpleServiceUserCommand(8, "Flight Sim: Pitch Trim Up", 470043,"REWASD:026_Feature_SwitchRelativeGyroMode", RewasdUserServiceCommand.NextFlightSimTrimMode, 470044, 2),
            new SimpleServiceUserCommand(9, "Flight Sim: Pitch Trim Down", 470045,"REWASD:025_Feature_RenewGyroBase", RewasdUserServiceCommand.PreviousSimFlightTrimMode, 470046, 2),
            new SimpleServiceUserCommand(10, "Flight Sim: Pitch Trim Reset", 470047,"REWASD:027_Feature_ResetGyroMode", RewasdUserServiceCommand.ResetSimFlightTrimMode, 470048, 2),
            new SimpleServiceUserCommand(11, "Flight Sim: All Trim Reset", 470049, "REWASD:027_Feature_ResetGyroMode", RewasdUserServiceCommand.HelicopterSimFlightTrimReset, 470050, 2),
            new SimpleServiceUserCommand(12, "Reset 4x4 Vehicle Driving Mode", 470051, "REWASD:029_Feature_ResetControlMode", RewasdUserServiceCommand.ResetDrivingMode, 470052, 2)
        };




        /// <summary>
        /// Slot 3 holds the Switch Gyro Axis entry; reordering the table silently changes what this
        /// returns.
        /// </summary>
        public static BaseRewasdUserCommand SwitchGyroAxis => REWASD_USER_COMMAND_TABLE[3];
        /// <summary>
        /// Slot 4 holds the Reset Gyro And Tilt entry, so it depends on the table order in the same
        /// way.
        /// </summary>
        public static BaseRewasdUserCommand ResetTilt => REWASD_USER_COMMAND_TABLE[4];
    }
}
