/*
 * Shows the resources loaded by ResourceLoader, switching to an empty panel when there are none,
 * and keeps SelectedResources in step with what the user selects. Clicking to retrieve assets
 * starts a BackgroundWorker whose ProcessStandards checks each selected item. ProcessStandards
 * calls back to the UI thread through the Dispatcher to disable the panel and open a progress
 * window before the work, and to enable the panel again after it. The progress window is set by
 * the ProgressChanged handler. Refreshing reloads the list and clears the selection. Clicking
 * column headers sorts the list and draws an arrow on the sorted column.
 */
using Harmony.Common;
using Harmony.Desktop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace App.Admin
{
    /// <summary>
    /// Interaction logic for PlaylistPanel.xaml
    /// </summary>
    public sealed partial class PlaylistPanel : UserControl
    {
        /// <summary>
        /// Updated incrementally by resourceList_SelectionChanged, read by ProcessStandards on the
        /// worker thread, and cleared whenever the list is reloaded.
        /// </summary>
        public List<ResourceItem> SelectedResources;
        /// <summary>
        /// Kept between header clicks so the previous arrow can be removed and a second click on
        /// the same column can reverse the order.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;
        private SortAdorner _lastAdorner;
        /// <summary>
        /// Created anew by DisableForWork at the start of each run, so worker_ProgressChanged
        /// always updates the current run's window.
        /// </summary>
        private ProgressWindow _progressWindow;

        public PlaylistPanel()
        {
            InitializeComponent();
            resourceList.ItemsSource = new ResourceLoader().Retrieve();
            // Runs after ItemsSource is set because it decides between the list and the empty
            // panel from the item count.
            UpdateStackOrList();
            SolutionTools.CreatePlaylistPath();
            SelectedResources = new List<ResourceItem>();
        }

        private void UpdateStackOrList()
        {
            try
            {
                // With no items, processing is disabled and the empty panel replaces the list;
                // otherwise the reverse.
                if (resourceList.Items.Count == 0)
                {
                    processButton.IsEnabled = false;
                    resourceList.Visibility = Visibility.Hidden;
                    emptyPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    processButton.IsEnabled = true;
                    emptyPanel.Visibility = Visibility.Hidden;
                    resourceList.Visibility = Visibility.Visible;
                }
                if (GlobalVariables.guestOrganizationMode)
                {
                    reloadButton.IsEnabled = false;
                }
                else
                {
                    reloadButton.IsEnabled = true;
                }
            }
            catch (Exception ex) { SolutionTools.Log("Error with updating the stack or list: " + ex.Message); }
        }

        // Open browser when a link is clicked
        private void OpenLink(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }


        // Populate a list of resources to pass to our processor.
        private void resourceList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Uses only the items added and removed by this change instead of rereading the
                // whole selection. A non-ResourceItem entry would fail the cast and only be
                // logged.
                foreach (ResourceItem listItem in e.AddedItems)
                {
                    SelectedResources.Add(listItem);
                }

                foreach (ResourceItem removedItem in e.RemovedItems)
                {
                    SelectedResources.Remove(removedItem);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error with resourceList_SelectionChanged: " + ex.Message);
            }
        }

        // Get standards on button click
        private void btnGetStandards_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected, only a message appears and no worker is started.
                if (SelectedResources.Count == 0)
                {
                    MessageBox.Show("Please select at least one document to retrieve assets.", GlobalVariables.appName);
                }
                else
                {
                    StartLoadingScreen();
                }

            }
            catch (Exception ex)
            {
                 string message = "Error with beginning to retrieve Assets: " + ex.Message.ToString();
                SolutionTools.Log(message);
                MessageBox.Show(message, GlobalVariables.appName);
            }
        }

        // Populate the list again
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ResourceLoader reader = new ResourceLoader();
                // RetrieveSharedDataToArray is called on the same reader before Retrieve, so
                // Retrieve runs after that step.
                reader.RetrieveSharedDataToArray();
                // The reread list holds new items, so nothing selected in the previous list is
                // kept for processing.
                resourceList.ItemsSource = reader.Retrieve();
                SelectedResources.Clear();
                // The reloaded list may be empty, so the list and empty panel are chosen again.
                UpdateStackOrList();
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error with Refresh Button: " + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }

        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Raised on the thread that started the worker, so touching _progressWindow here stays on the
            // UI thread.
            _progressWindow.SetPercent(e.ProgressPercentage);
        }

        // Start loading standards
        private void StartLoadingScreen()
        {
            try
            {
                // WorkerReportsProgress must be true, otherwise the ReportProgress call in
                // ProcessStandards throws InvalidOperationException.
                System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker
                {
                    WorkerReportsProgress = true
                };

                // what to do in the background thread
                worker.DoWork += ProcessStandards;
                worker.ProgressChanged += worker_ProgressChanged;
                // Returns at once; ProcessStandards runs on a thread-pool thread.
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error with StartLoadingScreen(): " + ex.Message);
                MessageBox.Show(ex.Message, "Major Harmony Compliance");
            }
        }
    
        /// <summary>
        /// Runs on the worker thread. Dispatcher.Invoke blocks until DisableForWork has finished on
        /// the UI thread, so the progress window exists before any progress is reported.
        /// </summary>
        private void ProcessStandards(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(DisableForWork));

            string resultNote = String.Empty;
            bool success = false;
            // Only items that pass the check are saved to the local list; each item's message is
            // added to resultNote, so every outcome is reported. An error stops the run and is
            // reported with them.
            try
            {
                foreach (ResourceItem resourceItem in SelectedResources)
                {
                    StandardProcessor standardProcessor = new StandardProcessor(resourceItem);
                    standardProcessor.CheckAndSetStandard();
                    if (standardProcessor.Success)
                    {
                        // Save the updated resource to the local list.
                        XmlTools.AddResourceToLocalXmlList(resourceItem);
                    }
                    resultNote += standardProcessor.Message + Environment.NewLine;
                    // Overwritten on every pass, so after the loop it holds the result of the last
                    // item processed, or false if the list was empty or the first item threw.
                    success = standardProcessor.Success;
                    
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error with ProcessStandards: " + ex.Message);
                resultNote += ex.Message;
            }
            (sender as System.ComponentModel.BackgroundWorker).ReportProgress(100);

            if (success)
            {
                MessageBox.Show(resultNote, GlobalVariables.appName);
            }
            else
            {
                MessageBox.Show(resultNote, GlobalVariables.appName);
            }

            // Reached only after the message box is dismissed, because MessageBox.Show blocks
            // until then.
            this.Dispatcher.Invoke(new Action(EnableAfterWork));
        }

        // Create Playlist Button Clicked
        private void btnCreatePlaylist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sourceComboBox.SelectedItem != null)
                {
                    // The destination is the text of the chosen ComboBoxItem; if the selection
                    // were not a ComboBoxItem, 'as' would yield null and the dereference would
                    // throw into the catch below.
                    String destination = (sourceComboBox.SelectedItem as ComboBoxItem).Content as String;
                    ResourceValidator playlistCreator = new ResourceValidator(destination);
                    playlistCreator.PopulateFromProjectWise();
                    // Only a failure produces a message; success passes silently.
                    if (!playlistCreator.Succeeded())
                    {
                        MessageBox.Show("There was an error creating the playlist in " + destination + ". \n\n " + playlistCreator.ErrorMessage());
                    }
                }
                else
                {
                    MessageBox.Show("Please select a playlist to add.", GlobalVariables.appName);
                }
            }
            catch(Exception ex)
            {
                SolutionTools.Log("Error in btnCreatePlaylist_Click: " + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }

        // Column Header sorting code
        private void GridViewColumnHeaderClickedHandler(object sender,RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = sender as GridViewColumnHeader;
            // Each header's Tag holds the property name handed to SortDescription.
            string sortBy = headerClicked.Tag.ToString();

            // Removing the old arrow and clearing the sort keeps only one column sorted at a time.
            if (_lastHeaderClicked != null)
            {
                AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Remove(_lastAdorner);
                resourceList.Items.SortDescriptions.Clear();
            }

            System.ComponentModel.ListSortDirection sortDirection = 
                System.ComponentModel.ListSortDirection.Ascending;

            // Trace: first click on a column sorts it ascending; a second click finds the same
            // header and an ascending adorner, so it sorts descending; a third click finds
            // descending, so it returns to ascending. Switching columns always starts ascending.
            if (_lastHeaderClicked == headerClicked && _lastAdorner.GetDirection() == sortDirection)
                sortDirection = System.ComponentModel.ListSortDirection.Descending;

            _lastHeaderClicked = headerClicked;
            _lastAdorner = new SortAdorner(_lastHeaderClicked, sortDirection);
            AdornerLayer.GetAdornerLayer(_lastHeaderClicked).Add(_lastAdorner);
            // SortDescriptions sorts the view over ItemsSource, not the source collection itself.
            resourceList.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(sortBy, sortDirection));
        }


        private void DisableForWork()
        {
            // Disabling the control also disables every child, so no button can start a second
            // run.
            IsEnabled = false;
            _progressWindow = new ProgressWindow();
            _progressWindow.Show();
        }

        private void EnableAfterWork()
        {
            // Called through the Dispatcher at the end of ProcessStandards, after the result
            // message has been dismissed.
            IsEnabled = true;
        }
    }
}
