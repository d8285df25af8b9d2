using System;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDConfigJSON_3_0;
using Formatting = Newtonsoft.Json.Formatting;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Any exception from the save is returned through exception, with false, instead of
        /// propagating. The file is written before SaveToFile's first await, so a failed open or
        /// write has already faulted its task here; the access change that follows goes on
        /// without being waited for.
        /// </summary>
        private bool SaveToFile(string fileName, string jsonString, out Exception exception)
        {
            exception = null;
            try
            {
                var saving = SaveToFile(fileName, jsonString);
                if (saving.IsFaulted)
                    saving.GetAwaiter().GetResult();
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        private RewasdJso CreateVirtualStickCompensation(byte gamepadIndex, GamepadButton button, int percentage)
		{
			RewasdJso rewasdConfigObj = new RewasdJso();

            if (rewasdConfigObj.Gamepad == null)
            {
                rewasdConfigObj.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
            }

            // A negative percentage becomes the opposite axis with the positive magnitude.
            // Math.Abs throws OverflowException for int.MinValue.
            if (percentage < 0)
            {
                percentage = Math.Abs(percentage);
                button = button.RevertStickAxis();
            }

            // Ids written here are one-based, so gamepad index 0 is stored as 1.
            rewasdConfigObj.Gamepad.Id = gamepadIndex + 1;
            rewasdConfigObj.Gamepad.ButtonId = (int)button;
			// Multiplying before dividing keeps precision under integer truncation. For example,
			// 50 gives 32767*50/100 = 16383. The product overflows int once percentage exceeds
			// 65537.
			rewasdConfigObj.Gamepad.Value = 32767 * percentage / 100;
			rewasdConfigObj.Gamepad.Absolute = false;
			rewasdConfigObj.Gamepad.Compensation = true;

			string buttonDescription = XBUtils.GetGamepadButtonDescription(button);
            if (buttonDescription != "")
            {
                rewasdConfigObj.Gamepad.Description = buttonDescription;
            }

            return rewasdConfigObj;
		}
    }
}
