/*
 * Holds a standard's descriptive text fields as a bindable model: each property setter stores its
 * value and then raises PropertyChanged with that property's name, so data-bound views refresh.
 * Fields start as empty strings, not null. Setters accept null and raise the event even when the
 * new value equals the old one.
 */
using System.ComponentModel;

public sealed class StandardInfoModel : INotifyPropertyChanged
{
    #region Constructor
    public StandardInfoModel()
    {

    }
    #endregion

    #region Data Members

    /// <summary>
    /// Starting each backing field at empty means a freshly built model reads as blank text rather
    /// than null until a setter runs.
    /// </summary>
    private string standardId = string.Empty;
    private string organizationId = string.Empty;
    private string standardTitle = string.Empty;
    private string standardDisplayTitle = string.Empty;
    private string standardVersion = string.Empty;
    private string standardStatus = string.Empty;
    private string standardInfrastructure = string.Empty;
    private string standardVendor = string.Empty;
    private string standardApplication = string.Empty;
    private string standardSource = string.Empty;
    private string standardTarget = string.Empty;
    private string standardDescription = string.Empty;
    #endregion

    #region Event Logic
    /// <summary>
    /// Subscribed by binding engines or other listeners; it stays null until the first handler
    /// attaches.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Handlers run synchronously on whichever thread calls the setter, before the setter returns.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            // The sender is this model, and the name string must match the property name exactly
            // for bindings to pick up the change.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each property below follows the same write-then-notify pattern.
    /// </summary>
    public string StandardId
    {
        get { return standardId; }
        set 
        { 
            // The field is written before the event fires, so a handler reading StandardId already
            // sees the new value.
            standardId = value;
            // A literal name: renaming the property without updating this string would leave bound
            // views stale.
            OnPropertyChanged("StandardId");
        }
    }

    public string OrganizationId
    {
        get { return organizationId; }
        set 
        { 
            organizationId = value;
            OnPropertyChanged("OrganizationId");
        }
    }

    public string StandardTitle
    {
        get { return standardTitle; }
        set 
        { 
            standardTitle = value;
            OnPropertyChanged("StandardTitle");
        }
    }

    public string StandardDisplayTitle
    {
        get { return standardDisplayTitle; }
        set 
        { 
            standardDisplayTitle = value;
            OnPropertyChanged("StandardDisplayTitle");
        }
    }

    public string StandardVersion
    {
        get { return standardVersion; }
        set 
        { 
            standardVersion = value;
            OnPropertyChanged("StandardVersion");
        }
    }

    public string StandardStatus
    {
        get { return standardStatus; }
        set 
        { 
            standardStatus = value;
            OnPropertyChanged("StandardStatus");
        }
    }

    public string StandardInfrastructure
    {
        get { return standardInfrastructure; }
        set 
        { 
            standardInfrastructure = value;
            OnPropertyChanged("StandardInfrastructure");
        }
    }

    public string StandardVendor
    {
        get { return standardVendor; }
        set 
        { 
            standardVendor = value;
            OnPropertyChanged("StandardVendor");
        }
    }

    public string StandardApplication
    {
        get { return standardApplication; }
        set 
        { 
            standardApplication = value;
            OnPropertyChanged("StandardApplication");
        }
    }

    public string StandardSource
    {
        get { return standardSource; }
        set 
        { 
            standardSource = value;
            OnPropertyChanged("StandardSource");
        }
    }

    public string StandardTarget
    {
        get { return standardTarget; }
        set 
        { 
            standardTarget = value;
            OnPropertyChanged("StandardTarget");
        }
    }

    public string StandardDescription
    {
        get { return standardDescription; }
        set 
        { 
            standardDescription = value;
            OnPropertyChanged("StandardDescription");
        }
    }

    #endregion
}
