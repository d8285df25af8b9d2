/*
 * Holds the byte sizes and field offsets of the request, response and profile structures named by
 * its constants, and looks them up at run time by building a constant name and reading it through
 * reflection; a name that doesn't exist gives -1. ThumbstickSensitivity is a bindable preset of
 * stick response points. It builds a deflection with four horizontal points and four matching
 * vertical points, and exposes the horizontal points as X1..Y4 for binding. Whenever the
 * deflection is replaced, it raises change notifications for all eight of those properties.
 */
using JalraLia.NET.Base.ViewModel.BindableBase;
using BelsaZo;
using XBEliteWPF.Utils.Wrappers;

namespace XBEliteWPF.Infrastructure.XBEliteService
{
    using System;
    using System.Linq;
    using System.Reflection;

    using JalraLia.NET.Common.Localization;
 
    /// <summary>
    /// The lookups depend on a naming pattern: NAME_SIZE for a whole struct, NAME_SIZE_Field for a
    /// member's size and NAME_OFFSET_Field for its offset. Renaming a constant makes its lookup
    /// return -1 without any error.
    /// </summary>
    public static class ServiceStructSizes
    {
        public const int REWASD_REQUEST_HEADER_SIZE = 8;
        public const int REWASD_RESPONSE_HEADER_SIZE = 8;
        public const int JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT_SIZE = 4;
        /// <summary>
        /// Four horizontal and four vertical points of POINT_SIZE 4 give 32, the same eight points
        /// ThumbstickSensitivity builds.
        /// </summary>
        public const int JALRALIA_GAMEPAD_STICK_DEFLECTION_SIZE = 32;
        /// <summary>
        /// 128 equals the largest of the Gamepad, Keyboard, Mouse and Consumer sizes below (128,
        /// 32, 2, 32).
        /// </summary>
        public const int JALRALIA_KERNEL_REMAP_SIZE = 128;
        /// <summary>
        /// These variant constants follow NAME_Variant_SIZE, so
        /// GetServiceStructSize("JALRALIA_KERNEL_REMAP_Gamepad") finds them;
        /// GetServiceStructMemberSize does not.
        /// </summary>
        public const int JALRALIA_KERNEL_REMAP_Gamepad_SIZE = 128;
        public const int JALRALIA_KERNEL_REMAP_Keyboard_SIZE = 32;
        public const int JALRALIA_KERNEL_REMAP_Mouse_SIZE = 2;
        public const int JALRALIA_KERNEL_REMAP_Consumer_SIZE = 32;
        public const int REWASD_BUTTON_MASK_SIZE = 4;
        public const int REWASD_BUTTON_MACRO_SIZE = 32;

        public const int REWASD_GET_VERSION_REQUEST_SIZE = 8;
        public const int REWASD_GET_VERSION_RESPONSE_SIZE = 28;


        public const int REWASD_LICENSE_CONTROL_REQUEST_SIZE = 65544;
        public const int REWASD_LICENSE_CONTROL_RESPONSE_SIZE = 65544;


        public const int REWASD_CONTROLLER_PROFILE_INFO_SIZE = 204;


        public const int REWASD_GET_PROFILE_INFO_REQUEST_SIZE = 8;
        public const int REWASD_GET_PROFILE_INFO_RESPONSE_SIZE = 26120;


        public const int REWASD_GET_PROFILE_REQUEST_SIZE = 10;
        public const int REWASD_GET_PROFILE_RESPONSE_SIZE = 405232;

        /// <summary>
        /// The full profile size plus the part without the profile: 405216 + 16 = 405232.
        /// </summary>
        public const int REWASD_ADD_PROFILE_REQUEST_SIZE = 405232;
        public const int REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE = 16;
        public const int REWASD_ADD_PROFILE_RESPONSE_SIZE = 14;

        public const int REWASD_DEL_PROFILES_REQUEST_SIZE = 264;
        public const int REWASD_DEL_PROFILES_RESPONSE_SIZE = 8;

        public const int REWASD_CONTROLLER_INFO_SIZE = 376;
        public const int REWASD_GET_CONTROLLER_LIST_REQUEST_SIZE = 8;
        public const int REWASD_GET_CONTROLLER_LIST_RESPONSE_SIZE = 192520;

