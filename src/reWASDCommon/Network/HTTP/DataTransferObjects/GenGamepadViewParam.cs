/*
 * Describes a request to render a gamepad view from a config for the given controller types;
 * TestSaveAsImage asks for the result to be saved as an image.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GenGamepadViewParam
    {
        public string Config { get; set; }
        public List<ControllerType> ControllerTypes { get; set; }
        public DeviceView DeviceView { get; set; }
        public bool TestSaveAsImage { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class DeviceView
    {
        public LayerViews LayerView { get; set; }
        public SideViews SideView { get; set; }

        /// <summary>
        /// Gamepads, keyboard and mouse are all drawn unless the request turns one off; layer and
        /// side views fall to their enums' zero values when they are not set.
        /// </summary>
        public bool IsDrawGamepads { get; set; } = true;
        public bool IsDrawKeyboard { get; set; } = true;
        public bool IsDrawMouse { get; set; } = true;
    }
}
