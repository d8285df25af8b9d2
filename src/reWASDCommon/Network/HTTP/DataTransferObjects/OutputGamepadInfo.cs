/*
 * Describes an output gamepad either as a virtual gamepad type or as a physical controller id. The
 * object constructor picks whichever one matches the runtime type of its argument.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class OutputGamepadInfo
    {
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public VirtualGamepadType? VirtualGamepadType { get; set; }

        public ulong PhysicalControllerId { get; set; }

        public OutputGamepadInfo() { }

        public OutputGamepadInfo(VirtualGamepadType virtualGamepadType)
        {
            VirtualGamepadType = virtualGamepadType;
        }

        public OutputGamepadInfo(ulong physicalControllerId)
        {
            PhysicalControllerId = physicalControllerId;
        }

        /// <summary>
        /// A VirtualGamepadType sets only that property, and a ulong sets only
        /// PhysicalControllerId. Any other type, including a boxed int or null, leaves both at
        /// their defaults, null and 0.
        /// </summary>
        public OutputGamepadInfo(object outputGamepad)
        {
            if (outputGamepad is VirtualGamepadType)
            {
                var outputGamepadEnum = (VirtualGamepadType)outputGamepad;
                VirtualGamepadType = outputGamepadEnum;
            }

            if (outputGamepad is ulong)
            {
                var outputGamepadValue = (ulong)outputGamepad;
                PhysicalControllerId = outputGamepadValue;
            }
        }
    }
}
