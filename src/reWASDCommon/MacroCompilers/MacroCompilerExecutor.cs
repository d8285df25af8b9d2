/*
 * The enable-remap executor: the JSON entry the local engine (reWASDEngine, not part of this
 * project) calls to apply a profile. It reads the request (MacroCompilerEnableRemapInputParams)
 * through its context, removes the special profiles and looks up the slots wrapper the service
 * already holds for the current controller, compiles each slot's config into that slot's profile
 * with the licence the licensing service unlocks (what it does not unlock is left out and asked
 * for through TryActivateFeatureOnApplyConfig; a config that needs a locked feature is not
 * applied), adds the slot profiles to the service in place of the wrapper's old ones, compiles and
 * adds the slot-manager profile, enables the current slot (or the first slot given) and the slot
 * manager, and writes the result (MacroCompilerEnableRemapOutputResult) through its context. Any
 * step that fails ends the apply there with the result as far as it got.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using reWASDCommon.Infrastructure.LED.Settings;
using reWASDProtocol.Infrastructure;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Services;
using XBEliteWPF.Services.Interfaces;
using static reWASDCommon.MacroCompilers.MacroCompiler;

namespace reWASDCommon.MacroCompilers
{
    public static class MacroCompilerExecutor
    {
        public static async Task<string> EnableRemap(string requestJson, ILicensingService licensingService)
        {
            var request = JsonSerializer.Deserialize(requestJson, MacroCompilerEnableRemapInputParamsContext.Default.MacroCompilerEnableRemapInputParams);
            var result = new MacroCompilerEnableRemapOutputResult { ShouldReloadConfig = new(), ClearSlot = new(), EnableRemapResponse = new() };
            string Result() => JsonSerializer.Serialize(result, MacroCompilerEnableRemapOutputResultContext.Default.MacroCompilerEnableRemapOutputResult);
            var licence = new LicenseData(licensingService.IsMacroFeatureUnlocked, licensingService.IsTurboFeatureUnlocked, licensingService.IsToggleFeatureUnlocked,
                licensingService.IsAdvancedMappingFeatureUnlocked, licensingService.IsSlotFeatureUnlocked, licensingService.IsMobileControllerFeatureUnlocked, licensingService.IsRadialMenuFeatureUnlocked);
            var service = XBServiceCommunicator.Instance;
            var controllerInfos = request.ControllerProfileInfoCollections;
            var controllerTypes = controllerInfos != null ? controllerInfos.GetControllerTypes() : new ControllerTypeEnum[15];

            await DeleteSpecialProfiles();
            var old = ControllerProfileExFindWrapperByID(await service.GetProfilesList(), request.CurrentControllerId);
            var profiles = REWASD_CONTROLLER_PROFILE_EX.CreateBlankInstance(old?.SlotsWrapperId ?? 0);
            var relations = request.ExternalDeviceRelationsCollection != null ? new ObservableCollection<ExternalDeviceRelation>(request.ExternalDeviceRelationsCollection) : null;
            bool skipSteamExtendedWarning = false, skipSteamExtendedBsodWarning = false, needMacro = false, needAdvancedMapping = false, needRapidFire = false;
            foreach (var slot in request.Slots)
            {
                uint macroCounter = 0;
                string needFeatureAdditionalInfo = "";
                bool compiled = CompileConfigToControllerProfileSlot(ref profiles.Profiles[slot.SlotIndex], ref macroCounter, (Slot)slot.SlotIndex, slot.ConfigPath,
                    out var macro, out var advancedMapping, out var rapidFire, out _, out _, ref needFeatureAdditionalInfo, out _, out _, 0, licence,
                    out _, out var reload, out var status, request.UserSettings, ref skipSteamExtendedWarning, ref skipSteamExtendedBsodWarning, false,
                    controllerInfos, relations, null, null, null, request.ShowGuiMessages, slot.GameName, slot.ConfigName, request.EnableRemapBundle,
                    result.EnableRemapResponse, slot.AdaptiveLeftTriggerPresent, slot.AdaptiveRightTriggerPresent, true, slot.PhysicalControllerForApply);
                if (reload)
                    result.ShouldReloadConfig.Add(slot.SlotIndex);
                // A slot whose config cannot be read is to be cleared.
                if (status == ApplyResultStatus.ConfigParseError)
                    result.ClearSlot.Add(slot.SlotIndex);
                if (!compiled)
                    return Result();
                (needMacro, needAdvancedMapping, needRapidFire) = (needMacro | macro, needAdvancedMapping | advancedMapping, needRapidFire | rapidFire);
            }
            result.UserConfigCompiled = true;
            if (!await licensingService.TryActivateFeatureOnApplyConfig(needMacro, needAdvancedMapping, needRapidFire, request.ShowGuiMessages, request.EnableRemapBundle, result.EnableRemapResponse))
                return Result();

            foreach (var slot in request.Slots)
            {
                var added = await service.AddProfile(profiles.Profiles[slot.SlotIndex], controllerTypes, old?.ServiceProfileIds[slot.SlotIndex] ?? 0, 0,
                    request.ShowGuiMessages, request.EnableRemapBundle, result.EnableRemapResponse);
                if (!added.IsResponseValid || added.ServiceResponse.Header.Status != 0)
                    return Result();
                profiles.ServiceProfileIds[slot.SlotIndex] = added.ServiceResponse.ProfileId;
            }
            if (!CompileSlotManagerProfile(ref profiles, licence, controllerInfos, null, null, new(), new(), new(), request.UserSettings))
                return Result();
            var slotManager = await service.AddProfile(profiles.SlotManagerProfile, controllerTypes, old?.SlotManagerProfileId ?? 0, 0,
                request.ShowGuiMessages, request.EnableRemapBundle, result.EnableRemapResponse);
            if (!slotManager.IsResponseValid || slotManager.ServiceResponse.Header.Status != 0)
                return Result();

            result.SlotToSwitch = request.Slots.Exists(s => s.SlotIndex == request.CurrentSlot) ? request.CurrentSlot : request.Slots[0].SlotIndex;
            result.SlotChanged = result.SlotToSwitch != request.CurrentSlot;
            result.ProfileId = profiles.ServiceProfileIds[result.SlotToSwitch];
            result.EnableRemapResponse.IsSucceded = await service.SetProfileActiveState(result.ProfileId)
                && await service.SetProfileActiveState(slotManager.ServiceResponse.ProfileId);
            return Result();
        }
    }

    public static partial class MacroCompiler
    {
        /// <summary>
        /// The request's user settings are the settings the compiler reads: the turn-off option
        /// and timeout, the overlay flags, and each device's exclusive LED access. The settings
        /// the request does not carry keep their defaults; they are implemented explicitly, so
        /// the request's JSON names stay as they are.
        /// </summary>
        public partial class MacroCompilerEnableRemapUserSettingsParams : IUserSettingsService
        {
            LEDSettingsGlobal IUserSettingsService.PerDeviceGlobalLedSettings
            {
                get
                {
                    if (LEDSupportedDeviceExclusiveAccess == null)
                        return null;
                    var settings = new LEDSettingsGlobal();
                    foreach (var (device, exclusiveAccess) in LEDSupportedDeviceExclusiveAccess)
                        settings[device] = new LEDSettingsGlobalPerDevice(device) { IsExclusiveAccess = exclusiveAccess };
                    return settings;
                }
                set => LEDSupportedDeviceExclusiveAccess = value?.LEDSettingsGlobalDictionary.ToDictionary(x => x.Key, x => x.Value.IsExclusiveAccess);
            }

            string IUserSettingsService.ScreenshotsFolderPath { get; set; }
            string IUserSettingsService.ConfigsFolderPath { get; set; }
            bool IUserSettingsService.SendRumbleToGamepad { get; set; }
            bool IUserSettingsService.ExternalDeviceOverwritePrevConfig { get; set; }
            bool IUserSettingsService.IsHidePhysicalController { get; set; }
            bool IUserSettingsService.NotHideShift { get; set; }
            bool IUserSettingsService.ShowShiftIsChangedToggle { get; set; }
            bool IUserSettingsService.ShowShiftIsChanged { get; set; }
            bool IUserSettingsService.ShowDirectXOverlay { get; set; }
            bool IUserSettingsService.RestoreXBOXEliteSlot { get; set; }
            double IUserSettingsService.MessagesWidowScale { get; set; }
            double IUserSettingsService.GamepadWidowScale { get; set; }
            double IUserSettingsService.RemapWidowScale { get; set; }
            string IUserSettingsService.DirectX_Apps { get; set; }
            event EventHandler IUserSettingsService.OnLEDSettingsChanged { add { } remove { } }
            event EventHandler IUserSettingsService.OnHidePhysicalController { add { } remove { } }
            Task IUserSettingsService.Save() => Task.CompletedTask;
            void IUserSettingsService.Load() { }
        }
    }
}
