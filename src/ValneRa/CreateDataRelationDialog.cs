/*
 * Lets the user pick a parent table or view and a child table or view from the connection, choose
 * one column on each side, and ask the connection adapter to add a relation between them. The
 * constructor fills both combo boxes, and picking a table in a combo refills its column list,
 * where the checkmark follows the single selected column. OK passes both table names and the first
 * selected column of each side to AddDataRelation, and the dialog closes only when that call
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValneRa
{
	public partial class CreateDataRelationDialog : System.Windows.Window
	{
		DbConnectionAdapter _dbCon;

		/// <summary>
		/// Private, so the dialog is created only through the static ShowDialog; the adapter must
		/// be stored before PopulateControls reads it.
		/// </summary>
		CreateDataRelationDialog(DbConnectionAdapter dbCon)
		{
			InitializeComponent();
			_dbCon = dbCon;
			PopulateControls();
		}

		internal static bool ShowDialog(DbConnectionAdapter dbCon, System.Windows.Window owner)
		{
			CreateDataRelationDialog dialog = new CreateDataRelationDialog(dbCon);
			dialog.Owner = owner;
			dialog.FlowDirection = owner.FlowDirection;
			bool? retVal = dialog.ShowDialog();
			// True only when the window closed with DialogResult true; a null result and false
			// both give false.
			return retVal.GetValueOrDefault() && retVal.HasValue;
		}

		void PopulateControls()
		{
			PopulateComboBoxes();
		}

		void PopulateComboBoxes()
		{
			// Both combos list every table name followed by every view name, so the parent and
			// child may name the same object.
			_dbCon.TableNames.ForEach( name => _cbMainTable.Items.Add(name));
			_dbCon.ViewNames.ForEach(name => _cbMainTable.Items.Add(name));

			_dbCon.TableNames.ForEach(name => _cbChildTable.Items.Add(name));
			_dbCon.ViewNames.ForEach(name => _cbChildTable.Items.Add(name));

			// If the user has just added a single table or view, default to that for the parent
			if (_dbCon.SelectedTable == null)
				return;

			// Setting the selected item only takes effect when the adapter's selected table name
			// is among the items.
			_cbMainTable.SelectedItem = _dbCon.SelectedTable.Name;
			// Picks the first child entry when any exist: with 3 items Math.Min(2, 0) is 0, and
			// with none Math.Min(-1, 0) is -1, which means no selection.
			_cbChildTable.SelectedIndex = Math.Min(_cbChildTable.Items.Count - 1, 0);
		}

		private void CbMainTable_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			PopulateCheckedList(_lbMainTable, (string)_cbMainTable.SelectedItem);
		}

		private void CbChildTable_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			PopulateCheckedList(_lbChildTable, (string)_cbChildTable.SelectedItem);
		}

		void PopulateCheckedList( System.Windows.Controls.ListBox lb, string tableName)
		{
			// always empty the box first
			lb.Items.Clear();

			// A name the adapter cannot resolve to a table leaves the list empty.
			System.Data.DataTable table = _dbCon.GetTable(tableName);
			if (table == null)
				return;

			foreach (System.Data.DataColumn col in table.Columns)
			{
				lb.Items.Add(new CheckedListItem() { Name = col.ColumnName });
			}

			if (lb.Items.Count == 0 )
				return;

			// Preselect and check the first column so each side has a column ready for OK by
			// default.
			lb.SelectedIndex = 0;
			(lb.SelectedItem as CheckedListItem).IsChecked = true;
		}

		private void LbMainTable_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ListBox lbSender = sender as System.Windows.Controls.ListBox;
			if (lbSender == null)
				return;

			ListBox_SelectionChanged(lbSender, e);
		}

		private void LbChildTable_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ListBox lbSender = sender as System.Windows.Controls.ListBox;
			if (lbSender == null)
				return;

			ListBox_SelectionChanged(lbSender, e);
		}

		/// <summary>
		/// Keeps the checkmark on the selected entry only: the first removed item is unchecked and
		/// the newly selected item is checked, while a cleared selection just unchecks.
		/// </summary>
		static void ListBox_SelectionChanged(System.Windows.Controls.ListBox listBox, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (e.RemovedItems.Count > 0)
			{
				CheckedListItem removedListItem = e.RemovedItems[0] as CheckedListItem;
				if (removedListItem != null)
					removedListItem.IsChecked = false;
			}

			CheckedListItem newListItem = listBox.SelectedItem as CheckedListItem;
			if (newListItem == null)
				return;

			newListItem.IsChecked = true;
		}

		private void BtnOK_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Ensure a selection on each side
			if (_lbMainTable.SelectedItems.Count == 0)
			{
				System.Windows.MessageBox.Show("Select a main table column first.", MainWindow.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
				return;
			}

			if (_lbChildTable.SelectedItems.Count == 0)
			{
				System.Windows.MessageBox.Show("Select a child table column first.", MainWindow.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
				return;
			}

			// Only the first selected item of each list is used; when AddDataRelation returns
			// false the dialog stays open so the user can change the choice.
			if (!_dbCon.AddDataRelation( (string)_cbMainTable.SelectedItem, ((CheckedListItem)_lbMainTable.SelectedItems[0]).Name, (string)_cbChildTable.SelectedItem, ((CheckedListItem)_lbChildTable.SelectedItems[0]).Name))
				return;

			this.DialogResult = true;
			this.Close();
		}
	}
}
