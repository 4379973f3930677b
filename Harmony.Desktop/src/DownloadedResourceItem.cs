/*
 * Resource item for data binding that raises PropertyChanged on every assignment to the workset
 * root or the editable flag, even when the value is unchanged. IsEditable is not recalculated by
 * itself, so UpdateIsEditable must be called once StandardVendor is set.
 */
using DesignApps = Harmony.DesignApps;
using System.ComponentModel;

namespace Harmony.Desktop
{
    public class DownloadedResourceItem : ResourceItem, INotifyPropertyChanged
    {
        public DownloadedResourceItem() : base()
        {
        }

        public string _bentleyWorksetsRoot;

        public string BentleyWorksetsRoot
        {
            get { return _bentleyWorksetsRoot; }
            set
            {
                _bentleyWorksetsRoot = value;
                OnPropertyChanged(nameof(BentleyWorksetsRoot));
            }
        }

        private bool _isEditable;
        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        public void UpdateIsEditable()
        {
            // True only on an exact, case-sensitive match with one vendor string; null, empty or
            // any other vendor gives false.
            IsEditable = !string.IsNullOrEmpty(StandardVendor) && (StandardVendor == "Bentley Systems, Inc.");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
