/*
 * Holds one side-menu entry's icon, label, tooltip and visibility, plus the main menu view model
 * given at construction. Each setter passes its backing field, the new value and a name from
 * StringLookup.bw, keyed by a fixed number per property, to SetField of NotifyingModel.
 */
using Accounts;
using MahApps.Metro.Controls;

namespace App.Admin {
    /// <summary>
    /// Side-menu entry for the MahApps hamburger menu. Every setter goes through SetField with a
    /// looked-up property name, so bindings are notified on change.
    /// </summary>
    public class HamburgerMenuItem : NotifyingModel, IHamburgerMenuItemBase {
        /// <summary>
        /// The view model is stored read-only and returned unchanged by MainViewModel; a null
        /// argument is kept as given.
        /// </summary>
        public HamburgerMenuItem(MainMenuViewModel mainViewModel) {
            this.mainViewModel = mainViewModel;
        }

        public MainMenuViewModel MainViewModel {
            get {
                return mainViewModel;
            }
        }

        public object Icon {
            get {
                return icon;
            }
            set {
                this.SetField<object>(ref icon, value, StringLookup.bw(1220807900));
            }
        }

        public object Label {
            get {
                return label;
            }
            set {
                this.SetField<object>(ref label, value, StringLookup.bw(1220807889));
            }
        }

        public object ToolTip {
            get {
                return toolTip;
            }
            set {
                this.SetField<object>(ref toolTip, value, StringLookup.bw(1220807717));
            }
        }

        public bool IsVisible {
            get {
                return isVisible;
            }
            set {
                this.SetField<bool>(ref isVisible, value, StringLookup.bw(1220807739));
            }
        }

        private object icon;

        private object label;

        private object toolTip;

        /// <summary>
        /// Defaults to true, so a new entry reports itself visible until IsVisible is set to false.
        /// </summary>
        private bool isVisible = true;

        private readonly MainMenuViewModel mainViewModel;
    }
}
