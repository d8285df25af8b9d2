/*
 * Attaches message handling to a WPF window. attachDriverEvents defaults to true.
 */
using System.Windows;

namespace XBEliteWPF.Services.Interfaces
{
    public interface IWindowsMessageProcessor
    {
        void Attach(Window window, bool attachDriverEvents = true);
    }
}
