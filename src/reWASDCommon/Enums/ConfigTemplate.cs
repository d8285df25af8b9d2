/*
 * Implicit values run from 0 to 2, and None is the default value.
 */
namespace reWASDCommon.Enums
{
    public enum ConfigTemplate
    {
        None,
        Desktop,
        VirtualGamepad
    }
}
