/*
 * Builds the one table that gives every key, mouse input and gamepad input its numeric code: the
 * position of an entry in SCAN_CODE_TABLE is that code. The static constructor fills a local array
 * of 310 slots, then publishes it with a single assignment at the end. Keyboard keys fill the low
 * indices, with Empty entries padding the gaps. Mouse movement and wheel entries are at 240 to 247
 * and mouse buttons at 248 to 252, and gamepad, touchpad, flick and gyro entries are from 256 on.
 * Many entries get a ControllerButtonTags list, assigned right after they are constructed. The
 * KeyScanCode enum in this class names positions 178, 227, 236 and 248 to 252, so those entries
 * must not move.
 */
#region

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using System.Collections.Generic;

#endregion

namespace XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes
{
    public partial class KeyScanCodeV2 : BaseRewasdMapping
    {
        #region Static Constructors

        /// <summary>
        /// Static constructor that fills SCAN_CODE_TABLE once, before the first use of
        /// KeyScanCodeV2. Each entry's array index is its code. Moving an entry to another slot
        /// changes which code it answers to.
        /// </summary>
        static KeyScanCodeV2()
        {
            // The size of 310 covers indices 0 to 309. An entry added past 309 needs a larger
            // array, or it throws IndexOutOfRangeException during type initialisation.
            var scanCodeTable = new KeyScanCodeV2[310];

            // Slot 0 is an Empty entry with a numeric argument. It is the only Empty entry tagged
            // NotSelected, so it can stand for "nothing chosen" in tag-filtered lists.
            scanCodeTable[0] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, 0x1133, null);
            // Tags are set by assigning the property after the constructor call, not passed as an
            // argument. An entry built without this step keeps whatever the constructor leaves in
            // ControllerButtonTags. Each assignment creates a new List, so no two entries share
            // one list object, and changing one entry's tags never touches another entry's.
            scanCodeTable[0].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.NotSelected
            };

