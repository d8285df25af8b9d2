/*
 * Builds a one-time macro that presses a chord of keys and then releases them in reverse order.
 * The constructor walks the given mappings, turning each KeyScanCodeV2 into a down event followed
 * by a pause and pushing its up event onto a stack. Once every press has been added, the stack is
 * read out so that the last key pressed is the first released. The other constructors build no
 * sequence.
 */
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using Convert = System.Convert;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public class MacroUserCommand : BaseRewasdUserCommand
    {
        public MacroSequence MacroSequence { get; set; }

        /// <summary>
        /// The tooltip string id is fixed at 0 and the category at RewasdUserCommand.
        /// </summary>
        public MacroUserCommand(
            int id,
            string displayName,
            int displayNameStrId,
            string drawingResourcename,
            IEnumerable<BaseRewasdMapping> mappings,
            ushort pauseBetween = 10) : base(
                id,
                displayName,
                displayNameStrId,
                drawingResourcename,
                0,
                PCKeyCategory.RewasdUserCommand)
        {
            // The sequence starts empty, so mappings that contain no KeyScanCodeV2 produce a
            // sequence with no steps.
            MacroSequence = new MacroSequence(GamepadButton.BTN_EMPTY, MacroSequenceType.Onetime, ActivatorType.Single);

            // create down press events and on up, record key to reverse stack
            Stack<BaseMacro> releaseBindings = new Stack<BaseMacro>();
            // Other mapping types are skipped. For Ctrl, Alt, Del with pauseBetween 10, the result
            // is Ctrl down, pause 10, Alt down, pause 10, Del down, pause 10, Del up, Alt up, Ctrl
            // up, with no pauses between the releases.
            foreach (BaseRewasdMapping mapping in mappings) {
                if (mapping is KeyScanCodeV2 keyScanCode) {
                    MacroSequence.Add(new MacroKeyBinding(keyScanCode, MacroKeyType.Down));
                    MacroSequence.Add(new MacroPause(pauseBetween));
                    releaseBindings.Push(new MacroKeyBinding(keyScanCode, MacroKeyType.Up));
                }
            }

            // bring back up of keys in reverse
            foreach (var releaseBinding in releaseBindings) {
                // Enumerating a Stack yields the top item first, which gives the reverse order
                // without popping.
                MacroSequence.Add(releaseBinding);
            }
        }

        protected MacroUserCommand()
        {
        }

        protected MacroUserCommand(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
