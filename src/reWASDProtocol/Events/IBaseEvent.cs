/*
 * A desktop event sent to HTTP clients: the events that do not derive from BaseEvent implement
 * this and give their kind as a getter-only Type.
 */
using reWASDCommon.Network.HTTP.DataTransferObjects.Events;

namespace reWASDProtocol.Events;

public interface IBaseEvent
{
    EventType Type { get; }
}
