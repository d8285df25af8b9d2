/*
 * Defines the JSON contract for a request to enable a remapping profile and for the result that
 * comes back (the enums that number the global and per-macro variable slots stand in
 * MacroCompiler.GlobalLocalVarEnums.cs, whose GlobalVar numbering the radial menu code uses). Every serialized
 * property takes its JSON name from nameof, so the wire name is always exactly the C# property
 * name, and renaming a property renames its JSON key with it. The input object starts from its
 * initializers: an empty profile id, -1 for both slot numbers, an empty Slots list with room
 * reserved for four entries, default user settings and ChangeGamepadSlot set to true. The result
 * reports the profile id, lists of values for reload and clear, slot switching, and compile and
 * license outcomes.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using reWASDProtocol.Infrastructure;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerEnableRemapInputParams
        {
            /// <summary>
            /// Option 1. Id of user profile to enable
            /// </summary>
            [JsonPropertyName(nameof(GamepadProfilesId))]
            public string GamepadProfilesId { get; set; } = "";

            /// <summary>
            /// Option 2. Current slot 
            /// </summary>
            [JsonPropertyName(nameof(CurrentSlot))]
            public int CurrentSlot { get; set; } = -1;

            /// <summary>
            /// Options combine
            /// </summary>
            [JsonPropertyName(nameof(Slots))]
            public List<MacroCompilerEnableRemapSlotParams> Slots { get; set; } = new(4);

            /// <summary>
            /// Never null after construction because of the initializer. When deserialized JSON
            /// omits the key, System.Text.Json keeps this default instance, but an explicit JSON
            /// null replaces it with null.
            /// </summary>
            [JsonPropertyName(nameof(UserSettings))]
            public MacroCompilerEnableRemapUserSettingsParams UserSettings { get; set; } = new();

            /// <summary>
            /// Defaults to true, so it stays true unless code or JSON sets false.
            /// </summary>
            [JsonPropertyName(nameof(ChangeGamepadSlot))]
            public bool ChangeGamepadSlot { get; set; } = true;

            /// <summary>
            /// Starts at -1 like CurrentSlot, so a request that sets neither sends -1 for both.
            /// </summary>
            [JsonPropertyName(nameof(SlotNumber))]
            public int SlotNumber { get; set; } = -1;
        }

        /// <summary>
        /// Has no initializers, so value-type members start at 0 or false. The two lists and
        /// EnableRemapResponse start null, and a reader must handle null wherever the producer or
        /// the JSON leaves them out.
        /// </summary>
        public class MacroCompilerEnableRemapOutputResult
        {
            /// <summary>
            /// Unsigned 16-bit, so only 0 through 65535 fit. A JSON number outside that range makes
            /// System.Text.Json throw rather than wrap.
            /// </summary>
            [JsonPropertyName(nameof(ProfileId))]
            public UInt16 ProfileId { get; set; }

            /// <summary>
            /// Holds a list of ints despite the flag-like name. It is null rather than empty until
            /// assigned, so check for null before iterating.
            /// </summary>
            [JsonPropertyName(nameof(ShouldReloadConfig))]
            public List<Int32> ShouldReloadConfig { get; set; }

            [JsonPropertyName(nameof(SlotChanged))]
            public bool SlotChanged { get; set; }

            /// <summary>
            /// Defaults to 0 when unset, so read it together with SlotChanged; 0 alone does not
            /// show whether a value was written.
            /// </summary>
            [JsonPropertyName(nameof(SlotToSwitch))]
            public int SlotToSwitch { get; set; }

            [JsonPropertyName(nameof(ReconnectToNintendoConsole))]
            public bool ReconnectToNintendoConsole { get; set; }

            /// <summary>
            /// Null until assigned, like ShouldReloadConfig.
            /// </summary>
            [JsonPropertyName(nameof(ClearSlot))]
            public List<int> ClearSlot { get; set; }

            /// <summary>
            /// Compiled user settings were changed
            /// </summary>
            [JsonPropertyName(nameof(UserConfigCompiled))]
            public bool UserConfigCompiled { get; set; }

            /// <summary>
            /// If full compile was called - this field will contain information
            /// </summary>
            [JsonPropertyName(nameof(EnableRemapResponse))]
            public EnableRemapResponse EnableRemapResponse { get; set; }

            /// <summary>
            /// Same as LicenseCheck.LicenseChanged
            /// Profile is now bounded to current device
            /// </summary>
            public bool LicenseChanged { get; set; }
        }
    }
}
