/*
 * Property-change arguments that also carry the value before and after the change, untyped and
 * typed.
 */
using System.ComponentModel;

namespace JalraLia.NET.Base.Utils;

public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
{
    public PropertyChangedExtendedEventArgs(string propertyName, object oldValue, object newValue) : base(propertyName)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public object OldValue { get; }

    public object NewValue { get; }
}

public class PropertyChangedExtendedEventArgs<T> : PropertyChangedExtendedEventArgs
{
    public PropertyChangedExtendedEventArgs(string propertyName, T oldValue, T newValue) : base(propertyName, oldValue, newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public new T OldValue { get; }

    public new T NewValue { get; }
}
