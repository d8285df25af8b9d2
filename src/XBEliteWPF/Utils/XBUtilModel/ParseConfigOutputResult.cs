using System;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// What reading a config file left besides the bindings: the exception that stopped it, if
    /// any.
    /// </summary>
    public class ParseConfigOutputResult
    {
        public Exception exception;
    }
}
