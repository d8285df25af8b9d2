/*
 * Checks when LEDSettingsBasic raises OnSettingsChanged for LEDColor: on assignment, on edits to
 * the channels of the held colour, on an equal assignment and after a replacement.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JalraLia.NET.Base.ColorStuff;
using reWASDCommon.Infrastructure.LED.Settings;
using Xunit;

namespace Tests.Framework
{
    public class ColorSettingsTests
    {
        [Fact]
        public void EditingTheLightColourRaisesASettingsChangeOnlyForARealChangeOfTheColourItHolds()
        {
            var settings = new LEDSettingsBasic();
            var changes = new List<string>();
            settings.OnSettingsChanged += (s, e) => changes.Add(((PropertyChangedEventArgs)e).PropertyName);

            var first = new zColor(255, 0x10, 0x20, 0x30);
            settings.LEDColor = first;
            // G goes from 0x20 to 0x21 and raises one event; R is set to its current 0x10, which
            // the total of three shows raises none.
            first.G = 0x21;
            first.R = 0x10;
            // An equal colour is no change; a replaced colour is no longer watched.
            settings.LEDColor = new zColor(255, 0x10, 0x21, 0x30);
            settings.SetLEDColor(Colors.Blue);
            // first stopped being the held colour at SetLEDColor, so this edit must not add a
            // fourth event.
            first.B = 0;

            // Set, the edit of G, the blue one.
            Assert.Equal(3, changes.Count);
            Assert.All(changes, name => Assert.Equal("LEDColor", name));
            Assert.Equal("#FF0000FF", settings.LEDColor.ToString());
        }
    }
}
