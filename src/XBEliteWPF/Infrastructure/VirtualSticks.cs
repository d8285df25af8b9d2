/*
 * Pairs the left and right virtual stick settings of one layer and turns their property changes,
 * except Label, into a single OnSettingsChanged event. A shift layer built with a main
 * VirtualSticks listens to that main event and copies the main sticks' Nintendo Switch Pro flash
 * deadzone into its own sticks. Dispose detaches these handlers and must be the last call, since
 * the stick properties are null afterwards.
 */
using reWASDCommon.Enums;
using System;
using System.ComponentModel;

namespace XBEliteWPF.Infrastructure
{
    public class VirtualSticks
    {
        #region Fields

        VirtualStickSettings _virtualLeftStick;
        VirtualStickSettings _virtualRightStick;

        /// <summary>
        /// Set only for a shift layer, when both main and shiftModificatorNum are non-null; Dispose
        /// uses it to unsubscribe.
        /// </summary>
        private VirtualSticks MainVirtualSticks;

        #endregion Fields

        #region Properties

        public VirtualStickSettings VirtualLeftStick
        {
            get
            {
                return _virtualLeftStick;
            }
            set
            {
                // Moving the handler from the old settings to the new one keeps a replaced object
                // from still raising this layer's event.
                if (_virtualLeftStick != null)
                {
                    _virtualLeftStick.PropertyChanged -= SettingsChanged;
                }
                _virtualLeftStick = value;
                _virtualLeftStick.PropertyChanged += SettingsChanged;
            }
        }

        public VirtualStickSettings VirtualRightStick
        {
            get
            {
                return _virtualRightStick;
            }

            set
            {
                if (_virtualRightStick != null)
                {
                    _virtualRightStick.PropertyChanged -= SettingsChanged;
                }
                _virtualRightStick = value;
                _virtualRightStick.PropertyChanged += SettingsChanged;
            }
        }

        #endregion Properties

        #region constructor

        public VirtualSticks(ShiftModificatorNum? shiftModificatorNum, VirtualSticks main = null)
        {
            // main goes to each stick's settings even when shiftModificatorNum is null, while the
            // subscription below needs both.
            VirtualLeftStick = new VirtualStickSettings(Stick.Left, shiftModificatorNum, main);
            VirtualRightStick = new VirtualStickSettings(Stick.Right, shiftModificatorNum, main);

            if (main != null && shiftModificatorNum != null)
            {
                MainVirtualSticks = main;
                MainVirtualSticks.OnSettingsChanged += MainVirtualSticks_OnSettingsChanged;
            }
        }

        #endregion constructor

        /// <summary>
        /// Runs on any main-layer change other than Label and copies only the flash deadzone, so
        /// other shift-layer settings stay independent.
        /// </summary>
        private void MainVirtualSticks_OnSettingsChanged(object sender, EventArgs e)
        {
            VirtualLeftStick.NintendoSwitchProStickFlashDeadzone = MainVirtualSticks.VirtualLeftStick.NintendoSwitchProStickFlashDeadzone;
            VirtualRightStick.NintendoSwitchProStickFlashDeadzone = MainVirtualSticks.VirtualRightStick.NintendoSwitchProStickFlashDeadzone;
        }

        #region Events
        public event EventHandler OnSettingsChanged;
        #endregion

        #region private

        private void SettingsChanged(object s, PropertyChangedEventArgs e)
        {
            // Label changes are swallowed so they do not count as a settings change.
            if (e.PropertyName == "Label")
                return;
            OnSettingsChanged?.Invoke(s, e);
        }
        #endregion

        #region Public

        public bool IsAnyVirtualStickSettingsNonDefault()
        {
            return VirtualLeftStick.IsVirtualStickSettingsNonDefault(false) || VirtualRightStick.IsVirtualStickSettingsNonDefault(false);
        }

        /// <summary>
        /// After this call the properties are null. The handler on MainVirtualSticks is
        /// detached, so a shift layer no longer receives main-layer updates.
        /// </summary>
        public void Dispose()
        {
            if (MainVirtualSticks != null)
            {
                MainVirtualSticks.OnSettingsChanged -= MainVirtualSticks_OnSettingsChanged;
            }

            _virtualLeftStick.Dispose();
            _virtualLeftStick = null;

            _virtualRightStick.Dispose();
            _virtualRightStick = null;
        }

        /// <summary>
        /// Copies each stick into item's existing settings objects rather than replacing them, so
        /// item's subscriptions stay attached; neither instance may be disposed.
        /// </summary>
        public void CopyTo(VirtualSticks item)
        {
            _virtualLeftStick.CopyTo(item._virtualLeftStick);
            _virtualRightStick.CopyTo(item._virtualRightStick);
        }

        #endregion Public
    }
}