        /// <summary>
        /// 128 is the largest of the four variant sizes below (128, 32, 40, 72).
        /// </summary>
        public const int REWASD_CONTROLLER_STATE_SIZE = 128;
        public const int REWASD_CONTROLLER_STATE_Gamepad_SIZE = 128;
        public const int REWASD_CONTROLLER_STATE_Keyboard_SIZE = 32;
        public const int REWASD_CONTROLLER_STATE_Mouse_SIZE = 40;
        public const int REWASD_CONTROLLER_STATE_Consumer_SIZE = 72;

        public const int REWASD_GET_CONTROLLER_STATE_REQUEST_SIZE = 20;
        /// <summary>
        /// The full response is the part without the union plus the state size, 48 + 128 = 176; the
        /// set-state request is built the same way, 28 + 128 = 156.
        /// </summary>
        public const int REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE = 176;
        public const int REWASD_GET_CONTROLLER_STATE_RESPONSE_without_union_SIZE = 48;

        public const int REWASD_SET_CONTROLLER_STATE_REQUEST_SIZE = 156;
        public const int REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE = 28;
        public const int REWASD_SET_CONTROLLER_STATE_RESPONSE_SIZE = 8;


        public const int REWASD_SET_CONTROLLER_OPTIONS_REQUEST_SIZE = 64;
        public const int REWASD_SET_CONTROLLER_OPTIONS_RESPONSE_SIZE = 8;


        public const int REWASD_SET_VIBRATION_REQUEST_SIZE = 28;
        public const int REWASD_SET_VIBRATION_RESPONSE_SIZE = 8;


        public const int REWASD_SET_LED_REQUEST_SIZE = 32;
        public const int REWASD_SET_LED_RESPONSE_SIZE = 8;


        public const int REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST_SIZE = 48;
        public const int REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE_SIZE = 8;

        /// <summary>
        /// 405232 is the largest request and response size in this class, the same as the
        /// add-profile request and the get-profile response.
        /// </summary>
        public const int REWASD_REQUEST_SIZE = 405232;
        public const int REWASD_RESPONSE_SIZE = 405232;

        public const int REWASD_GET_PROFILE_STATE_REQUEST_SIZE = 10;
        public const int REWASD_GET_PROFILE_STATE_RESPONSE_SIZE = 75752;

        public const int REWASD_SET_PROFILE_STATE_REQUEST_SIZE = 341000;
        public const int REWASD_SET_PROFILE_STATE_RESPONSE_SIZE = 8;

        public const int REWASD_CONTROLLER_SET_PROFILE_INFO_SIZE = 2664;

        public const int REWASD_GET_RADIO_INFO_REQUEST_SIZE = 8;
        public const int REWASD_RADIO_INFO_SIZE = 192;
        public const int REWASD_GET_RADIO_INFO_RESPONSE_SIZE = 49160;

        public const int REWASD_BLUETOOTH_DEVICE_INFO_SIZE = 512;
        public const int REWASD_BLUETOOTH_SCAN_REQUEST_SIZE = 20;
        public const int REWASD_BLUETOOTH_SCAN_RESPONSE_SIZE = 131080;

        public const int REWASD_PAIR_CONTROLLER_REQUEST_SIZE = 544;
        public const int REWASD_UNPAIR_CONTROLLER_REQUEST_SIZE = 16;
        public const int REWASD_UNPAIR_CONTROLLER_RESPONSE_SIZE = 8;

        public const int REWASD_ADD_ENGINE_CONTROLLER_REQUEST_SIZE = 16;
        public const int REWASD_ADD_ENGINE_CONTROLLER_RESPONSE_SIZE = 8;
        
