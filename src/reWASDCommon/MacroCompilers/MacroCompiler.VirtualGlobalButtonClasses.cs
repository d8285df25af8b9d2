/*
 * Keeps the registry of virtual global buttons that the macro compiler allocates for controller,
 * keyboard and mouse inputs. Each button is found by its input (an analog type or an associated
 * controller button), a controller bitmask and a mode, and gets a unique index that is also its
 * dictionary key. Indices come from one counter the caller passes by ref: every Init or Get call
 * either returns a matching button or creates one and moves the counter forward. Modes below the
 * layer count are created together for all layers, and higher modes are created one at a time.
 * VirtualGlobalButton wraps one chosen analog or digital button, and
 * AssociatedControllerButtonCompiler identifies and compares the inputs behind digital buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Enums;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// This is public interface of MacroCompiler.
    /// Use this partial class to call all other partial class functions.
    /// </summary>
    public static partial class MacroCompiler
    {
        #region Global buttons

        /// <summary>
        /// Holds one active button, either analog or digital, with two flags that say which one it
        /// is. The mapping-lock and jump-to-layer slots are separate stores: they do not touch the
        /// flags, do not affect IsValid and do not affect the index returned by
        /// GetVirtualGlobalButtonIndex.
        /// </summary>
        public class VirtualGlobalButton
        {
            /// <summary>
            /// Sets <paramref name="virtualGlobalAnalogButton"/> as the current analog button
            /// </summary>
            public void SetVirtualGlobalButton(VirtualGlobalAnalogButton virtualGlobalAnalogButton)
            {
                // Goes through the private setter, which also clears any digital button and flips
                // the flags, so only one kind is ever active.
                SetVirtualGlobalAnalogButton(virtualGlobalAnalogButton);
            }

            public void SetVirtualGlobalButton(VirtualGlobalDigitalButton virtualGlobalDigitalButton)
            {
                SetVirtualGlobalDigitalButton(virtualGlobalDigitalButton);
            }

            /// <summary>
            /// Copies only the active analog or digital button from the other instance. Its
            /// mapping-lock and jump-to-layer slots are not taken over. An invalid source leaves
            /// this instance unchanged, and a null argument throws on the IsValid call. The setters
            /// keep the flags exclusive, so at most one of the two branches runs.
            /// </summary>
            public void SetVirtualGlobalButton(VirtualGlobalButton virtualGlobalButton)
            {
                if (!virtualGlobalButton.IsValid())
                {
                    return;
                }

                if (virtualGlobalButton.IsGlobalAnalog)
                {
                    SetVirtualGlobalButton(virtualGlobalButton.VirtualGlobalAnalogButton);
                }

                if (virtualGlobalButton.IsGlobalDigital)
                {
                    SetVirtualGlobalButton(virtualGlobalButton.VirtualGlobalDigitalButton);
                }
            }

            /// <summary>
            /// These jump-to-layer setters and the mapping-lock setter are plain stores without any
            /// checks. They accept null and leave the active analog or digital button as it was.
            /// </summary>
            public void SetJumpToLayerExecutedVirtualGlobalDigitalButton(VirtualGlobalDigitalButton jumpToLayerExecutedVirtualGlobalDigitalButton)
            {
                JumpToLayerExecutedVirtualGlobalDigitalButton = jumpToLayerExecutedVirtualGlobalDigitalButton;
            }

            public void SetJumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton(VirtualGlobalDigitalButton jumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton)
            {
                JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton = jumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton;
            }

            public void SetJumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton(VirtualGlobalDigitalButton jumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton)
            {
                JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton = jumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton;
            }

            public void SetJumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton(VirtualGlobalDigitalButton jumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton)
            {
                JumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton = jumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton;
            }
            public void SetMappingLockVirtualGlobalDigitalButton(VirtualGlobalDigitalButton mappingLockVirtualGlobalDigitalButton)
            {
                MappingLockVirtualGlobalDigitalButton = mappingLockVirtualGlobalDigitalButton;
            }

            /// <summary>
            /// Wrapper to return globalButton index. If button is not valid it returns 0. Don't forget to check it
            /// </summary>
            public uint GetVirtualGlobalButtonIndex()
            {
                // Once IsValid passes, the button on the chosen side is known to be non-null, so
                // both returns below can read it without a null check.
                if (!IsValid())
                {
                    return 0;
                }
                
                // A valid instance that is not analog must be digital, because IsValid needs one
                // of the two flags together with its button.
                if (!IsGlobalAnalog)
                {
                    return VirtualGlobalDigitalButton.VirtualGlobalButtonIndex;
                }
                
                return VirtualGlobalAnalogButton.VirtualGlobalButtonIndex;
            }
            
            public bool IsGlobalAnalog { get; private set; }
            public bool IsGlobalDigital { get; private set; }

            /// <summary>
            /// This turns true after either setter, even when the stored button is null or invalid.
            /// IsValid is the stronger test.
            /// </summary>
            public bool IsGlobal
            {
                get { return IsGlobalAnalog || IsGlobalDigital; }
                
            }

            public VirtualGlobalAnalogButton VirtualGlobalAnalogButton { get; private set; }
            public VirtualGlobalDigitalButton VirtualGlobalDigitalButton { get; private set; }
            public VirtualGlobalDigitalButton MappingLockVirtualGlobalDigitalButton { get; private set; }
            public VirtualGlobalDigitalButton JumpToLayerExecutedVirtualGlobalDigitalButton { get; private set; }
            public VirtualGlobalDigitalButton JumpToLayerExecutedDoubleActivatorVirtualGlobalDigitalButton { get; private set; }
            public VirtualGlobalDigitalButton JumpToLayerExecutedTripleActivatorVirtualGlobalDigitalButton { get; private set; }
            public VirtualGlobalDigitalButton JumpToLayerExecutedSingleToggleActivatorVirtualGlobalDigitalButton { get; private set; }

            /// <summary>
            /// With neither flag set, a default instance fails IsValid, and its index reads as 0
            /// until a button is set.
            /// </summary>
            public VirtualGlobalButton()
            {
                VirtualGlobalAnalogButton                              = null;
                VirtualGlobalDigitalButton                             = null;
                JumpToLayerExecutedVirtualGlobalDigitalButton          = null;
                MappingLockVirtualGlobalDigitalButton                  = null;
                IsGlobalAnalog                                         = false;
                IsGlobalDigital                                        = false;
            }

            /// <summary>
            /// Is set globalButton to member based on whether button is Digital or Analog. If not, function will be failed
            /// </summary>
            public bool IsValid()
            {
                // The flag and the stored button must agree. For example,
                // SetVirtualGlobalButton((VirtualGlobalAnalogButton)null) makes IsGlobalAnalog
                // true, but IsValid then stays false.
                return (IsGlobalAnalog && VirtualGlobalAnalogButton != null && VirtualGlobalAnalogButton.IsValid()) || 
                    (IsGlobalDigital && VirtualGlobalDigitalButton != null && VirtualGlobalDigitalButton.IsValid());
            }

            /// <summary>
            /// Both constructors go through the setters, so the flags and the stored button start
            /// out consistent.
            /// </summary>
            public VirtualGlobalButton(VirtualGlobalAnalogButton virtualGlobalAnalogButton)
            {
                SetVirtualGlobalButton(virtualGlobalAnalogButton);
            }

            public VirtualGlobalButton(VirtualGlobalDigitalButton virtualGlobalDigitalButton)
            {
                SetVirtualGlobalButton(virtualGlobalDigitalButton);
            }

            /// <summary>
            /// The two private setters are the only places where the flags change after
            /// construction. Each one sets its own flag, clears the other flag and nulls the other
            /// button.
            /// </summary>
            private void SetVirtualGlobalAnalogButton(VirtualGlobalAnalogButton virtualGlobalAnalogButton)
            {
                VirtualGlobalAnalogButton = virtualGlobalAnalogButton;
                VirtualGlobalDigitalButton = null;
                IsGlobalAnalog = true;
                IsGlobalDigital = false;
            }

            private void SetVirtualGlobalDigitalButton(VirtualGlobalDigitalButton virtualGlobalDigitalButton)
            {
                VirtualGlobalDigitalButton = virtualGlobalDigitalButton;
                VirtualGlobalAnalogButton = null;
                IsGlobalDigital = true;
                IsGlobalAnalog = false;
            }
        }
        #endregion

        #region Classes
        /// <summary>
        /// Modes of a virtual global button beside the layer numbers (LayerType gives the others).
        /// </summary>
        public enum VirtualGlobalButtonModeEnum : byte
        {
            /// <summary>
            /// The base button a controller button stands for (LayerType.Base): every keyboard,
            /// mouse and gamepad button the config uses gets one.
            /// </summary>
            MouseOrKeyboard = 150
        }

        /// <summary>
        /// To prevent passing of all dictionary values between methods just create this class
        /// </summary>
        public class VirtualGlobalButtons
        {
            #region Private copies of button dictionaries
            /// <summary>
            /// Both dictionaries are created once in the constructor, and the getters return these
            /// same instances. Buttons added through the wrappers are therefore visible to anyone
            /// holding a dictionary.
            /// </summary>
            private VirtualGlobalAnalogButtonsDictionary _virtualGlobalAnalogButtonsDictionary;
            private VirtualGlobalDigitalButtonsDictionary _virtualGlobalDigitalButtonsDictionary;
            #endregion

            public VirtualGlobalAnalogButtonsDictionary VirtualGlobalAnalogButtonsDictionary
            {
                get { return _virtualGlobalAnalogButtonsDictionary; }
            }

            public VirtualGlobalDigitalButtonsDictionary VirtualGlobalDigitalButtonsDictionary
            {
                get { return _virtualGlobalDigitalButtonsDictionary; }
            }

            /// <summary>
            /// Local copy of dictionaries. layersCount is the number of layers of the config (main
            /// layer and shifts): a button is made for each of them at once.
            /// </summary>
            public VirtualGlobalButtons(int layersCount)
            {
                // Both dictionaries get the same layer count, so a mode counts as a layer (or as
                // special) in the same way for analog and digital buttons.
                _virtualGlobalAnalogButtonsDictionary = new VirtualGlobalAnalogButtonsDictionary(layersCount);
                _virtualGlobalDigitalButtonsDictionary = new VirtualGlobalDigitalButtonsDictionary(layersCount);
            }

            #region Init virtual buttons
            /// <summary>
            /// Every Init and Get wrapper takes the index counter by ref and hands it on unchanged.
            /// If the caller passes the same counter for both kinds, indices stay unique across the
            /// analog and the digital dictionary.
            /// </summary>
            public bool InitVirtualGlobalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType
            )
            {
                // Creates the analog buttons for every layer mode of this type and bitmask. It
                // fails only when the counter lacks room for a full set of layers.
                return _virtualGlobalAnalogButtonsDictionary.InitVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask, virtualGlobalAnalogButtonType
                );
            }

            public bool InitVirtualGlobalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton
            )
            {
                // Creates the digital buttons for every layer mode of this controller button and
                // bitmask.
                return _virtualGlobalDigitalButtonsDictionary.InitVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    controllerButton
                );
            }

            /// <summary>
            /// Creates a single digital button for the given mode. The out value is null when a
            /// matching button already existed.
            /// </summary>
            public bool InitVirtualGlobalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton, byte modeIndex, out VirtualGlobalDigitalButton virtualGlobalDigitalButton
            )
            {
                return _virtualGlobalDigitalButtonsDictionary.InitVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask, controllerButton, modeIndex, out virtualGlobalDigitalButton
                );
            }
            #endregion

            #region Virtual buttons wrappers
            /// <summary>
            /// Wrapper to return GlobalAnalogButtom by current parameters
            /// </summary>
            public VirtualGlobalAnalogButton GetVirtualGlobalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,
                byte modeIndex = 0,
                bool createVirtualGlobalButtonOnDemand = true
            )
            {
                // modeIndex defaults to 0, the first layer mode. The dictionary decides between
                // the layer path and the special path from modeIndex.
                return _virtualGlobalAnalogButtonsDictionary.GetVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    virtualGlobalAnalogButtonType, modeIndex, createVirtualGlobalButtonOnDemand
                );
            }

            /// <summary>
            /// Wrapper to return digital virtual button
            /// </summary>
            public VirtualGlobalDigitalButton GetVirtualGlobalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton,
                byte modeIndex,
                bool createVirtualGlobalButtonOnDemand = true
                )
            {
                // Unlike the analog wrapper, this one has no default for modeIndex, so every
                // digital lookup names its mode.
                return _virtualGlobalDigitalButtonsDictionary.GetVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    controllerButton, modeIndex, createVirtualGlobalButtonOnDemand
                );
            }
            #endregion
        }

        /// <summary>
        /// Global analog button
        /// </summary>
        public class VirtualGlobalAnalogButton
        {
            /// <summary>
            /// The identity values are get-only and fixed in the constructor.
            /// VirtualGlobalButtonIndex is also the key under which the button is stored in its
            /// dictionary.
            /// </summary>
            public uint VirtualGlobalButtonIndex { get; }
            public ushort ControllerIndexBitmask { get; }
            public VirtualGlobalAnalogButtonEnum VirtualGlobalAnalogButtonType { get; }
            public byte Mode { get; }

            /// <summary>
            /// Is used to store count of matches with current global analog button
            /// </summary>
            public uint MacroCounter { get; set; }

            public VirtualGlobalAnalogButton(uint virtualGlobalButtonIndex, ushort controllerIndexBitmask, VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,
                byte mode)
            {
                // The counter starts at zero. Only its setter can change it later.
                MacroCounter = 0;
                
                VirtualGlobalButtonIndex     = virtualGlobalButtonIndex;
                ControllerIndexBitmask       = controllerIndexBitmask;
                VirtualGlobalAnalogButtonType = virtualGlobalAnalogButtonType;
                Mode                         = mode;
            }

            public bool IsValid()
            {
                // A valid index lies between 1 and 32766, and the type must not be 0. For example,
                // index 0 or index 32767 fails, while index 5 with a nonzero type passes.
                return VirtualGlobalButtonIndex != 0 && VirtualGlobalButtonIndex < 32767 && VirtualGlobalAnalogButtonType != 0;
            }
        }
        
        /// <summary>
        /// Collection of virtual buttons, binded to analog axis
        /// </summary>
        public class VirtualGlobalAnalogButtonsDictionary : Dictionary<uint, VirtualGlobalAnalogButton>
        {
            /// <summary>
            /// Modes below it are the layers, made together; higher modes are special ones.
            /// </summary>
            public int LayersCount { get; }

            /// <summary>
            /// The layer count is fixed here. Modes 0 to LayersCount - 1 are created as a group,
            /// and modes from LayersCount upward go through the special path.
            /// </summary>
            public VirtualGlobalAnalogButtonsDictionary(int layersCount)
            {
                LayersCount = layersCount;
            }

            /// <summary>
            /// Virtual buttons are groupped by modes
            /// </summary>
            public bool InitVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType
            )
            {
                // The check reserves room for every layer's mode even if some already exist. With
                // five layers and the index at 32761, 32761 + 5 = 32766 passes and the last mode
                // gets index 32765. At 32762 the check fails and nothing is added, so a set of modes
                // is never left half created by running out of indices.
                if (currentVirtualGlobalButtonIndex + LayersCount >= 32767)
                {
                    // The error is traced and nothing is added, so the caller's counter keeps its
                    // value.
                    Tracer.TraceWrite($"VirtualGlobalAnalogButtonsDictionary: InitVirtualGlobalAnalogButton error! " +
                                      $"{currentVirtualGlobalButtonIndex + LayersCount} >= 32767");
                    
                    return false;
                }

                // The modes of all layers are created together. A later lookup for any one of these
                // modes then finds its button without creating more. A mode already present for
                // this type and bitmask is skipped and uses no index, so indices stay dense and
                // calling this again adds no duplicates.
                for (var modeIndex = 0; modeIndex < LayersCount; modeIndex++)
                {
                    //check if virtual button with current parameters already inited
                    if (Values.Any(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType
                                        && x.ControllerIndexBitmask == controllerIndexBitmask
                                        && x.Mode == modeIndex))
                    {
                        // A skipped mode uses no index.
                        continue;
                    }
                    
                    // The key and the button's own index are the same value. Dictionary.Add throws
                    // on a duplicate key, so each allocation must take its value from the counter
                    // that is moved forward below.
                    Add(currentVirtualGlobalButtonIndex, new VirtualGlobalAnalogButton(currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask,
                        virtualGlobalAnalogButtonType, (byte) modeIndex
                    ));

                    // For example, with LayersCount 3, the counter at 10 and mode 1 already
                    // present: mode 0 gets 10, mode 2 gets 11, and the counter ends at 12.
                    currentVirtualGlobalButtonIndex++;
                }

                return true;
            }

            /// <summary>
            /// Init special virtual button with one given mode
            /// </summary>
            public bool InitSpecialVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,
                byte modeIndex
            )
            {
                // Only one index is needed here. For example, at 32765 the check sees 32766 and
                // passes, and the button gets 32765. At 32766 it fails.
                if (currentVirtualGlobalButtonIndex + 1 >= 32767)
                {
                    Tracer.TraceWrite($"InitVirtualGlobalAnalogButton: error! " +
                                      $"{currentVirtualGlobalButtonIndex + 1} >= 32767");

                    return false;
                }
                
                //check if virtual button with current parameters already inited
                if (Values.Any(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType
                                    && x.ControllerIndexBitmask == controllerIndexBitmask
                                    && x.Mode == modeIndex))
                {
                    // The matching button already exists, so the call reports success without
                    // creating anything and without moving the counter. The caller then looks the
                    // button up.
                    return true;
                }

                // The button takes the given mode as it is, even one below LayersCount if a caller
                // passes one.
                Add(currentVirtualGlobalButtonIndex, new VirtualGlobalAnalogButton(currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask,
                    virtualGlobalAnalogButtonType, modeIndex
                ));
                
                currentVirtualGlobalButtonIndex++;
                
                return true;
            }

            /// <summary>
            /// Get virtual button with current parameters. Set @createVirtualGlobalButtonOnDemand to false to prevent creating new virtual buttons and return NULL
            /// </summary>
            [CanBeNull]
            public VirtualGlobalAnalogButton GetVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex,
                ushort controllerIndexBitmask, VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,
                byte modeIndex, bool createVirtualGlobalButtonOnDemand = true
            )
            {
                //special? - create and return
                if (modeIndex >= LayersCount)
                {
                    // Any mode at or past LayersCount goes to the special path, which creates only
                    // the one button for that mode.
                    return GetSpecialVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask, virtualGlobalAnalogButtonType, modeIndex, createVirtualGlobalButtonOnDemand
                    );
                }
                
                // The search is a linear scan over all values, so each lookup costs time in
                // proportion to the number of analog buttons.
                var existedVirtualButton = Values.FirstOrDefault(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType &&
                                                              x.ControllerIndexBitmask == controllerIndexBitmask &&
                                                              x.Mode == modeIndex);

                // A match must also pass IsValid before it is returned from here.
                if (existedVirtualButton != null && existedVirtualButton.IsValid())
                {
                    return existedVirtualButton;
                }

                // With creation turned off, null means that no button has been initialized for
                // these parameters. The counter is left untouched.
                if (!createVirtualGlobalButtonOnDemand)
                {
                    Tracer.TraceWrite("GetVirtualGlobalAnalogButton: can't find inited virtual button. Return NULL");
                    return null;
                }
                
                // Creating may move the caller's index forward by up to the layer count, even though only one
                // button is returned.
                if (!InitVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask, virtualGlobalAnalogButtonType
                    ))
                {
                    Tracer.TraceWrite("GetVirtualGlobalAnalogButton: InitVirtualGlobalAnalogButton return false");
                    return null;
                }

                // After the whole group of layers is created, the lookup runs again to return the
                // one button for the requested mode.
                return Values.FirstOrDefault(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType &&
                                                  x.ControllerIndexBitmask == controllerIndexBitmask && x.Mode == modeIndex);
            }

            [CanBeNull]
            private VirtualGlobalAnalogButton GetSpecialVirtualGlobalAnalogButton(ref uint currentVirtualGlobalButtonIndex,
                ushort controllerIndexBitmask, VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,
                byte modeIndex, bool createVirtualGlobalButtonOnDemand = true
            )
            {
                // Same lookup as on the layer path, but here the mode is a special one.
                var existedVirtualButton = Values.FirstOrDefault(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType &&
                                                                      x.ControllerIndexBitmask == controllerIndexBitmask &&
                                                                      x.Mode == modeIndex);

                if (existedVirtualButton != null && existedVirtualButton.IsValid())
                {
                    // Returning the existing button means repeated lookups of one special mode all
                    // get the same index.
                    return existedVirtualButton;
                }
                
                if (!createVirtualGlobalButtonOnDemand)
                {
                    Tracer.TraceWrite("GetSpecialVirtualGlobalAnalogButton: can't find inited special virtual button. Return NULL");
                    return null;
                }

                // On success this adds at most one button, which uses exactly one index.
                if (!InitSpecialVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask, virtualGlobalAnalogButtonType, modeIndex
                    ))
                {
                    Tracer.TraceWrite("GetSpecialVirtualGlobalAnalogButton: InitSpecialVirtualGlobalAnalogButton return false");
                    return null;
                }

                // Whether the button was just added or already present, the result is found by
                // searching again.
                return Values.FirstOrDefault(x => x.VirtualGlobalAnalogButtonType == virtualGlobalAnalogButtonType &&
                                                  x.ControllerIndexBitmask == controllerIndexBitmask && x.Mode == modeIndex);
            }
        }

        /// <summary>
        /// Virtual button, used with remap sentences with digital input - to be converted to Mapping return table so to 2 analog events
        /// </summary>
        public class AssociatedControllerButtonCompiler
        {
            /// <summary>
            /// Only one of those props is for one association
            /// </summary>
            public GamepadButton GamepadButton { get; set; }

            /// <summary>
            /// This is set when the association is a key or a mouse input. NoMap marks it as
            /// unused.
            /// </summary>
            public KeyScanCodeV2 KeyScanCode { get; set; }

            public bool IsGamepad
            {
                get
                {
                    // BTN_NOT_SELECTED, BTN_EMPTY and 0 all count as having no gamepad button.
                    return GamepadButton != GamepadButton.BTN_NOT_SELECTED && GamepadButton != GamepadButton.BTN_EMPTY && GamepadButton != 0;
                }
            }

            public bool IsMouseButton
            {
                get
                {
                    // Mouse stick and scroll inputs come through GamepadButton, and other mouse
                    // inputs through KeyScanCode. KeyScanCode is read here without a null check,
                    // so it must not be null.
                    return GamepadButton.IsMouseStick() || GamepadButton.IsMouseScroll() || KeyScanCode.IsMouse;
                }
            }

            public bool IsKeyScanCode
            {
                // Both null and NoMap count as having no key scan code.
                get { return KeyScanCode != null && KeyScanCode != KeyScanCodeV2.NoMap; }
            }

            /// <summary>
            /// The association counts as set when either side holds a real input. IsValid on
            /// digital buttons depends on this.
            /// </summary>
            public bool IsSet
            {
                get { return IsGamepad || IsKeyScanCode; }
            }

            /// <summary>
            /// Default constructor
            /// </summary>
            public AssociatedControllerButtonCompiler()
            {
                // Both sides start at their "not set" values, so a default instance has IsSet
                // false.
                KeyScanCode    = KeyScanCodeV2.NoMap;
                GamepadButton = GamepadButton.BTN_NOT_SELECTED;
            }

            /// <summary>
            /// The chained this() first resets both sides, so the key scan code stays NoMap.
            /// </summary>
            public AssociatedControllerButtonCompiler(GamepadButton gb) : this()
            {
                GamepadButton = gb;
            }

            /// <summary>
            /// The gamepad side stays BTN_NOT_SELECTED, so only the key side counts.
            /// </summary>
            public AssociatedControllerButtonCompiler(KeyScanCodeV2 ksc) : this()
            {
                KeyScanCode = ksc;
            }

            /// <summary>
            /// Copy constructor e.g. to copy from xmlSerialized/ -- to avoid memory access violated problem
            /// </summary>
            public AssociatedControllerButtonCompiler(AssociatedControllerButton associatedControllerButton) : this()
            {
                // Both sides are taken from the serialized association, so one that had both set
                // keeps both here.
                GamepadButton = associatedControllerButton.GamepadButton;
                KeyScanCode   = associatedControllerButton.KeyScanCode;
            }

            /// <summary>
            /// To compare 2 AssociatedControllerButtonCompiler
            /// </summary>
            public bool IsAssociatedSetToEqualButtons(AssociatedControllerButtonCompiler anotherButton)
            {
                // A null argument counts as unequal rather than throwing.
                if (anotherButton == null)
                {
                    return false;
                }
                
                // When both sides are gamepad buttons, only the gamepad button decides. Otherwise
                // the test falls through to the key scan codes. For example, this instance with
                // gamepad A and key X, compared with another holding only key X, matches on the
                // key.
                if (IsGamepad && anotherButton.IsGamepad)
                {
                    return GamepadButton == anotherButton.GamepadButton;
                }

                // Two unset associations never match, because both sides must hold a real key scan
                // code.
                return IsKeyScanCode && anotherButton.IsKeyScanCode && KeyScanCode == anotherButton.KeyScanCode;
            }

            /// <summary>
            /// The new instance takes the same GamepadButton and KeyScanCode values, set through
            /// the default constructor and then overwritten.
            /// </summary>
            public AssociatedControllerButtonCompiler Clone()
            {
                return new AssociatedControllerButtonCompiler()
                {
                    KeyScanCode    = KeyScanCode,
                    GamepadButton = GamepadButton
                };
            }
        }

        /// <summary>
        /// A virtual button tied to a digital input (a gamepad button, a key or a mouse input),
        /// stored under its index in VirtualGlobalDigitalButtonsDictionary.
        /// </summary>
        public class VirtualGlobalDigitalButton
        {
            public uint VirtualGlobalButtonIndex { get; }
            public ushort ControllerIndexBitmask { get; }
            public byte Mode { get; }

            /// <summary>
            /// The association is stored as the reference the constructor received. Changing that
            /// object later changes which lookups match this button.
            /// </summary>
            public AssociatedControllerButtonCompiler ControllerButton { get; }
            
            /// <summary>
            /// Is used to store count of matches with current global digital button
            /// </summary>
            public uint MacroCounter { get; set; }

            /// <summary>
            /// A valid base button (mode VirtualGlobalButtonModeEnum.MouseOrKeyboard): one the
            /// configured controller button stands for, whose manager macro is to be compiled.
            /// </summary>
            public bool IsPresent => IsValid() && Mode == (byte)VirtualGlobalButtonModeEnum.MouseOrKeyboard;

            /// <summary>
            /// Set for a button made for a preset button list saved while no button was allocated
            /// for it yet; such buttons get their manager macro after the trackpad compile.
            /// </summary>
            public bool IsSavedUnallocatedElement { get; set; }
            
            public VirtualGlobalDigitalButton(uint virtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton, byte mode
            )
            {
                // MacroCounter starts at zero. Only its setter changes it later.
                MacroCounter = 0;
                
                VirtualGlobalButtonIndex = virtualGlobalButtonIndex;
                ControllerIndexBitmask   = controllerIndexBitmask;
                ControllerButton         = controllerButton;
                Mode                     = mode;
            }

            public bool IsValid()
            {
                // Unlike the analog check, there is no lower bound on the index, and
                // ControllerButton must be non-null for this call to work.
                return VirtualGlobalButtonIndex < 32767 && ControllerButton.IsSet;
            }
        }

        public class VirtualGlobalDigitalButtonsDictionary : Dictionary<uint, VirtualGlobalDigitalButton>
        {
            /// <summary>
            /// Modes below it are the layers, made together; higher modes are special ones.
            /// </summary>
            public int LayersCount { get; }

            /// <summary>
            /// The layer count is fixed here, with the same meaning as in the analog dictionary.
            /// </summary>
            public VirtualGlobalDigitalButtonsDictionary(int layersCount)
            {
                LayersCount = layersCount;
            }

            public bool InitVirtualGlobalDigitalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton
                )
            {
                // Same one-slot-per-layer reservation as the analog set. The loop below adds at
                // most one button per layer, so the last possible index stays below 32767.
                if (currentVirtualGlobalButtonIndex + LayersCount >= 32767)
                {
                    // The error is traced and nothing is added, so the counter keeps its value.
                    Tracer.TraceWrite($"VirtualGlobalDigitalButtonsDictionary: InitVirtualGlobalDigitalButton error! " +
                                      $"{currentVirtualGlobalButtonIndex + LayersCount} >= 32767");
                    
                    return false;
                }
                
                for (var modeIndex = 0; modeIndex < LayersCount; modeIndex++)
                {
                    //check if virtual button with current parameters already inited
                    if (Values.Any(x => (x.ControllerButton.IsGamepad && controllerButton.IsGamepad && x.ControllerButton.GamepadButton == controllerButton.GamepadButton
                            || x.ControllerButton.IsKeyScanCode && controllerButton.IsKeyScanCode && x.ControllerButton.KeyScanCode.Equals(controllerButton.KeyScanCode))
                         && x.ControllerIndexBitmask == controllerIndexBitmask
                         && x.Mode == modeIndex))
                    {
                        continue;
                    }
                    
                    // All layer buttons made in this loop share the same controllerButton
                    // reference.
                    Add(currentVirtualGlobalButtonIndex, new VirtualGlobalDigitalButton(currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask,
                        controllerButton, (byte) modeIndex
                    ));

                    // For example, with LayersCount 2, the counter at 40 and nothing present yet:
                    // mode 0 gets 40, mode 1 gets 41, and the counter ends at 42.
                    currentVirtualGlobalButtonIndex++;
                }

                return true;
            }

            /// <summary>
            /// Special - only one button with specified mode
            /// </summary>
            public bool InitVirtualGlobalDigitalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton, byte modeIndex, out VirtualGlobalDigitalButton virtualGlobalDigitalButton
                
            )
            {
                // The out value is cleared first, so it is defined on every return and stays null
                // unless a new button is created.
                virtualGlobalDigitalButton = null;
                
                // This check asks for more room than the single index used below. For example, at
                // 32761 it sees 32766 and passes, and at 32762 it fails and nothing is added.
                if (currentVirtualGlobalButtonIndex + 5 >= 32767)
                {
                    Tracer.TraceWrite($"VirtualGlobalDigitalButtonsDictionary: InitVirtualGlobalDigitalButton error! " +
                                      $"{currentVirtualGlobalButtonIndex + 5} >= 32767");
                    
                    return false;
                }

                //check if virtual button with current parameters already inited
                if (Values.Any(x => x.ControllerButton.IsAssociatedSetToEqualButtons(controllerButton) && x.ControllerIndexBitmask == controllerIndexBitmask && x.Mode == modeIndex))
                {
                    // The button already exists, so the call reports success with a null out value
                    // and an unmoved counter. The caller must look the button up.
                    return true;
                }

                // The new button is both returned through out and added under its own index.
                virtualGlobalDigitalButton = new VirtualGlobalDigitalButton(currentVirtualGlobalButtonIndex, controllerIndexBitmask, controllerButton, modeIndex);
                Add(currentVirtualGlobalButtonIndex, virtualGlobalDigitalButton);

                currentVirtualGlobalButtonIndex++;
                
                return true;
            }

            [CanBeNull]
            public VirtualGlobalDigitalButton GetVirtualGlobalDigitalButton(ref uint currentVirtualGlobalButtonIndex, ushort controllerIndexBitmask,
                AssociatedControllerButtonCompiler controllerButton, byte modeIndex, bool createVirtualGlobalButtonOnDemand = true
            )
            {
                // A mode past the layers is special and gets exactly one button for that mode. The
                // layer modes go through the path below, which creates them together.
                if (modeIndex >= LayersCount)
                {
                    return GetSpecialVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask, controllerButton, modeIndex, createVirtualGlobalButtonOnDemand
                    );
                }
                
                // On the layer path the mode is below LayersCount, so a hit here belongs to a
                // group created by the batch initializer, or to a special-mode button given a
                // layer mode.
                var existedVirtualButton = Values.FirstOrDefault(x => x.ControllerButton.IsAssociatedSetToEqualButtons(controllerButton) &&
                                                                               x.ControllerIndexBitmask == controllerIndexBitmask &&
                                                                               x.Mode == modeIndex);

                if (existedVirtualButton != null && existedVirtualButton.IsValid())
                {
                    return existedVirtualButton;
                }

                // With creation turned off, null means no button has been initialized for these
                // parameters, and the counter is not moved.
                if (!createVirtualGlobalButtonOnDemand)
                {
                    Tracer.TraceWrite("GetVirtualGlobalDigitalButton: can't find inited virtual button. Return NULL");
                    return null;
                }
                
                // Creating may move the counter forward by up to LayersCount, although only one
                // button is returned.
                if (!InitVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                        controllerIndexBitmask, controllerButton
                    ))
                {
                    Tracer.TraceWrite("GetVirtualGlobalDigitalButton: InitVirtualGlobalDigitalButton return false");
                    return null;
                }

                // After the group of layers is created, the lookup runs again to return the button
                // for the requested mode.
                return Values.FirstOrDefault(x => x.ControllerButton.IsAssociatedSetToEqualButtons(controllerButton) &&
                                                  x.ControllerIndexBitmask == controllerIndexBitmask && x.Mode == modeIndex);
            }

            [CanBeNull]
            private VirtualGlobalDigitalButton GetSpecialVirtualGlobalDigitalButton(ref uint currentVirtualGlobalButtonIndex,
                ushort controllerIndexBitmask, AssociatedControllerButtonCompiler controllerButton,
                byte modeIndex, bool createVirtualGlobalButtonOnDemand = true
            )
            {
                // Special modes are matched the same way as layer modes: same association, same
                // bitmask and exact mode.
                var existedVirtualButton = Values.FirstOrDefault(x => x.ControllerButton.IsAssociatedSetToEqualButtons(controllerButton) &&
                                                                      x.ControllerIndexBitmask == controllerIndexBitmask &&
                                                                      x.Mode == modeIndex);

                if (existedVirtualButton != null && existedVirtualButton.IsValid())
                {
                    return existedVirtualButton;
                }
                
                // Unlike the other null returns, this one writes no trace.
                if (!createVirtualGlobalButtonOnDemand)
                {
                    return null;
                }

                VirtualGlobalDigitalButton newVirtualGlobalDigitalButton;
                
                // This calls the single-mode overload, which creates at most one button for this
                // exact mode.
                if (!InitVirtualGlobalDigitalButton(ref currentVirtualGlobalButtonIndex,
                    controllerIndexBitmask, controllerButton, modeIndex, out newVirtualGlobalDigitalButton
                    ))
                {
                    Tracer.TraceWrite("GetSpecialVirtualGlobalDigitalButton: InitSpecialVirtualGlobalDigitalButton return false");
                    return null;
                }

                // A non-null out value means a button was just created and can be returned without
                // another search.
                if (newVirtualGlobalDigitalButton != null)
                {
                    return newVirtualGlobalDigitalButton;
                }

                // When the initializer reports that the button already exists, its out value is
                // null, so the dictionary is searched again.
                return Values.FirstOrDefault(x => x.ControllerButton.IsAssociatedSetToEqualButtons(controllerButton) &&
                                                  x.ControllerIndexBitmask == controllerIndexBitmask && x.Mode == modeIndex);
            }
        }

        public partial class MaskItemConditionCompiler : MaskItemCondition
        {
            /// <summary>
            /// The button this mask condition compiles to.
            /// </summary>
            private VirtualGlobalButton _virtualGlobalButton;

            /// <summary>
            /// The property has no setter, so outside code can read this instance but cannot
            /// replace it.
            /// </summary>
            public VirtualGlobalButton VirtualGlobalButton
            {
                get { return _virtualGlobalButton; }
            }
        }
        
        #endregion
    }
}
