/*
 * What the caller of an enable-remap request brings along: whether it is the GUI asking, and the
 * dialog answers the user already gave (the buttons chosen in earlier EnableRemapResponse
 * dialogs), so the compiler does not ask again. Serialized to JSON by the macro compiler's
 * source-generated context (properties UserActions and IsUI).
 */
using System.Collections.Generic;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDProtocol.Infrastructure;

public class EnableRemapBundle
{
    public List<EnableRemapButtonAction> UserActions { get; set; } = new List<EnableRemapButtonAction>();

    public bool IsUI { get; set; }
}
