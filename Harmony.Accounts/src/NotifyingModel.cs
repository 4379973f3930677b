/*
 * Gives derived models property-change notification for UI binding: SetField stores a new value
 * and raises PropertyChanged only when the value actually differs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

// Basic class for binding properties to application UI
public class NotifyingModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void RaisePropertyChanged([CallerMemberName] string name = null)
    {
        // With no subscribers the event is null, and nothing is raised.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Called from a property setter, CallerMemberName supplies that property's name; a setter of
    /// Title, for example, raises "Title". The method returns false when the value is unchanged, so
    /// callers can skip dependent work.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }
        else
        {
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
