// Namespaces the files of the five parts use without a using line of their own.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using System.Net.Http;
global using System.Threading;
global using System.Threading.Tasks;

// Framework types that two generations import from JalraLia.NET.Common.* and from the
// same-named JalraLia.NET.Base.* namespace; each is written once and reached from both.
global using Tracer = JalraLia.NET.Common.Utils.Tracer;
global using RegistryHelper = JalraLia.NET.Common.Utils.RegistryHelper;
global using DSUtils = JalraLia.NET.Common.Utils.DSUtils;
global using AsyncSemaphore = JalraLia.NET.Common.Utils.AsyncSemaphore;
global using AsyncLock = JalraLia.NET.Common.Utils.AsyncLock;
global using NativeNamedPipeClient = JalraLia.NET.Common.Utils.NativeNamedPipeClient;
global using DTLocalization = JalraLia.NET.Common.Localization.DTLocalization;
global using Localizable = JalraLia.NET.Common.Localization.Localizable;
global using TranslationManager = JalraLia.NET.Common.Localization.TranslationManager;
global using LocalizedDescriptionAttribute = JalraLia.NET.Base.Utils.Attributes.LocalizedDescriptionAttribute;
global using CanBeNullAttribute = JetBrains.Annotations.CanBeNullAttribute;

// One bindable base under the names the two generations of model classes give it.
global using ZBindable = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;
global using NotifyPropertyChangedObject = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;

// Enums that one generation of the files imports from reWASDCommon.Enums and the other from
// reWASDCommon.Infrastructure.Enums (or another namespace); each is written once and reached
// from both. Names that also stand for another type in an imported namespace (Direction and
// ZoneName in reWASDConfigJSON_3_0, VirtualGamepadType in reWASDProtocol) get no alias here.
global using GamepadButton = reWASDCommon.Infrastructure.Enums.GamepadButton;
global using GamepadButtonCategory = reWASDCommon.Infrastructure.Enums.GamepadButtonCategory;
global using KeyScanCodeCategory = reWASDCommon.Infrastructure.Enums.KeyScanCodeCategory;
global using MacroItemType = reWASDCommon.Infrastructure.Enums.MacroItemType;
global using MacroKeyType = reWASDCommon.Infrastructure.Enums.MacroKeyType;
global using MacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType;
global using PCKeyCategory = reWASDCommon.Infrastructure.Enums.PCKeyCategory;
global using RewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand;
global using Stick = reWASDCommon.Infrastructure.Enums.Stick;
global using LEDBlinkMode = reWASDCommon.Infrastructure.Enums.LEDBlinkMode;
global using LEDColorMode = reWASDCommon.Infrastructure.Enums.LEDColorMode;
global using KeyboardRepeatType = reWASDCommon.Infrastructure.Enums.KeyboardRepeatType;
global using PlayerLEDMode = reWASDCommon.Infrastructure.Enums.PlayerLEDMode;
global using RewasdUserServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdUserServiceCommand;
global using LEDSupportedDevice = reWASDCommon.Infrastructure.Enums.LEDSupportedDevice;
global using LEDEnableMode = reWASD3rdPartyHelper.Enums.LEDEnableMode;
global using LayerType = reWASDCommon.Infrastructure.Enums.LayerType;
global using MouseButton = reWASDCommon.Infrastructure.Enums.MouseButton;
global using RewasdUserCommand = reWASDCommon.Infrastructure.Enums.RewasdUserCommand;
global using Zone = reWASDCommon.Infrastructure.Enums.Zone;
global using ShiftModificatorNum = reWASDCommon.Enums.ShiftModificatorNum;
global using Slot = reWASDCommon.Enums.Slot;
global using ISettingsChanger = reWASDCommon.Infrastructure.LED.Settings.ISettingsChanger;
global using BatteryLevel = reWASDCommon.Enums.BatteryLevel;
global using BatteryChargingState = reWASDCommon.Enums.BatteryChargingState;
global using SupportedControllerType = reWASDCommon.Infrastructure.SupportedControllers.SupportedControllerType;
// Enums that stand as the same list in both reWASDCommon.Enums and reWASDCommon.Infrastructure.Enums
// (or in reWASD3rdPartyHelper.Enums): the fuller copy is built and reached under both names.
global using AdaptiveTriggerPreset = reWASDCommon.Enums.AdaptiveTriggerPreset;
global using ApplyResultStatus = reWASDCommon.Infrastructure.Enums.ApplyResultStatus;
global using Axis = reWASDCommon.Infrastructure.Enums.Axis;
global using BatteryKind = reWASDCommon.Infrastructure.Enums.BatteryKind;
global using ConfigTemplate = reWASDCommon.Infrastructure.Enums.ConfigTemplate;
global using ConfigType = reWASDCommon.Infrastructure.Enums.ConfigType;
global using ConsoleType = reWASDCommon.Infrastructure.Enums.ConsoleType;
global using ControllerBindingFrameAdditionalModes = reWASDCommon.Infrastructure.Enums.ControllerBindingFrameAdditionalModes;
global using ControllerButtonTag = reWASDCommon.Infrastructure.Enums.ControllerButtonTag;
global using ControllerManufacturer = reWASDCommon.Infrastructure.Enums.ControllerManufacturer;
global using LEDSupportedDeviceHelper = reWASDCommon.Enums.LEDSupportedDeviceHelper;

// The controller kind, written once as reWASDProtocol.Infrastructure.Enums.ControllerType; the
// older files name it ControllerTypeEnum. The protocol enums the older files import from
// reWASDCommon.Enums are reached under their own names too.
global using ControllerTypeEnum = reWASDProtocol.Infrastructure.Enums.ControllerType;
global using ControllerFamily = reWASDCommon.Enums.ControllerFamily;
global using VirtualGamepadType = reWASDProtocol.Infrastructure.Enums.VirtualGamepadType;
global using ExternalDeviceType = reWASDProtocol.Infrastructure.Enums.ExternalDeviceType;
global using EnableRemapButtonAction = reWASDProtocol.Infrastructure.Enums.EnableRemapButtonAction;
global using EnableRemapBundle = reWASDProtocol.Infrastructure.EnableRemapBundle;
global using EnableRemapResponse = reWASDProtocol.Infrastructure.EnableRemapResponse;
global using EnableRemapResponseDialog = reWASDProtocol.Infrastructure.EnableRemapResponseDialog;
global using EnableRemapResponseButton = reWASDProtocol.Infrastructure.EnableRemapResponseButton;
global using MappingsLayers = reWASDCommon.Infrastructure.Enums.LayerType;
global using MappingsLayer = reWASDCommon.Infrastructure.Enums.LayerType;
global using VirtualKeyboardRepeatRateEnum = reWASDCommon.Infrastructure.Enums.KeyboardRepeatType;
global using PeripheralPhysicalType = reWASDProtocol.Infrastructure.Enums.PeripheralPhysicalType;

// The directional groups' namespace, which the compiler and the JSON 3.0 readers name as
// XBBindingDirectionalGroups.X from files that import only XBEliteWPF.Infrastructure.KeyBindingsModel.
global using XBBindingDirectionalGroups = XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
// The macro steps' namespace, named the same way (MacroBinding.MacroSequence) by the config readers.
global using MacroBinding = XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
