// Lets the tests point the firmware loaders' tool path (ESP32FirmwareLoader._esptoolPath) at the
// tool stand-ins in stubs/Tools.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
