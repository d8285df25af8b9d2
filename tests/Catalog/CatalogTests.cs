// The controller catalog: the controller the program finds for a reported device, its family and
// buttons, and the JSON the engine's HTTP resources give for a controller.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Utils.Converters;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using Xunit;
using EngineCatalog = reWASDCommon.HTTP.ObjectResources.SupportedControllers.ControllersHelper;

namespace Tests.Catalog
{
    /// <summary>
    /// The tests read only the static catalog tables and the converter, so they need no set-up or
    /// clean-up.
    /// </summary>
    public class CatalogTests
    {
        // Service code, vendor and product id as the service reports them: a HORI pad behind the
        // DualShock 4 code, a keyboard, the DualShock 3 adapter and a code no model has.
        [Theory]
        [InlineData((uint)reWASDServiceControllerType.Dualshock4Gamepad, 0x0F0D, 0x00EE, ControllerType.HoriMiniDualshock4, ControllerFamily.Gamepad, "IcoDSBtnCross")]
        [InlineData((uint)reWASDServiceControllerType.Dualshock4Gamepad, 0x054C, 0x09CC, ControllerType.SonyDualshock4USB, ControllerFamily.Gamepad, "IcoDSBtnCross")]
        [InlineData(0x80000000u, 0x046D, 0xC31C, ControllerType.Keyboard, ControllerFamily.Keyboard, null)]
        [InlineData(22u, 0x054C, 0x0268, ControllerType.SonyDualshock3Adapter, ControllerFamily.Gamepad, "IcoDSBtnCross")]
        [InlineData((uint)reWASDServiceControllerType.XboxOneSGamepad, 0x1532, 0x0A29, ControllerType.RazerWolverineV2, ControllerFamily.Gamepad, "IcoXbBtnA")]
        public void FindsTheControllerOfAReportedDevice(uint serviceType, int vendorId, int productId, ControllerType expected, ControllerFamily family, string button1Icon)
        {
            // The same service code can give different models: 0x054C with 0x09CC gives the Sony
            // DualShock 4, while vendor 0x0F0D with 0x00EE gives the HORI pad.
            var type = ControllerTypeConverter.ConvertAndSaveFromServiceType(serviceType, (ushort)vendorId, (ushort)productId);

            Assert.Equal(expected, type);
            // A catalog entry's own ControllerType matches the key it is stored under.
            Assert.Equal(expected, ControllersHelper.SupportedControllers[type].ControllerType);
            Assert.Equal(family, type.GetControllerFamily());
            // A null icon marks a row for a peripheral rather than a gamepad.
            if (button1Icon == null)
            {
                // Its key list comes from the scan code table, whose set-up needs WPF (not run here).
                Assert.IsAssignableFrom<SupportedPeripheral>(ControllersHelper.SupportedControllers[type]);
                // The keyboard entry is a SupportedPeripheral, and gamepad button 1 does not exist
                // on it.
                Assert.False(ControllersHelper.IsGamepadButtonExist(GamepadButton.BUTTON_1, type));
            }
            else
            {
                Assert.True(ControllersHelper.IsGamepadButtonExist(GamepadButton.BUTTON_1, type));
                // The button's drawing resource follows the pad's family: DualShock pads give
                // "IcoDSBtnCross", Xbox-style pads "IcoXbBtnA".
                Assert.Equal(button1Icon, ControllersHelper.GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton.BUTTON_1, type));
                Assert.False(string.IsNullOrEmpty(ControllersHelper.GetGamepadButtonDescription(GamepadButton.BUTTON_1, type)));
            }
        }

        [Fact]
        public void EveryServiceCodeTheConverterKnowsGivesACatalogEntry()
        {
            // Except the PC/PS4/PS5 mode codes, which the converter refuses (OutOfSupported).
            foreach (var code in Enum.GetValues<reWASDServiceControllerType>().Where(c => c < reWASDServiceControllerType.Dualshock4ControllerPC || c > reWASDServiceControllerType.DualSenseControllerPS5))
            {
                Assert.True(ControllersHelper.SupportedControllers.ContainsKey(ControllerTypeConverter.FromPhysicalType((uint)code)), code.ToString());
                // Both conversion paths, FromPhysicalType and ConvertAndSaveFromServiceType
                // without ids, must land on a model that has a catalog entry.
                Assert.True(ControllersHelper.SupportedControllers.ContainsKey(ControllerTypeConverter.ConvertAndSaveFromServiceType((uint)code)), code.ToString());
            }
        }

        [Fact]
        public void AnUnknownDeviceHasNoControllerAndNoButtons()
        {
            // Code 0x12345 with vendor 0x1234 and product 0x5678 matches no model.
            var type = ControllerTypeConverter.ConvertAndSaveFromServiceType(0x12345u, 0x1234, 0x5678);

            Assert.Equal(ControllerType.OutOfSupported, type);
            Assert.False(ControllersHelper.SupportedControllers.ContainsKey(type));
            // A type missing from the catalog still gets a drawing name, the unknown-button one,
            // but no description.
            Assert.Equal("UriBtnUnknown", ControllersHelper.GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton.BUTTON_1, type));
            Assert.Null(ControllersHelper.GetGamepadButtonDescription(GamepadButton.BUTTON_1, type));

            // The Unknown model has no buttons: only the drawing lookup borrows the DualShock 4 ones.
            Assert.Equal("IcoDSBtnCross", ControllersHelper.GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton.BUTTON_1, ControllerType.Unknown));
            Assert.False(ControllersHelper.IsGamepadButtonExist(GamepadButton.BUTTON_1, ControllerType.Unknown));
        }

        [Fact]
        public void EngineControllerSerializesWithItsJsonAttributes()
        {
            // The engine's catalog is a separate list from the one above, searched here by
            // ControllerType for the Xbox 360 entry.
            var pad = JObject.Parse(JsonConvert.SerializeObject(EngineCatalog.SupportedControllers.First(c => c.ControllerType == ControllerType.Xbox360)));
            // Names are sorted so only the set of properties is compared, not their order: exactly
            // these five, no more.
            Assert.Equal(new[] { "Buttons", "ControllerType", "Icon", "IconBT", "InfoType" }, pad.Properties().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal((int)ControllerType.Xbox360, (int)pad["ControllerType"]);
            Assert.Equal("Gamepad", (string)pad["InfoType"]);
            Assert.Equal("MiniGamepadXB360", (string)pad["Icon"]);
            // IconBT is written as an explicit JSON null, not left out.
            Assert.Equal(JTokenType.Null, pad["IconBT"].Type);
            // Buttons are keyed by the button's enum name, and each button nests its icon under
            // UiRes.
            Assert.Equal("IcoXbBtnA", (string)pad["Buttons"]["BUTTON_1"]["UiRes"]["IconResourceName"]);
            Assert.False((bool)pad["Buttons"]["BUTTON_1"]["IsVirtual"]);
        }
    }
}
