/*
 * Edits the item list and empty width of a SelectionFormField. The constructor copies the field's
 * non-empty items into an observable collection of wrapper objects that a data grid shows. It also
 * attaches a validation rule that rejects duplicate values. Routed-command handlers move, add and
 * delete entries. Their CanExecute handlers disable Add and Apply while any generated grid row has
 * a validation error. Applying writes the non-empty entries and the width back to the field and
 * closes the dialog with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace ValneRa.FormFields
{
    /// <summary>
    /// Interaction logic for SelectionFormFieldDialog.xaml
    /// </summary>
    public partial class SelectionFormFieldDialog : Window
    {
        /// <summary>
        /// Wraps each string so the grid can bind to and edit a Value property; a newly added entry
        /// starts with a null Value.
        /// </summary>
        internal class DisplayString
        {
            public string Value { get; set; }
        }

        TXTextControl.SelectionFormField m_field;
        /// <summary>
        /// The grid's data source. Because it is observable, moves, adds and deletes show in the
        /// grid at once.
        /// </summary>
        ObservableCollection<DisplayString> m_listItems;

        public SelectionFormFieldDialog()
        {
            InitializeComponent();
        }

        public SelectionFormFieldDialog(TXTextControl.SelectionFormField field)
            : this()
        {
            m_field = field;
            m_listItems = new ObservableCollection<DisplayString>();
            // A null Items array leaves the list empty.
            if (field.Items != null)
            {
                foreach (var item in field.Items.Where(s => !String.IsNullOrEmpty(s)))
                {
                    m_listItems.Add(new DisplayString { Value = item });
                }
            }
            m_dataGrid_ListItems.DataContext = m_listItems;
            // The duplicate rule is added here rather than in XAML because its lambda reads
            // m_listItems. The rule rejects text equal to the value of any entry but the one edited.
            this.emptyWidthControl.Value = field.EmptyWidth;
            (dataGridTextColumn.Binding as Binding).
                ValidationRules.
                Add(new HasDuplicateValidationRule((x) => m_listItems.Where(i => i != m_dataGrid_ListItems.CurrentItem && i.Value == x).Count() > 0));
        }

        private void MoveUp(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayString selectedItem = m_dataGrid_ListItems.SelectedItem as DisplayString;
            // The item is removed and then reinserted one slot earlier, and the selection follows
            // it; for example, a selected index 3 moves to index 2. CanMoveUp requires an index
            // above 0, so newIndex is never negative.
            int newIndex = m_dataGrid_ListItems.SelectedIndex - 1;
            m_listItems.Remove(selectedItem);
            m_listItems.Insert(newIndex, selectedItem);
            m_dataGrid_ListItems.SelectedIndex = newIndex;
        }

        private void CanMoveUp(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (m_dataGrid_ListItems.SelectedItem != null && m_dataGrid_ListItems.SelectedIndex > 0);
        }

        private void MoveDown(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayString selectedItem = m_dataGrid_ListItems.SelectedItem as DisplayString;
            // CanMoveDown keeps the selection before the last row, so the target slot exists after
            // the removal; for example, index 1 of 3 moves to index 2.
            int newIndex = m_dataGrid_ListItems.SelectedIndex + 1;
            m_listItems.Remove(selectedItem);
            m_listItems.Insert(newIndex, selectedItem);
            m_dataGrid_ListItems.SelectedIndex = newIndex;
        }

        private void CanMoveDown(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (m_dataGrid_ListItems.SelectedItem != null) && (m_dataGrid_ListItems.SelectedIndex < m_dataGrid_ListItems.Items.Count - 1);
        }

        private void Add(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayString item = new DisplayString();
            // The handler appends an empty entry, focuses the grid, makes the new row's first cell
            // current and starts editing it, so the user can type the value at once.
            m_listItems.Add(item);
            m_dataGrid_ListItems.Focus();
            m_dataGrid_ListItems.CurrentCell = new DataGridCellInfo(item, m_dataGrid_ListItems.Columns[0]);
            m_dataGrid_ListItems.SelectedItem = item;
            m_dataGrid_ListItems.BeginEdit();
        }

        private void CanAdd(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding is blocked while any row shows a validation error, such as a duplicate value.
            e.CanExecute = HasDataGridValidData();
        }

        private void Delete(object sender, ExecutedRoutedEventArgs e)
        {
            DisplayString selectedItem = m_dataGrid_ListItems.SelectedItem as DisplayString;
            if (selectedItem != null)
            {
                int index = m_listItems.IndexOf(selectedItem);
                m_listItems.Remove(selectedItem);

                // After the removal, the following entry sits at the old index; for example,
                // deleting index 2 of 5 selects index 2.
                if (index < m_listItems.Count)
                {
                    //select item with same index
                    m_dataGrid_ListItems.SelectedIndex = index;
                    return;
                }
                // Deleting the last entry selects the new last one; a list emptied by the deletion
                // leaves nothing selected.
                if (m_listItems.Count > 0)
                {
                    //select last item
                    m_dataGrid_ListItems.SelectedIndex = m_listItems.Count - 1;
                }
            }
        }

        private void CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            DisplayString selectedItem = m_dataGrid_ListItems.SelectedItem as DisplayString;
            e.CanExecute = (selectedItem != null);
        }

        private void ApplySettingsToField(object sender, ExecutedRoutedEventArgs e)
        {
            // Entries are written in list order, which becomes the drop-down order; empty ones are
            // dropped, as on loading.
            m_field.Items = m_listItems.Where(item => !String.IsNullOrEmpty(item.Value)).Select(item => item.Value).ToArray();
            m_field.EmptyWidth = emptyWidthControl.Value;
            this.DialogResult = true;
            this.Close();
        }

        private void CanApplySettingsToField(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = HasDataGridValidData();
        }

        private bool HasDataGridValidData()
        {
            for (int i = 0; i < (m_dataGrid_ListItems.Items.Count); i++)
            {
                // Rows whose container has not been generated come back as null and are skipped,
                // so only generated rows are checked.
                DataGridRow row = m_dataGrid_ListItems.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null && Validation.GetHasError(row))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates the duplicate test to the function passed to the constructor, and reports the
        /// resource error message when that function returns true.
        /// </summary>
        private class HasDuplicateValidationRule : ValidationRule
        {

            Func<string, bool> m_funcHasDuplicate;

            public HasDuplicateValidationRule(Func<string, bool> funcHasDuplicate)
            {
                m_funcHasDuplicate = funcHasDuplicate;
            }

            public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
            {
                // A value that is not a string reaches the function as null.
                if (m_funcHasDuplicate(value as string))
                {
                    return new ValidationResult(false, Properties.Resources.SELECTIONFORMFIELD_DLG_ERRMSG_HASDUPLICATE);
                }
                return ValidationResult.ValidResult;
            }
        }
    }
}
