/*
 * The arguments the extended property-change handlers (PropertyChangedExtendedEventHandler, plain
 * and generic) take. Nothing in the program raises that event yet, so they carry only the
 * property name.
 */
using System.ComponentModel;

namespace JalraLia.NET.Base.Utils;

public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
{
    public PropertyChangedExtendedEventArgs(string propertyName) : base(propertyName)
    {
    }
}

public class PropertyChangedExtendedEventArgs<T> : PropertyChangedExtendedEventArgs
{
    public PropertyChangedExtendedEventArgs(string propertyName) : base(propertyName)
    {
    }
}
