/*
 * Lets an object raise property changes through the extended event handler.
 */
using JalraLia.NET.Base.Utils;

namespace JalraLia.NET.Base.Interfaces;

public interface INotifyPropertyChangedExtended
{
    event PropertyChangedExtendedEventHandler PropertyChangedExtended;
}
