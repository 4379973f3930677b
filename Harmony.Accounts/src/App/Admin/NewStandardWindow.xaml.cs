using System.Windows;
using Harmony.Common;

namespace App.Admin
{
	/// <summary>
	/// The new-standard dialog AdminPanel opens for an administrator: the standard's fields, stored
	/// through the catalogue (the cloud, then the local master catalogue). DialogResult is true once
	/// it is stored.
	/// </summary>
	public sealed partial class NewStandardWindow : Window
	{
		public NewStandardWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The administrator who adds the standard, shown on the dialog.
		/// </summary>
		public void ShowAddedBy(string userName)
		{
			UserText.Text = "Added by " + userName;
		}

		private void OnAddClick(object sender, RoutedEventArgs e)
		{
			StandardInfoModel standard = new StandardInfoModel
			{
				StandardTitle = TitleBox.Text,
				StandardDisplayTitle = TitleBox.Text,
				StandardVersion = VersionBox.Text,
				StandardStatus = StatusBox.Text,
				StandardInfrastructure = InfrastructureBox.Text,
				StandardVendor = VendorBox.Text,
				StandardApplication = ApplicationBox.Text,
				StandardSource = SourceBox.Text,
				StandardTarget = TargetBox.Text,
				StandardDescription = DescriptionBox.Text
			};
			CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
			catalogue.SaveStandard(standard);
			if (catalogue.GetSyncSucceeded())
			{
				DialogResult = true;
			}
			else
			{
				MessageBox.Show("The standard could not be added.", GlobalVariables.appName);
			}
		}
	}
}
