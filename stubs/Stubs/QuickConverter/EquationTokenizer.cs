// Stand-in for the QuickConverter package (XAML expression converters), which no registry here
// serves. It keeps the namespaces the program registers for its expressions.
using System;
using System.Collections.Generic;

namespace QuickConverter
{
    public static class EquationTokenizer
    {
        private static readonly HashSet<string> Namespaces = new HashSet<string>();

        public static void AddNamespace(Type type)
        {
            Namespaces.Add(type.Namespace);
        }
    }
}
