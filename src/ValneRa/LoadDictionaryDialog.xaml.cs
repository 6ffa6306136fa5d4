/*
 * Shows the dictionaries a spell checker offers as a checkable list and returns the names the user
 * newly checks. The spell checker is held as a plain object and read by reflection: its
 * AvailableDictionaries fill the list, and entries whose names match its loaded Dictionaries start
 * checked. Clicking an entry toggles its check and keeps SelectedDictionaries in step, except that
 * an entry matching a loaded dictionary stays checked. ShowDialog returns that list after OK and
 * an empty list otherwise.
 */
using System.Collections.Generic;

namespace ValneRa
{
	/// <summary>
	/// List entry holding a name and a check state; every set of IsChecked raises PropertyChanged,
	/// even when the value is unchanged, so listeners can redraw the checkbox.
	/// </summary>
	class CheckedListItem : System.ComponentModel.INotifyPropertyChanged
	{
		private bool _bIsChecked;
		public bool IsChecked
		{

			get
			{
				return _bIsChecked;
			}
			set
			{
				_bIsChecked = value;
				OnPropertyChanged("IsChecked");
			}
		}

		public int Id { get; set; }
		public string Name { get; set; }

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}
	}

	public partial class LoadDictionaryDialog : System.Windows.Window
	{
		private System.Type _tySpellChk;
		private System.Collections.IEnumerable _dictsLoaded;

		public LoadDictionaryDialog()
		{
			this.InitializeComponent();
			this.SelectedDictionaries = new List<string> ();
		}

		internal object TxSpellChecker { get; private set; }
		internal List<string>SelectedDictionaries { get; private set; }

		internal static List<string> ShowDialog(object txSpellChecker, System.Windows.Window owner)
		{
			LoadDictionaryDialog dlg = new LoadDictionaryDialog();
			dlg.FlowDirection = owner.FlowDirection;

			dlg.Owner = owner;
			dlg.TxSpellChecker = txSpellChecker;
			// Anything but a true DialogResult, including closing the window, yields a new empty
			// list rather than null.
			if (dlg.ShowDialog().GetValueOrDefault() == true )
			{
				return dlg.SelectedDictionaries;
			}

			return new List<string>();
		}

		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.TxSpellChecker == null)
				return;

			try
			{
				this._tySpellChk = this.TxSpellChecker.GetType();

				// Any failure here, such as a missing property or a value of the wrong type, lands
				// in the catch and shows a warning instead of completing the list.
				System.Collections.IEnumerable availDicts = (System.Collections.IEnumerable)this._tySpellChk.GetProperty("AvailableDictionaries").GetValue(this.TxSpellChecker, null);
				foreach (string dictName in availDicts)
				{
					_lstDictsAvail.Items.Add(new CheckedListItem() { Name = dictName });
				}

				_dictsLoaded = (System.Collections.IEnumerable)_tySpellChk.GetProperty("Dictionaries").GetValue(this.TxSpellChecker, null);
				foreach (object dict in this._dictsLoaded)
				{
					System.Type tyDict = dict.GetType();
					string dictName = (string)tyDict.GetProperty("Name").GetValue(dict, null);

					// Names are compared exactly and case-sensitively; a loaded dictionary absent
					// from the available list is skipped.
					if (LoadDictionaryDialog.Contains(_lstDictsAvail.Items, dictName))
					{
						CheckedListItem selItem = _lstDictsAvail.Items.GetItemAt(LoadDictionaryDialog.IndexOf(_lstDictsAvail.Items, dictName)) as CheckedListItem;
						if (selItem != null)
							selItem.IsChecked = true;
					}
				}
			}
			catch
			{
				System.Windows.MessageBox.Show("There was a problem loading the list of available dictionaries.", MainWindow.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
			}

			// Pre-checked entries are not part of the result; only names checked by clicks made
			// afterwards are returned.
			this.SelectedDictionaries.Clear();
		}

		private void LstDictsAvail_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			CheckedListItem item = _lstDictsAvail.SelectedItem as CheckedListItem;
			// Clearing the selection lets the same entry be clicked again to toggle it; any
			// selection change this causes finds no selected item and returns at the null check.
			_lstDictsAvail.SelectedIndex = -1;
			if (item == null)
				return;

			// A checked entry matching a loaded dictionary returns untouched; any other checked
			// entry is unchecked and its name removed.
			if (item.IsChecked == true && _dictsLoaded != null)
			{
				foreach (object dict in _dictsLoaded)
				{
					System.Type tyDict = dict.GetType();
					string dictName = (string)tyDict.GetProperty("Name").GetValue(dict, null);

					if (item.Name == dictName)
						return;
				}

				item.IsChecked = false;
				this.SelectedDictionaries.Remove(item.Name);
				return;
			}

			// Reached for an unchecked entry: check it and record its name.
			item.IsChecked = true;
			this.SelectedDictionaries.Add(item.Name);
		}

		private void BtnOK_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		private static bool Contains(System.Windows.Controls.ItemCollection items, string itemName)
		{
			foreach (CheckedListItem item in items) 
			{
				if (item.Name == itemName)
					return true;
			}
			return false;
		}

		private static int IndexOf(System.Windows.Controls.ItemCollection items, string itemName)
		{
			for (int i = 0; i < items.Count; i++)
			{
				CheckedListItem item = items[i] as CheckedListItem;
				if (item != null && item.Name == itemName)
					return i;
			}
			return -1;
		}
	}
}
