/*
 * What the caller does after an enable-remap response (EnableRemapResponse.PostAction). No file
 * names a value; the default (0) means nothing to do.
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum EnableRemapPostAction
{
}
