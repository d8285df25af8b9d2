/*
 * Settings of one ETW trace session: its name, the Guid of the provider it records and whether it
 * is a boot-time session.
 */
namespace JalraLia.NET.Common.Logging
{
    public class LogmanListenerParameter
    {
        public string Name { get; set; }

        public string GUID { get; set; }

        public bool IsBootLogging { get; set; }
    }
}
