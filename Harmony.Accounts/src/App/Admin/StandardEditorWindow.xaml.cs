using System.Diagnostics;
using System.Windows;

namespace App.Admin
{
	/// <summary>
	/// The standard editor AdminPanel opens on a standard's current version
	/// (StandardEditorModel): its details, the retrieval note, its instruction files and files,
	/// and its staging folder to work in.
	/// </summary>
	public sealed partial class StandardEditorWindow : Window
	{
		private readonly StandardEditorModel model;

		public StandardEditorWindow(StandardEditorModel editor)
		{
			InitializeComponent();
			model = editor;
			TitleText.Text = editor.Resource.StandardDisplayTitle;
			VersionText.Text = "Version " + editor.Resource.StandardVersion;
			SourceText.Text = "Source: " + editor.Resource.SourceLocation;
			StagingText.Text = "Current version: " + editor.Resource.StagingLocation;
			NoteText.Text = editor.Note;
			InstructionFileList.ItemsSource = editor.InstructionFiles;
			FileList.ItemsSource = editor.Files;
		}

		private void OnOpenFolderClick(object sender, RoutedEventArgs e)
		{
			Process.Start(model.Resource.StagingLocation);
		}
	}
}
