using Harmony.Common;
using Harmony.Desktop;
using Harmony.DesignApps;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace App.Admin
{
    /// <summary>
    /// Interaction logic for MainWindow2.xaml
    /// </summary>
    public sealed partial class MainWindow2 : UserControl
    {
        /// <summary>
        /// Replaced wholesale by every reload below, so the ListView's ItemsSource must be
        /// reassigned each time the field changes.
        /// </summary>
        public ObservableCollection<ResourceItem> Resources = new ObservableCollection<ResourceItem>();
        GridViewColumnHeader _lastHeaderClicked = null;
        SortAdorner _currentAdorner = null;
        ProgressWindow _waitWindow;

        public MainWindow2()
        {
            InitializeComponent();

            // An incompatible local catalogue is deleted before being recreated, so the create
            // call can build a fresh file.
            if (!SolutionTools.LocalStandardsCatalogueIsCompatible())
            {
                System.IO.File.Delete(GlobalVariables.localStandardsCatalogue);
                SolutionTools.CreateLocalStandardsCatalogue();
            }
            Resources = GetLocalCatalogue();
            resourceList.ItemsSource = Resources;
        }


        /// <summary>
        /// Rebuilds the list from the local catalogue, read by ResourceLoader, the playlist page's
        /// list source: a row missing an element stops the read, the user is told, and the rows
        /// read before it are shown.
        /// </summary>
        ObservableCollection<ResourceItem> GetLocalCatalogue()
        {
            return new ObservableCollection<ResourceItem>(new ResourceLoader().Retrieve());
        }

        /// <summary>
        /// Disables this panel while a background task runs. Each call must be paired with
        /// EnableUI, because only the last progress window is held.
        /// </summary>
        void DisableUI()
        {
            this.IsEnabled = false;
            _waitWindow = new ProgressWindow();
            _waitWindow.Show();
        }

        void EnableUI()
        {
            // Must follow DisableUI. If _waitWindow was never created, this throws.
            _waitWindow.Close(100);
            this.IsEnabled = true;
        }

        /// <summary>
        /// Installs the selected standard on a worker thread. The organization values and
        /// expiration date are captured first and written back afterwards, because the copy may
        /// change those globals.
        /// </summary>
        private async void btn_from_cloud_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (resourceList.SelectedIndex >= 0)
                {
                    ResourceItem item = resourceList.SelectedItem as ResourceItem;
                    if (item != null)
                    {
                        CloudOrganizationItem organization = new CloudOrganizationItem();
                        organization.OrganizationCode = GlobalVariables.organizationCode;
                        organization.OrganizationName = GlobalVariables.organizationName;
                        organization.SubscriptionType = GlobalVariables.subscriptionType;
                        organization.Trial = GlobalVariables.trialMode;
                        DateTime expDate = GlobalVariables.expirationDate;

                        string result = String.Empty;
                        bool updateLocalList = false;

                        DisableUI();
                        // The lambda can capture result and updateLocalList by ref because they
                        // are locals of this method. Their values are read only after the await
                        // completes. The panel is enabled again however the install ends.
                        try
                        {
                            await Task.Run(() => CopyResourcesToNetwork(item, ref result, ref updateLocalList));
                        }
                        finally
                        {
                            EnableUI();
                        }

                        if (updateLocalList)
                        {
                            // This runs back on the UI thread after the await, so the ListView can
                            // be updated here.
                            Resources = GetLocalCatalogue();
                            resourceList.ItemsSource = Resources;
                            System.Windows.MessageBox.Show(result, GlobalVariables.appName);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(result, GlobalVariables.appName);
                        }

                        // The saved organization state is restored even when nothing was
                        // installed. The expiration date is restored separately because it is not
                        // carried on the organization item.
                        organization.SetGlobalVariables();
                        GlobalVariables.expirationDate= expDate;
                        organization = null;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("The selected item could not be read!");
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Please select an item from the list!");
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("CloudLibraryTab:btn_from_cloud_Click: " + ex.Message);
                System.Windows.MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Refreshes the local catalogue from the cloud only when a license key other than
        /// "INVALID" is returned; otherwise it does nothing and gives no message.
        /// </summary>
        private async void btn_refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string licenseKey = ActivationProvider.GetLicenseKey();
                if (licenseKey != "INVALID")
                {
                    CloudOrganizationItem organization = new CloudOrganizationItem();
                    organization.OrganizationCode = GlobalVariables.organizationCode;
                    organization.OrganizationName = GlobalVariables.organizationName;
                    organization.SubscriptionType = GlobalVariables.subscriptionType;
                    organization.Trial = GlobalVariables.trialMode;
                    DateTime expDate = GlobalVariables.expirationDate;

                    //populate local cloud cat
                    string result = String.Empty;
                    bool updateLocalList = false;

                    DisableUI();
                    try
                    {
                        await Task.Run(() => UpdateLocalXmlList(ref result, ref updateLocalList));
                    }
                    finally
                    {
                        EnableUI();
                    }

                    // Globals are restored before the list reload, mirroring the install handler.
                    organization.SetGlobalVariables();
                    GlobalVariables.expirationDate = expDate;

                    if (updateLocalList)
                    {
                        Resources = GetLocalCatalogue();
                        resourceList.ItemsSource = Resources;
                    }
                    MessageBox.Show(result, GlobalVariables.appName);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("CloudLibraryTab:btn_refresh_Click: " + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }

        void btn_go_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.standardComboBox.SelectedItem != null)
                {
                    // This assumes the combo holds ComboBoxItem entries with string content; other
                    // content gives a null type.
                    string type = (this.standardComboBox.SelectedItem as ComboBoxItem).Content as string;
                    ResourceValidator manager = new ResourceValidator(type);
                    manager.IntializeResourceArray();

                    if (!manager.ShowUI())
                    {
                        MessageBox.Show(
                            "Sorry, there was an error accessing the " + type + ". " 
                            + manager.GetErrorMessage());
                    }
                }
                else
                {
                    MessageBox.Show("Please make a selection from the Resource Manager!",GlobalVariables.appName);
                }
            }catch(Exception ex)
            {
                    SolutionTools.Log("Error Clicking on Btn_Go_Click: " +ex.Message);
            }
        }

        /// <summary>
        /// Profile and config settings are undone, and the catalogue entry is removed, even when
        /// file removal is disallowed. Only the disk delete depends on the path check.
        /// </summary>
        private void btn_remove_click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (resourceList.SelectedIndex >= 0)
                {
                    ResourceItem item = resourceList.SelectedItem as ResourceItem;
                    if (item != null)
                    {
                        List<AutodeskProfileInfo> profileInfos = DiskTools.GetAutodeskProfileInfos(item.StagingLocation);
                        if (profileInfos.Count > 0)
                        {
                            foreach (AutodeskProfileInfo profileInfo in profileInfos)
                            {
                                AutodeskProfileUnsetter.UnsetAutodeskProfile(profileInfo);
                            }
                        }

                        List<BentleyConfigInfo> configInfos = DiskTools.GetBentleyConfigInfos(item.StagingLocation);
                        if (configInfos.Count > 0)
                        {
                            foreach (BentleyConfigInfo configInfo in configInfos)
                            {
                                BentleyConfigUnsetter.UnsetBentleyConfig(configInfo);
                            }
                        }

                        //removal from hub only from local cloud cats
                        if ((item.TargetLocation.StartsWith(@"\\") || item.TargetLocation.StartsWith("//")) &&
                            (item.SourceLocation.StartsWith(@"\\") || item.SourceLocation.StartsWith("//")) &&
                            !item.TargetLocation.Contains(GlobalVariables.organizationCode))
                        {
                            DiskTools.RemoveLocalResource(item);
                        }
                        else
                        {
                            MessageBox.Show("Removal disallowed! Only files from local cloud libraries can be removed.",
                            GlobalVariables.appName);
                        }

            
                        XmlTools.RemoveResourceFromLocalXmlList(item); 
                    }
                }
                else
                {
                    MessageBox.Show("Please select an item from the list!", GlobalVariables.appName);
                }

                // Runs even when nothing was selected, so the list is always reread after a remove
                // attempt.
                Resources = GetLocalCatalogue();
                resourceList.ItemsSource = Resources;
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Btn_Remove: " + ex.Message);
                System.Windows.MessageBox.Show("There was a problem with the removal transaction. Please try again.", GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Sorts by the clicked header's Tag, which must name a ResourceItem property. Clicking the
        /// same header again toggles the direction; a new header starts ascending.
        /// </summary>
        void ListView_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = sender as GridViewColumnHeader;
            string sortby = headerClicked.Tag.ToString();

            if (_lastHeaderClicked != null )
            {
                AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Remove(_currentAdorner);
                // Only one sort key is kept, so the earlier column's sort is dropped.
                resourceList.Items.SortDescriptions.Clear();
            }

            ListSortDirection sortdir = ListSortDirection.Ascending;
            // When _lastHeaderClicked is set, _currentAdorner is also set, because both are
            // assigned together below.
            if (_lastHeaderClicked == headerClicked && _currentAdorner.Direction == ListSortDirection.Ascending)
            {
                sortdir = ListSortDirection.Descending;
            }

            _lastHeaderClicked = headerClicked;
            _currentAdorner = new SortAdorner(_lastHeaderClicked, sortdir);
            AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Add(_currentAdorner);
            resourceList.Items.SortDescriptions.Add(new SortDescription(sortby, sortdir));
        }
    }

    public sealed class CatalogueHostWindow : HamburgerMenuItem
    {
        public CatalogueHostWindow(Accounts.MainMenuViewModel context) : base(context) { }
    }
}
