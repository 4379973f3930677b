// The page's sign-in dialog is LoginWindow.
using LoginDialog = Accounts.LoginWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Markup;

namespace App.Admin
{
	public sealed partial class AdminPanel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
	{
		private bool standardModified;

		public LoginDialog loginDialog;
		private ProgressWindow loadingWindow;

		private bool isLoaded;

		public System.Collections.Generic.List<StandardInfoModel> SelectedRecords = new System.Collections.Generic.List<StandardInfoModel>();

		public System.Collections.ObjectModel.ObservableCollection<StandardInfoModel> ObservedRecords = new System.Collections.ObjectModel.ObservableCollection<StandardInfoModel>();
		// dropdown list: the infrastructures that BrowseStandardSource, OnCellEditEnding and WarnOnRestrictedSelection tell apart
		public System.Collections.Generic.List<string> infrastructureNames = new System.Collections.Generic.List<string>{StringLookup.Get(1220806974), StringLookup.Get(1220807118), StringLookup.Get(1220807120), StringLookup.Get(1220807244), StringLookup.Get(1220806226), StringLookup.Get(1220807160)};
		public System.Collections.Generic.List<string> statusOptions = new System.Collections.Generic.List<string>{"sql (input)", "net (input)", "none"};

		public AdminPanel()
		{
			try
			{
				InitializeComponent();
				LoadGridData();
				InitializeSelectors();
				HideScrollViewers();
				ResetProductSelection();
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		public bool IsStandardModified()
		{
			return standardModified;
		}

		public void SetStandardModified(bool value)
		{
			// set standardModified flag = {true/false}
			standardModified = value;
		}

		private void ClearSelection(int index)
		{
			recordGrid.UnselectAll();
		}

		private void ApplyAdminState(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				if (!Harmony.Common.GlobalVariables.isAdmin)
				{
					IsEnabled = false;
					PromptAdminLogin();
				}
				else
				{
					currentUserText.Text = Harmony.Common.GlobalVariables.adminUserName;
					if (Harmony.Common.GlobalVariables.adminUserName == "restricted.user@company.example") RestrictedActionButton.IsEnabled = false;
				}
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		private void PromptAdminLogin()
		{
			bool isTrue = true;
			try
			{
				loginDialog = new LoginDialog();
				this.loginDialog.ShowDialog();
			}
			catch (Exception ex) { Harmony.Common.SolutionTools.Log("Error: " + ex.Message); return; }
			try
			{
				if (loginDialog.DialogResult == isTrue)
				{
					this.IsEnabled = true;
					Harmony.Common.GlobalVariables.isAdmin = true;
					Harmony.Common.GlobalVariables.adminUserName = loginDialog.GetUserName();
					currentUserText.Text = loginDialog.GetUserName();
					if(loginDialog.GetUserName() == "restricted.user@company.example")
                     RestrictedActionButton.IsEnabled = false;
				}
			}
			catch(Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		private void OpenContextMenu(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				System.Windows.Controls.ContextMenu contextMenu = this.FindResource("adminMenuContext") as System.Windows.Controls.ContextMenu;
				contextMenu.PlacementTarget = (sender as System.Windows.Controls.Button);
				contextMenu.IsOpen = true;
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		private void ResetAdminSession(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				currentUserText.Text = String.Empty;
				Harmony.Common.GlobalVariables.isAdmin = false;
				IsEnabled = false;
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
				System.Windows.MessageBox.Show(ex.Message.ToString(), Harmony.Common.GlobalVariables.appName);
			}
		}

		private void LoadGridData()
		{
			try
			{
				CatalogueSynchroniser dataProvider = new CatalogueSynchroniser();
				ObservedRecords = dataProvider.Resources();
				recordGrid.ItemsSource = ObservedRecords;
				InfrastructureColumn.ItemsSource = infrastructureNames;
				StatusColumn.ItemsSource = statusOptions;
				SaveChangesButton.IsEnabled = false;
				this.SetStandardModified(false);
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
				System.Windows.MessageBox.Show(ex.Message.ToString(), Harmony.Common.GlobalVariables.appName);
			}
		}

		private void HideScrollViewers()
		{
			try
			{
				// hide product panels
				AcadPanel.Visibility = System.Windows.Visibility.Hidden;
				AcadSecondaryPanel.Visibility = System.Windows.Visibility.Hidden;
				BentleyCePanel.Visibility = System.Windows.Visibility.Hidden;
				BentleySsPanel.Visibility = System.Windows.Visibility.Hidden;
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		private void ResetProductSelection()
		{
			try
			{
				// clear product selection and disable generate button
				ProductSelector.Text = String.Empty;
				GenerateButton.IsEnabled = false;
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}
		}

		private string EnsureTrailingPath(string value)
		{
			try
			{
				if (value.EndsWith("/") || value.EndsWith("\\"))
					return value;

				return value + "\\";
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}

			return value;
		}

		private string FormatTrustedPath(string value)
		{
			try
			{
				if (value.EndsWith("\\"))
				{
					return value;
				}
				else
				{
					return value + "\\";
				}
			}
			catch (Exception ex)
			{
				Harmony.Common.SolutionTools.Log("Error: " + ex.Message);
			}

			return value;
		}

	}
}