            // From here to index 255, each slot index matches the DirectInput DIK_ value of the
            // first name. DIK_ESCAPE is 0x01 and DIK_NUMPADENTER is 0x9C, which is 156.
            scanCodeTable[1] = new KeyScanCodeV2("DIK_ESCAPE", "", KeyScanCodeCategory.KeyboardStandart, "Esc", null);
            // An entry can carry several tags at once. Esc has three, so it belongs to the
            // StandardKeyboard, Control and Gaming groups together. The order inside the list
            // follows the same pattern throughout: StandardKeyboard first, then the narrower
            // group, then Gaming.
            scanCodeTable[1].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control,
                ControllerButtonTag.Gaming
            };

            // Entries with a null label here presumably show their key name instead. Only entries
            // given a label string override it.
            scanCodeTable[2] = new KeyScanCodeV2("DIK_1", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            // The digits 1 to 4, at indices 2 to 5, carry Gaming as well as Typing. From DIK_5 at
            // index 6 on, the digit row stops at StandardKeyboard and Typing.
            scanCodeTable[2].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // DIK_2 at index 3: its slot is its digit plus one, because DIK_1 starts the row at 2.
            scanCodeTable[3] = new KeyScanCodeV2("DIK_2", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[3].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // DIK_3 at index 4 follows the same digit-plus-one rule, 3 + 1 = 4.
            scanCodeTable[4] = new KeyScanCodeV2("DIK_3", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[4].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // DIK_4 at index 5 is the last digit key that gets the Gaming tag.
            scanCodeTable[5] = new KeyScanCodeV2("DIK_4", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[5].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // Numpad entries pass a second short string, for example "7" after "NumPad 7". Compact
            // displays can then use the shorter form.
            scanCodeTable[6] = new KeyScanCodeV2("DIK_5", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            // The tag list for index 6, DIK_5, has two members. It is the first digit key without
            // Gaming.
            scanCodeTable[6].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // DIK_6 to DIK_9 sit at 7 to 10, each with the two-tag list StandardKeyboard and
            // Typing.
            scanCodeTable[7] = new KeyScanCodeV2("DIK_6", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[7].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[8] = new KeyScanCodeV2("DIK_7", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[8].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[9] = new KeyScanCodeV2("DIK_8", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[9].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[10] = new KeyScanCodeV2("DIK_9", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[10].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // DIK_0 comes after DIK_9, at index 11, in the order of the top keyboard row and not
            // in numeric order. A lookup for index 11 gives the 0 key, not a key after 9.
            scanCodeTable[11] = new KeyScanCodeV2("DIK_0", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[11].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // A non-null fourth argument gives the entry its own label. Here that label is the
            // symbol "-" rather than the DirectInput name DIK_MINUS.
            scanCodeTable[12] = new KeyScanCodeV2("DIK_MINUS", "", KeyScanCodeCategory.KeyboardStandart, "-", null);
            scanCodeTable[12].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[13] = new KeyScanCodeV2("DIK_EQUALS", "", KeyScanCodeCategory.KeyboardStandart, "=", null);
            scanCodeTable[13].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // The second argument holds an alternative DirectInput alias for the same code, for
            // example DIK_BACKSPACE for DIK_BACK. It is "" when the key has no alias.
            scanCodeTable[14] = new KeyScanCodeV2("DIK_BACK", "DIK_BACKSPACE", KeyScanCodeCategory.KeyboardStandart, "Backspace", null);
            // Backspace at 14 is the first entry with an alias. It is tagged as a typing key, not
            // as a control key.
            scanCodeTable[14].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[15] = new KeyScanCodeV2("DIK_TAB", "", KeyScanCodeCategory.KeyboardStandart, "Tab", null);
            scanCodeTable[15].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // The letter rows run in physical keyboard order, Q at 16 through P at 25, not in
            // alphabetical order. Index 16 is Q and index 30 is A.
            scanCodeTable[16] = new KeyScanCodeV2("DIK_Q", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[16].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // Q, W, E and R, at 16 to 19, carry Gaming. From T at 20 the row has StandardKeyboard
            // and Typing only, so a Gaming list shows just the first four keys of this row.
            scanCodeTable[17] = new KeyScanCodeV2("DIK_W", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[17].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[18] = new KeyScanCodeV2("DIK_E", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[18].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[19] = new KeyScanCodeV2("DIK_R", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[19].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[20] = new KeyScanCodeV2("DIK_T", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[20].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[21] = new KeyScanCodeV2("DIK_Y", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[21].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[22] = new KeyScanCodeV2("DIK_U", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[22].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[23] = new KeyScanCodeV2("DIK_I", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[23].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[24] = new KeyScanCodeV2("DIK_O", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[24].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[25] = new KeyScanCodeV2("DIK_P", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[25].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[26] = new KeyScanCodeV2("DIK_LBRACKET", "", KeyScanCodeCategory.KeyboardStandart, "[", null);
            scanCodeTable[26].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[27] = new KeyScanCodeV2("DIK_RBRACKET", "", KeyScanCodeCategory.KeyboardStandart, "]", null);
            scanCodeTable[27].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // Enter at 28 is the main Enter key. The numpad Enter is a separate entry at 156, and
            // its short label is also "Enter".
            scanCodeTable[28] = new KeyScanCodeV2("DIK_RETURN", "", KeyScanCodeCategory.KeyboardStandart, "Enter", null);
            scanCodeTable[28].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // Left Control at 29 carries Control and Gaming. Right Control at 157 carries Control
            // only. The two sides of a modifier are separate entries with their own tags, so a
            // Gaming list contains LCtrl but not RCtrl.
            scanCodeTable[29] = new KeyScanCodeV2("DIK_LCONTROL", "", KeyScanCodeCategory.KeyboardStandart, "LCtrl", null);
            scanCodeTable[29].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control,
                ControllerButtonTag.Gaming
            };

            // A, S, D and F, at 30 to 33, carry Gaming. G at 34 through L at 38 do not, and
            // neither do the punctuation keys from 39 to 41.
            scanCodeTable[30] = new KeyScanCodeV2("DIK_A", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[30].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[31] = new KeyScanCodeV2("DIK_S", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[31].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[32] = new KeyScanCodeV2("DIK_D", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[32].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[33] = new KeyScanCodeV2("DIK_F", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[33].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[34] = new KeyScanCodeV2("DIK_G", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[34].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[35] = new KeyScanCodeV2("DIK_H", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[35].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[36] = new KeyScanCodeV2("DIK_J", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[36].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[37] = new KeyScanCodeV2("DIK_K", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[37].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[38] = new KeyScanCodeV2("DIK_L", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[38].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[39] = new KeyScanCodeV2("DIK_SEMICOLON", "", KeyScanCodeCategory.KeyboardStandart, ";", null);
            scanCodeTable[39].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[40] = new KeyScanCodeV2("DIK_APOSTROPHE", "", KeyScanCodeCategory.KeyboardStandart, "'", null);
            scanCodeTable[40].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[41] = new KeyScanCodeV2("DIK_GRAVE", "", KeyScanCodeCategory.KeyboardStandart, "`", null);
            scanCodeTable[41].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // LShift at 42 has Typing and Gaming, while RShift at 54 has Typing only. LShift and
            // LCtrl are the left-hand modifiers that carry Gaming, and LAlt at 56 does not.
            scanCodeTable[42] = new KeyScanCodeV2("DIK_LSHIFT", "", KeyScanCodeCategory.KeyboardStandart, "LShift", null);
            scanCodeTable[42].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // The C# literal "\\" is a single backslash character, so the label shown for this key
            // is one backslash.
            scanCodeTable[43] = new KeyScanCodeV2("DIK_BACKSLASH", "", KeyScanCodeCategory.KeyboardStandart, "\\", null);
            scanCodeTable[43].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // Z, X, C and V, at 44 to 47, carry Gaming. B, N and M, at 48 to 50, do not.
            scanCodeTable[44] = new KeyScanCodeV2("DIK_Z", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[44].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[45] = new KeyScanCodeV2("DIK_X", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[45].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[46] = new KeyScanCodeV2("DIK_C", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[46].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[47] = new KeyScanCodeV2("DIK_V", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[47].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            scanCodeTable[48] = new KeyScanCodeV2("DIK_B", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[48].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[49] = new KeyScanCodeV2("DIK_N", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[49].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[50] = new KeyScanCodeV2("DIK_M", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[50].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[51] = new KeyScanCodeV2("DIK_COMMA", "", KeyScanCodeCategory.KeyboardStandart, ",", null);
            scanCodeTable[51].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[52] = new KeyScanCodeV2("DIK_PERIOD", "", KeyScanCodeCategory.KeyboardStandart, ".", null);
            scanCodeTable[52].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[53] = new KeyScanCodeV2("DIK_SLASH", "", KeyScanCodeCategory.KeyboardStandart, "/", null);
            scanCodeTable[53].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            scanCodeTable[54] = new KeyScanCodeV2("DIK_RSHIFT", "", KeyScanCodeCategory.KeyboardStandart, "RShift", null);
            scanCodeTable[54].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // Numpad multiply sits at 55, between RShift and LAlt and far from the other numpad
            // keys at 71 to 83, because its slot follows its code. It passes a null short label,
            // unlike numpad minus, plus, period and slash, which pass one.
            scanCodeTable[55] = new KeyScanCodeV2("DIK_MULTIPLY", "DIK_NUMPADSTAR", KeyScanCodeCategory.KeyboardStandart, "*", null);
            scanCodeTable[55].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // DIK_LMENU is the first name, DIK_LALT is its alias, and "LAlt" is the label shown.
            // Unlike LCtrl, LAlt carries Control without Gaming.
            scanCodeTable[56] = new KeyScanCodeV2("DIK_LMENU", "DIK_LALT", KeyScanCodeCategory.KeyboardStandart, "LAlt", null);
            scanCodeTable[56].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Space at 57 carries Typing and Gaming, as the letter keys do.
            scanCodeTable[57] = new KeyScanCodeV2("DIK_SPACE", "", KeyScanCodeCategory.KeyboardStandart, "Space", null);
            scanCodeTable[57].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing,
                ControllerButtonTag.Gaming
            };

            // CapsLock is tagged Typing, not Control, even though it is a lock key. ScrollLock at
            // 70 is tagged Control.
            scanCodeTable[58] = new KeyScanCodeV2("DIK_CAPITAL", "DIK_CAPSLOCK", KeyScanCodeCategory.KeyboardStandart, "CapsLock", null);
            scanCodeTable[58].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Typing
            };

            // F1 to F10 take 59 to 68 in a row, and each has only the StandardKeyboard and
            // Function tags. F11 and F12 do not follow at 69 and 70, which hold NumLock and
            // ScrollLock, but sit at 87 and 88.
            scanCodeTable[59] = new KeyScanCodeV2("DIK_F1", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[59].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[60] = new KeyScanCodeV2("DIK_F2", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[60].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[61] = new KeyScanCodeV2("DIK_F3", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[61].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[62] = new KeyScanCodeV2("DIK_F4", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[62].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[63] = new KeyScanCodeV2("DIK_F5", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[63].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[64] = new KeyScanCodeV2("DIK_F6", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[64].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[65] = new KeyScanCodeV2("DIK_F7", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[65].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[66] = new KeyScanCodeV2("DIK_F8", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[66].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[67] = new KeyScanCodeV2("DIK_F9", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[67].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[68] = new KeyScanCodeV2("DIK_F10", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[68].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            // NumLock at 69 is tagged Numeric, so it is grouped with the keypad and not with the
            // other lock keys.
            scanCodeTable[69] = new KeyScanCodeV2("DIK_NUMLOCK", "", KeyScanCodeCategory.KeyboardStandart, "NumLock", null);
            scanCodeTable[69].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // ScrollLock at 70 carries Control, as do Pause, Break and PrtScr further on.
            scanCodeTable[70] = new KeyScanCodeV2("DIK_SCROLL", "", KeyScanCodeCategory.KeyboardStandart, "ScrollLock", null);
            scanCodeTable[70].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Numpad keys appear in keypad row order. 7, 8, 9 and minus are at 71 to 74, 4, 5, 6
            // and plus at 75 to 78, 1, 2 and 3 at 79 to 81, and 0 and period at 82 and 83. So
            // index 79 gives NumPad 1, not NumPad 7.
            scanCodeTable[71] = new KeyScanCodeV2("DIK_NUMPAD7", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 7", "7");
            scanCodeTable[71].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[72] = new KeyScanCodeV2("DIK_NUMPAD8", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 8", "8");
            scanCodeTable[72].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[73] = new KeyScanCodeV2("DIK_NUMPAD9", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 9", "9");
            scanCodeTable[73].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // Numpad minus has the short label "-", the same text as the label of DIK_MINUS at 12.
            // On its own, the short label does not tell these two keys apart.
            scanCodeTable[74] = new KeyScanCodeV2("DIK_SUBTRACT", "DIK_NUMPADMINUS", KeyScanCodeCategory.KeyboardStandart, "NumPad -", "-");
            scanCodeTable[74].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[75] = new KeyScanCodeV2("DIK_NUMPAD4", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 4", "4");
            scanCodeTable[75].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[76] = new KeyScanCodeV2("DIK_NUMPAD5", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 5", "5");
            scanCodeTable[76].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[77] = new KeyScanCodeV2("DIK_NUMPAD6", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 6", "6");
            scanCodeTable[77].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // Numpad plus at 78 is the only plus key in the table. The main-row key at 13 is
            // labelled "=".
            scanCodeTable[78] = new KeyScanCodeV2("DIK_ADD", "DIK_NUMPADPLUS", KeyScanCodeCategory.KeyboardStandart, "NumPad +", "+");
            scanCodeTable[78].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[79] = new KeyScanCodeV2("DIK_NUMPAD1", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 1", "1");
            scanCodeTable[79].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[80] = new KeyScanCodeV2("DIK_NUMPAD2", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 2", "2");
            scanCodeTable[80].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[81] = new KeyScanCodeV2("DIK_NUMPAD3", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 3", "3");
            scanCodeTable[81].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[82] = new KeyScanCodeV2("DIK_NUMPAD0", "", KeyScanCodeCategory.KeyboardStandart, "NumPad 0", "0");
            scanCodeTable[82].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // Numpad period at 83 closes the keypad block. Its short label "." matches the label
            // of DIK_PERIOD at 52.
            scanCodeTable[83] = new KeyScanCodeV2("DIK_DECIMAL", "DIK_NUMPADPERIOD", KeyScanCodeCategory.KeyboardStandart, "NumPad .", ".");
            scanCodeTable[83].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // Slots with no DirectInput key still get an Empty entry instead of staying null.
            // Index lookups across the whole array then always return an object.
            scanCodeTable[84] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Index 85 is a GUI-reserved entry rather than a key. It uses the constructor overload
            // that takes a numeric argument and a trailing "None" string.
            scanCodeTable[85] = new KeyScanCodeV2("REWASD_NO_INHERIT", "", KeyScanCodeCategory.GuiReserved, null, 0x2E13, "None");
            // This is the only named keyboard entry here that gets no ControllerButtonTags.
            // Tag-based filters will not list it.
            scanCodeTable[86] = new KeyScanCodeV2("DIK_OEM_102", "", KeyScanCodeCategory.KeyboardStandart, "<>", null);
            // F11 at 87 and F12 at 88 come after the keypad block and the three special slots 84
            // to 86. A loop that assumes function keys are contiguous from 59 would miss them.
            scanCodeTable[87] = new KeyScanCodeV2("DIK_F11", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[87].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[88] = new KeyScanCodeV2("DIK_F12", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[88].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            // These are unused codes between F12 and F13. They are kept as Empty so F13 lands on
            // index 100.
            scanCodeTable[89] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Each Empty slot in this run is its own object from its own constructor call, so no
            // two Empty slots are the same reference. None of them gets a tag list here.
            scanCodeTable[90] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[91] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[92] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[93] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[94] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[95] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[96] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[97] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[98] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[99] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // F13 at 100 to F23 at 110 are eleven entries in a row. The Empty slots 111 to 117
            // then push F24 to 118.
            scanCodeTable[100] = new KeyScanCodeV2("DIK_F13", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[100].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[101] = new KeyScanCodeV2("DIK_F14", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[101].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[102] = new KeyScanCodeV2("DIK_F15", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[102].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[103] = new KeyScanCodeV2("DIK_F16", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[103].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[104] = new KeyScanCodeV2("DIK_F17", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[104].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[105] = new KeyScanCodeV2("DIK_F18", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[105].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[106] = new KeyScanCodeV2("DIK_F19", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[106].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[107] = new KeyScanCodeV2("DIK_F20", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[107].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[108] = new KeyScanCodeV2("DIK_F21", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[108].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[109] = new KeyScanCodeV2("DIK_F22", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[109].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[110] = new KeyScanCodeV2("DIK_F23", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            scanCodeTable[110].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            // Seven Empty entries, 111 to 117, separate F23 and F24. Removing one of them would
            // shift F24 and every later entry down by one.
            scanCodeTable[111] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[112] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[113] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[114] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[115] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[116] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[117] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // F24 sits apart from F13 to F23 because its DIK_ value is 118, not 111.
            scanCodeTable[118] = new KeyScanCodeV2("DIK_F24", "", KeyScanCodeCategory.KeyboardStandart, null, null);
            // F24 carries the same StandardKeyboard and Function tags as F13 to F23, so tag
            // filters group it with them despite the gap in indices.
            scanCodeTable[118].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Function
            };

            // A run of 25 Empty entries, 119 to 143, fills the table up to the first consumer key
            // at 144.
            scanCodeTable[119] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[120] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[121] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[122] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[123] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[124] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[125] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[126] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[127] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[128] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[129] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[130] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[131] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[132] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[133] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[134] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[135] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[136] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[137] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[138] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[139] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[140] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[141] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[142] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[143] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Media and consumer keys use KeyScanCodeCategory.KeyboardConsumer and carry only the
            // MediaKeyboard tag.
            scanCodeTable[144] = new KeyScanCodeV2("DIK_PREVTRACK", "", KeyScanCodeCategory.KeyboardConsumer, "PrevTrack", null);
            // PrevTrack has a single tag, MediaKeyboard, so it never appears in StandardKeyboard
            // lists.
            scanCodeTable[144].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // Eight Empty entries, 145 to 152, lie between PrevTrack at 144 and NextTrack at 153.
            scanCodeTable[145] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[146] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[147] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[148] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[149] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[150] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[151] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[152] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // NextTrack at 153 is nine slots after PrevTrack (153 - 144 = 9), with Empty entries
            // between them.
            scanCodeTable[153] = new KeyScanCodeV2("DIK_NEXTTRACK", "", KeyScanCodeCategory.KeyboardConsumer, "NextTrack", null);
            scanCodeTable[153].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // Slots 154 and 155 are Empty, so the numpad Enter entry lands on 156.
            scanCodeTable[154] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[155] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // The short label "Enter" is the same text as the long label of DIK_RETURN at 28, so
            // compact displays show both Enter keys with the same word.
            scanCodeTable[156] = new KeyScanCodeV2("DIK_NUMPADENTER", "", KeyScanCodeCategory.KeyboardStandart, "NumPad Enter", "Enter");
            scanCodeTable[156].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            // Right Control at 157 gets Control only, unlike LCtrl at 29, which also carries
            // Gaming.
            scanCodeTable[157] = new KeyScanCodeV2("DIK_RCONTROL", "", KeyScanCodeCategory.KeyboardStandart, "RCtrl", null);
            scanCodeTable[157].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            scanCodeTable[158] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[159] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Mute at 160 is a consumer key with a label and no blacklist argument, so it uses the
            // plain five-argument form.
            scanCodeTable[160] = new KeyScanCodeV2("DIK_MUTE", "", KeyScanCodeCategory.KeyboardConsumer, "Mute", null);
            scanCodeTable[160].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // Entries built with PCKeyCategory.Blacklist fall in the blacklist filter category.
            // The empty string before it fills the short-label slot of that overload.
            scanCodeTable[161] = new KeyScanCodeV2("DIK_CALCULATOR", "", KeyScanCodeCategory.KeyboardConsumer, "Calc", "", PCKeyCategory.Blacklist);
            // Calc carries only MediaKeyboard. Its Blacklist category is set by the constructor
            // argument, not by a tag.
            scanCodeTable[161].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // The C# literal "Play\\Pause" holds a single backslash, so the label shown is
            // Play\Pause.
            scanCodeTable[162] = new KeyScanCodeV2("DIK_PLAYPAUSE", "", KeyScanCodeCategory.KeyboardConsumer, "Play\\Pause", null);
            scanCodeTable[162].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            scanCodeTable[163] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // MediaStop at 164 has a single slot of padding at 163 before it, separating it from
            // PlayPause at 162.
            scanCodeTable[164] = new KeyScanCodeV2("DIK_MEDIASTOP", "", KeyScanCodeCategory.KeyboardConsumer, "Stop", null);
            scanCodeTable[164].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // Nine Empty entries, 165 to 173, come before VolDown at 174.
            scanCodeTable[165] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[166] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[167] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[168] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[169] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[170] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[171] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[172] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[173] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // VolDown at 174 and VolUp at 176 are two apart, with an Empty entry at 175 between
            // them.
            scanCodeTable[174] = new KeyScanCodeV2("DIK_VOLUMEDOWN", "", KeyScanCodeCategory.KeyboardConsumer, "VolDown", null);
            scanCodeTable[174].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            scanCodeTable[175] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // VolUp uses no blacklist argument, like VolDown, so both volume keys stay out of the
            // blacklist category.
            scanCodeTable[176] = new KeyScanCodeV2("DIK_VOLUMEUP", "", KeyScanCodeCategory.KeyboardConsumer, "VolUp", null);
            scanCodeTable[176].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            scanCodeTable[177] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Index 178 is the value of KeyScanCode.KEY_WWW, so this entry must stay at 178 for
            // that name to keep pointing at Web Home. It is also one of the blacklisted consumer
            // keys.
            scanCodeTable[178] = new KeyScanCodeV2("DIK_WEBHOME", "", KeyScanCodeCategory.KeyboardConsumer, "Web Home", "", PCKeyCategory.Blacklist);
            scanCodeTable[178].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            scanCodeTable[179] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[180] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Numpad slash at 181 is far from the other keypad entries. Its short label "/"
            // matches the label of DIK_SLASH at 53.
            scanCodeTable[181] = new KeyScanCodeV2("DIK_DIVIDE", "DIK_NUMPADSLASH", KeyScanCodeCategory.KeyboardStandart, "NumPad /", "/");
            scanCodeTable[181].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Numeric
            };

            scanCodeTable[182] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // PrtScr at 183 carries the Control tag.
            scanCodeTable[183] = new KeyScanCodeV2("DIK_SYSRQ", "", KeyScanCodeCategory.KeyboardStandart, "PrtScr", null);
            scanCodeTable[183].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // DIK_RMENU at 184 is the right Alt, with DIK_RALT as its alias. As with LAlt, it gets
            // Control but not Gaming.
            scanCodeTable[184] = new KeyScanCodeV2("DIK_RMENU", "DIK_RALT", KeyScanCodeCategory.KeyboardStandart, "RAlt", null);
            scanCodeTable[184].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Twelve Empty entries, 185 to 196, fill the gap up to Pause at 197.
            scanCodeTable[185] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[186] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[187] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[188] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[189] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[190] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[191] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[192] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[193] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[194] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[195] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[196] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Pause at 197 and Break at 198 are two separate entries with their own labels, both
            // tagged Control.
            scanCodeTable[197] = new KeyScanCodeV2("DIK_PAUSE", "", KeyScanCodeCategory.KeyboardStandart, "Pause", null);
            scanCodeTable[197].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Break at 198 is directly before Home at 199, where the navigation block begins.
            scanCodeTable[198] = new KeyScanCodeV2("DIK_BREAK", "", KeyScanCodeCategory.KeyboardStandart, "Break", null);
            scanCodeTable[198].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Navigation keys follow their codes. Home is at 199, Up 200, PgUp 201, Left 203,
            // Right 205, End 207, Down 208, PgDn 209, Ins 210 and Del 211, with Empty entries at
            // 202, 204 and 206.
            scanCodeTable[199] = new KeyScanCodeV2("DIK_HOME", "", KeyScanCodeCategory.KeyboardStandart, "Home", null);
            scanCodeTable[199].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            // Up at 200 has the alias DIK_UPARROW. Left, Right and Down carry the matching ARROW
            // aliases.
            scanCodeTable[200] = new KeyScanCodeV2("DIK_UP", "DIK_UPARROW", KeyScanCodeCategory.KeyboardStandart, "Up", null);
            scanCodeTable[200].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            scanCodeTable[201] = new KeyScanCodeV2("DIK_PRIOR", "DIK_PGUP", KeyScanCodeCategory.KeyboardStandart, "PgUp", null);
            scanCodeTable[201].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            // The Empty entry at 202 sits between PgUp and Left. Empty entries at 204 and 206
            // likewise keep Right at 205 and End at 207.
            scanCodeTable[202] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[203] = new KeyScanCodeV2("DIK_LEFT", "DIK_LEFTARROW", KeyScanCodeCategory.KeyboardStandart, "Left", null);
            scanCodeTable[203].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            scanCodeTable[204] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[205] = new KeyScanCodeV2("DIK_RIGHT", "DIK_RIGHTARROW", KeyScanCodeCategory.KeyboardStandart, "Right", null);
            scanCodeTable[205].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            scanCodeTable[206] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[207] = new KeyScanCodeV2("DIK_END", "", KeyScanCodeCategory.KeyboardStandart, "End", null);
            scanCodeTable[207].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            // Down at 208 comes after End at 207, so the four arrow keys are not stored together:
            // Up 200, Left 203, Right 205, Down 208.
            scanCodeTable[208] = new KeyScanCodeV2("DIK_DOWN", "DIK_DOWNARROW", KeyScanCodeCategory.KeyboardStandart, "Down", null);
            scanCodeTable[208].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            scanCodeTable[209] = new KeyScanCodeV2("DIK_NEXT", "DIK_PGDN", KeyScanCodeCategory.KeyboardStandart, "PgDn", null);
            scanCodeTable[209].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            // Ins and Del at 210 and 211 end the navigation block. All ten navigation keys carry
            // the Navigation tag.
            scanCodeTable[210] = new KeyScanCodeV2("DIK_INSERT", "", KeyScanCodeCategory.KeyboardStandart, "Ins", null);
            scanCodeTable[210].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            scanCodeTable[211] = new KeyScanCodeV2("DIK_DELETE", "", KeyScanCodeCategory.KeyboardStandart, "Del", null);
            scanCodeTable[211].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Navigation
            };

            // Seven Empty entries, 212 to 218, come before the Windows keys.
            scanCodeTable[212] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[213] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[214] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[215] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[216] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[217] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[218] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Left Win at 219, Right Win at 220 and Apps at 221 are a contiguous group, all tagged
            // StandardKeyboard and Control.
            scanCodeTable[219] = new KeyScanCodeV2("DIK_LWIN", "", KeyScanCodeCategory.KeyboardStandart, "Left Win", null);
            scanCodeTable[219].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            scanCodeTable[220] = new KeyScanCodeV2("DIK_RWIN", "", KeyScanCodeCategory.KeyboardStandart, "Right Win", null);
            scanCodeTable[220].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // Apps at 221 is the last StandardKeyboard entry before the system keys at 222 and
            // 223.
            scanCodeTable[221] = new KeyScanCodeV2("DIK_APPS", "", KeyScanCodeCategory.KeyboardStandart, "Apps", null);
            scanCodeTable[221].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.StandardKeyboard,
                ControllerButtonTag.Control
            };

            // System keys such as Power and Sleep use KeyScanCodeCategory.KeyboardSystem and are
            // blacklisted. Wake uses the same category without a PCKeyCategory argument.
            scanCodeTable[222] = new KeyScanCodeV2("DIK_POWER", "", KeyScanCodeCategory.KeyboardSystem, "Power", "", PCKeyCategory.Blacklist);
            // Power is tagged System and Function. Its Blacklist category comes from the
            // constructor argument.
            scanCodeTable[222].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.System,
                ControllerButtonTag.Function
            };

            // Sleep at 223 is built in the same form as Power, with KeyboardSystem and Blacklist.
            scanCodeTable[223] = new KeyScanCodeV2("DIK_SLEEP", "", KeyScanCodeCategory.KeyboardSystem, "Sleep", "", PCKeyCategory.Blacklist);
            scanCodeTable[223].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.System,
                ControllerButtonTag.Function
            };

            // Empty entries 224 to 226 keep Wake at 227, the value of KeyScanCode.KEY_WAKE.
            scanCodeTable[224] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[225] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[226] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Wake passes null as its fifth argument and no PCKeyCategory. It keeps the same
            // System and Function tags as Power and Sleep.
            scanCodeTable[227] = new KeyScanCodeV2("DIK_WAKE", "", KeyScanCodeCategory.KeyboardSystem, "Wake", null);
            scanCodeTable[227].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.System,
                ControllerButtonTag.Function
            };

            scanCodeTable[228] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // WebSearch at 229 carries only MediaKeyboard. The entries from Favorites at 230
            // through Media at 237 add Function as a second tag.
            scanCodeTable[229] = new KeyScanCodeV2("DIK_WEBSEARCH", "", KeyScanCodeCategory.KeyboardConsumer, "WebSearch", null);
            scanCodeTable[229].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard
            };

            // Favorites begins a run of web and application keys at 230 to 237, all in the
            // KeyboardConsumer category.
            scanCodeTable[230] = new KeyScanCodeV2("DIK_WEBFAVORITES", "", KeyScanCodeCategory.KeyboardConsumer, "Favorites", null);
            scanCodeTable[230].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[231] = new KeyScanCodeV2("DIK_WEBREFRESH", "", KeyScanCodeCategory.KeyboardConsumer, "Refresh", null);
            scanCodeTable[231].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[232] = new KeyScanCodeV2("DIK_WEBSTOP", "", KeyScanCodeCategory.KeyboardConsumer, "Web Stop", null);
            scanCodeTable[232].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[233] = new KeyScanCodeV2("DIK_WEBFORWARD", "", KeyScanCodeCategory.KeyboardConsumer, "Forward", null);
            scanCodeTable[233].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            scanCodeTable[234] = new KeyScanCodeV2("DIK_WEBBACK", "", KeyScanCodeCategory.KeyboardConsumer, "Back", null);
            scanCodeTable[234].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            // My PC at 235 is blacklisted, along with Mail at 236 and Media at 237.
            scanCodeTable[235] = new KeyScanCodeV2("DIK_MYCOMPUTER", "", KeyScanCodeCategory.KeyboardConsumer, "My PC", "", PCKeyCategory.Blacklist);
            scanCodeTable[235].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            // Index 236 is the value of KeyScanCode.KEY_MAIL, so this entry must not move.
            scanCodeTable[236] = new KeyScanCodeV2("DIK_MAIL", "", KeyScanCodeCategory.KeyboardConsumer, "Mail", "", PCKeyCategory.Blacklist);
            scanCodeTable[236].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            // Media at 237 is the last consumer key. Two Empty entries, 238 and 239, follow it
            // before the mouse block at 240.
            scanCodeTable[237] = new KeyScanCodeV2("DIK_MEDIASELECT", "", KeyScanCodeCategory.KeyboardConsumer, "Media", "", PCKeyCategory.Blacklist);
            scanCodeTable[237].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.MediaKeyboard,
                ControllerButtonTag.Function
            };

            // Slots 238 and 239 are the last padding before the mouse entries.
            scanCodeTable[238] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[239] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);

            // Indices 240 to 255 are beyond the DIK_ range used above and hold mouse entries. The
            // mouse movement and wheel entries here get no ControllerButtonTags, so only
            // PCKeyCategory.MouseAnalog groups them.
            scanCodeTable[240] = new KeyScanCodeV2("MOUSE_X_LEFT", "", KeyScanCodeCategory.MouseAnalog, "Mouse Left", 0x2DE3, "", PCKeyCategory.MouseAnalog);
            // Each mouse-analog entry passes a number followed by an empty short label, then
            // PCKeyCategory.MouseAnalog. X movement uses 240 and 241, Y movement 242 and 243, and
            // the wheel 244 to 247.
            scanCodeTable[241] = new KeyScanCodeV2("MOUSE_X_RIGHT", "", KeyScanCodeCategory.MouseAnalog, "Mouse Right", 0x2DE4, "", PCKeyCategory.MouseAnalog);
            // The first name gives the axis and direction that the slot stands for. Code that
            // looks entries up by index gets MOUSE_Y_UP at 242 whatever its label says.
            scanCodeTable[242] = new KeyScanCodeV2("MOUSE_Y_UP", "", KeyScanCodeCategory.MouseAnalog, "Mouse Down", 0x2DE5, "", PCKeyCategory.MouseAnalog);
            scanCodeTable[243] = new KeyScanCodeV2("MOUSE_Y_DOWN", "", KeyScanCodeCategory.MouseAnalog, "Mouse Up", 0x2DE6, "", PCKeyCategory.MouseAnalog);
            scanCodeTable[244] = new KeyScanCodeV2("MOUSE_WHEEL_LEFT", "", KeyScanCodeCategory.MouseAnalog, "Scroll Left", 0x2DE7, "", PCKeyCategory.MouseAnalog);
            // Horizontal scroll takes 244 and 245, and vertical scroll 246 and 247. Each direction
            // is a separate slot.
            scanCodeTable[245] = new KeyScanCodeV2("MOUSE_WHEEL_RIGHT", "", KeyScanCodeCategory.MouseAnalog, "Scroll Right", 0x2DE8, "", PCKeyCategory.MouseAnalog);
            scanCodeTable[246] = new KeyScanCodeV2("MOUSE_WHEEL_UP", "", KeyScanCodeCategory.MouseAnalog, "Scroll Up", 0x2DEA, "", PCKeyCategory.MouseAnalog);
            scanCodeTable[247] = new KeyScanCodeV2("MOUSE_WHEEL_DOWN", "", KeyScanCodeCategory.MouseAnalog, "Scroll Down", 0x2DE9, "", PCKeyCategory.MouseAnalog);

            // Mouse buttons 1 to 5 take indices 248 to 252 in order. Each one is tagged Mouse and
            // filtered as PCKeyCategory.MouseDigital.
            scanCodeTable[248] = new KeyScanCodeV2("MOUSE_BTN_1", "", KeyScanCodeCategory.MouseDigital, "Left mouse button", 0x2DDE, "", PCKeyCategory.MouseDigital);
            // KEY_LMOUSEBUTTON through KEY_X2MOUSEBUTTON in the KeyScanCode enum are 248 to 252.
            // These five entries must keep both their positions and their order.
            scanCodeTable[248].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.Mouse
            };

            // Right mouse button at 249 matches KEY_RMOUSEBUTTON.
            scanCodeTable[249] = new KeyScanCodeV2("MOUSE_BTN_2", "", KeyScanCodeCategory.MouseDigital, "Right mouse button", 0x2DDF, "", PCKeyCategory.MouseDigital);
            scanCodeTable[249].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.Mouse
            };

            scanCodeTable[250] = new KeyScanCodeV2("MOUSE_BTN_3", "", KeyScanCodeCategory.MouseDigital, "Middle mouse button", 0x2DE0, "", PCKeyCategory.MouseDigital);
            scanCodeTable[250].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.Mouse
            };

            scanCodeTable[251] = new KeyScanCodeV2("MOUSE_BTN_4", "", KeyScanCodeCategory.MouseDigital, "X1 mouse button", 0x2DE1, "", PCKeyCategory.MouseDigital);
            scanCodeTable[251].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.Mouse
            };

            // X2 mouse button at 252 matches KEY_X2MOUSEBUTTON and is the last entry tagged Mouse.
            scanCodeTable[252] = new KeyScanCodeV2("MOUSE_BTN_5", "", KeyScanCodeCategory.MouseDigital, "X2 mouse button", 0x2DE2, "", PCKeyCategory.MouseDigital);
            scanCodeTable[252].ControllerButtonTags = new List<ControllerButtonTag>
            {
                ControllerButtonTag.Mouse
            };

            // Indices 253 to 255 are left Empty so gamepad entries start at 256.
            scanCodeTable[253] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            // Slots 254 and 255 are the top of the range a byte can index. A key index held in a
            // byte, like the keycode passed to GetKeyScanCodeByIndex elsewhere in this program,
            // can reach at most 255, so entries from 256 on need a wider type.
            scanCodeTable[254] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);
            scanCodeTable[255] = new KeyScanCodeV2("", "", KeyScanCodeCategory.Empty, null, null);

            // Gamepad entries start at 256. Their second name is a generic BUTTON_n alias numbered
            // in slot order, from BUTTON_1 at 256 to BUTTON_12 at 267.
            scanCodeTable[256] = new KeyScanCodeV2("BTN_A",                             "BUTTON_1",                             KeyScanCodeCategory.Gamepad,        "A",                "",             PCKeyCategory.Gamepad);
            // A, B, X and Y, at 256 to 259, use the form without a number. From LB at 260 on, each
            // button passes a number before its empty short label. None of the gamepad entries
            // gets a tag list here.
            scanCodeTable[257] = new KeyScanCodeV2("BTN_B",                             "BUTTON_2",                             KeyScanCodeCategory.Gamepad,        "B",                "",             PCKeyCategory.Gamepad);
            scanCodeTable[258] = new KeyScanCodeV2("BTN_X",                             "BUTTON_3",                             KeyScanCodeCategory.Gamepad,        "X",                "",             PCKeyCategory.Gamepad);
            scanCodeTable[259] = new KeyScanCodeV2("BTN_Y",                             "BUTTON_4",                             KeyScanCodeCategory.Gamepad,        "Y",                "",             PCKeyCategory.Gamepad);
            // LB at 260 and RB at 261 carry BUTTON_5 and BUTTON_6. The triggers at 273 and 274
            // have no BUTTON_n alias.
            scanCodeTable[260] = new KeyScanCodeV2("BTN_LEFT_SHOULDER",                 "BUTTON_5",                             KeyScanCodeCategory.Gamepad,        "LB",               0x2E28, "",     PCKeyCategory.Gamepad);
            scanCodeTable[261] = new KeyScanCodeV2("BTN_RIGHT_SHOULDER",                "BUTTON_6",                             KeyScanCodeCategory.Gamepad,        "RB",               0x2E2A, "",     PCKeyCategory.Gamepad);
            // The label "Back" is also used by DIK_WEBBACK at 234, so the label alone does not
            // show whether a gamepad button or a browser key is meant.
            scanCodeTable[262] = new KeyScanCodeV2("BTN_BACK",                          "BUTTON_7",                             KeyScanCodeCategory.Gamepad,        "Back",             0x2D9B, "",     PCKeyCategory.Gamepad);
            scanCodeTable[263] = new KeyScanCodeV2("BTN_START",                         "BUTTON_8",                             KeyScanCodeCategory.Gamepad,        "Start",            0x2DA1, "",     PCKeyCategory.Gamepad);
            // Both thumb clicks share the label "Click" and the same numeric argument. Only the
            // first name tells them apart.
            scanCodeTable[264] = new KeyScanCodeV2("BTN_LEFT_THUMB",                    "BUTTON_9",                             KeyScanCodeCategory.Gamepad,        "Click",            0x2DA3, "",     PCKeyCategory.Gamepad);
            scanCodeTable[265] = new KeyScanCodeV2("BTN_RIGHT_THUMB",                   "BUTTON_10",                            KeyScanCodeCategory.Gamepad,        "Click",            0x2DA3, "",     PCKeyCategory.Gamepad);
            // The label "Home" is also used by DIK_HOME at 199. The index or the first name is
            // what tells them apart.
            scanCodeTable[266] = new KeyScanCodeV2("BTN_XBOX",                          "BUTTON_11",                            KeyScanCodeCategory.Gamepad,        "Home",             0x2DA4, "",     PCKeyCategory.Gamepad);
            // BUTTON_12 at 267 is the last numbered alias. For these twelve entries the alias
            // number equals the index minus 255, for example 267 - 255 = 12.
            scanCodeTable[267] = new KeyScanCodeV2("BTN_СAPTURE",                       "BUTTON_12",                            KeyScanCodeCategory.Gamepad,        "Capture",          0x2DA7, "",     PCKeyCategory.Gamepad);
            // Index 268 stays Empty, so the d-pad block starts at 269. Lookups by index depend on
            // that gap.
            scanCodeTable[268] = new KeyScanCodeV2("",                                  "",                                     KeyScanCodeCategory.Empty,          null,               null);
            // From the d-pad on, the alias repeats the first name, not a BUTTON_n number.
            scanCodeTable[269] = new KeyScanCodeV2("BTN_DPAD_UP",                       "BTN_DPAD_UP",                          KeyScanCodeCategory.Gamepad,        "Up",               0x2B27, "",     PCKeyCategory.Gamepad);
            // The d-pad labels Up, Down, Left and Right repeat the arrow-key labels at 200, 208,
            // 203 and 205.
            scanCodeTable[270] = new KeyScanCodeV2("BTN_DPAD_DOWN",                     "BTN_DPAD_DOWN",                        KeyScanCodeCategory.Gamepad,        "Down",             0x2B28, "",     PCKeyCategory.Gamepad);
            scanCodeTable[271] = new KeyScanCodeV2("BTN_DPAD_LEFT",                     "BTN_DPAD_LEFT",                        KeyScanCodeCategory.Gamepad,        "Left",             0x2B29, "",     PCKeyCategory.Gamepad);
            scanCodeTable[272] = new KeyScanCodeV2("BTN_DPAD_RIGHT",                    "BTN_DPAD_RIGHT",                       KeyScanCodeCategory.Gamepad,        "Right",            0x2B2A, "",     PCKeyCategory.Gamepad);
            // The triggers are stored as digital Gamepad entries at 273 and 274, after the d-pad
            // and before the stick directions.
            scanCodeTable[273] = new KeyScanCodeV2("BTN_LEFT_TRIGGER",                  "BTN_LEFT_TRIGGER",                     KeyScanCodeCategory.Gamepad,        "LT",               0x2E29, "",     PCKeyCategory.Gamepad);
            scanCodeTable[274] = new KeyScanCodeV2("BTN_RIGHT_TRIGGER",                 "BTN_RIGHT_TRIGGER",                    KeyScanCodeCategory.Gamepad,        "RT",               0x2E2B, "",     PCKeyCategory.Gamepad);

            // Stick directions are Gamepad entries, but they filter as GamepadStick, separate from
            // plain buttons.
            scanCodeTable[275] = new KeyScanCodeV2("BTN_LEFT_THUMBSTICK_UP", "BTN_LEFT_THUMBSTICK_UP", KeyScanCodeCategory.Gamepad, "Left Stick Up", 0x2DCB, "", PCKeyCategory.GamepadStick);
            // Each stick takes four slots in the order up, down, left, right. For the left stick,
            // up is 275, so left is 275 + 2 = 277.
            scanCodeTable[276] = new KeyScanCodeV2("BTN_LEFT_THUMBSTICK_DOWN", "BTN_LEFT_THUMBSTICK_DOWN", KeyScanCodeCategory.Gamepad, "Left Stick Down", 0x2DCC, "", PCKeyCategory.GamepadStick);
            scanCodeTable[277] = new KeyScanCodeV2("BTN_LEFT_THUMBSTICK_LEFT", "BTN_LEFT_THUMBSTICK_LEFT", KeyScanCodeCategory.Gamepad, "Left Stick Left", 0x2DCD, "", PCKeyCategory.GamepadStick);
            scanCodeTable[278] = new KeyScanCodeV2("BTN_LEFT_THUMBSTICK_RIGHT", "BTN_LEFT_THUMBSTICK_RIGHT", KeyScanCodeCategory.Gamepad, "Left Stick Right", 0x2DCE, "", PCKeyCategory.GamepadStick);


            // The right stick block starts four slots after the left one, at 275 + 4 = 279, and
            // keeps the same direction order.
            scanCodeTable[279] = new KeyScanCodeV2("BTN_RIGHT_THUMBSTICK_UP", "BTN_RIGHT_THUMBSTICK_UP", KeyScanCodeCategory.Gamepad, "Right Stick Up", 0x2DCF, "", PCKeyCategory.GamepadStick);
            scanCodeTable[280] = new KeyScanCodeV2("BTN_RIGHT_THUMBSTICK_DOWN", "BTN_RIGHT_THUMBSTICK_DOWN", KeyScanCodeCategory.Gamepad, "Right Stick Down", 0x2DD0, "", PCKeyCategory.GamepadStick);
            scanCodeTable[281] = new KeyScanCodeV2("BTN_RIGHT_THUMBSTICK_LEFT", "BTN_RIGHT_THUMBSTICK_LEFT", KeyScanCodeCategory.Gamepad, "Right Stick Left", 0x2DD1, "", PCKeyCategory.GamepadStick);
            scanCodeTable[282] = new KeyScanCodeV2("BTN_RIGHT_THUMBSTICK_RIGHT", "BTN_RIGHT_THUMBSTICK_RIGHT", KeyScanCodeCategory.Gamepad, "Right Stick Right", 0x2DD2, "", PCKeyCategory.GamepadStick);


            // Single-finger touchpad gestures filter as GamepadTouchpad. Multi-tap, zoom and
            // two-finger swipes are Blacklist instead.
            scanCodeTable[283] = new KeyScanCodeV2("BTN_TOUCHPAD_TAP_LEFT", "BTN_TOUCHPAD_TAP_LEFT", KeyScanCodeCategory.Gamepad, "Left tap", 0x2BF2, "", PCKeyCategory.GamepadTouchpad);
            // The three single taps, left, right and center, take 283 to 285 and filter as
            // GamepadTouchpad.
            scanCodeTable[284] = new KeyScanCodeV2("BTN_TOUCHPAD_TAP_RIGHT", "BTN_TOUCHPAD_TAP_RIGHT", KeyScanCodeCategory.Gamepad, "Right tap", 0x2BF3, "", PCKeyCategory.GamepadTouchpad);
            scanCodeTable[285] = new KeyScanCodeV2("BTN_TOUCHPAD_TAP_CENTER", "BTN_TOUCHPAD_TAP_CENTER", KeyScanCodeCategory.Gamepad, "Center tap", 0x2BF4, "", PCKeyCategory.GamepadTouchpad);
            // Multi-tap at 286 is still a Gamepad entry, but its filter category is Blacklist.
            scanCodeTable[286] = new KeyScanCodeV2("BTN_TOUCHPAD_MULTI_TAP", "BTN_TOUCHPAD_MULTI_TAP", KeyScanCodeCategory.Gamepad, "Multi-tap", 0x2BF5, "", PCKeyCategory.Blacklist);
            // Zoom in and zoom out, at 287 and 288, are both in the Blacklist category.
            scanCodeTable[287] = new KeyScanCodeV2("BTN_TOUCHPAD_ZOOM_IN", "BTN_TOUCHPAD_ZOOM_IN", KeyScanCodeCategory.Gamepad, "Touchpad zoom in", 0x2BF6, "", PCKeyCategory.Blacklist);
            scanCodeTable[288] = new KeyScanCodeV2("BTN_TOUCHPAD_ZOOM_OUT", "BTN_TOUCHPAD_ZOOM_OUT", KeyScanCodeCategory.Gamepad, "Touchpad zoom out", 0x2BF7, "", PCKeyCategory.Blacklist);
            // One-finger swipes take 289 to 292 in the order up, down, left, right, the same order
            // as the stick blocks.
            scanCodeTable[289] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP", "BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP", KeyScanCodeCategory.Gamepad, "Touchpad swipe one finger up", 0x2BF8, "", PCKeyCategory.GamepadTouchpad);
            scanCodeTable[290] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN", "BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN", KeyScanCodeCategory.Gamepad, "Touchpad swipe one finger down", 0x2BF9, "", PCKeyCategory.GamepadTouchpad);
            scanCodeTable[291] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT", "BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT", KeyScanCodeCategory.Gamepad, "Touchpad swipe one finger left", 0x2BFA, "", PCKeyCategory.GamepadTouchpad);
            scanCodeTable[292] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT", "BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT", KeyScanCodeCategory.Gamepad, "Touchpad swipe one finger right", 0x2BFB, "", PCKeyCategory.GamepadTouchpad);
            // Each two-finger swipe sits four slots after its one-finger counterpart, for example
            // up at 289 + 4 = 293. These four are Blacklist.
            scanCodeTable[293] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP", "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP", KeyScanCodeCategory.Gamepad, "Touchpad swipe two fingers up", 0x2BFC, "", PCKeyCategory.Blacklist);
            scanCodeTable[294] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN", "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN", KeyScanCodeCategory.Gamepad, "Touchpad swipe two fingers down", 0x2BFD, "", PCKeyCategory.Blacklist);
            scanCodeTable[295] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT", "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT", KeyScanCodeCategory.Gamepad, "Touchpad swipe two fingers left", 0x2BFE, "", PCKeyCategory.Blacklist);
            scanCodeTable[296] = new KeyScanCodeV2("BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT", "BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT", KeyScanCodeCategory.Gamepad, "Touchpad swipe two fingers right", 0x2BFF, "", PCKeyCategory.Blacklist);


            // Touchpad direction entries are all in the Blacklist filter category.
            scanCodeTable[297] = new KeyScanCodeV2("BTN_TOUCH_LEFT", "BTN_TOUCH_LEFT", KeyScanCodeCategory.Gamepad, "Touchpad left direction", 0x2E8A, "", PCKeyCategory.Blacklist);
            // The touch-direction block runs left, up, right, down across 297 to 300. This differs
            // from the up, down, left, right order of the stick and swipe blocks, so index
            // arithmetic from one block does not carry over to this one.
            scanCodeTable[298] = new KeyScanCodeV2("BTN_TOUCH_UP", "BTN_TOUCH_UP", KeyScanCodeCategory.Gamepad, "Touchpad up direction", 0x2E8B, "", PCKeyCategory.Blacklist);
            scanCodeTable[299] = new KeyScanCodeV2("BTN_TOUCH_RIGHT", "BTN_TOUCH_RIGHT", KeyScanCodeCategory.Gamepad, "Touchpad right direction", 0x2E8C, "", PCKeyCategory.Blacklist);
            scanCodeTable[300] = new KeyScanCodeV2("BTN_TOUCH_DOWN", "BTN_TOUCH_DOWN", KeyScanCodeCategory.Gamepad, "Touchpad down direction", 0x2E8D, "", PCKeyCategory.Blacklist);

            // Flick entries are appended after the touchpad block at 301 and 302, not grouped with
            // the other mouse-analog entries at 240 to 247. Index order is therefore not grouped
            // by category.
            scanCodeTable[301] = new KeyScanCodeV2("MOUSE_FLICK_LEFT", "", KeyScanCodeCategory.MouseAnalog, "Flick Left", 0x2FE4, "", PCKeyCategory.MouseAnalog);
            // Flick Right at 302 sits directly after Flick Left at 301. Both use the MouseAnalog
            // category and filter.
            scanCodeTable[302] = new KeyScanCodeV2("MOUSE_FLICK_RIGHT", "", KeyScanCodeCategory.MouseAnalog, "Flick Right", 0x2FE5, "", PCKeyCategory.MouseAnalog);
            // Index 303 is the last slot the array holds.
            scanCodeTable[303] = new KeyScanCodeV2("BTN_TOUCH_CLICK", "BTN_TOUCH_CLICK", KeyScanCodeCategory.Gamepad, "Touch click", 0x2DDD, "", PCKeyCategory.Gamepad);

            // The virtual gyro axes a button can drive (pitch, roll, yaw, each way). The compiler
            // sends them as gyro commands 108-113 (FindVirtualGyroCommandByKeyScanCode), not by
            // table position; the positions 304-309 and the names are this project's own choice.
            scanCodeTable[304] = new KeyScanCodeV2("VIRTUAL_GYRO_PITCH_PLUS", "", KeyScanCodeCategory.Gamepad, "Gyro pitch +", null, PCKeyCategory.Gamepad);
            // Pitch, roll and yaw each take a plus slot and then a minus slot. For an index i from
            // 304 to 309, the axis is (i - 304) / 2 and the sign is plus when i - 304 is even. For
            // 307, 307 - 304 = 3 gives axis 1, roll, and since 3 is odd the sign is minus.
            scanCodeTable[305] = new KeyScanCodeV2("VIRTUAL_GYRO_PITCH_MINUS", "", KeyScanCodeCategory.Gamepad, "Gyro pitch -", null, PCKeyCategory.Gamepad);
            scanCodeTable[306] = new KeyScanCodeV2("VIRTUAL_GYRO_ROLL_PLUS", "", KeyScanCodeCategory.Gamepad, "Gyro roll +", null, PCKeyCategory.Gamepad);
            scanCodeTable[307] = new KeyScanCodeV2("VIRTUAL_GYRO_ROLL_MINUS", "", KeyScanCodeCategory.Gamepad, "Gyro roll -", null, PCKeyCategory.Gamepad);
            scanCodeTable[308] = new KeyScanCodeV2("VIRTUAL_GYRO_YAW_PLUS", "", KeyScanCodeCategory.Gamepad, "Gyro yaw +", null, PCKeyCategory.Gamepad);
            // Yaw minus at 309 fills the final slot. Every index from 0 to 309 is assigned exactly
            // once in this constructor, so no slot of the published table is null.
            scanCodeTable[309] = new KeyScanCodeV2("VIRTUAL_GYRO_YAW_MINUS", "", KeyScanCodeCategory.Gamepad, "Gyro yaw -", null, PCKeyCategory.Gamepad);

            // The table is published only after every slot is filled, so readers never see a
            // partly built array.
            SCAN_CODE_TABLE = scanCodeTable;
        }

        #endregion
    }
}
