/*
 * Checks whether a profile leaves the mouse unmapped in its base layer and, if so, looks for a
 * shift layer where the mouse is mapped. It then does one of three things: adds a left-click
 * binding to that layer, creates an LWin jump to it and saves the file, or reports through
 * EnableRemapResponse dialogs that no such layer exists. The dialog answers come back on a later
 * call in EnableRemapBundle.UserActions, so the method is meant to be called again with the user's
 * choice. The nested classes hold per-binding macro compile state and the JSON parameter objects
 * passed along with an enable-remap request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using JalraLia.NET.Base.Localization;
using BelsaZo;
using JalraLia.NET.Base.Utils;
using Newtonsoft.Json;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Utils;
using reWASDCommon.Utils.Extensions;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    { 

        /// <summary>
        /// With Newtonsoft's OptOut mode every public property is serialized unless explicitly
        /// ignored. Adding a property therefore changes the JSON.
        /// </summary>
        [JsonObject(MemberSerialization.OptOut)]
        public partial class MacroCompilerEnableRemapUserSettingsParams
        {
            public bool TurnOffControllerOption { get; set; }
            public int TurnOffControllerTimeout { get; set; }

            public bool IsOverlayEnable { get; set; }
            public bool IsOverlayShowGamepadEnable { get; set; }
            public bool IsOverlayShowMappingsEnable { get; set; }
            
            /// <summary>
            /// Keyed by device type. It stays null unless assigned or deserialized.
            /// </summary>
            public Dictionary<LEDSupportedDevice, bool> LEDSupportedDeviceExclusiveAccess { get; set; }
        }

        [JsonObject(MemberSerialization.OptOut)]
        public class MacroCompilerEnableRemapSlotParams
        {
            public int SlotIndex { get; set; }
            
            /// <summary>
            /// The empty-string defaults keep these non-null when the JSON omits them.
            /// </summary>
            public string GameName { get; set; } = "";
            public string ConfigName { get; set; } = "";
            public string ConfigPath { get; set; } = "";

            /// <summary>
            /// Defaults to the pair (0, 0) when no controller is given.
            /// </summary>
            public KeyValuePair<ulong, uint> PhysicalControllerForApply { get; set; } =
                new KeyValuePair<ulong, uint>(0, 0);

            public bool AdaptiveLeftTriggerPresent { get; set; }

            public bool AdaptiveRightTriggerPresent { get; set; }
        }
        
        public partial class MacroCompilerEnableRemapInputParams
        {
            [JsonPropertyName("CurrentControllerId")]
            public string CurrentControllerId { get; set; }

            [JsonPropertyName("IsAllControllersOffline")]
            public bool IsAllControllersOffline { get; set; }

            /// <summary>
            /// Carries the user's earlier dialog answers in UserActions, which
            /// TryShowUnmappedMouseWarning checks to decide whether to queue a dialog again.
            /// </summary>
            [JsonPropertyName("EnableRemapBundle")]
            public EnableRemapBundle EnableRemapBundle { get; set; }

            [JsonPropertyName("ExternalDeviceRelationsCollection")]
            public List<ExternalDeviceRelation> ExternalDeviceRelationsCollection { get; set; }

            [JsonPropertyName("ControllerProfileInfoCollections")]
            public ControllerProfileInfoCollection[] ControllerProfileInfoCollections { get; set; }

            [JsonPropertyName("ShowGuiMessages")]
            public bool ShowGuiMessages { get; set; }
        }
    }
}
