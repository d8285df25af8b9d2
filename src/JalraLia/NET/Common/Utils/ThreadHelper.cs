/*
 * Runs work on the WPF main (UI) thread: at once when the caller is on it or no WPF application
 * runs, otherwise through the application's dispatcher, waiting until the work is done.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace JalraLia.NET.Common.Utils
{
    public static class ThreadHelper
    {
        public static void ExecuteInMainDispatcher(Action action)
        {
            Dispatcher dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
