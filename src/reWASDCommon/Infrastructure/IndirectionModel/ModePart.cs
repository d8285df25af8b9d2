/*
 * Parts of a config's mode index: 0 is the main layer, SHIFT1 to SHIFT19 the shift layers
 * (the compiler checks a mode index against this range).
 */
namespace reWASDCommon.Infrastructure.IndirectionModel
{
    public enum ModePart : byte
    {
        SHIFT1 = 1,
        SHIFT19 = 19
    }
}
