/*
 * Holds user preferences: folder paths, rumble and controller turn-off options, overlay and shift
 * display toggles, window scales, a DirectX app list and global per-device LED settings. Save is
 * asynchronous and returns a Task, while Load is synchronous, so callers must await Save before
 * relying on the stored values. Two events report changes to the LED settings and to the
 * hide-physical-controller option.
 */
using System;
using System.Threading.Tasks;
using reWASDCommon.Infrastructure.LED.Settings;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IUserSettingsService
    {
        string ScreenshotsFolderPath { get; set; }

        string ConfigsFolderPath { get; set; }

        bool SendRumbleToGamepad { get; set; }

        bool TurnOffControllerOption { get; set; }

        /// <summary>
        /// This is an int, unlike the bool option before it.
        /// </summary>
        int TurnOffControllerTimeout { get; set; }

        bool ExternalDeviceOverwritePrevConfig { get; set; }

        bool IsHidePhysicalController { get; set; }

        bool IsOverlayEnable { get; set; }

        bool IsOverlayShowMappingsEnable { get; set; }

        bool IsOverlayShowGamepadEnable { get; set; }

        bool NotHideShift { get; set; }

        bool ShowShiftIsChangedToggle { get; set; }

        bool ShowShiftIsChanged { get; set; }

        bool ShowDirectXOverlay { get; set; }

        bool RestoreXBOXEliteSlot { get; set; }

        /// <summary>
        /// The three scales are doubles; the names are kept exactly as declared.
        /// </summary>
        double MessagesWidowScale { get; set; }

        double GamepadWidowScale { get; set; }

        double RemapWidowScale { get; set; }

        /// <summary>
        /// The app list is held in one string rather than a collection.
        /// </summary>
        string DirectX_Apps { get; set; }

        LEDSettingsGlobal PerDeviceGlobalLedSettings { get; set; }

        event EventHandler OnLEDSettingsChanged;

        event EventHandler OnHidePhysicalController;

        /// <summary>
        /// Returns a Task; awaiting it is the only way to know the save has finished.
        /// </summary>
        Task Save();

        void Load();
    }
}
