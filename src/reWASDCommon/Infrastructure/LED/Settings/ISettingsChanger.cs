/*
 * A change event plus a method that lets outside code raise it.
 */
using System;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	public interface ISettingsChanger
	{
		event EventHandler OnLEDSettingsChanged;
		void RaiseOnLEDSettingsChanged();
	}
}
