/*
 * Splits gamepad input watching into a listener and a poller. Listeners receive polled states and
 * lists of buttons going down or up. The poller registers them, optionally exclusively, and is
 * started and stopped either for the current app or for all gamepads.
 */
using System.Collections.Generic;

using XBEliteWPF.Infrastructure;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IKeyPressedEventHandler
    {
        void OnControllerPollState(GamepadState gamepadState);

        void OnControllerKeyDown(List<GamepadButtonDescription> buttons);

        void OnControllerKeyUp(List<GamepadButtonDescription> buttons);
    }

    public interface IKeyPressedPollerService
    {
        bool IsPollingAllowedViaSettings { get; set; }

        /// <summary>
        /// exclusive defaults to false; callers must pass true to request exclusive delivery.
        /// </summary>
        void Subscribe(IKeyPressedEventHandler listener, bool exclusive = false);

        void Unsubscribe(IKeyPressedEventHandler listener);

        /// <summary>
        /// onlyInCurrentApp defaults to true, so callers must pass false to lift that restriction.
        /// </summary>
        void StartPolling(bool onlyInCurrentApp = true);

        void StopPolling();

        void StartAllGamepadsPolling();

        void StopAllGamepadsPolling();

        bool SuspendPollingUntilStarted();
    }
}
