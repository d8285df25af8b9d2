/*
 * The desktop program's entry point: runs the product's GUI application on a UI (STA) thread.
 */
using System;
using JalraLia.NET.Common;

namespace Desktop
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new MainApplication().Run();
        }
    }
}
