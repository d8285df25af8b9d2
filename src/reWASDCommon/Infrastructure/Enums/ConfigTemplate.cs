/*
 * Starting templates for a config; None is 0, which is also the default value.
 */
namespace reWASDCommon.Infrastructure.Enums;

public enum ConfigTemplate
{
    None,
    Desktop,
    VirtualGamepad
}
