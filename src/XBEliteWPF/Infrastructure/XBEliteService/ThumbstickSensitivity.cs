/*
 * Represents one named thumbstick response-curve preset as a bindable object, holding four
 * (travel, output) control points in a deflection value that covers both stick axes. The
 * constructors write identical point lists into the horizontal and vertical arrays. The X1–Y4
 * chart properties, the equality check and Clone read only the horizontal points. Assigning
 * Deflection raises change notifications for all eight point properties so bound views redraw.
 */
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Base.ViewModel.BindableBase;
using BelsaZo;
using System;
using System.Linq;
using XBEliteWPF.Utils.Wrappers;

namespace XBEliteWPF.Infrastructure.XBEliteService
{
    public class ThumbstickSensitivity : ZBindableBase
    {
        #region Локальные переменные
        private string _name;
        private Localizable _localizedName;
        private bool _isLicensingDependant;
        /// <summary>
        /// Only assignment through the Deflection property raises the X1–Y4 notifications.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE _deflection;
        #endregion

        #region Публичные свойства
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public Localizable LocalizedName
        {
            get { return _localizedName; }
            set { SetProperty(ref _localizedName, value); }
        }

        public bool IsLicensingDependant
        {
            get { return _isLicensingDependant; }
            set { SetProperty(ref _isLicensingDependant, value); }
        }

        public JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE Deflection
        {
            get { return _deflection; }
            // The eight extra notifications fire only when SetProperty reports a change. Because
            // X1–Y4 are computed, bindings to them would otherwise keep stale values.
            set { if (SetProperty(ref _deflection, value)) { OnPropertyChanged(nameof(X1)); OnPropertyChanged(nameof(X2)); OnPropertyChanged(nameof(X3)); OnPropertyChanged(nameof(X4)); OnPropertyChanged(nameof(Y1)); OnPropertyChanged(nameof(Y2)); OnPropertyChanged(nameof(Y3)); OnPropertyChanged(nameof(Y4)); } }
        }

        /// <summary>
        /// Each X is a point's TravelDistance and each Y is its NewValue, taken from
        /// HorizontalPoint only. The array must hold at least four points, or these getters throw.
        /// </summary>
        public double X1 => Deflection.HorizontalPoint[0].TravelDistance;
        public double Y1 => Deflection.HorizontalPoint[0].NewValue;
        public double X2 => Deflection.HorizontalPoint[1].TravelDistance;
        public double Y2 => Deflection.HorizontalPoint[1].NewValue;
        public double X3 => Deflection.HorizontalPoint[2].TravelDistance;
        public double Y3 => Deflection.HorizontalPoint[2].NewValue;
        public double X4 => Deflection.HorizontalPoint[3].TravelDistance;
        public double Y4 => Deflection.HorizontalPoint[3].NewValue;
        /// <summary>
        /// Compares the internal Name exactly, case-sensitively, not the localized text.
        /// </summary>
        public bool IsCustom => Name == "Custom";
        public bool IsDefault => Name == "Default";
        #endregion

        /// <summary>
        /// Expands two points into four by repeating each one. For example, (x1,y1,x2,y2) =
        /// (10,20,30,40) gives the points (10,20), (10,20), (30,40), (30,40).
        /// </summary>
        public ThumbstickSensitivity(string name, Localizable localizedName,
            ushort x1, ushort y1, ushort x2, ushort y2, bool isLicensingDependant = false) :
            this(name, localizedName, x1, y1, x1, y1, x2, y2, x2, y2, isLicensingDependant)
        { }

        public ThumbstickSensitivity(string name, Localizable localizedName, 
            ushort x1, ushort y1, ushort x2, ushort y2, 
            ushort x3, ushort y3, ushort x4, ushort y4, bool isLicensingDependant = false)
        {
            _name = name;
            _isLicensingDependant = isLicensingDependant;
            _localizedName = localizedName;
            // Assigned through the property so that SetProperty runs. The fields above are
            // assigned directly and raise no notifications.
            Deflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(new JALRALIA_GAMEPAD_STICK_DEFLECTION
            {
                HorizontalPoint = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[]
                {
                        new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                        {
                            TravelDistance = x1,
                            NewValue = y1,
                        },
                        new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                        {
                            TravelDistance = x2,
                            NewValue = y2,
                        },
                        new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                        {
                            TravelDistance = x3,
                            NewValue = y3,
                        },
                        new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                        {
                            TravelDistance = x4,
                            NewValue = y4,
                        },
                },
                VerticalPoint = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT[]
                {
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                    {
                        // The vertical points repeat the horizontal ones, so both axes start with
                        // the same curve.
                        TravelDistance = x1,
                        NewValue = y1,
                    },
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                    {
                        TravelDistance = x2,
                        NewValue = y2,
                    },
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                    {
                        TravelDistance = x3,
                        NewValue = y3,
                    },
                    new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                    {
                        TravelDistance = x4,
                        NewValue = y4,
                    }
                }
            }
            );
        }

        /// <summary>
        /// Requires LocalizedName to be set; its Value is the text a list shows.
        /// </summary>
        public override string ToString() => LocalizedName.Value;

        public bool CheckEqualsForDeflection(JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE value)
        {
            if (value == null)
                return false;

            // Compares only the horizontal points, element by element, using the point type's
            // default equality. The vertical points are ignored.
            if (value.HorizontalPoint.SequenceEqual(Deflection.HorizontalPoint))
                return true;

            return false;
        }

        public ThumbstickSensitivity Clone()
        {
            // The constructor's curve, built only from the first two points, is immediately
            // replaced by a clone of the whole deflection. As a result, points 3 and 4 and the
            // vertical array are carried over too.
            return new ThumbstickSensitivity(Name, LocalizedName, (ushort)X1, (ushort)Y1, (ushort)X2, (ushort)Y2, IsLicensingDependant)
            { Deflection = Deflection.Clone() };
        }


    }
}
