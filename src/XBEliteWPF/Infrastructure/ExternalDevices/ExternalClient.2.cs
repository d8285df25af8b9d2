/*
 * Represents an external client: a console identified by its MAC address and console type, with an
 * alias and an editing flag that a bound view can follow through PropertyChanged. The class is
 * marked for both binary and Json serialization. Equality and cloning look only at a subset of the
 * properties. Name-like and capability values are computed from MacAddress and ConsoleType, so
 * they change whenever those do.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

using reWASDCommon.Enums;
using reWASDCommon.Utils;

namespace XBEliteWPF.Infrastructure.ExternalDevices
{
	[Serializable]
	[JsonObject(MemberSerialization.OptOut)]
	public class ExternalClient : INotifyPropertyChanged
	{
		#region Accessors
		
		public bool IsDummy => Dummy;

		public bool Dummy { get; set; }

		public int SortIndex { get; set; }

		public ulong MacAddress { get; set; }
		public string MacAddressText => UtilsCommon.MacAddressToString(MacAddress);

		public ConsoleType ConsoleType { get; set; }

		public bool IsConsole => ConsoleType != ConsoleType.None;
		public bool IsSonyConsole => ConsoleType == ConsoleType.PS4 || ConsoleType == ConsoleType.PS5;
		public bool IsNintendoSwitchConsole => ConsoleType == ConsoleType.NintendoSwitch;
		public bool IsConsoleAuthRequired => IsSonyConsole;

		private string _alias;
		public string Alias
		{
			get => _alias;
			set
			{
				// Returning early on an unchanged value keeps PropertyChanged from firing for
				// no-op assignments; IsEditing follows the same rule.
				if (value == _alias) return;
				_alias = value;
				OnPropertyChanged();
			}
		}

		public string ExternalClientFriendlyString
		{
			get
			{
				if (IsConsole)
				{
					// For example, ConsoleType PS5 yields the enum name, a hyphen and the
					// upper-cased MAC text. Any client with ConsoleType None gets the fixed
					// "AddNewClient" string.
					return $"{ConsoleType}-" + MacAddressText.ToUpper();
				}

				return "AddNewClient";
			}
		}

		private bool _isEditing;

		public bool IsEditing
		{
			get => _isEditing;
			set {
				if (value == _isEditing) return;
				_isEditing = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region public ExternalClient Clone()

		/// <summary>
		/// Copies only Alias, MacAddress and ConsoleType; Dummy, SortIndex and IsEditing start at
		/// their defaults in the copy.
		/// </summary>
		public ExternalClient Clone()
		{
			return new ExternalClient
			{
				Alias = Alias,
				MacAddress = MacAddress,
				ConsoleType = ConsoleType,
			};
		}
		#endregion

		/// <summary>
		/// Two clients with the same MAC and console type compare equal even if their aliases
		/// differ. This is an overload taking ExternalClient, not an override of object.Equals.
		/// </summary>
		public bool Equals(ExternalClient other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return MacAddress == other.MacAddress && 
				   ConsoleType == other.ConsoleType;
		}
		#region Implementation of INotifyPropertyChanged

		/// <summary>
		/// The field target keeps the event's delegate field out of binary serialization, so
		/// subscribers are not written with the object.
		/// </summary>
		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
