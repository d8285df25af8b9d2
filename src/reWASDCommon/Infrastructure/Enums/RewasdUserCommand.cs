/*
 * Three command enums: RewasdUserCommand names actions, RewasdUserCommandType sorts commands into
 * kinds, and RewasdUserServiceCommand numbers a smaller service set. All three are written to JSON
 * by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum RewasdUserCommand
	{
		/// <summary>
		/// Unknown is 0, the value an unset command takes.
		/// </summary>
		Unknown = 0,
		TurnRemapOff = 1,         // !<OnDown - disable remap; OnUp - enable remap.
		TurnWirelessGamepadOff = 2,
		CloseRewasdGui = 3,
		GyroSwitch = 4,
		TiltReset = 5,
		GyroTiltToggleOnOff = 6,
		Logout = 7,
		Shutdown = 8,
		Sleep = 9,
		AntibossMode	 = 10,    //!<Enable Antiboss mode with specific color in led plugin
		Screenshot = 11, //!<Take a screenshot to "Desktop/Screenshots/"
		CloseActiveTask = 12,
		Hibernate = 13,
		ReconnectToExternalTarget = 14,
		GyroTiltTurnOn = 15,
		GyroTiltTurnOff = 16,
		RestartPC = 17,
		VirtualGyroReset = 18,

		//RADIAL MENU
		RadialMenuCommandPreviousSector = 130, ///<Radial menu command - select previous sector
		/// <summary>
		/// The radial-menu block runs 130 to 137 by implicit counting. Each value equals the
		/// matching RewasdOverlayMenuServiceCommand plus 129, so Left is 137 here and 8 there.
		/// </summary>
		RadialMenuCommandNextSector,	///<Radial menu command - select next sector
		RadialMenuCommandApply,	///<Radial menu command - apply selected sector and close radial menu
		RadialMenuCommandBack,	///<Radial menu command - close radial menu
		RadialMenuCommandUp,		///<Radial menu command - select up sector
		RadialMenuCommandDown,	///<Radial menu command - select down sector
		RadialMenuCommandRight,	///<Radial menu command - select right sector
		RadialMenuCommandLeft,	///<Radial menu command - select left sector
	}

	[JsonConverter(typeof(StringEnumConverter))]
	public enum RewasdUserCommandType
	{
		Common = 0,
		RemapOffCommand = 1,
		SimpleServiceUserCommand = 2,

		CMDUserCommand = 3,
		SendComputerToSleepCommand = 4,
		SendComputerToHibernationCommand = 5,
		MacroUserCommand = 6,

		TakeScreenshotCommand = 7,

		KillActiveTaskCommand = 8,

		/// <summary>
		/// Values jump from 9 to 101 for RadialMenuCommand, leaving the numbers in between unnamed.
		/// </summary>
		ServiceHiddenCommand = 9,

		RadialMenuCommand = 101 //Companion app special commands for radial menu
	}

	[JsonConverter(typeof(StringEnumConverter))]
	public enum RewasdUserServiceCommand
	{
		/// <summary>
		/// The same names carry different numbers here than in RewasdUserCommand. For example,
		/// TiltReset is 1 here but 5 there, so casting between the two enums by number mixes
		/// commands up.
		/// </summary>
		TurnWirelessGamepadOff = 0,
		TiltReset = 1,         // reset tilt to zero
		GyroSwitch = 2,      // switch L and R gyro
		GyroTiltToggleOnOff = 3,
		ReconnectToExternalTarget = 4,
		GyroTiltTurnOn = 5,
		GyroTiltTurnOff = 6,
		VirtualGyroReset = 7,
		/// <summary>
		/// The commands of the user command table from here on have no number in the code; they
		/// follow on from VirtualGyroReset in the table's order.
		/// </summary>
		SwapPartyGames = 8,
		SwitchGyroControlAxis = 9,
		ResetTilt = 10,
		ResetSteeringStick = 11,
		ToggleThirdPersonControls = 12,
		SwitchSteeringStyle = 13,
		NextFlightSimTrimMode = 14,
		PreviousSimFlightTrimMode = 15,
		ResetSimFlightTrimMode = 16,
		HelicopterSimFlightTrimReset = 17,
		ResetDrivingMode = 18
	}


}
