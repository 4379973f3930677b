using System.Collections.Generic;
using System.IO;
using Harmony.Desktop;

namespace App.Admin
{
	/// <summary>
	/// The standard editor's model: the standard whose current version AdminPanel brought into its
	/// staging folder, the files of that version, the instruction files among them and the note of
	/// the retrieval. StandardEditorWindow shows it.
	/// </summary>
	public sealed class StandardEditorModel
	{
		public StandardEditorModel(ResourceItem resource)
		{
			Resource = resource;
		}

		public ResourceItem Resource { get; }

		public List<string> Files { get; } = new List<string>();

		public List<string> InstructionFiles { get; } = new List<string>();

		public string Note { get; private set; } = string.Empty;

		/// <summary>
		/// Lists every file of the current version, relative to the staging folder.
		/// </summary>
		public void ListFiles()
		{
			Files.Clear();
			if (Directory.Exists(Resource.StagingLocation))
			{
				foreach (string file in Directory.GetFiles(Resource.StagingLocation, FileMask.ALL_FILES, SearchOption.AllDirectories))
				{
					Files.Add(file.Substring(Resource.StagingLocation.Length).TrimStart('\\', '/'));
				}
			}
		}

		/// <summary>
		/// Lists the instruction files: the top-level files whose names carry a design application's
		/// marker, the ones StandardProcessor applies.
		/// </summary>
		public void ListInstructionFiles()
		{
			InstructionFiles.Clear();
			if (Directory.Exists(Resource.StagingLocation))
			{
				foreach (FileInfo file in new DirectoryInfo(Resource.StagingLocation).GetFiles())
				{
					if (file.Name.Contains(DesignApps.AUTODESK) || file.Name.Contains(DesignApps.BENTLEY_CE) || file.Name.Contains(DesignApps.BENTLEY_ORD_SS))
					{
						InstructionFiles.Add(file.Name);
					}
				}
			}
		}

		public void SetNote(string note)
		{
			Note = note;
		}
	}
}
