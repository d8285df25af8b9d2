/*
 * The trace sessions to set up, in the order they were added.
 */
using System.Collections.ObjectModel;

namespace JalraLia.NET.Common.Logging
{
    public class LogmanListenerParameterCollection : Collection<LogmanListenerParameter>
    {
    }
}
