using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using System.Linq;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Controllers
{
	/// <summary>
	/// Describes the system device: three special keys followed by the standard keyboard group.
	/// It sits in the Controllers namespace, as ControllersHelper names it, so that the simple name
	/// System still means the framework namespace in the catalog namespace above.
	/// </summary>
	class System : SupportedPeripheral
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.System;

		public override string Icon
		{
			get { return "MiniGamepadPlain"; }
		}

		public override string IconBT
		{
			get { return null; }
		}

		/// <summary>
		/// A new list is built on every read. The three special keys always come first, ahead of
		/// the keyboard group. Union keeps the first occurrence, so a key the group repeats stays
		/// in this leading position. It is removed only if SupportedKey equality treats the two
		/// entries as equal.
		/// </summary>
		public override List<SupportedKey> Keys
		{
			get
			{
				return new List<SupportedKey>
				{
					new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[222],"IcoKeyboard"),
					new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[223],"IcoKeyboard"),
					new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[227],"IcoKeyScanCodeWake"), // wake up the system
				}.Union(new Groups.KeyboardStandard().Keys).ToList();
			}
		}
	}
}
