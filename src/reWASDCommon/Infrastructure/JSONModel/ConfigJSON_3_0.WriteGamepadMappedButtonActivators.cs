/*
 * Turns one gamepad button binding into reWASD 3.0 JSON mappings, one for each press type in the
 * binding's activator dictionary, and appends them to the profile's mapping list. It first
 * resolves the JSON root and, for shift bindings, the matching shift entry. It then gets a mask
 * id: it reuses or creates a single-button mask, or takes the caller's complex mask id. For each
 * press type it builds a Condition from the mask and activator, chooses a mode through
 * ConvertMacroSequenceType or ConvertMacroSequenceTypeActivator, and writes timing params. It then
 * fills the Macros step list, either from the virtual mapped key or by walking the recorded macro
 * steps. State touched along the way includes _maskItemConditionDictionary (its count gives a new
 * mask id), the mask list, the user command list and the shift's UnheritableMasks list.
 */
using XBEliteWPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon;
using RewasdJson = reWASDConfigJSON_3_0;

namespace reWASDCommon.Infrastructure.JSONModel
{
	public partial class ConfigJSON_3_0
	{
        #region Converters reWASD_3_0

        /// <summary>
        /// Writes one JSON mapping per press type (long, double, triple, start, release) of a
        /// gamepad button into the profile's mapping list. Each mapping's condition points at a
        /// mask id for the button; the shift id is set only when isShift is true. When complexMask
        /// is true, the caller supplies the mask id in complexMaskCounter and no single-button mask
        /// is looked up or created.
        /// </summary>
        private void WriteGamepadMappedButtonActivators(byte deviceIndex, XBBinding binding, bool isShift,
            reWASDCommon.Enums.ShiftModificatorNum shiftNum = reWASDCommon.Enums.ShiftModificatorNum.Shift1, bool complexMask = false, uint complexMaskCounter = 0U)
        {
            // When there is no JSON object, nothing is written and the method returns without
            // error.
            var jsonObject = this.JsonGet(false);

            // A null root ends the export before any shift, mask or mapping lookup runs. No mask
            // is then created for a binding whose mappings could not be stored anywhere.
            if (jsonObject == null)
            {
                return;
            }

            // shift stays null for non-shift bindings. The no-inheritance branch further down
            // checks this null before touching UnheritableMasks, because unheritable masks can
            // only be recorded on a shift entry.
            RewasdJson.ShiftShift shift = null;

            // The shift lookup runs before any mask is created. A shift binding whose shift entry
            // is missing therefore stops here without adding a new mask to the mask list.
            if (isShift)
            {
                // For a shift binding the shift entry must already exist. The method returns early
                // without writing anything if the shift list or the matching shift is absent.
                var shiftList = this.JsonGetShiftList(ref jsonObject, true);
                
                if (shiftList == null)
                {
                    return;
                }
                
                // Shift ids in the JSON are 1-based: ShiftModificatorNum.Shift1 is stored as id 1,
                // Shift2 as 2, and so on. The same +1 is applied to Condition.ShiftId below, so
                // the two must stay in step.
                shift = shiftList.Find(x => x.ShiftShift.Id == (int) shiftNum + 1).ShiftShift;
                
                // The shift entry kept here is the one whose id matches shiftNum. The
                // no-inheritance branch later appends mask ids to its UnheritableMasks list, so it
                // must be the same shift the conditions point at.
                if (shift == null)
                {
                    return;
                }
            }

            // The commands list is fetched here only so user-command steps below can check it for
            // null; command ids themselves are resolved through GetUserCommandId.
            var mappingList = this.JsonGetMappingList(ref jsonObject, true);
            var commandsList = this.JsonGetUserCommandsList(ref jsonObject, true);

            // maskCounter is set once per call and shared by every mapping this binding produces.
            // The press types are told apart only by the Activator written into each condition,
            // not by separate masks.
            uint maskCounter;

            // With complexMask false, the id is tied to this device index and button through
            // GetSingleButtonMaskCounter. A nonzero result is used as is, and the mask list is not
            // fetched or touched in that case.
            if (!complexMask)
            {
                // A return value of 0 means no single-button mask exists yet for this device and
                // button, so a new one is created below.
                maskCounter = this.GetSingleButtonMaskCounter(deviceIndex, binding.GamepadButton);
                
                if (maskCounter == 0)
                {
                    // The new mask id is the count of known mask conditions plus one. With 4 masks
                    // registered, the new id is 5. This keeps ids 1-based and assumes the
                    // dictionary holds ids 1..n with no gaps.
                    maskCounter = (uint)(_maskItemConditionDictionary.Count + 1);

                    // The mask list is fetched only when a new mask must be written. It is passed
                    // by ref, so the add call may replace or create the list reference as well as
                    // append to it.
                    var maskList = this.JsonGetMaskList(ref jsonObject, true);

                    // If the mask cannot be added, no mapping may refer to it, so the method stops
                    // before writing any mapping.
                    if (!this.JsonAddGamepadSingleButtonMask(deviceIndex, ref maskList, maskCounter, binding.GamepadButton))
                    {
                        return;
                    }
                }
            }
            else
            {
                // In complex mode the caller's id goes straight into every condition. No mask
                // entry is looked up, created or checked here.
                maskCounter = complexMaskCounter;
            }

            // Mask id 0 is never valid. This check also catches a caller passing complexMask with
            // a zero counter.
            if (maskCounter == 0)
            {
                return;
            }

            // Each dictionary entry is one press type of the button. Its value carries the macro
            // sequence, mapped key, description, rumble flag and turbo and toggle flags read
            // below. Entries are handled one after another. Most early exits use continue and drop
            // only the current press type, but the no-inheritance return further down ends the
            // whole loop.
            foreach (var keyValuePair in binding.ActivatorXBBindingDictionary)
            {
                    // Press types with no macro steps, no virtual mapping and no description have
                    // nothing to export and are skipped.
                    if (keyValuePair.Value.MacroSequence.Count != 0 || keyValuePair.Value.IsVirtualMappingPresent || keyValuePair.Value.IsDescriptionPresent)
                    {
                        // Single-activator sequences are not written as mappings by this method.
                        if (!keyValuePair.Value.MacroSequence.IsSingleActivator)
                        {
                            // A new Mapping is built for each press type, so no condition, params
                            // or steps from the previous entry carry over into this one.
                            var macro = new RewasdJson.Mapping();

                            // Condition and Mask are null on a freshly built Mapping, so they are
                            // created before their fields are set.
                            if (macro.Condition == null)
                            {
                                macro.Condition = new RewasdJson.Condition();
                            }

                            // Non-shift mappings leave ShiftId at the default value of the new
                            // Condition. With isShift true and Shift2, the condition stores 2, the
                            // same id used to find the shift entry above.
                            if (isShift)
                            {
                                macro.Condition.ShiftId = (int)shiftNum + 1;
                            }

                            if (macro.Condition.Mask == null)
                            {
                                macro.Condition.Mask = new RewasdJson.ConditionMask();
                            }

                            // All mappings of this binding share this mask id. The Activator set
                            // in the switch below is what marks a mapping as long, double, triple,
                            // start or release.
                            macro.Condition.Mask.Id = maskCounter;

                            if (keyValuePair.Value.MacroSequence.Count > 0)
                            {
                                // This normalises the source binding's macro keys in place before
                                // export. The binding itself is changed, not a copy.
                                keyValuePair.Value.MacroSequence.FixMacroSequenceKeys();
                            }

                            // With an empty macro, the sequence type is chosen below from the
                            // mapped key instead of from the sequence.
                            reWASDCommon.Infrastructure.Enums.MacroSequenceType newMacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;

                            if (keyValuePair.Value.MacroSequence.Count > 0)
                            {
                                // newMacroSequenceType feeds the mode converters. It also decides
                                // whether the virtual mapping below emits a Down and Up pair or a
                                // single held step. The Start and Release skip check reads the
                                // sequence's own type instead.
                                newMacroSequenceType = keyValuePair.Value.MacroSequence.MacroSequenceType;
                            }

                            // An empty sequence whose mapped key is neither a real scan code nor a
                            // user command keeps the Onetime default set above. This happens, for
                            // example, with NoMap or a description-only entry.
                            if (keyValuePair.Value.MacroSequence.Count == 0)
                            {
                                // A plain key mapped on long, double or triple press is held until
                                // release. On any other press type it fires once.
                                if (keyValuePair.Value.MappedKey is KeyScanCodeV2 key && key != KeyScanCodeV2.NoMap)
                                {
                                    // Example: a keyboard key mapped on a Long press becomes
                                    // HoldUntilRelease. If the converter accepts that, the virtual
                                    // mapping later writes one step with no action instead of a
                                    // Down followed by an Up.
                                    if (keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Long ||
                                        keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Double ||
                                        keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Triple)
                                    {
                                        newMacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                                    }
                                    else
                                    {
                                        // Start and Release land here. A key mapped on a Start
                                        // press is therefore Onetime, and the virtual mapping
                                        // emits a Down step and then an Up step for it.
                                        newMacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
                                    }
                                }

                                // A user command always fires once, whatever the press type.
                                if (keyValuePair.Value.MappedKey is BaseRewasdUserCommand)
                                {
                                    newMacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
                                }
                            }

                            // This switch sets the JSON activator type from the press type and
                            // filters out combinations that are not exported. A continue inside a
                            // case moves on to the next dictionary entry, not just out of the
                            // switch, so that press type's mapping is never added.
                            switch (keyValuePair.Value.MacroSequence.ActivatorType)
                            {
                                case reWASDCommon.Enums.ActivatorType.Long:
                                    // Long, Double and Triple have no skip check in this switch.
                                    // Whether their sequence type, turbo and toggle can be
                                    // expressed is decided later, when ConvertMacroSequenceType
                                    // runs.
                                    macro.Condition.Mask.Activator = new RewasdJson.Activator
                                    {
                                        Type = RewasdJson.ActivatorType.Long
                                    };

                                    break;

                                case reWASDCommon.Enums.ActivatorType.Double:
                                    macro.Condition.Mask.Activator = new RewasdJson.Activator
                                    {
                                        Type = RewasdJson.ActivatorType.Double
                                    };

                                    break;

                                case reWASDCommon.Enums.ActivatorType.Triple:
                                    macro.Condition.Mask.Activator = new RewasdJson.Activator
                                    {
                                        Type = RewasdJson.ActivatorType.Triple
                                    };

                                    break;

                                case reWASDCommon.Enums.ActivatorType.Start:

                                    // Start is not exported when a non-empty macro is
                                    // hold-until-release, or when turbo is on. The && binds
                                    // tighter than ||, so turbo alone is enough to skip.
                                    if (keyValuePair.Value.MacroSequence.Count > 0 &&
                                        keyValuePair.Value.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease ||
                                        keyValuePair.Value.turboFlagForCompiler)
                                    {
                                        // Because the mapping is added to mappingList only at the
                                        // end of the iteration, skipping here leaves nothing
                                        // partial behind. The mask id chosen above stays in place
                                        // for the other press types.
                                        continue;
                                    }

                                    // Start reaches this point for empty sequences without turbo,
                                    // and for recorded macros that are not hold-until-release and
                                    // have no turbo.
                                    macro.Condition.Mask.Activator = new RewasdJson.Activator
                                    {
                                        Type = RewasdJson.ActivatorType.Start
                                    };

                                    break;

                                case reWASDCommon.Enums.ActivatorType.Release:

                                    // The same skip rule as Start applies to Release: a non-empty
                                    // hold-until-release macro, or turbo on its own, drops the
                                    // press type.
                                    if (keyValuePair.Value.MacroSequence.Count > 0 &&
                                        keyValuePair.Value.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease ||
                                        keyValuePair.Value.turboFlagForCompiler)
                                    {
                                        continue;
                                    }

                                    // Release passes the same filter as Start. A mapping built
                                    // here for a key gets a Down and Up pair, because its sequence
                                    // type was set to Onetime above.
                                    macro.Condition.Mask.Activator = new RewasdJson.Activator
                                    {
                                        Type = RewasdJson.ActivatorType.Release
                                    };

                                    break;

                                default:
                                    // Press types other than the five listed produce no mapping.
                                    continue;
                            }

                            if (macro.Condition.Mask.Activator != null)
                            {
                                // A blank description leaves the mapping's Description field at
                                // its default instead of storing an empty string.
                                if (!string.IsNullOrEmpty(keyValuePair.Value.Description))
                                {
                                    macro.Description = keyValuePair.Value.Description;
                                }

                                // Two converters are used. The multi-press types go through
                                // ConvertMacroSequenceType, which reports failure through its bool
                                // result. Start and Release go through
                                // ConvertMacroSequenceTypeActivator, which returns the mode
                                // directly with no failure result.
                                if (keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Long ||
                                    keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Double ||
                                    keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Triple)
                                {
                                    // If long, double or triple press cannot be converted to a
                                    // JSON mode, that press type is dropped entirely.
                                    if (!ConvertMacroSequenceType(keyValuePair.Value.MacroSequence.ActivatorType,
                                        newMacroSequenceType,
                                        out var resultActivatorType,
                                        keyValuePair.Value.turboFlagForCompiler,
                                        keyValuePair.Value.toggleFlagForCompiler,
                                        keyValuePair.Value.MacroSequence.RepeatCount))
                                    {
                                        // Dropping the entry here writes nothing, since the Macros
                                        // list and mappingList are not touched until later in the
                                        // iteration.
                                        continue;
                                    }

                                    // resultActivatorType is the out value of the conversion and
                                    // is only read after the call has returned true.
                                    macro.Condition.Mask.Activator.Mode = resultActivatorType;

                                    // Onetime mode always carries expert = true in its params.
                                    // Params are created on demand because they start null.
                                    if (macro.Condition.Mask.Activator.Mode == RewasdJson.Mode.Onetime)
                                    {
                                        if (macro.Condition.Mask.Activator.Params == null)
                                        {
                                            macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                        }

                                        macro.Condition.Mask.Activator.Params.expert = true;
                                    }
                                }
                                else
                                {
                                    // This converter receives the same five inputs as
                                    // ConvertMacroSequenceType: press type, chosen sequence type,
                                    // turbo, toggle and repeat count.
                                    var resultActivatorType = this.ConvertMacroSequenceTypeActivator(keyValuePair.Value.MacroSequence.ActivatorType,
                                        newMacroSequenceType,
                                        keyValuePair.Value.turboFlagForCompiler,
                                        keyValuePair.Value.toggleFlagForCompiler,
                                        keyValuePair.Value.MacroSequence.RepeatCount);

                                    // Only Start and Release reach this branch with a mode; any
                                    // other type is dropped here.
                                    switch (keyValuePair.Value.MacroSequence.ActivatorType)
                                    {
                                        case reWASDCommon.Enums.ActivatorType.Start:
                                        case reWASDCommon.Enums.ActivatorType.Release:
                                            macro.Condition.Mask.Activator.Mode = resultActivatorType;

                                            // Onetime from this converter gets the same expert
                                            // flag as Onetime from the multi-press converter, so
                                            // both paths write Onetime params the same way.
                                            if (resultActivatorType == RewasdJson.Mode.Onetime)
                                            {
                                                if (macro.Condition.Mask.Activator.Params == null)
                                                {
                                                    macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                                }

                                                macro.Condition.Mask.Activator.Params.expert = true;
                                            }

                                            break;

                                        default:
                                            continue;
                                    }
                                }

                                // Repeat count and interval apply only to plain mappings. Turbo
                                // writes its own pause, and toggle writes no timing params here.
                                if (!keyValuePair.Value.turboFlagForCompiler && !keyValuePair.Value.toggleFlagForCompiler)
                                {
                                    // IsOnetime, RepeatCount and RepeatInterval are read from the
                                    // sequence itself, not from newMacroSequenceType. An empty
                                    // sequence whose local type was switched to HoldUntilRelease
                                    // above is therefore judged by its own IsOnetime value.
                                    if (keyValuePair.Value.MacroSequence.IsOnetime &&
                                        keyValuePair.Value.MacroSequence.RepeatCount > 1)
                                    {
                                        // Params is created on demand by each block that needs it.
                                        // A mapping with no repeat, pause, delay or expert setting
                                        // keeps Params null.
                                        if (macro.Condition.Mask.Activator.Params == null)
                                        {
                                            macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                        }

                                        // The repeat count is written only when it is above 1 and
                                        // is capped at 9999; for example, 12000 is stored as 9999.
                                        macro.Condition.Mask.Activator.Params.times =
                                            keyValuePair.Value.MacroSequence.RepeatCount <= 9999
                                                ? keyValuePair.Value.MacroSequence.RepeatCount
                                                : 9999;
                                    }

                                    // A RepeatInterval of 0 writes no pause. For example, an
                                    // interval of 500 is stored as pause 500.
                                    if (keyValuePair.Value.MacroSequence.IsOnetime &&
                                        keyValuePair.Value.MacroSequence.RepeatInterval > 0)
                                    {
                                        if (macro.Condition.Mask.Activator.Params == null)
                                        {
                                            macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                        }

                                        // The repeat interval is capped at 2550, so 3000 is stored
                                        // as 2550. Note that turbo also writes into the same pause
                                        // field.
                                        if (keyValuePair.Value.MacroSequence.RepeatInterval <= 2550)
                                        {
                                            // The limit includes 2550 itself, so only values above
                                            // it are replaced by the cap in the else branch.
                                            int value = keyValuePair.Value.MacroSequence.RepeatInterval;
                                            macro.Condition.Mask.Activator.Params.pause = value;
                                        }
                                        else
                                        {
                                            macro.Condition.Mask.Activator.Params.pause = 2550;
                                        }
                                    }
                                }
                                else
                                {
                                    // Toggle without turbo reaches this else branch and writes
                                    // nothing. A toggled mapping therefore carries no repeat count
                                    // and no repeat pause from this section.
                                    if (keyValuePair.Value.turboFlagForCompiler)
                                    {
                                        // A turbo delay is written only in the range 1..60000. A
                                        // value of 0 or above 60000 leaves pause unset, and the
                                        // consumer's default applies.
                                        if (keyValuePair.Value.TurboDelay > 0 && keyValuePair.Value.TurboDelay <= 60000)
                                        {
                                            if (macro.Condition.Mask.Activator.Params == null)
                                            {
                                                macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                            }

                                            // Example: TurboDelay 50 is stored as pause 50. The
                                            // repeat interval block above is skipped for turbo
                                            // mappings, so the turbo delay is the only value
                                            // written into pause.
                                            uint turboValue = keyValuePair.Value.TurboDelay;
                                            macro.Condition.Mask.Activator.Params.pause = turboValue;
                                        }
                                    }
                                }

                                // Key delay is considered for real macros, for mappings without a
                                // virtual key, and for no-inheritance mappings.
                                if (keyValuePair.Value.MacroSequence.Count != 0 ||
                                    !keyValuePair.Value.IsVirtualMappingPresent ||
                                    keyValuePair.Value.MappedKey == KeyScanCodeV2.NoInheritance)
                                {
                                    // Hold-until-release macros get no key delay.
                                    if (keyValuePair.Value.MacroSequence.Count <= 0 ||
                                        !keyValuePair.Value.MacroSequence.IsHoldUntilRelease)
                                    {
                                        // A delay of 10 is never written, so 10 acts as the
                                        // default. Only values 0..500 other than 10 are stored;
                                        // for example, 20 is written, while 10 and 600 are not.
                                        if (keyValuePair.Value.MacroSequence.KeyDelay >= 0 &&
                                            keyValuePair.Value.MacroSequence.KeyDelay <= 500 &&
                                            keyValuePair.Value.MacroSequence.KeyDelay != 10)
                                        {
                                            if (macro.Condition.Mask.Activator.Params == null)
                                            {
                                                macro.Condition.Mask.Activator.Params = new RewasdJson.ActivatorParams();
                                            }

                                            int value = keyValuePair.Value.MacroSequence.KeyDelay;
                                            // Example: KeyDelay 0 is stored as delay 0, because
                                            // the range check includes 0 and only 10 is excluded.
                                            // KeyDelay 20 is stored as 20.
                                            macro.Condition.Mask.Activator.Params.delay = value;
                                        }
                                    }
                                }

                                // The Macros list is created only when there is a macro or a
                                // virtual mapping. Later Add calls rely on it, and rumble uses ?.
                                // because the list may stay null.
                                if (keyValuePair.Value.MacroSequence.Count > 0 || keyValuePair.Value.MacroSequence.Count == 0 && keyValuePair.Value.IsVirtualMappingPresent)
                                {
                                    if (macro.Macros == null)
                                    {
                                        macro.Macros = new List<RewasdJson.RewasdJso>();
                                    }
                                }

                                // The virtual mapped key becomes steps only when the sequence is
                                // empty. The recorded-step loop further down has no iterations in
                                // that case, so the two sources never add steps to the same
                                // mapping.
                                if (keyValuePair.Value.MacroSequence.Count == 0 && keyValuePair.Value.IsVirtualMappingPresent)
                                {
                                    // A no-inheritance mapping adds no macro step. Instead, the
                                    // mask id is recorded in the shift's unheritable list.
                                    if (keyValuePair.Value.MappedKey == KeyScanCodeV2.NoInheritance)
                                    {
                                        if (shift == null)
                                        {
                                            // This return, rather than continue, abandons every
                                            // remaining press type of the binding, including
                                            // mappings not yet added.
                                            return;
                                        }

                                        // The list is created on first use for this shift entry.
                                        if (shift.UnheritableMasks == null)
                                        {
                                            shift.UnheritableMasks = new List<long>();
                                        }

                                        // Add appends without checking for an existing entry. The
                                        // same mask id can therefore appear more than once if
                                        // several press types of one button use no-inheritance.
                                        // The mapping itself is still added at the end, with its
                                        // empty Macros list turned into null.
                                        shift.UnheritableMasks.Add(maskCounter);
                                    }
                                    else
                                    {
                                        // IsValid is checked before GetIndex, so keyId is only
                                        // computed for valid codes. A mapped key that is a scan
                                        // code but not valid goes to the else branch. That branch
                                        // only handles user commands, so such a key yields no
                                        // step.
                                        if (keyValuePair.Value.MappedKey is KeyScanCodeV2 scanCodeKey && KeyScanCodeV2.IsValid(scanCodeKey))
                                        {
                                            // The scan-code index is narrowed to a byte, so keyId
                                            // is always in 0..255. It indexes SCAN_CODE_TABLE and
                                            // feeds the mouse button offset below.
                                            uint keyId = (byte)KeyScanCodeV2.GetIndex(scanCodeKey);

                                            // The gamepad block and the keyboard and mouse block
                                            // below are separate ifs, not else branches. Each
                                            // block adds its own steps based on the flags the scan
                                            // code reports.
                                            if (keyValuePair.Value.MappedKey.IsGamepad)
                                            {
                                                // BTN_EMPTY means the scan code has no matching
                                                // gamepad button, and no gamepad step is written for
                                                // it.
                                                var gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(scanCodeKey);

                                                if (gamepadButton != reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_EMPTY)
                                                {
                                                    var gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);

                                                    if (gamepadButtonDescription != null)
                                                    {
                                                        // This step stands alone for a hold-until-release
                                                        // mapping, such as a key on a Long press. For a
                                                        // Start or Release mapping it is followed by a
                                                        // matching Up step.
                                                        var macroItem = new RewasdJson.RewasdJso();

                                                        if (macroItem.Gamepad == null)
                                                        {
                                                            macroItem.Gamepad = new RewasdJson.Gamepad();
                                                        }

                                                        // For hold-until-release the action is left unset,
                                                        // giving a single held step. Otherwise an explicit
                                                        // Down is paired with an Up further below.
                                                        if (newMacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                        {
                                                            macroItem.Gamepad.Action = RewasdJson.Action.Down;
                                                        }

                                                        // A virtual key mapping always targets gamepad id 1.
                                                        // Ids here are 1-based, unlike the 0-based
                                                        // GamepadIndex used for macro steps.
                                                        macroItem.Gamepad.Id = 1;
                                                        // ButtonId is the numeric value of the GamepadButton
                                                        // enum. Recorded gamepad steps further down use the
                                                        // same encoding.
                                                        macroItem.Gamepad.ButtonId = (int)gamepadButton;

                                                        if (gamepadButton.IsAnyStickDirection())
                                                        {
                                                            // 32767 is full deflection on a signed 16-bit axis,
                                                            // written as an absolute value.
                                                            macroItem.Gamepad.Value = 32767;
                                                            macroItem.Gamepad.Absolute = true;
                                                        }

                                                        if (gamepadButton.IsTouchpadSwipeOrZoom())
                                                        {
                                                            if (keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Start
                                                                || keyValuePair.Value.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Release)
                                                            {
                                                                // A swipe or zoom mapped on Start or Release drops
                                                                // the whole mapping for that press type, not just
                                                                // this step.
                                                                continue;
                                                            }

                                                            // Swipe and zoom steps store a value of 25 here.
                                                            // Recorded macro steps below store duration / 10 in
                                                            // the same field.
                                                            macroItem.Gamepad.Value = 25;
                                                        }

                                                        // The description text is looked up once and reused
                                                        // for both the Down step and the Up step.
                                                        string gamepadButtonDescriptionString = XBUtils.GetGamepadButtonDescription(gamepadButton);

                                                        if (!string.IsNullOrEmpty(gamepadButtonDescriptionString))
                                                        {
                                                            macroItem.Gamepad.Description = gamepadButtonDescriptionString;
                                                        }

                                                        // The first step is added before the Up step is
                                                        // built, so the list holds press then release in
                                                        // that order.
                                                        macro.Macros.Add(macroItem);

                                                        if (newMacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                        {
                                                            // The Up step carries id, button, action and
                                                            // description but no Value or Absolute. A stick
                                                            // direction is therefore released without a
                                                            // deflection value.
                                                            var macroItemUp = new RewasdJson.RewasdJso();

                                                            if (macroItemUp.Gamepad == null)
                                                            {
                                                                macroItemUp.Gamepad = new RewasdJson.Gamepad();
                                                            }

                                                            macroItemUp.Gamepad.Id = 1;
                                                            macroItemUp.Gamepad.ButtonId = (int)gamepadButton;
                                                            macroItemUp.Gamepad.Action = RewasdJson.Action.Up;

                                                            if (!string.IsNullOrEmpty(gamepadButtonDescriptionString))
                                                            {
                                                                macroItemUp.Gamepad.Description = gamepadButtonDescriptionString;
                                                            }

                                                            macro.Macros.Add(macroItemUp);
                                                        }
                                                    }
                                                }
                                            }

                                            // One step object serves both keyboard and mouse.
                                            // Whichever of IsKeyboard and IsMouse is true fills
                                            // its part of that same object.
                                            if (keyValuePair.Value.MappedKey.IsKeyboard || keyValuePair.Value.MappedKey.IsMouse)
                                            {
                                                var macroItem = new RewasdJson.RewasdJso();

                                                if (keyValuePair.Value.MappedKey.IsKeyboard)
                                                {
                                                    if (macroItem.Keyboard == null)
                                                    {
                                                        macroItem.Keyboard = new RewasdJson.MacroKeyboard();
                                                    }

                                                    if (newMacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                    {
                                                        macroItem.Keyboard.Action = RewasdJson.Action.Down;
                                                    }

                                                    // keyId is the byte index computed above. It serves
                                                    // as the JSON button id and as the SCAN_CODE_TABLE
                                                    // index that supplies the description text.
                                                    macroItem.Keyboard.ButtonId = keyId;
                                                    macroItem.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[(int)keyId].Description;
                                                }

                                                if (keyValuePair.Value.MappedKey.IsMouse)
                                                {
                                                    if (macroItem.Mouse == null)
                                                    {
                                                        macroItem.Mouse = new RewasdJson.MacroMouse();
                                                    }

                                                    // Only digital mouse buttons get an action and a
                                                    // button id. Direction and wheel keys fill only
                                                    // Direction or Wheel on the Mouse object.
                                                    if (keyValuePair.Value.MappedKey.IsMouseDigital)
                                                    {
                                                        if (newMacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                        {
                                                            macroItem.Mouse.Action = RewasdJson.Action.Down;
                                                        }

                                                        // Mouse button ids start at 1 from key index 248:
                                                        // index 248 gives 1 and 249 gives 2. The arithmetic
                                                        // is unsigned, so an index below 248 would wrap
                                                        // around.
                                                        macroItem.Mouse.ButtonId = keyId - 248u + 1u;
                                                    }

                                                    if (keyValuePair.Value.MappedKey.IsMouseDirection)
                                                    {
                                                        // GetMouseDirection derives a direction from the
                                                        // key's Description text. When it returns false,
                                                        // Direction stays unset, but the step is still added
                                                        // below.
                                                        if (this.GetMouseDirection(keyValuePair.Value.MappedKey.Description, out var direction))
                                                        {
                                                            macroItem.Mouse.Direction = direction;
                                                        }
                                                    }

                                                    if (keyValuePair.Value.MappedKey.IsMouseWheel)
                                                    {
                                                        if (this.GetMouseWheelDirection(keyValuePair.Value.MappedKey.Description, out var direction))
                                                        {
                                                            macroItem.Mouse.Wheel = direction;
                                                        }
                                                    }
                                                }

                                                // The step is added even when a mouse direction or
                                                // wheel lookup failed and left the Mouse object
                                                // without a value.
                                                macro.Macros.Add(macroItem);

                                                // The Up step mirrors the Down step, with the same
                                                // key, mouse button, direction or wheel, so the key
                                                // is released within the same mapping.
                                                if (newMacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                {
                                                    // The Up step is rebuilt from the mapped key rather
                                                    // than copied from macroItem, repeating the same
                                                    // flag checks and lookups so both steps describe the
                                                    // same input.
                                                    var macroItemUp = new RewasdJson.RewasdJso();

                                                    if (keyValuePair.Value.MappedKey.IsKeyboard)
                                                    {
                                                        if (macroItemUp.Keyboard == null)
                                                        {
                                                            macroItemUp.Keyboard = new RewasdJson.MacroKeyboard();
                                                        }

                                                        macroItemUp.Keyboard.Action = RewasdJson.Action.Up;
                                                        macroItemUp.Keyboard.ButtonId = keyId;
                                                        macroItemUp.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[(int)keyId].Description;
                                                    }

                                                    if (keyValuePair.Value.MappedKey.IsMouse)
                                                    {
                                                        if (macroItemUp.Mouse == null)
                                                        {
                                                            macroItemUp.Mouse = new RewasdJson.MacroMouse();
                                                        }

                                                        if (keyValuePair.Value.MappedKey.IsMouseDigital)
                                                        {
                                                            macroItemUp.Mouse.Action = RewasdJson.Action.Up;
                                                            macroItemUp.Mouse.ButtonId = keyId - 248u + 1u;
                                                        }

                                                        if (keyValuePair.Value.MappedKey.IsMouseDirection)
                                                        {
                                                            if (this.GetMouseDirection(keyValuePair.Value.MappedKey.Description, out var direction))
                                                            {
                                                                macroItemUp.Mouse.Direction = direction;
                                                            }
                                                        }

                                                        if (keyValuePair.Value.MappedKey.IsMouseWheel)
                                                        {
                                                            if (this.GetMouseWheelDirection(keyValuePair.Value.MappedKey.Description, out var direction))
                                                            {
                                                                macroItemUp.Mouse.Wheel = direction;
                                                            }
                                                        }
                                                    }

                                                    macro.Macros.Add(macroItemUp);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When the mapped key is not a valid scan code, only
                                            // user commands are handled here. Any other kind of
                                            // mapped key produces no step, and the mapping's
                                            // Macros list ends up empty.
                                            if (keyValuePair.Value.MappedKey is BaseRewasdUserCommand userCommand)
                                            {
                                                if (commandsList != null)
                                                {
                                                    // Command id 0 means the command could not be
                                                    // resolved, and no step is added in that case.
                                                    long commandId = this.GetUserCommandId(ref jsonObject, userCommand, true);

                                                    if (commandId != 0)
                                                    {
                                                        var macroItem = new RewasdJson.RewasdJso();

                                                        if (macroItem.UserCommand == null)
                                                        {
                                                            macroItem.UserCommand = new RewasdJson.UserCommand();
                                                        }

                                                        // A user command step holds only the resolved id. It
                                                        // has no action, so no Up step is paired with it,
                                                        // whatever the sequence type.
                                                        macroItem.UserCommand.Id = commandId;
                                                        macro.Macros.Add(macroItem);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // This flag ensures stick compensation is emitted at most once per
                                // mapping, even if the sequence contains several compensation
                                // entries.
                                bool isConfigSticksCompensationAdded = false;

                                // Recorded steps are translated in sequence order, so the JSON
                                // steps keep the recorded order. Each step kind is tested by its
                                // own if. A break step in a sequence that is neither Onetime nor
                                // hold-until-release ends this loop early.
                                for (int i = 0; i < keyValuePair.Value.MacroSequence.Count; i++)
                                {
                                    if (keyValuePair.Value.MacroSequence[i].IsTouchSwipe)
                                    {
                                        // The cast relies on IsTouchSwipe marking a
                                        // MacroTouchSwipe. Each step kind below uses the same
                                        // flag-then-cast pattern.
                                        var touchSwipe = (MacroTouchSwipe) keyValuePair.Value.MacroSequence[i];

                                        // Swipes with a zero duration are dropped.
                                        if (touchSwipe.GamepadButton.IsTouchpadSwipe() && touchSwipe.Duration > 0)
                                        {
                                            var deleteItem = new RewasdJson.RewasdJso();

                                            if (deleteItem.Gamepad == null)
                                            {
                                                deleteItem.Gamepad = new RewasdJson.Gamepad();
                                            }

                                            var gamepadButton = touchSwipe.GamepadButton;

                                            // Macro steps store a 0-based GamepadIndex, while the
                                            // JSON gamepad id is 1-based: index 0 becomes id 1.
                                            deleteItem.Gamepad.Id = touchSwipe.GamepadIndex + 1;
                                            deleteItem.Gamepad.ButtonId = (int)gamepadButton;
                                            // The duration is stored in tens of milliseconds using
                                            // integer division: 250 becomes 25 and 255 becomes 25.
                                            // A duration below 10 becomes 0.
                                            uint tValue = touchSwipe.Duration / 10;
                                            deleteItem.Gamepad.Value = tValue;

                                            // Unlike the virtual mapping path, this description
                                            // check compares against the empty string only.
                                            string gamepadButtonDescriptionString = XBUtils.GetGamepadButtonDescription(gamepadButton);

                                            // Only the empty string is filtered here. A null
                                            // description is still assigned, which leaves the
                                            // field null.
                                            if (gamepadButtonDescriptionString != "")
                                            {
                                                deleteItem.Gamepad.Description = gamepadButtonDescriptionString;
                                            }

                                            macro.Macros.Add(deleteItem);
                                        }
                                    }

                                    // Zoom steps follow the swipe rules: the id is GamepadIndex
                                    // plus 1, a zero duration is dropped, and the duration is
                                    // stored in tens, so 120 becomes 12.
                                    if (keyValuePair.Value.MacroSequence[i].IsTouchZoom)
                                    {
                                        var touchZoom = (MacroTouchZoom) keyValuePair.Value.MacroSequence[i];

                                        if (touchZoom.GamepadButton.IsTouchpadZoom() && touchZoom.Duration > 0)
                                        {
                                            var deleteItem = new RewasdJson.RewasdJso();

                                            if (deleteItem.Gamepad == null)
                                            {
                                                deleteItem.Gamepad = new RewasdJson.Gamepad();
                                            }

                                            var gamepadButton = touchZoom.GamepadButton;

                                            deleteItem.Gamepad.Id = touchZoom.GamepadIndex + 1;
                                            deleteItem.Gamepad.ButtonId = (int)gamepadButton;
                                            uint tValue = touchZoom.Duration / 10;
                                            deleteItem.Gamepad.Value = tValue;

                                            string gamepadButtonDescriptionString = XBUtils.GetGamepadButtonDescription(gamepadButton);

                                            if (gamepadButtonDescriptionString != "")
                                            {
                                                deleteItem.Gamepad.Description = gamepadButtonDescriptionString;
                                            }

                                            macro.Macros.Add(deleteItem);
                                        }
                                    }

                                    if (keyValuePair.Value.MacroSequence[i].IsGamepadStick)
                                    {
                                        var gamepadStick = (MacroGamepadStick) keyValuePair.Value.MacroSequence[i];

                                        // Only stick directions are written. A stick step whose
                                        // button is not a stick direction produces nothing.
                                        if (gamepadStick.GamepadButtonDescription.Button.IsAnyStickDirection())
                                        {
                                            var deleteItem = new RewasdJson.RewasdJso();

                                            if (deleteItem.Gamepad == null)
                                            {
                                                deleteItem.Gamepad = new RewasdJson.Gamepad();
                                            }

                                            // The percentage is a signed 16-bit value. A negative
                                            // value is made positive and moved to the reversed
                                            // axis before scaling: -75 on one direction becomes 75
                                            // on the opposite one.
                                            Int16 deflectionPercentage = gamepadStick.DeflectionPercentage;
                                            reWASDCommon.Infrastructure.Enums.GamepadButton gamepadButton = gamepadStick.GamepadButtonDescription.Button;

                                            // A negative deflection is written as a positive value
                                            // on the opposite axis direction. For example, -50% on
                                            // up becomes 50% on the reversed direction.
                                            if (deflectionPercentage < 0)
                                            {
                                                deflectionPercentage = Math.Abs(deflectionPercentage);
                                                gamepadButton = gamepadButton.RevertStickAxis();
                                            }

                                            deleteItem.Gamepad.Id = gamepadStick.GamepadIndex + 1;
                                            deleteItem.Gamepad.ButtonId = (int)gamepadButton;
                                            // A percentage is scaled to the 16-bit axis range: 100
                                            // gives 32767, and 50 gives 16383 after integer
                                            // division.
                                            deleteItem.Gamepad.Value = 32767 * deflectionPercentage / 100;
                                            deleteItem.Gamepad.Absolute = true;

                                            if (gamepadStick.Relative)
                                            {
                                                // Relative stick moves clear the absolute flag that
                                                // is set by default just above.
                                                deleteItem.Gamepad.Absolute = false;
                                            }

                                            // The description comes from the possibly reversed
                                            // button, so a negative deflection is labelled with
                                            // the opposite direction's text.
                                            string gamepadButtonDescriptionString = XBUtils.GetGamepadButtonDescription(gamepadButton);

                                            if (gamepadButtonDescriptionString != "")
                                            {
                                                deleteItem.Gamepad.Description = gamepadButtonDescriptionString;
                                            }

                                            macro.Macros.Add(deleteItem);
                                        }
                                    }

                                    // Compensation is written only for Onetime sequences, and only
                                    // from the first compensation entry found.
                                    if (keyValuePair.Value.MacroSequence[i].IsGamepadStickCompensation &&
                                        keyValuePair.Value.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime &&
                                        !isConfigSticksCompensationAdded
                                    )
                                    {
                                        // Once the first compensation entry of a Onetime sequence
                                        // has been handled, later compensation entries fail the
                                        // flag check and produce nothing.
                                        var compensation = (MacroGamepadStickCompensation) keyValuePair.Value.MacroSequence[i];

                                        if (compensation.LeftStickX != 0)
                                        {
                                            // Each non-zero axis becomes its own step. The X axes
                                            // use the RIGHT direction and the Y axes use UP, with
                                            // the value itself carrying the offset.
                                            macro.Macros.Add(this.CreateVirtualStickCompensation(compensation.GamepadIndex, reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, compensation.LeftStickX));
                                        }

                                        if (compensation.LeftStickY != 0)
                                        {
                                            macro.Macros.Add(this.CreateVirtualStickCompensation(compensation.GamepadIndex, reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_UP, compensation.LeftStickY));
                                        }

                                        if (compensation.RightStickX != 0)
                                        {
                                            macro.Macros.Add(this.CreateVirtualStickCompensation(compensation.GamepadIndex, reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, compensation.RightStickX));
                                        }

                                        if (compensation.RightStickY != 0)
                                        {
                                            macro.Macros.Add(this.CreateVirtualStickCompensation(compensation.GamepadIndex, reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_UP, compensation.RightStickY));
                                        }

                                        // The flag is set even when all four axes were zero and no
                                        // step was added. A later compensation entry is still
                                        // ignored in that case.
                                        isConfigSticksCompensationAdded = true;
                                    }

                                    // A recorded gamepad binding keeps its own GamepadIndex, so
                                    // this step can target a gamepad other than id 1, unlike
                                    // virtual mappings.
                                    if (keyValuePair.Value.MacroSequence[i].IsGamepadBinding)
                                    {
                                        var gamepad = (MacroGamepadBinding) keyValuePair.Value.MacroSequence[i];
                                        var macroItem = new RewasdJson.RewasdJso();

                                        if (macroItem.Gamepad == null)
                                        {
                                            macroItem.Gamepad = new RewasdJson.Gamepad();
                                        }

                                        macroItem.Gamepad.Id = gamepad.GamepadIndex + 1;
                                        macroItem.Gamepad.ButtonId = (int)gamepad.GamepadButtonDescription.Button;

                                        // The name comes from the same XBUtils lookup used for
                                        // every gamepad step in this method.
                                        string name = XBUtils.GetGamepadButtonDescription(gamepad.GamepadButtonDescription.Button);

                                        if (name != "")
                                        {
                                            macroItem.Gamepad.Description = name;
                                        }

                                        // Hold-until-release sequences leave every step action
                                        // unset. Any other MacroKeyType leaves it unset too.
                                        if (keyValuePair.Value.MacroSequence.MacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                        {
                                            // Down, SingleDown and Up map one to one onto the JSON
                                            // actions. The step is still added with no action when
                                            // MacroKeyType is none of these.
                                            if (gamepad.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Down)
                                            {
                                                macroItem.Gamepad.Action = RewasdJson.Action.Down;
                                            }
                                            else if (gamepad.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.SingleDown)
                                            {
                                                macroItem.Gamepad.Action = RewasdJson.Action.SingleDown;
                                            }
                                            else if (gamepad.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Up)
                                            {
                                                macroItem.Gamepad.Action = RewasdJson.Action.Up;
                                            }
                                        }

                                        // A trigger press stores a value only when the deflection
                                        // is not 100. It scales against 32768, so 50 gives 16384.
                                        // A full press, or a negative deflection, is written
                                        // without a value.
                                        if (gamepad.GamepadButtonDescription.Button.IsAnyTriggerPress() && gamepad.DeflectionPercentage >= 0)
                                        {
                                            // Example: 30 gives 32768 * 30 / 100 = 9830 after
                                            // integer division. Trigger values scale by 32768,
                                            // while stick values above scale by 32767.
                                            Int16 percentage = gamepad.DeflectionPercentage;

                                            if (percentage != 100)
                                            {
                                                macroItem.Gamepad.Value = 32768 * percentage / 100;
                                                macroItem.Gamepad.Absolute = true;
                                            }
                                        }

                                        // The gamepad step is added whether or not an action or
                                        // value was set on it.
                                        macro.Macros.Add(macroItem);
                                    }

                                    // Key binding steps go through the same gamepad, keyboard and
                                    // mouse split as the virtual mapping above. They take their
                                    // action from the recorded MacroKeyType instead of adding Down
                                    // and Up pairs.
                                    if (keyValuePair.Value.MacroSequence[i].IsKeyBinding)
                                    {
                                        var keyBinding = (MacroKeyBinding)keyValuePair.Value.MacroSequence[i];

                                        if (KeyScanCodeV2.IsValid(keyBinding.KeyScanCode))
                                        {
                                            uint keyId = (byte)KeyScanCodeV2.GetIndex(keyBinding.KeyScanCode);

                                            // No-inheritance inside a recorded macro produces no
                                            // step.
                                            if (keyBinding.KeyScanCode != KeyScanCodeV2.NoInheritance)
                                            {
                                                // As in the virtual mapping path, the gamepad check
                                                // and the keyboard and mouse check below are
                                                // independent ifs on the same scan code.
                                                if (keyBinding.KeyScanCode.IsGamepad)
                                                {
                                                    var gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(keyBinding.KeyScanCode);

                                                    if (gamepadButton != reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_EMPTY)
                                                    {
                                                        var gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);

                                                        if (gamepadButtonDescription != null)
                                                        {

                                                            var macroGamepad = new RewasdJson.RewasdJso();

                                                            if (macroGamepad.Gamepad == null)
                                                            {
                                                                macroGamepad.Gamepad = new RewasdJson.Gamepad();
                                                            }

                                                            // Key bindings that map to gamepad buttons always
                                                            // target gamepad id 1, unlike MacroGamepadBinding,
                                                            // which uses its own index.
                                                            macroGamepad.Gamepad.Id = 1;
                                                            macroGamepad.Gamepad.ButtonId = (int)gamepadButton;

                                                            if (gamepadButton.IsAnyStickDirection())
                                                            {
                                                                macroGamepad.Gamepad.Value = 32767;
                                                                macroGamepad.Gamepad.Absolute = true;
                                                            }

                                                            // Unlike the virtual mapping path, a swipe or zoom
                                                            // here is not dropped for Start or Release. It is
                                                            // only given the value 25.
                                                            if (gamepadButton.IsTouchpadSwipeOrZoom())
                                                            {
                                                                macroGamepad.Gamepad.Value = 25;
                                                            }

                                                            string gamepadButtonDescriptionString = XBUtils.GetGamepadButtonDescription(gamepadButton);

                                                            if (!string.IsNullOrEmpty(gamepadButtonDescriptionString))
                                                            {
                                                                macroGamepad.Gamepad.Description = gamepadButtonDescriptionString;
                                                            }

                                                            if (keyValuePair.Value.MacroSequence.MacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                            {
                                                                if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Down)
                                                                {
                                                                    macroGamepad.Gamepad.Action = RewasdJson.Action.Down;
                                                                }
                                                                else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.SingleDown)
                                                                {
                                                                    macroGamepad.Gamepad.Action = RewasdJson.Action.SingleDown;
                                                                }
                                                                else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Up)
                                                                {
                                                                    macroGamepad.Gamepad.Action = RewasdJson.Action.Up;
                                                                }
                                                            }

                                                            macro.Macros.Add(macroGamepad);
                                                        }
                                                    }
                                                }

                                                // Keyboard and mouse again share one step object.
                                                // For keyboard and digital mouse steps, the action
                                                // comes from the recorded key type unless the
                                                // sequence is hold-until-release.
                                                if (keyBinding.KeyScanCode.IsKeyboard || keyBinding.KeyScanCode.IsMouse)
                                                {
                                                    var macroItem = new RewasdJson.RewasdJso();

                                                    if (keyBinding.KeyScanCode.IsKeyboard)
                                                    {
                                                        if (macroItem.Keyboard == null)
                                                        {
                                                            macroItem.Keyboard = new RewasdJson.MacroKeyboard();
                                                        }

                                                        macroItem.Keyboard.ButtonId = keyId;
                                                        macroItem.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[(int)keyId].Description;

                                                        if (keyValuePair.Value.MacroSequence.MacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                        {
                                                            if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Down)
                                                            {
                                                                macroItem.Keyboard.Action = RewasdJson.Action.Down;
                                                            }
                                                            else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.SingleDown)
                                                            {
                                                                macroItem.Keyboard.Action = RewasdJson.Action.SingleDown;
                                                            }
                                                            else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Up)
                                                            {
                                                                macroItem.Keyboard.Action = RewasdJson.Action.Up;
                                                            }
                                                        }
                                                    }

                                                    if (keyBinding.KeyScanCode.IsMouse)
                                                    {
                                                        if (macroItem.Mouse == null)
                                                        {
                                                            macroItem.Mouse = new RewasdJson.MacroMouse();
                                                        }

                                                        if (keyBinding.KeyScanCode.IsMouseDigital)
                                                        {
                                                            // This uses the same 248-based offset as the virtual
                                                            // mapping above: index 248 becomes mouse button 1.
                                                            macroItem.Mouse.ButtonId = keyId - 248u + 1u;

                                                            if (keyValuePair.Value.MacroSequence.MacroSequenceType != reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                                            {
                                                                if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Down)
                                                                {
                                                                    macroItem.Mouse.Action = RewasdJson.Action.Down;
                                                                }
                                                                else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.SingleDown)
                                                                {
                                                                    macroItem.Mouse.Action = RewasdJson.Action.SingleDown;
                                                                }
                                                                else if (keyBinding.MacroKeyType == reWASDCommon.Infrastructure.Enums.MacroKeyType.Up)
                                                                {
                                                                    macroItem.Mouse.Action = RewasdJson.Action.Up;
                                                                }
                                                            }
                                                        }

                                                        // Direction and wheel steps carry no action even in
                                                        // Onetime sequences, because only the digital branch
                                                        // above sets Mouse.Action.
                                                        if (keyBinding.KeyScanCode.IsMouseDirection)
                                                        {
                                                            if (this.GetMouseDirection(keyBinding.KeyScanCode.Description, out var direction))
                                                            {
                                                                macroItem.Mouse.Direction = direction;
                                                            }
                                                        }

                                                        if (keyBinding.KeyScanCode.IsMouseWheel)
                                                        {
                                                            if (this.GetMouseWheelDirection(keyBinding.KeyScanCode.Description, out var direction))
                                                            {
                                                                macroItem.Mouse.Wheel = direction;
                                                            }
                                                        }
                                                    }

                                                    macro.Macros.Add(macroItem);
                                                }
                                            }
                                        }
                                    }

                                    // The pause step object is built before the duration check,
                                    // and it is discarded when the duration is 0.
                                    if (keyValuePair.Value.MacroSequence[i].IsPause)
                                    {
                                        var macroItem = new RewasdJson.RewasdJso();

                                        if (macroItem.Pause == null)
                                        {
                                            macroItem.Pause = new RewasdJson.Pause();
                                        }

                                        var pause = (MacroPause)keyValuePair.Value.MacroSequence[i];

                                        // Pauses with a zero duration produce no step.
                                        if (pause.Duration > 0)
                                        {
                                            uint pValue = pause.Duration;
                                            macroItem.Pause.Value = pValue;

                                            // Consecutive pauses are merged into the previous
                                            // pause step. For example, pauses of 100 and 200
                                            // become a single 300. The merge reads the last added
                                            // step, so it applies only when that step is a
                                            // pause.
                                            if (i > 0 && keyValuePair.Value.MacroSequence[i - 1].IsPause &&
                                                macro.Macros.Count > 0 && macro.Macros[macro.Macros.Count - 1].Pause != null)
                                            {
                                                // Example: pauses of 100, 0 and 50 in a row give one
                                                // step of 150. The zero pause is dropped, but it
                                                // still counts as the previous entry being a pause,
                                                // and the last added step is the 100 pause.
                                                var lastPause = macro.Macros[macro.Macros.Count - 1].Pause;

                                                if (lastPause != null)
                                                {
                                                    uint cValue = Convert.ToUInt32(lastPause.Value);
                                                    cValue += pValue;
                                                    lastPause.Value = cValue;
                                                }
                                            }
                                            else
                                            {
                                                macro.Macros.Add(macroItem);
                                            }
                                        }
                                    }

                                    if (keyValuePair.Value.MacroSequence[i].IsBreak)
                                    {
                                        bool isBreak = false;

                                        // A break is kept only in Onetime or hold-until-release
                                        // sequences.
                                        if (keyValuePair.Value.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime ||
                                            keyValuePair.Value.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease)
                                        {
                                            isBreak = true;
                                        }

                                        if (!isBreak)
                                        {
                                            // In any other sequence type, a break stops the export
                                            // of all remaining steps. Because this is a break
                                            // inside the for loop, steps after it are never
                                            // written.
                                            break;
                                        }

                                        // Break steps carry no data. The empty Break object is
                                        // what marks the step in the list.
                                        var macroItem = new RewasdJson.RewasdJso();

                                        if (macroItem.Break == null)
                                        {
                                            macroItem.Break = new RewasdJson.Break();
                                        }

                                        macro.Macros.Add(macroItem);
                                    }

                                    // When the binding itself is marked as rumble, the rumble in
                                    // the first slot is skipped. Rumble entries at later positions
                                    // are always exported.
                                    if (i == 0 && !keyValuePair.Value.IsRumble && keyValuePair.Value.MacroSequence[0].IsRumble ||
                                        i > 0 && keyValuePair.Value.MacroSequence[i].IsRumble)
                                    {
                                        var rumble = new RewasdJson.RewasdJso();

                                        if (rumble.Rumble == null)
                                        {
                                            rumble.Rumble = new RewasdJson.Rumble();
                                        }

                                        var rumbleData = (MacroRumble) keyValuePair.Value.MacroSequence[i];

                                        // A rumble entry with zero duration adds no step, and the
                                        // Rumble object built above is discarded.
                                        if (rumbleData.Duration > 0)
                                        {
                                            uint rValue = rumbleData.Duration;

                                            // The rumble duration is capped at 2550, so 4000 is
                                            // stored as 2550.
                                            if (rValue > 2550)
                                            {
                                                rValue = 2550;
                                            }

                                            if (rValue > 0)
                                            {
                                                rumble.Rumble.Duration = rValue;
                                            }

                                            // Each amplitude is written only in the range 1..100.
                                            // A value of 0 or above 100 leaves that side unset.
                                            // Amplitude, Trigger and Motor objects are created
                                            // only when a value needs them.
                                            if (rumbleData.TriggerLeft > 0 && rumbleData.TriggerLeft <= 100)
                                            {
                                                if (rumble.Rumble.Amplitude == null)
                                                {
                                                    rumble.Rumble.Amplitude = new RewasdJson.Amplitude();
                                                }

                                                if (rumble.Rumble.Amplitude.Trigger == null)
                                                {
                                                    rumble.Rumble.Amplitude.Trigger = new RewasdJson.Trigger();
                                                }

                                                rumble.Rumble.Amplitude.Trigger.Left = rumbleData.TriggerLeft;
                                            }

                                            if (rumbleData.TriggerRight > 0 && rumbleData.TriggerRight <= 100)
                                            {
                                                if (rumble.Rumble.Amplitude == null)
                                                {
                                                    rumble.Rumble.Amplitude = new RewasdJson.Amplitude();
                                                }

                                                if (rumble.Rumble.Amplitude.Trigger == null)
                                                {
                                                    rumble.Rumble.Amplitude.Trigger = new RewasdJson.Trigger();
                                                }

                                                rumble.Rumble.Amplitude.Trigger.Right = rumbleData.TriggerRight;
                                            }

                                            if (rumbleData.MotorLeft > 0 && rumbleData.MotorLeft <= 100)
                                            {
                                                if (rumble.Rumble.Amplitude == null)
                                                {
                                                    rumble.Rumble.Amplitude = new RewasdJson.Amplitude();
                                                }

                                                if (rumble.Rumble.Amplitude.Motor == null)
                                                {
                                                    rumble.Rumble.Amplitude.Motor = new RewasdJson.Motor();
                                                }

                                                rumble.Rumble.Amplitude.Motor.Left = rumbleData.MotorLeft;
                                            }

                                            if (rumbleData.MotorRight > 0 && rumbleData.MotorRight <= 100)
                                            {
                                                if (rumble.Rumble.Amplitude == null)
                                                {
                                                    rumble.Rumble.Amplitude = new RewasdJson.Amplitude();
                                                }

                                                if (rumble.Rumble.Amplitude.Motor == null)
                                                {
                                                    rumble.Rumble.Amplitude.Motor = new RewasdJson.Motor();
                                                }

                                                // Example: MotorLeft 40, MotorRight 0 and both
                                                // triggers at 100 write Motor.Left 40 and both
                                                // trigger sides, while Motor.Right stays unset.
                                                rumble.Rumble.Amplitude.Motor.Right = rumbleData.MotorRight;
                                            }

                                            // Macros may still be null at this point, because the
                                            // list is created only for macros or virtual mappings.
                                            // In that case the rumble step is discarded.
                                            macro.Macros?.Add(rumble);
                                        }
                                    }
                                }

                                // An empty step list is replaced with null, so the mapping carries
                                // no macros field instead of an empty array.
                                if (macro.Macros != null && macro.Macros.Count == 0)
                                {
                                    // After this, a mapping built only from a description or from
                                    // no-inheritance has Macros null and carries just its
                                    // condition, params and text.
                                    macro.Macros = null;
                                }

                                // Every press type that survives the checks above is appended
                                // here, so one binding can add up to five mappings under the same
                                // mask id.
                                mappingList.Add(macro);
                            }
                        }
                }
            }
        }

        #endregion
    }
}
