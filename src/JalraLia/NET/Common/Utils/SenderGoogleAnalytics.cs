/*
 * Usage statistics of profile applying, sent as Google Analytics Measurement Protocol events
 * (category "Apply", the action, the controller/family name as label, an optional value). Where
 * they go is the setting Config\Statistics\Url under the program's registry key; without it they
 * go to this machine (http://127.0.0.1/collect), so nothing leaves it unless the setting names
 * another collector. Sending runs in the background and a failure is only traced.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils;

namespace JalraLia.NET.Common.Utils
{
    /// <summary>
    /// Every public method ends in Send, which builds one Measurement Protocol form and posts it
    /// from a pool thread. Callers return before the post finishes and never wait on the network.
    /// </summary>
    public static class SenderGoogleAnalytics
    {
        private const string SETTINGS_PATH = "Config\\Statistics";
        private const string DEFAULT_URL = "http://127.0.0.1/collect";

        /// <summary>
        /// One client is shared by every post. The 10-second timeout bounds each post, and a
        /// timeout ends in the traced catch inside Send.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>
        /// Filled on the first Send, so the registry is read (and an id possibly written) at most
        /// once per run when that succeeds.
        /// </summary>
        private static string _clientId;

        /// <summary>
        /// One event; a negative value sends none.
        /// </summary>
        public static void SendProfileAppliedEvent(string name, string action, int value = -1)
        {
            // The profile name goes out as the label. With the default value of -1 the event
            // carries no "ev" field.
            Send(AnalyticsStrings.APPLY_CONFIG, action, name, value);
        }

        /// <summary>
        /// One event per feature the applied profile uses, the shift jump counts, and the longest
        /// macro of each kind per macro type.
        /// </summary>
        public static void SendProfileAppliedEvent(bool isMotionSensorUsed, bool containsVirtualMapping, bool isSteamFollow, MacroInfo macroInfo,
            bool containsZeroSensitivity, bool containsAnalogRemap, int jumpToShiftHold, int jumpToShiftToggle,
            bool needMacroFeature, bool needAdvancedMappingFeature, bool needRapidFireFeature, string name)
        {
            // Only features whose flag is true produce an event; false ones send nothing.
            SendFeatures(name, macroInfo, jumpToShiftHold, jumpToShiftToggle, new Dictionary<string, bool>
            {
                { "MotionSensor", isMotionSensorUsed },
                { "VirtualMapping", containsVirtualMapping },
                { "SteamFollow", isSteamFollow },
                { "ZeroSensitivity", containsZeroSensitivity },
                { "AnalogRemap", containsAnalogRemap },
                { "MacroFeature", needMacroFeature },
                { "AdvancedMappingFeature", needAdvancedMappingFeature },
                { "RapidFireFeature", needRapidFireFeature }
            });
        }

        /// <summary>
        /// This takes the same path as the overload above with another feature set; both share the
        /// jump and macro reporting in SendFeatures.
        /// </summary>
        public static void SendProfileAppliedEvent(bool hasShift, bool hasVirtualMapping, bool hasWheel, MacroInfo macroInfo,
            bool hasMouseToStickMapping, bool hasRumbleMapping, int jumpToShiftHold, int jumpToShiftToggle,
            bool needMacroFeature, bool needAdvancedMappingFeature, bool needRapidFireFeature, bool needRadialMenuFeature, string name)
        {
            SendFeatures(name, macroInfo, jumpToShiftHold, jumpToShiftToggle, new Dictionary<string, bool>
            {
                { "Shift", hasShift },
                { "VirtualMapping", hasVirtualMapping },
                { "Wheel", hasWheel },
                { "MouseToStick", hasMouseToStickMapping },
                { AnalyticsStrings.RUMBLE, hasRumbleMapping },
                { "MacroFeature", needMacroFeature },
                { "AdvancedMappingFeature", needAdvancedMappingFeature },
                { "RapidFireFeature", needRapidFireFeature },
                { "RadialMenuFeature", needRadialMenuFeature }
            });
        }

        /// <summary>
        /// A macro error of the combo editor, e.g. "TotalSizeError" with the rejected size.
        /// </summary>
        public static void SendComboEditorError(string action, uint value)
        {
            // The uint value widens to long, so it is never negative and the "ev" field is always
            // sent. The null label leaves out "el".
            Send(AnalyticsStrings.COMBO_EDITOR_ERROR, action, null, value);
        }

        private static void SendFeatures(string name, MacroInfo macroInfo, int jumpToShiftHold, int jumpToShiftToggle, Dictionary<string, bool> features)
        {
            foreach (KeyValuePair<string, bool> feature in features)
            {
                // A feature event has no value (-1), only the feature's key as its action.
                if (feature.Value)
                    Send(AnalyticsStrings.APPLY_CONFIG, feature.Key, name, -1);
            }

            // Counts of zero or below are not reported. For example, jumpToShiftHold 3 sends
            // action "JumpToShiftHold" with value 3.
            if (jumpToShiftHold > 0)
                Send(AnalyticsStrings.APPLY_CONFIG, "JumpToShiftHold", name, jumpToShiftHold);
            if (jumpToShiftToggle > 0)
                Send(AnalyticsStrings.APPLY_CONFIG, "JumpToShiftToggle", name, jumpToShiftToggle);

            // Without macro info, only the feature and jump events go out.
            if (macroInfo == null)
                return;
            // Each macro type yields up to five events, one per kind whose longest length is
            // positive.
            foreach (MacroInfo.MacroTypeInfo macroType in macroInfo.MacroTypes)
            {
                SendMacroLength(name, macroType.Name, AnalyticsStrings.ONE_TIME, macroType.MaxOnetimeLength);
                SendMacroLength(name, macroType.Name, AnalyticsStrings.HOLD_UNTIL_RELEASE, macroType.MaxHoldUntilReleaseLength);
                SendMacroLength(name, macroType.Name, AnalyticsStrings.TOGGLE, macroType.MaxToggleLength);
                SendMacroLength(name, macroType.Name, AnalyticsStrings.TURBO, macroType.MaxTurboLength);
                SendMacroLength(name, macroType.Name, AnalyticsStrings.REPEAT, macroType.MaxRepeatLength);
            }
        }

        /// <summary>
        /// The action joins the macro type's name and the kind string with no separator. It goes
        /// under the macros category rather than the apply one.
        /// </summary>
        private static void SendMacroLength(string name, string macroType, string kind, int length)
        {
            if (length > 0)
                Send(AnalyticsStrings.MACROS, macroType + kind, name, length);
        }

        /// <summary>
        /// The fields v (version 1), tid, cid, t, ec and ea are always present; el and ev are added
        /// only when given.
        /// </summary>
        private static void Send(string category, string action, string label, long value)
        {
            var fields = new Dictionary<string, string>
            {
                { "v", "1" },
                { "tid", AnalyticsStrings.ANALYTICS_ID_GOOGLE_ANALYTICS_ACCOUNT },
                { "cid", ClientId },
                { "t", "event" },
                { "ec", category },
                { "ea", action }
            };
            if (!string.IsNullOrEmpty(label))
                fields["el"] = label;
            // Only values below zero mean no value; zero is still sent.
            if (value >= 0)
                fields["ev"] = value.ToString();

            // The setting is read for each event, so a changed Url applies to the next event
            // without a restart. A missing value or an unreadable registry gives the local
            // default.
            string url = RegistryHelper.GetString(SETTINGS_PATH, "Url", DEFAULT_URL);
            // The task is discarded, so any exception has to be caught inside it, where nothing
            // else would observe it.
            _ = Task.Run(async () =>
            {
                try
                {
                    // The fields go as a form-url-encoded POST body; the response is disposed
                    // without being read.
                    using (var content = new FormUrlEncodedContent(fields))
                    using (HttpResponseMessage response = await _httpClient.PostAsync(url, content).ConfigureAwait(false))
                    {
                    }
                }
                catch (Exception e)
                {
                    // Network errors, timeouts and an unusable Url all end here and are only
                    // traced.
                    Tracer.TraceException(e, nameof(SenderGoogleAnalytics));
                }
            });
        }

        /// <summary>
        /// The anonymous id of this installation, made once and kept beside the Url setting.
        /// </summary>
        private static string ClientId
        {
            get
            {
                if (_clientId == null)
                {
                    // With a null default, a missing value and an unreadable registry look the
                    // same; both lead to a new id.
                    string id = RegistryHelper.GetString(SETTINGS_PATH, "ClientId", null);
                    if (string.IsNullOrEmpty(id))
                    {
                        id = Guid.NewGuid().ToString();
                        try
                        {
                            // SetString traces and rethrows a failed write. It is swallowed here
                            // so the event still goes out with the fresh id.
                            RegistryHelper.SetString(SETTINGS_PATH, "ClientId", id);
                        }
                        catch (Exception)
                        {
                            // Not kept: the next run makes another id.
                        }
                    }
                    // The id is cached even when it was not stored, so every event of this run
                    // shares one id.
                    _clientId = id;
                }
                return _clientId;
            }
        }
    }
}
