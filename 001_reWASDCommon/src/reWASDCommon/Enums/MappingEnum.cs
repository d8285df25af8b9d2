/*
 * Output codes of a JSON mapping that are not a button or axis. NULL is the name written as the
 * output code of a mapping that unmaps its input.
 */
namespace reWASDCommon.Enums
{
    public enum MappingEnum
    {
        NULL
    }
}
