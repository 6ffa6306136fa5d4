using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa
{
	public partial class MainWindow
	{
		/// <summary>
		/// Prefix of the resource keys of the shape tooltips; the rest of a key names the shape type.
		/// </summary>
		private const string SHAPE_TOOLTIP_PREFIX = "TOOLTIP_SHAPE_";

		/// <summary>
		/// Whether merge fields are highlighted, and whether fields show their codes instead of their
		/// text. Both apply to every field, the ones inserted later too.
		/// </summary>
		private bool m_highlightFields = true;
		private bool m_showFieldCodes;

		#region Edit menu handling methods

		/// <summary>
		/// Called when the "Edit | Hyperlink" menu item was clicked.
		/// </summary>
		private void MnuEdit_Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Either kind of link at the input position can be edited.
			if (m_textControl.HypertextLinks.GetItem() == null && m_textControl.DocumentLinks.GetItem() == null)
			{
				MessageBox.Show(this, Properties.Resources.MSG_INVALID_HYPERLINK, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			if (ShowOwnedDialog(new Hyperlink { TextControlMain = m_textControl }))
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Edit | Target" menu item was clicked to rename the target at the input position.
		/// </summary>
		private void MnuEdit_Target_Click(object sender, RoutedEventArgs e)
		{
			DocumentTarget target = m_textControl.DocumentTargets.GetItem();
			if (target == null)
				return;

			// The name is changed only when the input box is confirmed.
			string targetName = target.Name;
			if (InputBoxDialog.ShowInputBox("Enter a name for this target:", ref targetName, this))
				target.Name = targetName;
		}

		/// <summary>
		/// Called when the "Edit | Table of Contents | Edit" menu item was clicked.
		/// </summary>
		private void mnuEdit_TableOfContents_Edit_Click(object sender, RoutedEventArgs e)
		{
			TextTargetField tableOfContents = m_textControl.TextTargetFields.GetItem();
			if (tableOfContents == null)
				return;

			// The entries are regenerated only after the dialog is confirmed.
			if (new TableOfContentsPropertiesWindow(m_textControl, tableOfContents).ShowDialog() == true)
				m_textControl.TextFields.UpdateTextTargetFields(tableOfContents);
		}

		/// <summary>
		/// Called when the "Edit | Table of Contents | Update" menu item was clicked.
		/// </summary>
		private void mnuEdit_TableOfContents_Update_Click(object sender, RoutedEventArgs e)
		{
			TextTargetField tableOfContents = m_textControl.TextTargetFields.GetItem();
			if (tableOfContents != null)
				m_textControl.TextFields.UpdateTextTargetFields(tableOfContents);
		}

		/// <summary>
		/// Called when the "Edit | Table of Contents | Delete" menu item was clicked.
		/// </summary>
		private void mnuEdit_TableOfContents_Delete_Click(object sender, RoutedEventArgs e)
		{
			TextTargetField tableOfContents = m_textControl.TextTargetFields.GetItem();
			if (tableOfContents != null)
				tableOfContents.Remove();
		}

		/// <summary>
		/// Called by "Edit | Select All" when the document has text targets: selects the one chosen
		/// in the list. Cancelling leaves nothing selected.
		/// </summary>
		private void ShowDialogSelectTextTarget()
		{
			SelectTextTargetDialog selectTextTargetDialog = new SelectTextTargetDialog(m_textControl.TextTargets);
			if (ShowOwnedDialog(selectTextTargetDialog))
				m_textControl.Select(selectTextTargetDialog.SelectedTarget.Start, selectTextTargetDialog.SelectedTarget.Length);
		}

		#endregion

		#region Insert menu handling methods

		/// <summary>
		/// Called when the "Insert" menu is about to render.
		/// </summary>
		private void MnuInsert_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// Content can be inserted only where the document can be edited. Hyperlinks and targets
			// have their own test, and only a page number at the input position can be deleted.
			mnuInsert_File.IsEnabled = mnuInsert_Image.IsEnabled = mnuInsert_Shapes.IsEnabled =
				mnuInsert_TextFrame.IsEnabled = mnuInsert_PageNum_Insert.IsEnabled = mnuInsert_TableOfContents.IsEnabled =
				mnuInsert_FormFields.IsEnabled = mnuInsert_Symbol.IsEnabled = mnuInsert_Break.IsEnabled = m_textControl.CanEdit;
			mnuInsert_Hyperlink.IsEnabled = m_textControl.HypertextLinks.CanAdd;
			mnuInsert_Target.IsEnabled = m_textControl.DocumentTargets.CanAdd;
			mnuInsert_PageNum_Delete.IsEnabled = m_textControl.TextFields.GetItem() is PageNumberField;
		}

		/// <summary>
		/// Called when the "Insert | File" menu item was clicked.
		/// </summary>
		private void MnuInsert_File_Click(object sender, RoutedEventArgs e)
		{
			// A file of an unknown type, or one that can't be read, is reported, not thrown.
			try
			{
				m_fileHandler.Insert();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Called when the "Insert | Image" menu item was clicked.
		/// </summary>
		private void MnuInsert_Image_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Images.Add(new TXTextControl.Image(), TXTextControl.HorizontalAlignment.Center, -1, ImageInsertionMode.Square);
		}

		/// <summary>
		/// Called when the "Insert | Shapes" menu is about to expand: fills its categories, once, with
		/// the shapes whose tooltips the resources hold.
		/// </summary>
		private void MenuInsert_Shapes_SubMenuOpened(object sender, RoutedEventArgs e)
		{
			// The event also arrives when a category opens; by then the categories are filled.
			if (mnuInsert_Shapes_Lines.Items.Count > 0)
				return;

			// The neutral resources hold every key; each tooltip is read in the current language.
			var shapeTypes = Properties.Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false)
				.Cast<DictionaryEntry>().Select(entry => (string)entry.Key)
				.Where(key => key.StartsWith(SHAPE_TOOLTIP_PREFIX)).Select(key => key.Substring(SHAPE_TOOLTIP_PREFIX.Length))
				.OrderBy(shapeType => shapeType);

			foreach (string shapeType in shapeTypes)
			{
				MenuItem shapeItem = AddMenuItem(GetShapeCategory(shapeType).Items,
					Properties.Resources.ResourceManager.GetString(SHAPE_TOOLTIP_PREFIX + shapeType));
				shapeItem.Tag = shapeType;
				shapeItem.Click += MenuInsert_Shape_Click;
			}
		}

		/// <summary>
		/// The "Insert | Shapes" category a shape type belongs to, told by its name. The tests go from
		/// the narrow to the broad; for example "LeftArrowCallout" is a block arrow, "CloudCallout" a
		/// callout, "CurvedArrowCon" a line and "Star5" a star.
		/// </summary>
		private MenuItem GetShapeCategory(string shapeType)
		{
			if (shapeType.StartsWith("Math"))
				return mnuInsert_Shapes_Equation;
			if (shapeType.StartsWith("FlowChart"))
				return mnuInsert_Shapes_Flowchart;
			if (shapeType.Contains("ArrowCallout"))
				return mnuInsert_Shapes_BlockArrows;
			if (shapeType.Contains("Callout"))
				return mnuInsert_Shapes_Callouts;
			if (shapeType.Contains("Connector") || shapeType.EndsWith("Con")
				|| new[] { "Line", "Arrow", "DblArrow", "Curve", "Freeform", "Scribble" }.Contains(shapeType))
				return mnuInsert_Shapes_Lines;
			if (shapeType.Contains("Arrow") || shapeType == "HomePlate" || shapeType == "Chevron")
				return mnuInsert_Shapes_BlockArrows;
			if (shapeType.Contains("Rectangle"))
				return mnuInsert_Shapes_Rectangles;
			if (shapeType.StartsWith("Star") || new[] { "Seal", "Ribbon", "Scroll", "Wave" }.Any(shapeType.Contains))
				return mnuInsert_Shapes_StarsBanners;
			return mnuInsert_Shapes_Basic;
		}

		/// <summary>
		/// Called when a shape in an "Insert | Shapes" category was clicked: inserts the shape (its type
		/// is the item's Tag) as a drawing, as the Drawing Canvas item inserts an empty one.
		/// </summary>
		private void MenuInsert_Shape_Click(object sender, RoutedEventArgs e)
		{
			TXTextControl.WPF.Drawing.TXDrawingControl drawing = new TXTextControl.WPF.Drawing.TXDrawingControl();
			drawing.AddShape((string)((MenuItem)sender).Tag);

			m_textControl.Drawings.Add(new TXTextControl.DataVisualization.DrawingFrame(drawing),
				TXTextControl.HorizontalAlignment.Left, -1, FrameInsertionMode.DisplaceCompleteLines);
		}

		/// <summary>
		/// Called when the "Insert | Text Frame" menu item was clicked.
		/// </summary>
		private void MnuInsert_TextFrame_Click(object sender, RoutedEventArgs e)
		{
			// The frame is created square, with the same value (in twips) for width and height.
			TextFrame textFrame = new TextFrame(new System.Drawing.Size(2268, 2268));
			m_textControl.TextFrames.Add(textFrame, TXTextControl.HorizontalAlignment.Center, -1, TextFrameInsertionMode.TopAndBottom);
		}

		/// <summary>
		/// Called when the "Insert | Page Number | Insert" menu item was clicked.
		/// </summary>
		private void MnuInsert_PageNumber(object sender, RoutedEventArgs e)
		{
			m_textControl.TextFields.Add(new PageNumberField());
		}

		/// <summary>
		/// Called when the "Insert | Page Number | Delete" menu item was clicked.
		/// </summary>
		private void MnuInsert_PageNumber_Remove(object sender, RoutedEventArgs e)
		{
			PageNumberField pageNumberField = m_textControl.TextFields.GetItem() as PageNumberField;
			if (pageNumberField != null)
				pageNumberField.Remove();
		}

		/// <summary>
		/// Called when the "Insert | Table of Contents" menu item was clicked.
		/// </summary>
		private void mnuInsert_TableOfContents_Click(object sender, RoutedEventArgs e)
		{
			// The table of contents is added, and its entries generated, only on OK.
			TextTargetField tableOfContents = new TextTargetField();
			if (new TableOfContentsPropertiesWindow(m_textControl, tableOfContents).ShowDialog() == true)
			{
				m_textControl.TextTargetFields.Add(tableOfContents);
				m_textControl.TextFields.UpdateTextTargetFields(tableOfContents);
			}
		}

		/// <summary>
		/// Called when the "Insert | Symbol" menu item was clicked.
		/// </summary>
		private void MnuInsert_Symbol_Click(object sender, RoutedEventArgs e)
		{
			if (m_textControl.SymbolDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Insert | Hyperlink" menu item was clicked.
		/// </summary>
		private void MnuInsert_Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			if (ShowOwnedDialog(new Hyperlink { TextControlMain = m_textControl }))
				m_fileHandler.DocumentDirty = true;
		}

		/// <summary>
		/// Called when the "Insert | Target" menu item was clicked.
		/// </summary>
		private void MnuInsert_Target_Click(object sender, RoutedEventArgs e)
		{
			string targetName = "";

			// The target is created only when the input box is confirmed.
			if (InputBoxDialog.ShowInputBox("Target name:", ref targetName, this))
			{
				m_textControl.DocumentTargets.Add(new DocumentTarget(targetName));
				// Adding a target is not reported through Changed, so the dirty flag is set here.
				m_fileHandler.DocumentDirty = true;
			}
		}

		/// <summary>
		/// Called when the "Insert | Break" menu item was clicked.
		/// </summary>
		private void MnuInsert_Break_Click(object sender, RoutedEventArgs e)
		{
			// The document is marked dirty only when a break was inserted.
			if (ShowOwnedDialog(new InsertBreak { TextControlMain = m_textControl }))
				m_fileHandler.DocumentDirty = true;
		}

		#endregion

		#region Insert | Fields handling methods

		/// <summary>
		/// Called when the "Insert | Fields" menu is about to expand.
		/// </summary>
		private void MnuInsert_Fields_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			CheckFieldDisplayModeMenuItems();
			mnuInsert_Fields_highlightMergeFields.IsChecked = m_highlightFields;
		}

		/// <summary>
		/// Checks the one of "Show Field Codes" and "Show Field Text" that is in force. Each change of
		/// a check mark calls its handler again, which finds nothing left to do.
		/// </summary>
		private void CheckFieldDisplayModeMenuItems()
		{
			mnuInsert_Fields_showFieldCodes.IsChecked = m_showFieldCodes;
			mnuInsert_Fields_showFieldText.IsChecked = !m_showFieldCodes;
		}

		/// <summary>
		/// Shows the standard-version message when the document editor has no application fields.
		/// </summary>
		private bool ShowStandardVersionMessage()
		{
			if (IsStandardVersion)
				MessageBox.Show(this, StdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);

			return IsStandardVersion;
		}

		/// <summary>
		/// New fields and, when highlighting changes, all fields: not editable, with a doubled input
		/// position, and highlighted as set.
		/// </summary>
		private void SetDefaultFieldProperties(ApplicationField field)
		{
			field.Editable = false;
			field.DoubledInputPosition = true;
			field.ShowActivated = m_highlightFields;
		}

		/// <summary>
		/// Adds the field at the input position after its dialog is confirmed (a field without
		/// settings is added at once), then shows it as the other fields are shown.
		/// </summary>
		private void InsertField(FieldAdapter field, bool showDialog = true)
		{
			if (ShowStandardVersionMessage())
				return;

			SetDefaultFieldProperties(field.ApplicationField);
			if (!showDialog || field.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK)
				m_textControl.ApplicationFields.Add(field.ApplicationField);

			UpdateFieldValues();
		}

		/// <summary>
		/// Sets the text of every field for the display mode: a merge field named City shows «City»
		/// and other fields their type, as {DATE}; with field codes, every field shows its type and
		/// parameters, as { MERGEFIELD City }.
		/// </summary>
		private void UpdateFieldValues()
		{
			foreach (ApplicationField field in m_textControl.ApplicationFields)
			{
				if (m_showFieldCodes)
					field.Text = "{ " + field.TypeName + " " + string.Join(" ", field.Parameters) + " }";
				else if (field.TypeName == "MERGEFIELD")
					field.Text = "«" + new MergeField(field).Name + "»";
				else
					field.Text = "{" + field.TypeName + "}";
			}
		}

		private void MnuInsert_Fields_insertMergeField_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new MergeField());
		}

		private void MnuInsert_Fields_insertSpecialField_IF_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new IfField());
		}

		private void MnuInsert_Fields_insertSpecialField_inclText_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new IncludeText());
		}

		private void MnuInsert_Fields_insertSpecialField_date_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new DateField());
		}

		/// <summary>
		/// NEXT has no settings, so it is inserted without a dialog.
		/// </summary>
		private void MnuInsert_Fields_insertSpecialField_next_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new NextField(), false);
		}

		private void MnuInsert_Fields_insertSpecialField_nextif_Click(object sender, RoutedEventArgs e)
		{
			InsertField(new NextIfField());
		}

		/// <summary>
		/// Called when the "Insert | Fields | Highlight Merge Fields" menu item was clicked.
		/// </summary>
		private void MnuInsert_Fields_highlightMergeFields_Click(object sender, RoutedEventArgs e)
		{
			// The flag changes before the edition check, so it holds for fields of a later document too.
			m_highlightFields = !m_highlightFields;
			mnuInsert_Fields_highlightMergeFields.IsChecked = m_highlightFields;
			if (ShowStandardVersionMessage())
				return;

			foreach (ApplicationField field in m_textControl.ApplicationFields)
				SetDefaultFieldProperties(field);
		}

		/// <summary>
		/// Switches the fields to their codes or to their text; the other menu item is unchecked. The
		/// mode in force already changes nothing.
		/// </summary>
		private void SetFieldDisplayMode(bool showFieldCodes)
		{
			if (showFieldCodes == m_showFieldCodes)
				return;

			if (!ShowStandardVersionMessage())
			{
				m_showFieldCodes = showFieldCodes;
				UpdateFieldValues();
			}

			CheckFieldDisplayModeMenuItems();
		}

		private void MnuInsert_Fields_showFieldCodes_Checked(object sender, RoutedEventArgs e)
		{
			SetFieldDisplayMode(true);
		}

		/// <summary>
		/// Unchecking the mode in force by clicking it checks it again: one of the two stays checked.
		/// </summary>
		private void MnuInsert_Fields_showFieldCodes_Unchecked(object sender, RoutedEventArgs e)
		{
			CheckFieldDisplayModeMenuItems();
		}

		private void MnuInsert_Fields_showFieldText_Checked(object sender, RoutedEventArgs e)
		{
			SetFieldDisplayMode(false);
		}

		private void MnuInsert_Fields_showFieldText_Unchecked(object sender, RoutedEventArgs e)
		{
			CheckFieldDisplayModeMenuItems();
		}

		/// <summary>
		/// Called when the "Insert | Fields | Delete Field" menu item was clicked.
		/// </summary>
		private void MnuInsert_Fields_Delete(object sender, RoutedEventArgs e)
		{
			if (ShowStandardVersionMessage())
				return;

			// Removes the field at the input position.
			m_textControl.ApplicationFields.Remove(m_textControl.ApplicationFields.GetItem());
		}

		#endregion

		#region Insert | Form Fields handling methods

		/// <summary>
		/// Called when the "Insert | Form Fields" menu item is about to expand.
		/// </summary>
		private void mnuInsert_FormFields_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// A form field can be inserted only where the input position allows one.
			mnuInsert_FormFields_TextFormField.IsEnabled = mnuInsert_FormFields_CheckFormField.IsEnabled =
				mnuInsert_FormFields_ComboBoxFormField.IsEnabled = mnuInsert_FormFields_DropDownListFormField.IsEnabled =
				mnuInsert_FormFields_DatePicker.IsEnabled = m_textControl.FormFields.CanAdd;
		}

		/// <summary>
		/// Called when the TextFormField entry in the Insert|FormFields menu was clicked.
		/// </summary>
		private void mnuInsert_FormFields_TextFormField_Click(object sender, RoutedEventArgs e)
		{
			TextFormField textFormField = new TextFormField(GetFormFieldWidth());
			InsertFormField(textFormField, new FormFields.TextFormFieldDialog(textFormField), Properties.Resources.TEXTFORMFIELDDLG_TITLE);
		}

		/// <summary>
		/// Called when the CheckFormField entry in the Insert|FormFields menu was clicked.
		/// </summary>
		private void mnuInsert_FormFields_CheckFormField_Click(object sender, RoutedEventArgs e)
		{
			CheckFormField checkFormField = new CheckFormField();
			InsertFormField(checkFormField, new FormFields.CheckFormFieldDialog(checkFormField), Properties.Resources.CHECKFORMFIELD_DLG_TITLE);
		}

		/// <summary>
		/// Called when the ComboBoxFormField entry in the Insert|FormFields menu was clicked.
		/// </summary>
		private void mnuInsert_FormFields_ComboBoxFormField_Click(object sender, RoutedEventArgs e)
		{
			// Editable is set to true so the field takes typed text besides its items.
			SelectionFormField comboBoxFormField = new SelectionFormField(GetFormFieldWidth());
			comboBoxFormField.Editable = true;
			InsertFormField(comboBoxFormField, new FormFields.SelectionFormFieldDialog(comboBoxFormField), Properties.Resources.SELECTIONFORMFIELDDLG_COMBOBOX_TITLE);
		}

		/// <summary>
		/// Shows the field's dialog with the title and adds the field to the document only when the
		/// dialog is confirmed, as the Drop-down List entry does.
		/// </summary>
		private void InsertFormField(FormField formField, Window formFieldDialog, string title)
		{
			formFieldDialog.Title = title;
			if (ShowOwnedDialog(formFieldDialog))
				m_textControl.FormFields.Add(formField);
		}

		#endregion
	}
}
