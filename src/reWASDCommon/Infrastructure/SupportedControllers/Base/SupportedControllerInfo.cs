/*
 * Base for every supported device description: subclasses supply the controller type, icons and
 * service type, and pass their UI category to the protected constructor, which stores it once in
 * InfoType. Serialization is opt-in, so only members marked JsonProperty are written, and
 * ServiceControllerType is left out.
 */
using JalraLia.NET.Common.Utils.ExtensionMethods;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Base
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class SupportedControllerInfo : ISupportedControllerInfo
	{
		#region Abstract and interface members
		/// <summary>
		/// Controller type as registered in reWASDServiceDriver
		/// </summary>
		[JsonProperty(nameof(ControllerType))]
		public abstract ControllerType ControllerType { get; }

		/// <summary>
		/// Controller type as it is reported by reWASDService to reWASD app
		/// </summary>
		public abstract uint ServiceControllerType { get; }

		/// <summary>
		/// Icon resource name for buttons that has single black & white icons resources
		/// </summary>
		[JsonProperty(nameof(Icon))]
		public abstract string Icon { get; }

		/// <summary>
		/// Icon resource name for buttons that has separate icons for color schemes
		/// </summary>
		[JsonProperty(nameof(IconBT))]
		public abstract string IconBT { get; }
		#endregion

		/// <summary>
		/// UI info type
		/// </summary>
		[JsonProperty(nameof(InfoType))]
		public SupportedControllerType InfoType { get; init; }

		/// <summary>
		/// Get the controller name, in some cases based on manufacturer info
		/// </summary>
		public virtual string GetName(ManufacturerInfo manufacturerInfo)
		{
			// The base ignores manufacturerInfo and returns what TryGetDescription gives for
			// ControllerType; subclasses can override this to use the manufacturer info.
			return ControllerType.TryGetDescription();
		}

		protected SupportedControllerInfo(SupportedControllerType type)
		{
			InfoType = type;
		}
	}
}
