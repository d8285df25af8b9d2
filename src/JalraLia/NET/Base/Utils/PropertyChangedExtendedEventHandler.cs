/*
 * Handler delegates for extended property-change events, plain and generic over the argument type.
 */
namespace JalraLia.NET.Base.Utils;

public delegate void PropertyChangedExtendedEventHandler(object? sender, PropertyChangedExtendedEventArgs e);

public delegate void PropertyChangedExtendedEventHandler<T>(object? sender, PropertyChangedExtendedEventArgs<T> e);
