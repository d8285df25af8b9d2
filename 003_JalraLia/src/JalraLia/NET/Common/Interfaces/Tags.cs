/*
 * Prefix of the program's trace tags. It is empty, so the joined tags read as the part after it
 * (" - Composite" ...), the same values the other copy of Constants writes out in full.
 */
namespace JalraLia.NET.Common.Interfaces
{
    public static class Tags
    {
        public const string TraceWriteTag = "";
    }
}
