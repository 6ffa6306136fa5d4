using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Media;
using TXTextControl;
using ValneRa.Utils;
using ValneRa.User_Access_Control;
using System.Resources;
using MessageBox = ValneRa.Utils.MessageBox;
using System.IO.Packaging;

namespace ValneRa
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Called when the DropDownListFormField entry in the Insert|FormFields menu was clicked.
		/// </summary>
		private void mnuInsert_FormFields_DropDownListFormField_Click(object sender, RoutedEventArgs e)
		{
			// Editable is set to false so the field acts as a fixed drop-down list rather than an
			// editable combo box.
			SelectionFormField dropDownListFormField = new SelectionFormField(GetFormFieldWidth());
			dropDownListFormField.Editable = false;

		  var formFieldDialog = new FormFields.SelectionFormFieldDialog(dropDownListFormField)
		  {
				Owner = this,
				Title = Properties.Resources.SELECTIONFORMFIELDDLG_DROPDOWN_TITLE,
				FlowDirection = this.FlowDirection
		  };

			// ShowDialog returns a nullable bool. The field is added to the document only when the
			// dialog is confirmed; on cancel the configured field is discarded.
			if (formFieldDialog.ShowDialog().Value)
				m_textControl.FormFields.Add(dropDownListFormField);
		}

		/// <summary>
		/// Called when the DatePicker entry in the FormFields menu was clicked to insert a new DateFormField instance.
		/// </summary>
		private void mnuInsert_FormFields_DatePicker_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.FormFields.Add(new DateFormField(GetFormFieldWidth()));
		}

		/// <summary>
		/// Gets the current cell width if the cursor is located in a table cell or the default size otherwise for a new table cell
		/// </summary>
		private int GetFormFieldWidth()
		{
			// Outside a table, or when no cell is current, the default width is used. Inside a
			// cell the new field takes the cell's width, so it fills the cell.
			int width = DEFAULT_FORMFIELD_EMPTYWIDTH;
		  var currentTable = m_textControl.Tables.GetItem();
			if (currentTable != null)
			{
				// Table.Cells.GetItem can return null even inside a table, for example when no
				// single cell is current.
				TableCell cell = currentTable.Cells.GetItem();

				if (cell != null)
					width = cell.Width;
			}

			return width;
		}

		/// <summary>
		/// Called when the Drawing entry in the Insert|Shapes menu was clicked to insert a TXTextControl.DataVisualization.DrawingFrame.
		/// </summary>
		private void MenuInsert_Shapes_DrawingCanvas_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The drawing frame wraps a new WPF drawing control. Each insert creates its own
				// canvas.
				TXTextControl.DataVisualization.DrawingFrame drawingCanvas = new TXTextControl.DataVisualization.DrawingFrame(new TXTextControl.WPF.Drawing.TXDrawingControl());

				m_textControl.Drawings.Add(drawingCanvas,
					TXTextControl.HorizontalAlignment.Left, -1, FrameInsertionMode.DisplaceCompleteLines);

				// Activating the frame right after insertion lets the user start drawing without
				// selecting it first.
				drawingCanvas.Activate();
			}
			catch (LicenseLevelException)
			{
				throw;
			}
		}

		#region Editable region handling methods
		/// <summary>
		/// Called when the "Insert" | "Editable Region" | "Add User" menu item has been clicked.
		/// </summary>
		private void MnuInsert_EditableRegion_Add_User_Click(object sender, RoutedEventArgs e)
		{
		  // Editable regions are built from the current selection, so an empty selection is
		  // rejected before the dialog opens.
		  if (m_textControl.Selection.Length == 0)
		  {
              MessageBox.Show(this, Properties.Resources.MSG_SELECT_DOCUMENTPART, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
		  }

		  new AddEditableRegionDialog(m_UAC)
		  {
				Owner = this,
				FlowDirection = this.FlowDirection
		  }.ShowDialog();
		}

		/// <summary>
		/// Called when the "Insert | Editable Region | Add Everyone" menu item was clicked.
		/// </summary>
		private void MnuInsert_EditableRegion_Add_Everyone_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.Selection.Length == 0)
			{
        // The selection must be non-empty, because the region covers the selected text.
        System.Windows.MessageBox.Show(this, Properties.Resources.MSG_SELECT_DOCUMENTPART, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			m_textControl.EditableRegions.Add(new EditableRegion("", 0));
		}

		/// <summary>
		/// Called when the "Insert | Editable Region | Remove User" menu item was clicked.
		/// </summary>
		private void MnuInsert_EditableRegion_Remove_User_Click(object sender, RoutedEventArgs e)
		{
			string user = "";

			// The region is removed only if the input box was confirmed and a non-empty user name
			// was typed.
			if (InputBoxDialog.ShowInputBox(Properties.Resources.INPUTBOXDLG_REMOVE_EDITABLEREGION_TITLE1, ref user, this) &&
				!string.IsNullOrEmpty(user))
			{
				try
				{
					// removing the edit region for this user
					// try the edit ranges for the selected text first before removing a 
					// whole edit region
					if ((m_textControl.EditableRegions.Remove(m_textControl.Selection.Length > 0, user)) == null)
						MessageBox.Show(this, string.Format(Properties.Resources.MSG_EDITABLEREGION_NA_FOR_USER, user), ProductName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				catch (LicenseLevelException)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Called when the "Insert | Editable Region | Remove Everyone" menu item was clicked.
		/// </summary>
		private void MnuInsert_EditableRegion_Remove_Everyone_Click(object sender, RoutedEventArgs e)
		{
			// The first argument asks to remove only the ranges within the selection when text is
			// selected, otherwise the whole region.
			m_textControl.EditableRegions.Remove(m_textControl.Selection.Length > 0, "");
		}
		#endregion

		#region Format menu handling methods

		/// <summary>
		/// Called when the "Format" menu is about to render.
		/// </summary>
		private void MnuFormat_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			mnuFormat_Character.IsEnabled = m_textControl.CanCharacterFormat;
			mnuFormat_Paragraph.IsEnabled = m_textControl.CanParagraphFormat;
			mnuFormat_List.IsEnabled = m_textControl.CanParagraphFormat;
			mnuFormat_Styles.IsEnabled = m_textControl.CanStyleFormat;

			// Tabs, image, text frame and shape formatting all need an editable document. Without
			// one they are disabled together.
			if (m_textControl.CanEdit)
			{
				mnuFormat_Tabs.IsEnabled = true;
				mnuFormat_Image.IsEnabled = m_textControl.Images.GetItem() != null;
				
				// Any exception while querying text frames is taken to mean none is available, and
				// the menu item is disabled.
				try
				{
					mnuFormat_TextFrame.IsEnabled = m_textControl.TextFrames.GetItem() != null;
				}
				catch
				{
					mnuFormat_TextFrame.IsEnabled = false;
				}

				// Same handling as for text frames: a failed query disables Format | Shape instead
				// of breaking the menu.
				try
				{
					mnuFormat_Shape.IsEnabled = m_textControl.Drawings.GetItem() != null;
				}
				catch
				{
					mnuFormat_Shape.IsEnabled = false;
				}
			}
			else
			{
				mnuFormat_Tabs.IsEnabled = false;
				mnuFormat_TextFrame.IsEnabled = false;
				mnuFormat_Shape.IsEnabled = false;
				mnuFormat_Image.IsEnabled = false;
			}

			mnuFormat_FormFields.IsEnabled = m_textControl.CanEdit;
		}

		/// <summary>
		/// Called when the "Format | Font;" menu has been clicked.
		/// </summary>
		private void MnuFormat_Character_Click(object sender, RoutedEventArgs e)
		{
			// The document is marked dirty only when the dialog is confirmed. Cancelling leaves
			// the dirty state untouched.
			if (m_textControl.FontDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Format | Paragraph" menu has been clicked.
		/// </summary>
		private void MnuFormat_Paragraph_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.ParagraphFormatDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the the "Format | List" menu item is about to render.
		/// </summary>
		private void MnuFormat_List_SubmenuOpened(object sender, RoutedEventArgs e)
		{
		  // List levels are kept between 1 and 10. Increase is offered only below 10 and decrease
		  // only above 1, and only while the selection is in a list.
		  mnuFormat_List_IncreaseLevel.IsEnabled =
		    (m_textControl.Selection.ListFormat.Type != ListType.None)
		    && (m_textControl.Selection.ListFormat.Level < 10);

		  mnuFormat_List_DecreaseLevel.IsEnabled = 
			(m_textControl.Selection.ListFormat.Type != ListType.None) 
			&& (m_textControl.Selection.ListFormat.Level > 1);

		  CheckListMenuItem();
		}

		/// <summary>
		/// Sets the "Format | List" submenu selection according to the
		/// current list format setting.
		/// </summary>
		private void CheckListMenuItem()
		{
			// All items are cleared first so that at most one list style is checked. A plain or
			// unknown number format leaves none checked.
			foreach (object item in mnuFormat_List.Items)
			{
				MenuItem menuItem = item as MenuItem;

				if (menuItem != null)
					menuItem.IsChecked = false;
			}

		  // A non-list selection returns with everything unchecked. Bulleted lists check only
		  // Bullets, and the number format is consulted only for numbered lists.
		  var type = m_textControl.Selection.ListFormat.Type;
		  if (type == ListType.None)
			  return;
		  else if (type == ListType.Bulleted)
		  {
			mnuFormat_List_Bullets.IsChecked = true;
			return;
		  }
		  
		  // number format
		  switch (m_textControl.Selection.ListFormat.NumberFormat)
		  {
			  case NumberFormat.ArabicNumbers:
				  mnuFormat_List_ArabicNumbers.IsChecked = true;
				  break;

			  case NumberFormat.CapitalLetters:
				  mnuFormat_List_CapitalLetters.IsChecked = true;
				  break;

			  case NumberFormat.Letters:
				  mnuFormat_List_Letters.IsChecked = true;
				  break;

			  case NumberFormat.RomanNumbers:
				  mnuFormat_List_RomanNumbers.IsChecked = true;
				  break;

			  case NumberFormat.SmallRomanNumbers:
				  mnuFormat_List_SmallRomanNumbers.IsChecked = true;
				  break;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Attributes" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_Attributes_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.ListFormatDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Format | List | Increase level" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_IncreaseLevel_Click(object sender, RoutedEventArgs e)
		{
		  // The level and the indent change together, so the list item moves visually to match its
		  // new level.
		  m_textControl.Selection.ListFormat.Level++;
		  // also increase indent at selection to adjust the indent to new level.
		  m_textControl.Selection.IncreaseIndent();
		}

		/// <summary>
		/// Called when the "Format | List | Decrease level" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_DecreaseLevel_Click(object sender, RoutedEventArgs e)
		{
		  // This guard keeps the level at 1 or above even if the handler runs while the menu item
		  // would be disabled.
		  if (m_textControl.Selection.ListFormat.Level >= 2)
		  {
			m_textControl.Selection.ListFormat.Level--;
			// also decrease indent at selection to adjust the indent to new level.
			m_textControl.Selection.DecreaseIndent();
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Arabic Numbers" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_ArabicNumbers_Click(object sender, RoutedEventArgs e)
		{
		  // The checked state read here decides the action. Unchecked removes numbering from the
		  // list format; checked applies numbered Arabic format to the selection. The same pattern
		  // repeats in the other list handlers.
		  if (!mnuFormat_List_ArabicNumbers.IsChecked)
		  {
			m_textControl.ListFormat.Type = ListType.None;
			m_textControl.ListFormat.NumberFormat = NumberFormat.None;
		  }
		  else
		  {
			m_textControl.Selection.ListFormat.Type = ListType.Numbered;
			m_textControl.Selection.ListFormat.NumberFormat = NumberFormat.ArabicNumbers;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Capital Letters" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_CapitalLetters_Click(object sender, RoutedEventArgs e)
		{
			if (!mnuFormat_List_CapitalLetters.IsChecked)
			{
				m_textControl.ListFormat.Type = ListType.None;
				m_textControl.ListFormat.NumberFormat = NumberFormat.None;
			}
		  else
		  {
			m_textControl.Selection.ListFormat.Type = ListType.Numbered;
			m_textControl.Selection.ListFormat.NumberFormat = NumberFormat.CapitalLetters;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Letters" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_Letters_Click(object sender, RoutedEventArgs e)
		{
		  if (!mnuFormat_List_Letters.IsChecked)
		  {
			m_textControl.ListFormat.Type = ListType.None;
			m_textControl.ListFormat.NumberFormat = NumberFormat.None;
		  }
		  else
		  {
			m_textControl.Selection.ListFormat.Type = ListType.Numbered;
			m_textControl.Selection.ListFormat.NumberFormat = NumberFormat.Letters;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Upper Roman" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_UpperRoman_Click( object sender, RoutedEventArgs e)
		{
		  if (!mnuFormat_List_RomanNumbers.IsChecked)
		  {
			m_textControl.ListFormat.Type = ListType.None;
			m_textControl.ListFormat.NumberFormat = NumberFormat.None;
		  }
		  else
		  {
			m_textControl.Selection.ListFormat.Type = ListType.Numbered;
			m_textControl.Selection.ListFormat.NumberFormat = NumberFormat.RomanNumbers;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Lower Roman" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_LowerRoman_Click(object sender, RoutedEventArgs e)
		{
		  if (!mnuFormat_List_SmallRomanNumbers.IsChecked)
		  {
			m_textControl.ListFormat.Type = ListType.None;
			m_textControl.ListFormat.NumberFormat = NumberFormat.None;
		  }
		  else
		  {
			m_textControl.Selection.ListFormat.Type = ListType.Numbered;
			m_textControl.Selection.ListFormat.NumberFormat = NumberFormat.SmallRomanNumbers;
		  }
		}

		/// <summary>
		/// Called when the "Format | List | Bullets" menu item was clicked.
		/// </summary>
		private void MnuFormat_List_Bullets_Click(object sender, RoutedEventArgs e)
		{
			// Bullets set only the type. The number format is left as it is because it does not
			// apply to bulleted lists.
			if (!mnuFormat_List_Bullets.IsChecked)
			{
				m_textControl.ListFormat.Type = ListType.None;
				m_textControl.ListFormat.NumberFormat = NumberFormat.None;
			}
			else
			{
				m_textControl.Selection.ListFormat.Type = ListType.Bulleted;
			}
		}

		/// <summary>
		/// Called when the the "Format | Styles" menu item was clicked.
		/// </summary>
		private void MnuFormat_Styles_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.FormattingStylesDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Format | Image" menu item was clicked.
		/// </summary>
		private void MnuFormat_Image_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.ImageAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Format | Text Frame" menu item was clicked.
		/// </summary>
		private void MnuFormat_TextFrame_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (m_textControl.TextFrameAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
					m_fileHandler.DocumentDirty = true;
			}
			catch (LicenseLevelException)
			{
				throw;
			}
		}

		/// <summary>
		/// Called when the "Format | Form Fields" menu item is about to expand.
		/// </summary>
		private void mnuFormat_FormFields_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			try
			{
				// The chained assignment enables Delete and Properties together, and only while
				// the caret is in a form field.
				this.mnuFormat_FormFields_Delete.IsEnabled = this.mnuFormat_FormFields_Properties.IsEnabled =
				(m_textControl.FormFields.GetItem() != null);

				// Conditional instructions can be managed only while form field validation is on,
				// and the check mark mirrors that state.
				this.mnuFormat_FormFields_ConditionalInstructions.IsEnabled = m_textControl.IsFormFieldValidationEnabled;
				this.mnuFormat_FormFields_IsFormFieldValidationEnabled.IsChecked = m_textControl.IsFormFieldValidationEnabled;
			}
			catch (LicenseLevelException)
			{
			}

		}

		/// <summary>
		/// Called when the "Format | Form Fields | Field Properties" menu item was clicked.
		/// </summary>
		private void mnuFormat_FormFields_Properties_Click(object sender, RoutedEventArgs e)
		{
			var currentFormField = (m_textControl.FormFields.GetItem());

			if (currentFormField != null)
			{
				// choose the right property dialog based on the
				// type of the current form field
				Window propertyDialog = null;

				// The first matching type decides the dialog. A field of any other type gets no
				// dialog.
				if (currentFormField is SelectionFormField)
					propertyDialog = new FormFields.SelectionFormFieldDialog((SelectionFormField)currentFormField);
				else if (currentFormField is TextFormField)
					propertyDialog = new FormFields.TextFormFieldDialog((TextFormField)currentFormField);
				else if (currentFormField is CheckFormField)
					propertyDialog = new FormFields.CheckFormFieldDialog((CheckFormField)currentFormField);
				else if (currentFormField is DateFormField)
					propertyDialog = new FormFields.DateFormFieldDialog((DateFormField)currentFormField);

				if (propertyDialog != null)
				{
					// The dialog inherits the window's flow direction so right-to-left layouts
					// stay consistent.
					propertyDialog.FlowDirection = this.FlowDirection;
					propertyDialog.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Called when the "Format | Form Fields | Conditional Instructions" menu item was clicked.
		/// </summary>
		private void mnuFormat_FormFields_ConditionalInstructions_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ManageConditionalInstructionsDialog();
		}

		/// <summary>
		/// Called when the "Format | Form Fields | Enable Conditional Instructions" menu item was clicked.
		/// </summary>
		private void mnuFormat_FormFields_IsFormFieldValidationEnabled_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.IsFormFieldValidationEnabled = !m_textControl.IsFormFieldValidationEnabled;
		}

		/// <summary>
		/// Called when the "Format | Form Fields | Delete Field" menu item was clicked.
		/// </summary>
		private void mnuFormat_FormFields_DeleteField_Click(object sender, RoutedEventArgs e)
		{
		  // The field under the caret is removed. Nothing happens if the caret is not in a form
		  // field.
		  var currentFormField = m_textControl.FormFields.GetItem();

		  if (currentFormField != null)
			 m_textControl.FormFields.Remove(currentFormField);
		}

		/// <summary>
		/// Called when the "Format | Set Language" menu item was clicked.
		/// </summary>
		private void MnuFormat_SetLanguage_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.LanguageDialog();
		}

		/// <summary>
		/// Called when the "Format | Shape" menu item was clicked.
		/// </summary>
		private void MnuFormat_Shape_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (m_textControl.DrawingLayoutDialog() == TXTextControl.WPF.DialogResult.OK)
					m_fileHandler.DocumentDirty = true;
			}
			catch (LicenseLevelException ex)
			{
                MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		#endregion

		#region Table menu handling methods

		/// <summary>
		/// Called when the "Table" menu is about to expand.
		/// </summary>
		private void MnuTable_SubmenuOpened(object sender, RoutedEventArgs e)
		{
          // Menu items are enabled from the current table. The handlers below call Tables.GetItem
          // without a null check and rely on this state.
          var currentTable = m_textControl.Tables.GetItem();
		  mnuTable_GridLines.IsChecked = m_textControl.Tables.GridLines;
		  mnuTable_Select.IsEnabled = currentTable != null;
		  mnuTable_Insert.IsEnabled = m_textControl.CanEdit;

		  // Without table formatting rights, every editing item is disabled even when the caret is
		  // inside a table.
		  if (m_textControl.CanTableFormat)
		  {  
			if (currentTable != null)
			{
              mnuTable_Properties.IsEnabled = true;
              mnuTable_Delete.IsEnabled = true;
              mnuTable_Split.IsEnabled = currentTable.CanSplit;
              mnuTable_Merge_Cells.IsEnabled = currentTable.CanMergeCells;
              mnuTable_Split_Cells.IsEnabled = currentTable.CanSplitCells;
			}
			else
			{
              mnuTable_Properties.IsEnabled = false;
              mnuTable_Delete.IsEnabled = false;
              mnuTable_Split.IsEnabled = false;
              mnuTable_Merge_Cells.IsEnabled = false;
              mnuTable_Split_Cells.IsEnabled = false;
			}

		  }
		  else
		  {
            mnuTable_Insert.IsEnabled = false;
            mnuTable_Delete.IsEnabled = false;
            mnuTable_Split.IsEnabled = false;
            mnuTable_Split_Cells.IsEnabled = false;
            mnuTable_Merge_Cells.IsEnabled = false;
            mnuTable_Properties.IsEnabled = false;
		  }
		}

		/// <summary>
		/// Called when the "Table | Insert" menu item is about to expand.
		/// </summary>
		private void MnuTable_Insert_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// A table can be inserted without a current table. Row and column insertion need one.
			mnuTable_Insert_Table.IsEnabled = m_textControl.Tables.CanAdd;

			var currentTable = m_textControl.Tables.GetItem();
			if (currentTable == null)
			{
				mnuTable_Insert_ColumnToTheLeft.IsEnabled = false;
				mnuTable_Insert_ColumnToTheRight.IsEnabled = false;
				mnuTable_Insert_RowAbove.IsEnabled = false;
				mnuTable_Insert_RowBelow.IsEnabled = false;
			}
			else
			{
				mnuTable_Insert_ColumnToTheLeft.IsEnabled = currentTable.Columns.CanAdd;
				mnuTable_Insert_ColumnToTheRight.IsEnabled = currentTable.Columns.CanAdd;
				mnuTable_Insert_RowAbove.IsEnabled = currentTable.Rows.CanAdd;
				mnuTable_Insert_RowBelow.IsEnabled = currentTable.Rows.CanAdd;
			}
		}

		/// <summary>
		/// Called when the "Table | Insert | Table" menu item was clicked.
		/// </summary>
		private void MnuTable_Insert_Table_Click(object sender, RoutedEventArgs e)
		{
		  if (m_textControl.Tables.Add())
			 m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Table | Insert | Column To The Left" menu item was clicked.
		/// </summary>
		private void MnuTable_Insert_ColumnToTheLeft_Click(object sender, RoutedEventArgs e)
		{
			// Called only while the menu item is enabled, so a current table is expected here.
			m_textControl.Tables.GetItem().Columns.Add(TableAddPosition.Before);
		}

		/// <summary>
		/// Called when the "Table | Insert | Column To The Right" menu item was clicked.
		/// </summary>
		private void MnuTable_Insert_ColumnToTheRight_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Columns.Add(TableAddPosition.After);
		}

		/// <summary>
		/// Called when the "Table | Insert | Row Above" menu item was clicked
		/// </summary>
		private void MnuTable_Insert_RowAbove_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Rows.Add(TableAddPosition.Before, 1);
		}

		/// <summary>
		/// Called when the "Table | Insert | Row Below" menu item was clicked.
		/// </summary>
		private void MenuTable_Insert_RowBelow_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Rows.Add(TableAddPosition.After, 1);
		}

		/// <summary>
		/// Called when the "Table | Delete" menu is about to expand.
		/// </summary>
		private void MnuTable_Delete_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			var currentTable = m_textControl.Tables.GetItem();
			if (currentTable == null)
			{
				mnuTable_Delete_Table.IsEnabled = false;
				mnuTable_Delete_Column.IsEnabled = false;
				mnuTable_Delete_Rows.IsEnabled = false;
				mnuTable_Delete_Cells.IsEnabled = false;
			}
			else
			{
				// Deleting the whole table is enabled by the table's column removal permission.
				mnuTable_Delete_Table.IsEnabled = currentTable.Columns.CanRemove;
				mnuTable_Delete_Column.IsEnabled = currentTable.Columns.CanRemove;
				mnuTable_Delete_Rows.IsEnabled = currentTable.Rows.CanRemove;

				// The cell deletion sub-items follow the row and column permissions, matching what
				// each one removes.
				mnuTable_Delete_Cells.IsEnabled = currentTable.Cells.CanRemove;
				mnuTable_Delete_Cells_entireRow.IsEnabled = currentTable.Rows.CanRemove;
				mnuTable_Delete_Cells_entireColumn.IsEnabled = currentTable.Columns.CanRemove;
			}
		}

		/// <summary>
		/// Called when the "Table | Delete Table" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Table_Click(object sender, RoutedEventArgs e)
		{
			// Tables.Remove without arguments acts on the table at the current input position.
			m_textControl.Tables.Remove();
		}

		/// <summary>
		/// Called when the "Table | Delete Column" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Column_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Columns.Remove();
		}

		/// <summary>
		/// Called when the "Table | Delete Rows" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Rows_Click(object sender, RoutedEventArgs e)
		{
		  m_textControl.Tables.GetItem().Rows.Remove();
		}

		/// <summary>
		/// Called when the "Table | Delete Cells | Shift Left" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Cells_ShiftLeft_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Cells.Remove();
		}

		/// <summary>
		/// Called when the "Table | Delete Cells | Entire Row" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Cells_Row_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Rows.Remove();
		}

		/// <summary>
		/// Called when the "Table | Delete Cells | Entire Column" menu item was clicked.
		/// </summary>
		private void MnuTable_Delete_Cells_Column_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Columns.Remove();
		}

		/// <summary>
		/// Called when the "Table | Split" menu is about to expand.
		/// </summary>
		private void MnuTable_Split_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// Splitting is offered whenever there is a current table. The table's CanSplit flag
			// gates only the top-level Split menu.
			mnuTable_Split_Above.IsEnabled = m_textControl.Tables.GetItem() != null;
			mnuTable_Split_Below.IsEnabled = m_textControl.Tables.GetItem() != null;
		}

		/// <summary>
		/// Called when the "Table | Split | Above" menu item was clicked.
		/// </summary>
		private void MnuTable_Split_Above_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Split(TableAddPosition.Before);
		}

		/// <summary>
		/// Called when the "Table | Split | Below" menu item was clicked.
		/// </summary>
		private void MnuTable_Split_Below_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Split(TableAddPosition.After);
		}

		/// <summary>
		/// Called when the "Table | Select" menu is about to expand.
		/// </summary>
		private void MnuTable_Select_SubmenuOpened(object sender, RoutedEventArgs e)
		{
		  // Row and cell stay null outside a table, which disables their menu items.
		  Table currentTable = null;
		  TableRow currentTableRow = null;
		  TableCell currentTableCell = null;

		  currentTable = m_textControl.Tables.GetItem();

		  if (currentTable != null)
		  {
			currentTableRow = currentTable.Rows.GetItem();
			currentTableCell = currentTable.Cells.GetItem();
		  }

		  mnuTable_Select_Table.IsEnabled = currentTable != null;
		  mnuTable_Select_Row.IsEnabled = currentTableRow != null;
		  mnuTable_Select_Cell.IsEnabled = currentTableCell != null;
		}

		/// <summary>
		/// Called when the "Table | Select | Table" menu item was clicked.
		/// </summary>
		private void MnuTable_Select_Table_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Select();
		}

		/// <summary>
		/// Called when the "Table | Select | Row" menu item was clicked.
		/// </summary>
		private void MnuTable_Select_Row_Click(object sender, RoutedEventArgs e)
		{
			// The row comes from the current table. This chain assumes both exist, as the menu
			// enabling ensures.
			m_textControl.Tables.GetItem().Rows.GetItem().Select();
		}

		/// <summary>
		/// Called when the "Table | Select | Column" menu item was clicked.
		/// </summary>
		private void MnuTable_Select_Column_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Columns.GetItem().Select();
		}

		/// <summary>
		/// Called when the "Table | Select | Cell" menu item was clicked.
		/// </summary>
		private void MnuTable_Select_Cell_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().Cells.GetItem().Select();
		}

		/// <summary>
		/// Called when the "Table | Merge Cells" menu item was clicked.
		/// </summary>
		private void MnuTable_MergeCells_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().MergeCells();
		}

		/// <summary>
		/// Called when the "Table | Split Cells" menu item was clicked.
		/// </summary>
		private void MnuTable_SplitCells_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Tables.GetItem().SplitCells();
		}

		/// <summary>
		/// Called when the "Table | Show Grid Lines" menu item was clicked.
		/// </summary>
		private void MnuTable_GridLines_Click(object sender, RoutedEventArgs e)
		{
			// The menu item's checked state is the source of truth for grid line visibility.
			m_textControl.Tables.GridLines = mnuTable_GridLines.IsChecked;
		}

		/// <summary>
		/// Called when the "Table | Properties" menu item was clicked.
		/// </summary>
		private void MnuTable_Properties_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.TableFormatDialog();
		}

		/// <summary>
		/// Called when the "Table | Formulas" menu is about to expand.
		/// </summary>
		private void MnuTable_Formulas_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			try
			{
				// Exactly one of the two reference style items is checked, mirroring the control's
				// current style.
				mnuTable_Formulas_A1Style.IsChecked = m_textControl.FormulaReferenceStyle == FormulaReferenceStyle.A1;
				mnuTable_Formulas_R1C1Style.IsChecked = m_textControl.FormulaReferenceStyle == FormulaReferenceStyle.R1C1;
				// Editing a formula needs a current table, because it opens the table dialog.
				mnuTable_Formulas_EditFormula.IsEnabled = m_textControl.Tables.GetItem() != null;
				mnuTable_Formulas_AutomaticCalculation.IsChecked = m_textControl.IsFormulaCalculationEnabled;
			}
			catch (LicenseLevelException)
			{
			}
		}

		/// <summary>
		/// Called when the "Format | Table | Formula | R1C1 Style" menu item was clicked.
		/// </summary>
		private void MnuTable_Formulas_R1C1Style_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.FormulaReferenceStyle = FormulaReferenceStyle.R1C1;
		}

		/// <summary>
		/// Called when the "Format | Table | Formula | A1 Style" menu item was clicked.
		/// </summary>
		private void MnuTable_Formulas_A1Style_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.FormulaReferenceStyle = FormulaReferenceStyle.A1;
		}

		/// <summary>
		/// Called when the "Format | Table | Formula | Edit Formula" menu item was clicked.
		/// </summary>
		private void MnuTable_Formulas_EditFormula_Click(object sender, RoutedEventArgs e)
		{
			// The table format dialog opens on the tab at index 2, so the user lands on formula
			// editing instead of the first tab.
			const int TAB_FORMULA = 2;
			m_textControl.TableFormatDialog(TAB_FORMULA);
		}

		/// <summary>
		/// Called when the "Format | Table | Formula | Automatic Calculation" menu item was clicked.
		/// </summary>
		private void MnuTable_Formulas_AutomaticCalculation_Click(object sender, RoutedEventArgs e)
		{
			// Automatic calculation follows the check mark that WPF has already toggled.
			m_textControl.IsFormulaCalculationEnabled = mnuTable_Formulas_AutomaticCalculation.IsChecked;
		}
		#endregion

		#region Help menu handling methods

		/// <summary>
		/// Called when the "Help | About..." menu item was clicked.
		/// </summary>
		private void MnuHelp_About_Click(object sender, RoutedEventArgs e)
		{
			// The version information is read from the text control and shown in the About box.
			AboutBox.Show(this, m_textControl.GetVersionInfo());
		}

		#endregion

		/// <summary>
		/// Stores the new flow direction and offers to restart the application.
		/// </summary>
		private void SetFlowDirectionTo(FlowDirection dir)
		{
			var result = MessageBox.Show(Window.GetWindow(this),
				Properties.Resources.MSG_FLOWDIRECTIONCHANGED_TEXT,
				Properties.Resources.MSG_FLOWDIRECTIONCHANGED_TITLE,
				MessageBoxButton.YesNo, MessageBoxImage.Information);

			// The new direction is saved whatever the user answers, so it takes effect at the next
			// start even if no restart is chosen now.
			Properties.Settings.Default.FlowDirection = dir;
			Properties.Settings.Default.Save();

			if (result == MessageBoxResult.Yes)
			{
			  // The flag is set before Close so Window_Closing can see that a restart was
			  // requested; a cancelled close drops it.
			  m_restartApplication = true;
			  Close();
			}
		}

		/// <summary>
		/// Called when the SelectObjects button was clicked.
		/// </summary>
		private void MnuBtnSelectObjects_Click(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool. Reading Value throws if the toggle is ever in the
			// indeterminate state, so this button must stay two-state.
			if (!mnuBtnSelectObjects.IsChecked.Value)
			{
				m_textControl.SelectObjects = false;
			}
			else
			{
				m_textControl.SelectObjects = true;
			}
		}

		/// <summary>
		/// Initialize tooltip text for toolbar items
		/// </summary>
		private void LocalizeToolstrip()
		{
			// Only Button and ToggleButton items get tooltips and images. Separators and other
			// toolbar items are skipped.
			foreach (var control in m_toolBar.Items)
			{
				// Button is checked before ToggleButton. In WPF these are separate classes, so
				// each item matches at most one branch.
				if (control is Button)
					LocalizeButton((Button)control);
				else if (control is ToggleButton)
					LocalizeToggleButton((ToggleButton)control);
			}
		}

		/// <summary>
		/// Localize tooltip text from toolbar buttons
		/// </summary>
		private void LocalizeButton(Button button)
		{
		  // try to set the tooltip from the resources
		  if (button.Name.ToUpper() + "_TEXT" != "")
		  {
			try
			{
                // The resource key is the upper-cased control name plus "_TEXT". For example,
                // btnBold becomes BTNBOLD_TEXT. A missing key yields a null tooltip, and lookup
                // exceptions are ignored so localization never stops startup.
                button.ToolTip = Properties.Resources.ResourceManager.GetString(button.Name.ToUpper() + "_TEXT");
			}
			catch
			{
			}
		  }
		  else
			button.ToolTip = "";

		  // The Tag must be a string or null for this cast. It is passed with the DPI so the right
		  // image is applied.
		  ToolstripExtensions.Apply(button, (string)button.Tag, m_DPI);
		}

		/// <summary>
		/// Localize tooltip text from toolbar toggle buttons
		/// </summary>
		private void LocalizeToggleButton(ToggleButton toggleButton)
		{
		  // try to set the tooltip from the resources
		  if (toggleButton.Name.ToUpper() + "_TEXT" != "")
		  {
			try
			{
				// Uses the same key scheme as LocalizeButton: the upper-cased name plus "_TEXT".
				toggleButton.ToolTip = Properties.Resources.ResourceManager.GetString(toggleButton.Name.ToUpper() + "_TEXT");
			}
			catch
			{
			}
		  }
		  else
			toggleButton.ToolTip = "";

		  // The toggle button's Tag must also be a string or null.
		  ToolstripExtensions.Apply(toggleButton, (string)toggleButton.Tag, m_DPI);
		}
	}
}
