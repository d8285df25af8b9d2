/*
 * Base of the bindable model objects: raises PropertyChanged for a property, and SetProperty stores
 * a new value and raises it only when the value differs from the stored one. Dispose drops every
 * PropertyChanged subscriber, so a disposed object no longer keeps its listeners alive.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JalraLia.NET.Base.ViewModel.BindableBase;

public abstract class ZBindableBase : INotifyPropertyChanged, IDisposable
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected ZBindableBase()
    {
    }

    /// <summary>
    /// Returns false, leaving the field and raising nothing, when the value equals the stored one.
    /// </summary>
    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(storage, value))
        {
            return false;
        }
        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public virtual void Dispose()
    {
        PropertyChanged = null;
    }
}
