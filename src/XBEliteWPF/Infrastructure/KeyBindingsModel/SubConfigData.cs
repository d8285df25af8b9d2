using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The bindings of one device of a profile, told apart by family (gamepad, keyboard, mouse)
    /// and index: its main layer, which holds the shift layers.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SubConfigData : IDisposable
    {
        public ConfigData ConfigData { get; set; }

        [JsonProperty("MainXBBindingCollection")]
        public MainXBBindingCollection MainXBBindingCollection { get; set; }

        [JsonProperty("ControllerFamily")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ControllerFamily ControllerFamily { get; set; }

        [JsonProperty("Index")]
        public int Index { get; set; }

        public bool IsGamepad => ControllerFamily == ControllerFamily.Gamepad;

        public bool IsKeyboard => ControllerFamily == ControllerFamily.Keyboard;

        public bool IsMouse => ControllerFamily == ControllerFamily.Mouse;

        /// <summary>
        /// Set when the device of this sub config is to be shown to games as a virtual XInput
        /// gamepad; the compiler then reads the hide settings for the physical pad.
        /// </summary>
        public bool VirtualXinputGamepadTypeIsOn { get; set; }

        /// <summary>
        /// The main layer is pointed back at this sub config.
        /// </summary>
        public SubConfigData(ConfigData configData, MainXBBindingCollection mainXBBindingCollection, ControllerFamily controllerFamily, int index)
        {
            ConfigData = configData;
            MainXBBindingCollection = mainXBBindingCollection;
            ControllerFamily = controllerFamily;
            Index = index;

            if (mainXBBindingCollection != null)
            {
                mainXBBindingCollection.SubConfigData = this;
            }
        }

        /// <summary>
        /// For JSON; the reader links the config and the main layer afterwards.
        /// </summary>
        [JsonConstructor]
        private SubConfigData()
        {
        }

        public void Dispose()
        {
            MainXBBindingCollection?.Dispose();
            MainXBBindingCollection = null;
            ConfigData = null;
        }
    }
}
