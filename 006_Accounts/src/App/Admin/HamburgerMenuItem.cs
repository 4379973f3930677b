using MahApps.Metro.Controls;

namespace App.Admin {
    /// <summary>
    /// Side-menu entry for the MahApps hamburger menu. Every setter goes through fo with a
    /// looked-up property name, so bindings are notified on change.
    /// </summary>
    public class HamburgerMenuItem : ac, IHamburgerMenuItemBase {
        public HamburgerMenuItem(CatalogueContext mainViewModel) {
            this.mainViewModel = mainViewModel;
        }

        public CatalogueContext MainViewModel {
            get {
                return mainViewModel;
            }
        }

        public object Icon {
            get {
                return icon;
            }
            set {
                this.fo<object>(ref icon, value, StringLookup.bw(1220807900));
            }
        }

        public object Label {
            get {
                return label;
            }
            set {
                this.fo<object>(ref label, value, StringLookup.bw(1220807889));
            }
        }

        public object ToolTip {
            get {
                return toolTip;
            }
            set {
                this.fo<object>(ref toolTip, value, StringLookup.bw(1220807717));
            }
        }

        public bool IsVisible {
            get {
                return isVisible;
            }
            set {
                this.fo<bool>(ref isVisible, value, StringLookup.bw(1220807739));
            }
        }

        private object icon;

        private object label;

        private object toolTip;

        /// <summary>
        /// Items start visible until IsVisible is set to false.
        /// </summary>
        private bool isVisible = true;

        private readonly CatalogueContext mainViewModel;
    }
}
