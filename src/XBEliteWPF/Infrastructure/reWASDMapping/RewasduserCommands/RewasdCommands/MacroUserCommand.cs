/*
 * Turns a list of key mappings into a one-time macro that presses each key in order, then releases
 * them in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands
{
    [Serializable]
    public class MacroUserCommand : BaseRewasdUserCommand
    {
        public MacroSequence MacroSequence { get; set; }

        public MacroUserCommand(int id,
            string displayName, int displayNameStrId, string drawingResourcename, IEnumerable<BaseRewasdMapping> mappings, ushort pauseBetween = 10) :
            base(id, displayName, displayNameStrId, drawingResourcename, 0, PCKeyCategory.RewasdUserCommand, RewasdUserCommandType.MacroUserCommand)
        {
            MacroSequence = new MacroSequence(GamepadButton.BTN_EMPTY, MacroSequenceType.Onetime, ActivatorType.Single);
            var temp = new Stack<BaseMacro>();
            // Mappings that are not KeyScanCodeV2 are skipped, so an empty or key-free list yields
            // an empty sequence.
            foreach (var mapping in mappings)
            {
                if (mapping is KeyScanCodeV2 scanCode)
                {
                    MacroSequence.Add(new MacroKeyBinding(scanCode, MacroKeyType.Down));
                    MacroSequence.Add(new MacroPause((uint)pauseBetween));
                    // Key-up steps go on a stack, and enumerating a Stack is last-in first-out, so
                    // keys are released in reverse. For keys A and B with a pause of 10, the
                    // sequence is: A down, pause 10, B down, pause 10, B up, A up.
                    temp.Push(new MacroKeyBinding(scanCode, MacroKeyType.Up));
                }
            }
            foreach (var item in temp)
            {
                MacroSequence.Add(item);
            }
        }

        protected MacroUserCommand()
        { }
        protected MacroUserCommand(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
