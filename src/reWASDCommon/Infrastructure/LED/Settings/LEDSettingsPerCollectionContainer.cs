/*
 * Container for the per-shift LED settings list. RaiseOnLEDSettingsChanged is the point where the
 * extension methods forward each item's change event. LEDSettings is null until it is assigned or
 * defaults are created.
 */
using System;
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.ViewModel.Base;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	public class LEDSettingsPerCollectionContainer : ILEDSettingsPerCollectionContainer, ISettingsChanger
	{
		public event EventHandler OnLEDSettingsChanged;

		public void RaiseOnLEDSettingsChanged()
		{
			this.OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		public List<LEDSettingsPerCollection> LEDSettings { get; set; }
	}
}
