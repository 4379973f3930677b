using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Input;

namespace Dialogs
{
	public sealed partial class ItemPickerDialog : Window
	{
		public ItemPickerDialog(string selectedModId, IEnumerable<string> loadedMods)
		{
			InitializeComponent();
			PromptText.Text = StringCache.ap(-1810981170) + selectedModId + StringCache.ap(-1810981269);
			OkButton.IsDefault = true;
			CancelButton.IsCancel = true;
			foreach (string selectedMod in loadedMods.OrderBy((string n) => n))
			{
				ItemList.Items.Add(selectedMod);
			}
			if (ItemList.Items.Count > 0)
			{
				ItemList.SelectedIndex = 0;
			}
			ItemList.Focus();
			Keyboard.Focus(ItemList);
		}

		public string GetSelectedItem()
		{
			return ItemList.SelectedItem as string;
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			if (ItemList.SelectedItem != null)
			{
				base.DialogResult = true;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			base.DialogResult = false;
		}

		private void ItemList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (ItemList.SelectedItem != null)
			{
				base.DialogResult = true;
			}
		}
	}

	public sealed partial class InputDialog : Window
	{
		public InputDialog(string prompt, string title = "Harmony", string label = null)
		{
			InitializeComponent();
			base.Title = title;
			MessageText.Text = label ?? title;
			InputText.Text = prompt;
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			base.DialogResult = true;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			base.DialogResult = false;
		}
	}
}

public sealed partial class StartupApp : Application
{
	protected override void OnStartup(StartupEventArgs e)
	{
		base.OnStartup(e);
		Dialogs.ExplorerWindow window = new Dialogs.ExplorerWindow();
		if (e.Args.Length != 0)
		{
			window.OpenPath(e.Args[0]);
		}
		window.Show();
	}
}

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ResourceAccessor
{
	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;

	internal ResourceAccessor()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (resourceManager == null)
		{
			resourceManager = new ResourceManager(StringCache.ap(-1810981133), typeof(ResourceAccessor).Assembly);
		}
		return resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(CultureInfo culture)
	{
		resourceCulture = culture;
	}
}
