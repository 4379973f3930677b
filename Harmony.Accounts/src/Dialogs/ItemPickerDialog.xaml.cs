using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Dialogs
{
	public sealed partial class ItemPickerDialog : Window
	{
		public ItemPickerDialog(string selectedItemId, IEnumerable<string> items)
		{
			InitializeComponent();
			PromptText.Text = StringCache.ap(-1810981170) + selectedItemId + StringCache.ap(-1810981269);
			OkButton.IsDefault = true;
			CancelButton.IsCancel = true;
			foreach (string item in items.OrderBy(n => n))
			{
				ItemList.Items.Add(item);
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
				DialogResult = true;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void ItemList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (ItemList.SelectedItem != null)
			{
				DialogResult = true;
			}
		}
	}
}
