using System.Collections.Generic;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB
{
    /// <summary>
    /// The short form of the activator's macro that a binding shows.
    /// </summary>
    public partial class ActivatorXBBinding
    {
        /// <summary>
        /// One mark per macro step that presses something, pauses, rumbles or breaks, in macro
        /// order. Presses that follow each other without a release between them are held together
        /// and joined by a plus; each other step starts after a separator. Releases add no mark. A
        /// macro that repeats ends with the repeat mark. Empty without a macro.
        /// </summary>
        public IEnumerable<BaseMacroAnnotation> MacroSequenceAnnotation
        {
            get
            {
                var annotations = new List<BaseMacroAnnotation>();
                if (!IsMacroMapping)
                {
                    return annotations;
                }

                var previousWasPress = false;
                foreach (var macro in MacroSequence)
                {
                    var annotation = GetMacroAnnotation(macro, out var isPress);
                    if (annotation == null)
                    {
                        // A release closes the group of keys held together.
                        previousWasPress = false;
                        continue;
                    }

                    if (annotations.Count > 0)
                    {
                        annotations.Add(isPress && previousWasPress ? new MacroPlusAnnotation() : new MacroSeparatorAnnotation());
                    }

                    annotations.Add(annotation);
                    previousWasPress = isPress;
                }

                if (MacroSequence.RepeatCount > 1)
                {
                    annotations.Add(new MacroRepeatAnnotation());
                }

                return annotations;
            }
        }

        private BaseMacroAnnotation GetMacroAnnotation(BaseMacro macro, out bool isPress)
        {
            isPress = false;
            switch (macro)
            {
                case MacroKeyBinding keyBinding when keyBinding.MacroKeyType != MacroKeyType.Up && keyBinding.KeyScanCode != null:
                    isPress = true;
                    return keyBinding.KeyScanCode.IsGamepad ? new MacroGamepadAnnotation(keyBinding.KeyScanCode) : new MacroKeyAnnotation(keyBinding.KeyScanCode);
                case MacroGamepadBinding gamepadBinding when gamepadBinding.MacroKeyType != MacroKeyType.Up && gamepadBinding.GamepadButtonDescription != null:
                    isPress = true;
                    return new MacroGamepadAnnotation(gamepadBinding.KeyScanCode);
                case MacroGamepadStick stick when stick.MacroKeyType != MacroKeyType.Up && stick.GamepadButtonDescription != null:
                    isPress = true;
                    return new MacroGamepadStickAnnotation(KeyScanCodeV2.FindKeyScanCodeByGamepadButton(stick.GamepadButtonDescription.Button), stick.DeflectionPercentage);
                case BaseDurationGamepadButtonMacro touch when touch.IsTouchSwipe || touch.IsTouchZoom:
                    return new MacroGamepadSwipeOrZoomAnnotation(KeyScanCodeV2.FindKeyScanCodeByGamepadButton(touch.GamepadButton),
                        HostCollection?.SubConfigData?.ConfigData?.VirtualGamepadType.GetControllerType() ?? default);
                case MacroPause _:
                    return new MacroPauseAnnotation();
                case MacroRumble _:
                    return new MacroRumbleAnnotation();
                case MacroBreak _:
                    return new MacroBreakAnnotation();
                default:
                    return null;
            }
        }
    }
}