        public const int REWASD_CONTROLLER_PROFILE_SIZE = 405216;
        /// <summary>
        /// The part before the union ends where Remap starts, at 403296, and 403296 + 1920 =
        /// 405216, the full profile size.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_without_union_SIZE = 403296;
        /// <summary>
        /// Offsets are not listed in layout order (HiddenControllersMask at 212 comes before
        /// NumMacroButtons at 214); the reflection lookup ignores declaration order.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Type = 0;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_VirtualType = 60;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Id = 64;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_StopMacrosMask = 192;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_NumMacroButtons = 214;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_HiddenControllersMask = 212;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_CheatsEnabled = 307;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Global = 308;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Reserved = 304;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_PowerDownTimeout = 240;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_ProfileVariables = 352;
        /// <summary>
        /// Buttons starts at 2400 and is 65536 long, so it ends at 67936, exactly where Macros
        /// begins.
        /// </summary>
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Buttons = 2400;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Macros = 67936;
        public const int REWASD_CONTROLLER_PROFILE_OFFSET_Remap = 403296;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Type = 60;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_VirtualType = 4;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Id = 120;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_StopMacrosMask = 16;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_NumMacroButtons = 2;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_HiddenControllersMask = 2;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_CheatsEnabled = 1;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Global = 1;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Reserved = 2;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_PowerDownTimeout = 15;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_ProfileVariables = 2048;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Buttons = 65536;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Macros = 262144;
        public const int REWASD_CONTROLLER_PROFILE_SIZE_Remap = 1920;

        // it can change with structure changes, get it by reflection
        public static int GetServiceStructSize(string serviceStructName)
        {
            // For example, "REWASD_CONTROLLER_PROFILE" becomes REWASD_CONTROLLER_PROFILE_SIZE and
            // returns 405216; an unknown name returns -1 instead of throwing.
            return GetConstantValue(serviceStructName + "_SIZE");
        }

        // it can change with structure changes, get it by reflection
        public static int GetServiceStructMemberSize(string serviceStructName, string fieldName)
        {
            // For example, ("REWASD_CONTROLLER_PROFILE", "Macros") reads
            // REWASD_CONTROLLER_PROFILE_SIZE_Macros and returns 262144.
            return GetConstantValue(serviceStructName + "_SIZE_" + fieldName);
        }

        // it can change with structure changes, get it by reflection
        public static int GetServiceStructMemberOffset(string serviceStructName, string fieldName)
        {
            // For example, ("REWASD_CONTROLLER_PROFILE", "Buttons") reads
            // REWASD_CONTROLLER_PROFILE_OFFSET_Buttons and returns 2400.
            return GetConstantValue(serviceStructName + "_OFFSET_" + fieldName);
        }

        public static int GetConstantValue(string constantName)
        {
            int result = -1;
            // GetFields with no binding flags returns the public fields, which include these
            // public const ints. Every call scans the fields again, and names are matched
            // case-sensitively.
            FieldInfo[] fields = typeof(ServiceStructSizes).GetFields();
            if (fields.Any(fi => fi.Name == constantName))
            {
                // GetRawConstantValue returns the literal as an object, and the cast to int works
                // because every constant in this class is an int.
                result = ((int)fields.First(fi => fi.Name == constantName).GetRawConstantValue());
            }
            return result;
        }
    }

    /// <summary>
    /// Управление чувствительности ручки
    /// </summary>
    public class ThumbstickSensitivity : ZBindableBase
    {
        private string _name;
        private Localizable _localizedName;
        private bool _isLicensingDependant;
        /// <summary>
        /// X1..Y4 have no backing fields of their own and are computed from this value, so its
        /// setter has to notify them.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE _deflection;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Gets or sets the localized name.
        /// </summary>
        /// <value>
        /// The localized name.
        /// </value>
        public Localizable LocalizedName
        {
            get => _localizedName;
            set => SetProperty(ref _localizedName, value);
        }

        public bool IsLicensingDependant
        {
            get => _isLicensingDependant;
            set => SetProperty(ref _isLicensingDependant, value);
        }

        /// <summary>
        /// Gets or sets the deflection.
        /// </summary>
        /// <value>
        /// The deflection.
        /// </value>
        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE Deflection
        {
            get => _deflection;
            set
            {
                // The notifications for the eight point properties are raised only after
                // SetProperty reports a change, so assigning an equal value raises none.
                if (SetProperty(ref _deflection, value))
                {
                    OnPropertyChanged(nameof(X1));
                    OnPropertyChanged(nameof(X2));
                    OnPropertyChanged(nameof(X3));
                    OnPropertyChanged(nameof(X4));
                    OnPropertyChanged(nameof(Y1));
                    OnPropertyChanged(nameof(Y2));
                    OnPropertyChanged(nameof(Y3));
                    OnPropertyChanged(nameof(Y4));
                }
            }
        }

        /// <summary>
        /// ХНачение X1 точки
        /// </summary>
        /// <value>
        /// The x1.
        /// </value>
        public double X1 => Deflection.HorizontalPoint[0].TravelDistance;

