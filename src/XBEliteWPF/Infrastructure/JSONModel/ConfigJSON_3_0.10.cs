using Manatee.Json;
using Manatee.Json.Serialization;
using reWASDCommon.Enums;
using Newtonsoft.Json;
using System;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Wraps the throwing overload so callers get a success flag; on failure the caught
        /// exception is handed back through the out parameter and false is returned. The file is
        /// written before SaveToFile's first await, so a failed open or write has already faulted
        /// its task here; the access change that follows goes on without being waited for.
        /// </summary>
        private bool SaveToFile(string fileName, string jsonString, out Exception exception)
        {
            exception = null;
            try
            {
                var saving = this.SaveToFile(fileName, jsonString);
                if (saving.IsFaulted)
                    saving.GetAwaiter().GetResult();
                return true;
            }
            catch (Exception exception2)
            {
                exception = exception2;
            }

            return false;
        }

        private reWASDConfigJSON_3_0.RewasdJso CreateVirtualStickCompensation(byte gamepadIndex, GamepadButton button, int percentage)
        {
            reWASDConfigJSON_3_0.RewasdJso result = new reWASDConfigJSON_3_0.RewasdJso();
            if (result.Gamepad == null)
            {
                result.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
            }

            // A negative strength means the opposite direction, so the sign moves into the axis
            // and the stored value stays non-negative.
            if (percentage < 0) {
                percentage = Math.Abs(percentage);
                button = button.RevertStickAxis();
            }

            // Stored gamepad ids are one-based, so index 0 becomes 1.
            result.Gamepad.Id = (int)gamepadIndex + 1;
            result.Gamepad.ButtonId = (int)button;
            // Scales to full stick deflection, multiplying before dividing to keep precision: 50
            // gives 16383, 100 gives 32767.
            result.Gamepad.Value = 32767 * percentage / 100;
            result.Gamepad.Absolute = false;
            result.Gamepad.Compensation = true;

            var description = XBEliteWPF.Utils.XBUtilModel.XBUtils.GetGamepadButtonDescription(button);
            if (description != "") {
                result.Gamepad.Description = description;
            }

            return result;
        }
    }
}
