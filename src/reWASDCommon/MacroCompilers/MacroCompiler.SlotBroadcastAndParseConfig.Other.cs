/*
 * Copies one macro slot of a controller profile into the next free slot, keeping that slot's
 * macros, flags and timing but giving it a new set of four trigger buttons and controller masks.
 * The copy is refused when either slot index is outside the 2048-slot table. On success the
 * profile's macro-button count and the caller's slot counter both move forward by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Settings;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using JalraLia.NET.Common.XML;
using XBEliteWPF.Infrastructure;
using reWASDCommon.Infrastructure.JSONModel;
using XBEliteWPF;
using XBEliteWPF.Infrastructure.MacroCommands;
using XBEliteWPF.Infrastructure.MacroCommands.MonitorCommands;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// macroCounter is the destination slot and is advanced through the ref parameter.
        /// mainMacroCounter is only read as the source slot.
        /// </summary>
        private static void CopyMainMacrosToShift(
            ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, 
            ref uint macroCounter, 
            int mainMacroCounter, 
            ushort[] buttons, 
            ushort[] masks)
        {
            // On a bad index the method only writes a trace and returns, so neither counter
            // changes. mainMacroCounter is checked for negatives because it is an int, while
            // macroCounter is unsigned.
            if (mainMacroCounter < 0 || mainMacroCounter >= 2048 || macroCounter >= 2048u)
            {
                Tracer.TraceWrite("CopyMainMacrosToShift: invalid macro counter (error, skip macro)");
                return;
            }

            // The source slot's press and release macros, flags and feature flags are taken over
            // unchanged.
            controllerProfile.Buttons[macroCounter].PressMacro = controllerProfile.Buttons[mainMacroCounter].PressMacro;
            controllerProfile.Buttons[macroCounter].ReleaseMacro = controllerProfile.Buttons[mainMacroCounter].ReleaseMacro;
            controllerProfile.Buttons[macroCounter].Flags = controllerProfile.Buttons[mainMacroCounter].Flags;
            controllerProfile.Buttons[macroCounter].FeatureFlags = controllerProfile.Buttons[mainMacroCounter].FeatureFlags;

            // Only entries 0 to 3 of buttons and masks are read. Both arrays need at least four
            // elements or indexing throws.
            controllerProfile.Buttons[macroCounter].Buttons[0].ButtonAndFlags = buttons[0];
            controllerProfile.Buttons[macroCounter].Buttons[0].ControllerMask = masks[0];

            controllerProfile.Buttons[macroCounter].Buttons[1].ButtonAndFlags = buttons[1];
            controllerProfile.Buttons[macroCounter].Buttons[1].ControllerMask = masks[1];

            controllerProfile.Buttons[macroCounter].Buttons[2].ButtonAndFlags = buttons[2];
            controllerProfile.Buttons[macroCounter].Buttons[2].ControllerMask = masks[2];

            controllerProfile.Buttons[macroCounter].Buttons[3].ButtonAndFlags = buttons[3];
            controllerProfile.Buttons[macroCounter].Buttons[3].ControllerMask = masks[3];

            controllerProfile.Buttons[macroCounter].MaxVarNumber = controllerProfile.Buttons[mainMacroCounter].MaxVarNumber;
            controllerProfile.Buttons[macroCounter].MacroDelay = controllerProfile.Buttons[mainMacroCounter].MacroDelay;

            // The count and the counter advance together, so a later call fills the following
            // slot; for example macroCounter 5 becomes 6.
            controllerProfile.NumMacroButtons++;
            macroCounter++;
        }
    }
}
