using Harmony.Common;
using Harmony.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace App.Admin
{
	public sealed partial class AdminPanel : UserControl
	{
		/// <summary>
		/// Opens the selected standard's current version in an edit dialog. Nothing opens unless a
		/// row is selected, the row is a StandardInfoModel, the standard is complete and a source
		/// location exists.
		/// </summary>
		private async void EditStandard(object sender, RoutedEventArgs e)
		{
			try
			{
				// Runs before the selection check, so the grid state it applies is in place before
				// SelectedIndex is read.
				this.TryApplySelected();
				if (this.recordGrid.SelectedIndex >= 0)
				{
					AdminPanel.ResourceContext context = new AdminPanel.ResourceContext();
					// Starts empty so the note passed to the edit window is never null, even if
					// retrieval sets nothing.
					context.Note = string.Empty;
					StandardInfoModel standardItem = this.recordGrid.SelectedItem as StandardInfoModel;
					if (standardItem == null)
					{
						MessageBox.Show("No selected standard found", GlobalVariables.appName);
					}
					else if (!this.IsStandardComplete(standardItem))
					{
						MessageBox.Show("No standard definition found", GlobalVariables.appName);
					}
					else
					{
						ResourceItem resource = new ResourceItem();
						context.Resource = resource;
						resource.OrganizationId = standardItem.OrganizationId;
						resource.StandardId = standardItem.StandardId;
						resource.StandardTitle = standardItem.StandardTitle;
						resource.StandardDisplayTitle = standardItem.StandardDisplayTitle;
						resource.StandardVersion = standardItem.StandardVersion;
						resource.StandardStatus = standardItem.StandardStatus;
						resource.StandardInfrastructure = standardItem.StandardInfrastructure;
						resource.StandardVendor = standardItem.StandardVendor;
						resource.StandardApplication = standardItem.StandardApplication;
						resource.StandardSource = standardItem.StandardSource;
						resource.StandardTarget = standardItem.StandardTarget;
						resource.StandardDescription = standardItem.StandardDescription;
						// SourceLocation is read just below, so the locations must be initialised
						// after every field is copied.
						resource.InitializeLocations();
						if (!string.IsNullOrEmpty(resource.SourceLocation))
						{
							this.ShowProgressWindow();
							// Retrieval runs off the UI thread. If it throws, the progress window is
							// still hidden before the catch below shows the error.
							try
							{
								await Task.Run(new Action(context.RetrieveSource));
							}
							finally
							{
								this.HideProgressWindow();
							}
							StandardEditorModel editor = new StandardEditorModel(context.Resource);
							editor.ListFiles();
							editor.ListInstructionFiles();
							editor.SetNote(context.Note);
							new StandardEditorWindow(editor).ShowDialog();
						}
						else
						{
							MessageBox.Show("No current version available", GlobalVariables.appName);
						}
					}
				}
				else
				{
					MessageBox.Show("Please select standard to edit", GlobalVariables.appName);
				}
			}
			catch (Exception ex)
			{
				SolutionTools.Log("Error editing standard: " + ex.Message);
				MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
			}
		}

		/// <summary>
		/// Only users who pass the async administrator check for the typed user name can open the
		/// new-standard dialog.
		/// </summary>
		private async void CreateStandard(object sender, RoutedEventArgs e)
		{
			try
			{
				AdminCheck adminCheck = new AdminCheck();
				adminCheck.SetUserName(this.currentUserText.Text);
				if (await adminCheck.IsAdminAsync())
				{
					NewStandardWindow standardWindow = new NewStandardWindow();
					standardWindow.ShowAddedBy(this.currentUserText.Text);
					standardWindow.ShowDialog();
					// True only when the dialog closed with DialogResult true. Null and false both
					// count as not added.
					if (standardWindow.DialogResult.GetValueOrDefault() & standardWindow.DialogResult.HasValue)
					{
						MessageBox.Show("New standard added", GlobalVariables.appName);
					}
				}
				else
				{
					MessageBox.Show("Only administrators can add standards.");
				}
			}
			catch (Exception ex)
			{
				SolutionTools.Log("Error creating standard: " + ex.Message);
				MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
			}
		}

		/// <summary>
		/// Releases one standard after confirmation, then reloads the grid and reselects the
		/// released row by display title.
		/// </summary>
		private async void ReleaseStandard(StandardInfoModel item)
		{
			AdminPanel.ItemContext context = new AdminPanel.ItemContext();
			context.Item = item;
			context.View = this;
			try
			{
				StandardInfoModel standardItem = context.Item;
				if (!ReleaseChecks.IsStored(standardItem))
				{
					MessageBox.Show("No selected standard found", GlobalVariables.appName);
				}
				else if (ReleaseChecks.IsVersionUnchanged(standardItem))
				{
					MessageBox.Show("The current version number was not changed.", GlobalVariables.appName);
				}
				else
				{
					// A standard with no source is released as "New Version".
					if (string.IsNullOrEmpty(standardItem.StandardSource))
					{
						standardItem.StandardStatus = "New Version";
					}
					string msgRelease = "This will release " + standardItem.StandardDisplayTitle + ". Are you sure you want to continue?";
					if (MessageBox.Show(msgRelease, GlobalVariables.appName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						this.ShowProgressWindow();
						try
						{
							await Task.Run(new Action(context.Release));
						}
						finally
						{
							this.HideProgressWindow();
						}
					}
					else
					{
						// On "No" the grid is still reloaded, discarding any status change made
						// above, and nothing further runs.
						this.LoadGridData();
						return;
					}
					// The sort order is cleared before reloading, so the rows come back in load
					// order before the released one is searched for.
					this.ClearSortOrder();
					this.LoadGridData();
					try
					{
						for (int i = 0; i < this.recordGrid.Items.Count; i++)
						{
							// Matching is by display title, so with duplicate titles the first
							// match is selected. A non-StandardInfoModel row throws, and the empty
							// catch stops the search silently.
							if ((this.recordGrid.Items[i] as StandardInfoModel).StandardDisplayTitle == standardItem.StandardDisplayTitle)
							{
								object selectItem = this.recordGrid.Items[i];
								this.recordGrid.SelectedItem = selectItem;
								this.recordGrid.ScrollIntoView(selectItem);
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
				string errMsg = "Error releasing standard: " + ex.Message;
				SolutionTools.Log(errMsg);
				MessageBox.Show(errMsg, GlobalVariables.appName);
			}
		}

		/// <summary>
		/// The release button: releases the standard selected in the grid.
		/// </summary>
		private void ReleaseSelectedStandard(object sender, RoutedEventArgs e)
		{
			this.ReleaseStandard(this.recordGrid.SelectedItem as StandardInfoModel);
		}

		/// <summary>
		/// Asks for confirmation once per record, and each confirmed sync runs on a worker thread
		/// one after another.
		/// </summary>
		private async void SyncStandards(object sender, RoutedEventArgs e)
		{
			try
			{
				AdminPanel.ImportResult summary = new AdminPanel.ImportResult();
				// With no records nothing is synced.
				if (this.SelectedRecords.Count == 0)
				{
					MessageBox.Show("Please select standard to edit", GlobalVariables.appName);
				}
				else
				{
					summary.HasChanges = false;
					// Default text. It is shown only if some sync sets HasChanges, and the sync
					// may replace it.
					summary.Message = "There were problems with the syncronization.";
					foreach (StandardInfoModel item in this.SelectedRecords)
					{
						AdminPanel.ItemIterationContext context = new AdminPanel.ItemIterationContext();
						context.Summary = summary;
						context.Item = item;
						string msgSync = "This will syncronize " + context.Item.StandardDisplayTitle + ". Are you sure you want to continue?";
						if (MessageBox.Show(msgSync, GlobalVariables.appName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							this.ShowProgressWindow();
							try
							{
								await Task.Run(new Action(context.Synchronize));
							}
							finally
							{
								this.HideProgressWindow();
							}
						}
					}
					// The grid reloads and the message shows only when at least one sync reported
					// changes.
					if (summary.HasChanges)
					{
						this.LoadGridData();
						MessageBox.Show(summary.Message, GlobalVariables.appName);
					}
				}
			}
			catch (Exception ex)
			{
				string errMsg = "Error syncing standard: " + ex.Message;
				SolutionTools.Log(errMsg);
				MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
			}
		}

		private sealed partial class ItemContext
		{
			public ItemContext()
			{
			}

			public StandardInfoModel Item;

			public AdminPanel View;
		}

		private sealed partial class ResourceContext
		{
			public ResourceContext()
			{
			}

			public ResourceItem Resource;

			public string Note;
		}

		private sealed class ImportResult
		{
			public ImportResult()
			{
			}

			public bool HasChanges;

			public string Message;
		}

		private sealed partial class ItemIterationContext
		{
			public ItemIterationContext()
			{
			}

			public StandardInfoModel Item;

			public AdminPanel.ImportResult Summary;
		}

		private sealed partial class ItemContext
		{
			/// <summary>
			/// Publishes the standard: one with a source gets the published status (one without
			/// keeps "New Version"), and the catalogue posts it to the cloud and writes it to the
			/// local master catalogue. A refused release is shown on the page.
			/// </summary>
			public void Release()
			{
				if (!string.IsNullOrEmpty(this.Item.StandardSource))
				{
					this.Item.StandardStatus = CallerValidator.cs(607445351);
				}
				CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
				catalogue.SaveStandard(this.Item);
				if (!catalogue.GetSyncSucceeded())
				{
					this.View.Dispatcher.Invoke(() => MessageBox.Show("The standard could not be released.", GlobalVariables.appName));
				}
			}
		}

		private sealed partial class ResourceContext
		{
			/// <summary>
			/// Brings the standard's current version from its source into its staging folder as a
			/// workstation does (StandardProcessor), and keeps the outcome's message as the note.
			/// </summary>
			public void RetrieveSource()
			{
				StandardProcessor processor = new StandardProcessor(this.Resource);
				processor.CheckAndSetStandard();
				this.Note = processor.Message ?? string.Empty;
			}
		}

		private sealed partial class ItemIterationContext
		{
			/// <summary>
			/// Compares the standard with its copy in the cloud. When they differ (or the cloud no
			/// longer has it) the local master catalogue is refreshed from the cloud and the summary
			/// says so; a failed request is reported with the summary's default message.
			/// </summary>
			public void Synchronize()
			{
				CloudApiCaller cloud = new CloudApiCaller(GlobalVariables.organizationCode, this.Item.StandardId);
				List<CloudStandardItem> found = cloud.Get();
				if (!cloud.ResultOk)
				{
					this.Summary.HasChanges = true;
					return;
				}
				CloudStandardItem stored = found.Find(s => s.StandardId == this.Item.StandardId);
				if (stored != null && Fields(stored.StandardTitle, stored.StandardDisplayTitle, stored.StandardVersion, stored.StandardStatus, stored.StandardInfrastructure, stored.StandardVendor, stored.StandardApplication, stored.StandardSource, stored.StandardTarget, stored.StandardDescription)
					.SequenceEqual(Fields(this.Item.StandardTitle, this.Item.StandardDisplayTitle, this.Item.StandardVersion, this.Item.StandardStatus, this.Item.StandardInfrastructure, this.Item.StandardVendor, this.Item.StandardApplication, this.Item.StandardSource, this.Item.StandardTarget, this.Item.StandardDescription)))
				{
					return;
				}
				new CatalogueSynchroniser().RefreshFromCloud();
				this.Summary.HasChanges = true;
				this.Summary.Message = this.Item.StandardDisplayTitle + " was synchronized with the cloud.";
			}

			private static IEnumerable<string> Fields(params string[] values)
			{
				return values.Select(value => value ?? string.Empty);
			}
		}
	}
}