        /// <summary>
        /// ХНачение Y1 точки
        /// </summary>
        /// <value>
        /// The y1.
        /// </value>
        public double Y1 => Deflection.HorizontalPoint[0].NewValue;

        /// <summary>
        /// ХНачение X2 точки
        /// </summary>
        /// <value>
        /// The x2.
        /// </value>
        public double X2 => Deflection.HorizontalPoint[1].TravelDistance;

        /// <summary>
        /// ХНачение Y2 точки
        /// </summary>
        /// <value>
        /// The y2.
        /// </value>
        public double Y2 => Deflection.HorizontalPoint[1].NewValue;

        /// <summary>
        /// ХНачение X3 точки
        /// </summary>
        /// <value>
        /// The x3.
        /// </value>
        public double X3 => Deflection.HorizontalPoint[2].TravelDistance;

        /// <summary>
        /// ХНачение Y3 точки
        /// </summary>
        /// <value>
        /// The y3.
        /// </value>
        public double Y3 => Deflection.HorizontalPoint[2].NewValue;

        /// <summary>
        /// ХНачение X4 точки
        /// </summary>
        /// <value>
        /// The x4.
        /// </value>
        public double X4 => Deflection.HorizontalPoint[3].TravelDistance;

        /// <summary>
        /// ХНачение Y4 точки
        /// </summary>
        /// <value>
        /// The y4.
        /// </value>
        public double Y4 => Deflection.HorizontalPoint[3].NewValue;

        /// <summary>
        /// Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustom => Name == "Custom";


        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbstickSensitivity" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="localizedName">The localized name.</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        public ThumbstickSensitivity(string name, Localizable localizedName, ushort x1, ushort y1, ushort x2, ushort y2, bool isLicensingDependant = false) : this(name, localizedName, x1, y1, x1, y1, x2, y2, x2, y2, isLicensingDependant)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbstickSensitivity" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="localizedName">The localized name.</param>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="x3">The x3.</param>
        /// <param name="y3">The y3.</param>
        /// <param name="x4">The x4.</param>
        /// <param name="y4">The y4.</param>
        public ThumbstickSensitivity(string name, Localizable localizedName, ushort x1, ushort y1, ushort x2,
            ushort y2, ushort x3, ushort y3, ushort x4, ushort y4, bool isLicensingDependant = false)
        {
            // These fields are assigned directly, so no change events fire for them; Deflection
            // goes through its setter.
            _name = name;
            _isLicensingDependant = isLicensingDependant;
            _localizedName = localizedName;
            // The vertical points get the same pairs as the horizontal ones, so both axes start
            // with one curve. With the short constructor, (0, 0, 100, 200) gives the points (0,0),
            // (0,0), (100,200), (100,200) on each axis. X1..Y4 read only the horizontal points.
            Deflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(new JALRALIA_GAMEPAD_STICK_DEFLECTION
            {
                HorizontalPoint = new[]
                {
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x1, NewValue = y1},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x2, NewValue = y2},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x3, NewValue = y3},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x4, NewValue = y4}
                },
                VerticalPoint = new[]
                {
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x1, NewValue = y1},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x2, NewValue = y2},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x3, NewValue = y3},
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT{ TravelDistance = x4, NewValue = y4}
                }
            });
        }

        public override string ToString()
        {
            // The text form is the value of the localized name, not Name.
            return LocalizedName.Value;
        }

        public bool CheckEqualsForDeflection(JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE value)
        {
            // A null value never counts as equal. Only the horizontal points are compared, in
            // order, so differences in the vertical points are ignored.
            if (value is null)
            {
                return false;
            }

            // SequenceEqual uses the point type's own equality, so the result depends on how that
            // type compares two points.
            if (value.HorizontalPoint.SequenceEqual(Deflection.HorizontalPoint))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The short constructor only seeds the copy; the initializer then replaces Deflection with
        /// Deflection.Clone(), so the copy's points come from that clone, not from the four values
        /// cast to ushort. Name and LocalizedName are passed on as the same references.
        /// </summary>
        public ThumbstickSensitivity Clone()
        {
            return new ThumbstickSensitivity(Name, LocalizedName, (ushort)X1, (ushort)Y1, (ushort)X2, (ushort)Y2, IsLicensingDependant)
            {
                Deflection = Deflection.Clone()
            };
        }
    }
}
