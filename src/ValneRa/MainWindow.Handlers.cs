using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TXTextControl;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa
{
	public partial class MainWindow
	{
		#region Command status handlers

		private void TextControlExists(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = m_textControl != null;
			e.Handled = true;
		}

		private void CanSave(object sender, CanExecuteRoutedEventArgs e)
		{
			// The file handler is created after the window is built.
			if (m_fileHandler == null) return;
			// Save is enabled only while the document has unsaved changes.
			e.CanExecute = m_fileHandler.DocumentDirty;
			e.Handled = true;
		}

		private void CanUndo(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			e.CanExecute = m_textControl.CanUndo;
			e.Handled = true;
		}

		private void CanRedo(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			e.CanExecute = m_textControl.CanRedo;
			e.Handled = true;
		}

		private void CanCut(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			// Cutting removes the selected text, so the document must be editable as well.
			e.CanExecute = m_textControl.CanCopy && m_textControl.CanEdit;
			e.Handled = true;
		}

		private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			e.CanExecute = m_textControl.CanCopy;
			e.Handled = true;
		}

		private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			e.CanExecute = m_textControl.CanPaste;
			e.Handled = true;
		}

		private void CanEdit(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			e.CanExecute = m_textControl.CanEdit;
			e.Handled = true;
		}

		private void CanDocumentFormat(object sender, CanExecuteRoutedEventArgs e)
		{
			if (m_textControl == null) return;
			// Page and section formatting change the document, so they need an editable one.
			e.CanExecute = m_textControl.CanEdit;
			e.Handled = true;
		}

		#endregion

		#region Command handlers

		private void ReplaceHandler(object sender, ExecutedRoutedEventArgs e)
		{
			m_textControl.Replace();
			e.Handled = true;
		}

		private void MarginsAndPaperCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			ShowSectionFormatDialog(0);
		}

		private void HeadersAndFootersCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			ShowSectionFormatDialog(1);
		}

		private void ColumnsCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			ShowSectionFormatDialog(2);
		}

		private void PageBordersCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			ShowSectionFormatDialog(3);
		}

		private void TabsCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			ShowTabDialog();
		}

		/// <summary>
		/// Opens the section dialog on the tab at tabIndex: 0 margins and paper, 1 headers and
		/// footers, 2 columns, 3 page borders. The document is marked dirty only on OK.
		/// </summary>
		private void ShowSectionFormatDialog(int tabIndex)
		{
			if (m_textControl.SectionFormatDialog(tabIndex) == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		private void ShowTabDialog()
		{
			if (m_textControl.TabDialog() == TXTextControl.WPF.DialogResult.OK)
				m_fileHandler.DocumentDirty = true;
		}

		#endregion

		#region File and edit helpers

		private void TextControl_ButtonNew_Click(object sender, RoutedEventArgs e)
		{
			// Ask to save the document if it's dirty
			if (m_fileHandler.DocumentDirty && !FileSaveQuestion())
				return;

			// An empty name marks the new document as never saved. ContentsReset then sets the
			// title and clears the dirty flag.
			m_fileHandler.DocumentFileName = string.Empty;
			m_textControl.ResetContents();
		}

		private void TextControl_ButtonLoad_Click(object sender, RoutedEventArgs e)
		{
			// Ask to save the document if it's dirty
			if (m_fileHandler.DocumentDirty && !FileSaveQuestion())
				return;

			// An empty name makes FileOpen prompt for a file.
			m_fileHandler.DocumentFileName = string.Empty;
			m_fileHandler.FileOpen();
		}

		/// <summary>
		/// Saves the document to its file, or asks for one when it is untitled.
		/// </summary>
		private void Save()
		{
			try
			{
				m_fileHandler.FileSave();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void TextControl_ButtonSaveAs_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Save As defaults to the WordprocessingML format.
				m_fileHandler.FileSaveAs(StreamType.WordprocessingML);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void TextControl_ButtonPrint_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Print(ProductName + " – " + m_fileHandler.DocumentTitle, true);
		}

		private void TextControl_ButtonUndo_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Undo();
		}

		private void TextControl_ButtonRedo_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Redo();
		}

		private void TextControl_ButtonCut_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Cut();
		}

		private void TextControl_ButtonCopy_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Copy();
		}

		private void TextControl_ButtonPaste_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.Paste();
		}

		private void TextControl_FindClick(object sender, RoutedEventArgs e)
		{
			m_textControl.Find();
		}

		/// <summary>
		/// Returns true when the caller may discard or replace the document: after No, or after Yes
		/// with a successful save. Returns false on Cancel.
		/// </summary>
		internal bool FileSaveQuestion()
		{
			MessageBoxResult result = MessageBox.Show(this,
				string.Format(Properties.Resources.SAVE_CHANGES_TO, m_fileHandler.DocumentTitle),
				ProductName, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

			switch (result)
			{
				case MessageBoxResult.Cancel:
					return false;
				case MessageBoxResult.Yes:
					m_fileHandler.FileSave();
					// An empty file name after saving means Save As was cancelled and no file was
					// written, so the caller must stop.
					if (m_fileHandler.DocumentFileName == "") return false;
					break;
			}
			return true;
		}

		#endregion

		#region Window and text control events

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Ask to save the document if it's dirty
			if (m_fileHandler.DocumentDirty)
				e.Cancel = !FileSaveQuestion();

			// A cancelled close keeps the window, and no restart waits for the next close.
			if (e.Cancel)
			{
				m_restartApplication = false;
				return;
			}

			// save application settings (recent files, flow direction)
			Properties.Settings.Default.Save();

			// SetFlowDirectionTo asked for a restart: the program starts again as it closes.
			if (m_restartApplication)
				Process.Start(Environment.ProcessPath);
		}

		private void RulerBarHor_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			ShowTabDialog();
		}

		private void TextControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The toolbar icons follow the DPI of the screen the window is shown on.
			m_DPI = (float)VisualTreeHelper.GetDpi(this).PixelsPerInchX;

			// This runs only once. The result gates the merge commands through IsStandardVersion.
			CheckStandardVersion();
			LocalizeToolstrip();
			this.Title = ProductName + " – " + m_fileHandler.DocumentTitle;
		}

		private void TextControl_Changed(object sender, EventArgs e)
		{
			m_fileHandler.DocumentDirty = true;
		}

		private void TextControl_HypertextLinkClicked(object sender, HypertextLinkEventArgs e)
		{
			string strTarget = e.HypertextLink.Target;
			// An empty link target does nothing.
			if (strTarget == "") return;

			// Only pass web and mail addresses to the shell
			if (!strTarget.StartsWith("http:") && !strTarget.StartsWith("https:")
				&& !strTarget.StartsWith("ftp:") && !strTarget.StartsWith("mailto:"))
				strTarget = "http://" + strTarget;

			try
			{
				Process.Start(new ProcessStartInfo(strTarget) { UseShellExecute = true });
			}
			catch (Exception)
			{
				MessageBox.Show(this, Properties.Resources.MSG_COULD_NOT_OPEN_LINK, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void TextControl_InputPositionChanged(object sender, EventArgs e)
		{
			// The toolbar and menu items follow the selection through their commands.
			CommandManager.InvalidateRequerySuggested();
		}

		private void TextControl_GotFocus(object sender, RoutedEventArgs e)
		{
			CommandManager.InvalidateRequerySuggested();
		}

		private void TextControl_TextContextMenuOpening(object sender, EventArgs e)
		{
			// The field items act on the form fields, text fields and tables of contents at the
			// input position, so they show only when there is one.
			bool inField = m_textControl.FormFields.GetItem() != null
				|| m_textControl.TextFields.GetItem() != null
				|| m_textControl.TextTargetFields.GetItem() != null;

			foreach (Control item in m_contextMenuFieldItems)
				item.Visibility = inField ? Visibility.Visible : Visibility.Collapsed;
		}

		private void TextControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+A, Ctrl+S and Ctrl+O reach the window's command bindings by their gestures.
			if (e.Key == Key.Insert)
			{
				// Toggle between insert and overwrite mode
				if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift)) != 0)
					return;
				m_textControl.InsertionMode = m_textControl.InsertionMode == InsertionMode.Overwrite
					? InsertionMode.Insert : InsertionMode.Overwrite;
			}
		}

		private void TextControl_Drop(object sender, DragEventArgs e)
		{
			// CanDrop is decided in DragEnter from the dragged file list.
			if (!m_fileDragDropHandler.CanDrop) return;

			// Ask to save the document if it's dirty
			if (m_fileHandler.DocumentDirty && !FileSaveQuestion())
				return;

			m_fileHandler.DocumentFileName = m_fileDragDropHandler.FileName;
			m_fileHandler.FileOpen();
		}

		private void TextControl_DragEnter(object sender, DragEventArgs e)
		{
			// Each drag starts from a clean state, so a result from an earlier drag cannot leak
			// into this one.
			m_fileDragDropHandler.Reset();
			m_fileDragDropHandler.CheckDraggedFiles((string[])e.Data.GetData(DataFormats.FileDrop));
		}

		private void TextControl_DragOver(object sender, DragEventArgs e)
		{
			// Without a usable file the control's default drop effect is left unchanged.
			if (m_fileDragDropHandler.CanDrop)
				e.Effects = m_fileDragDropHandler.GetDragDropEffect(e.AllowedEffects);
		}

		private void TextControl_DocumentLoaded(object sender, EventArgs e)
		{
			// A loaded document starts clean. Setting the flag also puts the document title into
			// the window title.
			m_fileHandler.DocumentDirty = false;
		}

		private void TextControl_ContentsReset(object sender, EventArgs e)
		{
			// A new document starts clean, with the title "Untitled".
			m_fileHandler.DocumentDirty = false;
		}

		#endregion

		#region File menu handling methods

		/// <summary>
		/// Called when the "File" menu is about to render.
		/// </summary>
		private void MnuFile_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// The recent-files list is filled into mnuFile_RecentFiles each time the menu opens.
			m_fileHandler.InitRecentFiles();
		}

		/// <summary>
		/// Called when the "File | Export" menu item was clicked.
		/// </summary>
		private void MnuFile_Export_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				m_fileHandler.Export();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Called when the "File | Page Setup" menu item was clicked.
		/// </summary>
		private void MnuFile_PageSetup_Click(object sender, RoutedEventArgs e)
		{
			ShowSectionFormatDialog(0);
		}

		/// <summary>
		/// Called when the "File | Options" menu item was clicked.
		/// </summary>
		private void MnuFile_Options_Click(object sender, RoutedEventArgs e)
		{
			// No spell checker is loaded in this program, so the dialog offers no spelling options.
			ShowOwnedDialog(new Options(m_textControl, null, null) { FileHandler = m_fileHandler });
		}

		#endregion

		#region Edit menu handling methods

		/// <summary>
		/// Called when the "Edit" menu is about to render.
		/// </summary>
		private void MnuEdit_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// Undo, Redo, Cut, Copy and Paste are enabled by their commands. UndoActionName names
			// the pending action, so the menu reads like "Undo Typing".
			mnuEdit_Undo.Header = "_Undo " + m_textControl.UndoActionName;
			mnuEdit_Redo.Header = "_Redo " + m_textControl.RedoActionName;

			// Enabled when the input position is on either kind of link, on a target or in a
			// table of contents.
			mnuEdit_Hyperlink.IsEnabled = m_textControl.HypertextLinks.GetItem() != null || m_textControl.DocumentLinks.GetItem() != null;
			mnuEdit_Target.IsEnabled = m_textControl.DocumentTargets.GetItem() != null;
			mnuEdit_TableOfContents.IsEnabled = m_textControl.TextTargetFields.GetItem() != null;
		}

		#endregion

		#region View menu handling methods

		/// <summary>
		/// Called when the "View" menu is about to render.
		/// </summary>
		private void MnuView_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			mnuView_PageLayout.IsChecked = m_textControl.ViewMode == ViewMode.PrintLayout;
			mnuView_Draft.IsChecked = m_textControl.ViewMode == ViewMode.Draft;
			// Headers and footers are editable only in page layout, so the menu item follows the
			// view mode.
			mnuView_HeadersAndFooters.IsEnabled = m_textControl.ViewMode == ViewMode.PrintLayout;

			mnuView_Toolbar.IsChecked = m_toolBar.Visibility == Visibility.Visible;
			mnuView_ButtonBar.IsChecked = m_buttonBar.Visibility == Visibility.Visible;
			mnuView_StatusBar.IsChecked = m_statusBar.Visibility == Visibility.Visible;
			mnuView_HorizontalRuler.IsChecked = m_rulerBarHor.Visibility == Visibility.Visible;
			mnuView_VerticalRuler.IsChecked = m_rulerBarVert.Visibility == Visibility.Visible;

			mnuView_TextFrameMarkerLines.IsChecked = m_textControl.TextFrameMarkerLines;
			mnuView_DrawingMarkerLines.IsChecked = m_textControl.DrawingMarkerLines;
			mnuView_DocumentTargetMarkers.IsChecked = m_textControl.DocumentTargetMarkers;

			// The saved direction, which the next start applies.
			mnuView_FormLayout.IsChecked = Properties.Settings.Default.FlowDirection == FlowDirection.RightToLeft;
		}

		/// <summary>
		/// Called when the "View | Page Layout" menu item was clicked.
		/// </summary>
		private void MnuView_PageLayout_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ViewMode = ViewMode.PrintLayout;
		}

		/// <summary>
		/// Called when the "View | Draft" menu item was clicked.
		/// </summary>
		private void MnuView_Draft_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ViewMode = ViewMode.Draft;
		}

		/// <summary>
		/// Called when the "View | Headers and Footers" menu item was clicked.
		/// </summary>
		private void MnuView_HeadersAndFooters_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Section section = m_textControl.Sections.GetItem();

				// A first-page header is preferred. A normal header is used only if there is none.
				HeaderFooter headerFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader);
				if (headerFooter == null)
					headerFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);

				// With no header at all, a normal header is created.
				if (headerFooter == null)
				{
					section.HeadersAndFooters.Add(HeaderFooterType.Header);
					m_textControl.HeaderFooterActivationStyle = HeaderFooterActivationStyle.ShowHeader;
					headerFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
				}
				headerFooter.Activate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		// The View items are not checkable: each click switches the current state, and the
		// check marks are set when the menu opens.

		/// <summary>
		/// Called when the "View | Toolbar" menu item was clicked.
		/// </summary>
		private void MnuView_Toolbar_Click(object sender, RoutedEventArgs e)
		{
			m_toolBar.Visibility = m_toolBar.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Called when the "View | Button Bar" menu item was clicked.
		/// </summary>
		private void MnuView_ButtonBar_Click(object sender, RoutedEventArgs e)
		{
			m_buttonBar.Visibility = m_buttonBar.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Called when the "View | Status Bar" menu item was clicked.
		/// </summary>
		private void MnuView_StatusBar_Click(object sender, RoutedEventArgs e)
		{
			m_statusBar.Visibility = m_statusBar.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Called when the "View | Horizontal Ruler" menu item was clicked.
		/// </summary>
		private void MnuView_HorizontalRuler_Click(object sender, RoutedEventArgs e)
		{
			m_rulerBarHor.Visibility = m_rulerBarHor.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Called when the "View | Vertical Ruler" menu item was clicked.
		/// </summary>
		private void MnuView_VerticalRuler_Click(object sender, RoutedEventArgs e)
		{
			m_rulerBarVert.Visibility = m_rulerBarVert.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
		}

		/// <summary>
		/// Called when the "View | Text Frame Marker Lines" menu item was clicked.
		/// </summary>
		private void MnuView_TextFrameMarkerLines_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.TextFrameMarkerLines = !m_textControl.TextFrameMarkerLines;
		}

		/// <summary>
		/// Called when the "View | Drawing Marker Lines" menu item was clicked.
		/// </summary>
		private void MnuView_DrawingMarkerLines_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.DrawingMarkerLines = !m_textControl.DrawingMarkerLines;
		}

		/// <summary>
		/// Called when the "View | Document Target Markers" menu item was clicked.
		/// </summary>
		private void MnuView_TargetMarkerLines_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.DocumentTargetMarkers = !m_textControl.DocumentTargetMarkers;
		}

		/// <summary>
		/// Called when the "View | Zoom" menu is about to expand.
		/// </summary>
		private void MnuView_Zoom_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			// A zoom value outside the seven presets leaves every item unchecked.
			mnuView_Zoom_25.IsChecked = m_textControl.ZoomFactor == 25;
			mnuView_Zoom_50.IsChecked = m_textControl.ZoomFactor == 50;
			mnuView_Zoom_75.IsChecked = m_textControl.ZoomFactor == 75;
			mnuView_Zoom_100.IsChecked = m_textControl.ZoomFactor == 100;
			mnuView_Zoom_150.IsChecked = m_textControl.ZoomFactor == 150;
			mnuView_Zoom_200.IsChecked = m_textControl.ZoomFactor == 200;
			mnuView_Zoom_400.IsChecked = m_textControl.ZoomFactor == 400;
		}

		private void MnuView_Zoom_25_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 25;
		}

		private void MnuView_Zoom_50_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 50;
		}

		private void MnuView_Zoom_75_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 75;
		}

		private void MnuView_Zoom_100_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 100;
		}

		private void MnuView_Zoom_150_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 150;
		}

		private void MnuView_Zoom_200_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 200;
		}

		private void MnuView_Zoom_400_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.ZoomFactor = 400;
		}

		/// <summary>
		/// Called when the "View | Right-to-Left Layout" menu item was clicked.
		/// </summary>
		private void MnuView_WindowLayoutRTL_Clicked(object sender, RoutedEventArgs e)
		{
			// Switches the saved direction, which the check mark shows.
			SetFlowDirectionTo(Properties.Settings.Default.FlowDirection == FlowDirection.RightToLeft
				? FlowDirection.LeftToRight : FlowDirection.RightToLeft);
		}

		#endregion
	}
}
