/*
 * Serializable map from string keys to player-LED settings; it adds no members.
 */
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	[System.Serializable]
	public class GamepadsPlayerLedDictionary : Dictionary<string, PlayerLedSettings>
	{
	}
}
