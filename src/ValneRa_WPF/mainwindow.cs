/*
 * Runs the main editing window around the rich-text control _textControl. It routes menu, toolbar,
 * keyboard, context-menu and drag-and-drop input either to that control or to a FileHandler, which
 * holds the document file name and the dirty flag. Startup runs in a fixed order: the constructor
 * reads the command line, Window_Initialized attaches the optional spell checker by reflection,
 * and Window_Loaded restores window bounds, probes which control edition is present and optionally
 * opens a file. Text-control events refresh the toolbar and record the active header or footer in
 * _activeHF and the clicked frame in _objSel, which the z-order and text-wrapping menus read
 * later. Closing asks whether to save changes and then stores the window bounds.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using TXTextControl;
using TXTextControl.WPF;

#endregion

namespace ValneRa_WPF
{
    public partial class MainWindow : Window
    {
        #region Construction handling and application settings

        /// <summary>
        /// Reads the product name from the AssemblyProductAttribute of the executing assembly on
        /// every access. The window title, the About box and the message captions are all built
        /// from it. The assembly must carry that attribute, because the Product access is made on
        /// the result of the cast without a null check.
        /// </summary>
        public static string ProductName
        {
            get
            {
                return ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(
                    System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute))).Product;
            }
        }

        /// <summary>
        /// Restores the size and top-left position that SaveAppSettings wrote on the previous
        /// close. Window_Loaded calls it, so these values replace whatever size and position the
        /// window had when it was first laid out.
        /// </summary>
        private void LoadAppSettings()
        {
            //  your current settings are stored in Properties.Settings.Default object
            this.Width = Properties.Settings.Default.LastWindowSize.Width;
            this.Height = Properties.Settings.Default.LastWindowSize.Height;

            // Left and Top come back as whole numbers, because SaveAppSettings truncated them to
            // int before storing them.
            this.Left = Properties.Settings.Default.LastWindowPos.X;
            this.Top = Properties.Settings.Default.LastWindowPos.Y;
        }

        /// <summary>
        /// Stores the window bounds so the next start can reopen at the same place, then persists
        /// them with Save. Every value is truncated to int; for example, a width of 800.7 is stored
        /// as 800.
        /// </summary>
        private void SaveAppSettings()
        {
            // In the Normal state Left, Top, Width and Height describe the visible window. In the
            // maximized or minimized state they describe that state, so the else branch takes
            // RestoreBounds instead, and the next start reopens at the normal size.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                Properties.Settings.Default.LastWindowPos = new System.Drawing.Point((int)this.Left, (int)this.Top);
                Properties.Settings.Default.LastWindowSize = new System.Drawing.Size((int)this.Width, (int)this.Height);
            }
            else
            {
                Properties.Settings.Default.LastWindowPos = new System.Drawing.Point((int)RestoreBounds.Left, (int)RestoreBounds.Top);
                Properties.Settings.Default.LastWindowSize = new System.Drawing.Size((int)RestoreBounds.Width, (int)RestoreBounds.Height);
            }
            //  make sure to call Save() to store current setting permanently  
            Properties.Settings.Default.Save();
        }

        #endregion

        #region "Document Event Handlers"

        /// <summary>
        /// e.Cancel is set to the negation of FileSaveQuestion. Choosing Cancel, or choosing Yes
        /// when the save leaves no file name, keeps the window open; choosing No lets it close
        /// without saving. SaveAppSettings still runs in every case, including a cancelled close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Ask to save the document if it's dirty
            if (_fileHandler.DocumentDirty)
                e.Cancel = !FileSaveQuestion();

            // save application settings          
            SaveAppSettings();
        }

        /// <summary>
        /// In WPF, Initialized fires before Loaded. The spell checker is therefore registered and
        /// assigned to _textControl.SpellChecker before Window_Loaded runs CheckStandardVersion or
        /// opens any file.
        /// </summary>
        private void Window_Initialized(object sender, System.EventArgs e)
        {
            // load TXSpell.NET assembly
            LoadTXSpellAssembly();
        }

        /// <summary>
        /// Runs the startup steps in order: restore window bounds, probe the edition, pass the
        /// recent-files menu item to FileHandler, optionally open a file, then clear the dirty flag
        /// and set the title, the About header and the focus.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // load application settings
            LoadAppSettings();

            // CheckStandardVersion runs before the user can open any field menu or the text
            // context menu, because those read IsStandardVersion. Its own guard makes any later
            // call do nothing.
            CheckStandardVersion();
            // The recent-files menu item is handed to FileHandler before the optional FileOpen
            // below. It is also used again each time the File menu opens, through InitRecentFiles.
            _fileHandler.RecentFilesMenuItem = this.MenuFile_RecentFiles;

            // _loadFileOnCreate is true when the constructor found a command-line argument, or
            // when a caller set LoadFileOnCreate. DocumentFileName already holds that argument.
            // When FileOpen returns false, the method returns at once and skips the dirty reset,
            // the title, the About header and the focus below.
            if (_loadFileOnCreate)
            {
                // Open File
                if (!_fileHandler.FileOpen())
                    return;
            }

            // A fresh document starts clean once the window has loaded.
            _fileHandler.DocumentDirty = false;
            // The title is set to the product name alone here. FileNewHandler later adds the
            // document title after an en dash.
            this.Title = ProductName;
            this.MenuHelp_About.Header = "About " + ProductName + "…";
            _textControl.Focus();
        }

        #endregion

        #region "TextControl Event Handlers"

        /// <summary>
        /// Runs the first toolbar refresh once the control exists. EnableToolbarButtons reads
        /// _textControl.CanCopy and section data, and those are only meaningful after the control
        /// has loaded.
        /// </summary>
        private void textControl_Loaded(object sender, RoutedEventArgs e)
        {
            EnableToolbarButtons();
        }

        /// <summary>
        /// Every content change sets the dirty flag. As a result, CanSave turns the Save command on
        /// after the first edit, and the save question appears on New, Open, drop and close.
        /// </summary>
        private void textControl_Changed(object sender, System.EventArgs e)
        {
            _fileHandler.DocumentDirty = true;
            EnableToolbarButtons();
        }

        /// <summary>
        /// Links inside the document scroll to their target in place; no outside process is started
        /// for them.
        /// </summary>
        private void textControl_DocumentLinkClicked(object sender, TXTextControl.DocumentLinkEventArgs e)
        {
            e.DocumentLink.DocumentTarget.ScrollTo();
        }

        private void textControl_HypertextLinkClicked(object sender, TXTextControl.HypertextLinkEventArgs e)
        {
            string strTarget = e.HypertextLink.Target;
            if (strTarget == "") return;

            // Only pass web and mail addresses to the shell
            if (!strTarget.StartsWith("http:") && !strTarget.StartsWith("https:")
                && !strTarget.StartsWith("ftp:") && !strTarget.StartsWith("mailto:"))
                strTarget = "http://" + strTarget;

            // UseShellExecute set to true makes the operating system open the string with its
            // registered handler, for example a browser or mail program. With it false,
            // Process.Start would try to run the string as a program file.
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strTarget) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // The period is added only when the message lacks one, so the text reads as one
                // sentence after the fixed "Could not open hyperlink." prefix.
                string strMessage = ex.Message;
                if (!strMessage.EndsWith("."))
                    strMessage += ".";
                MessageBox.Show("Could not open hyperlink. " + strMessage, "Hyperlink", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// GetSelectedObject runs before the menu opens so that _objSel holds the clicked image.
        /// The menu's z-order and text-wrapping items read _objSel through GetSelectedObjInsMode
        /// and SetObjectInsertionMode.
        /// </summary>
        private void textControl_ImageRightClicked(object sender, TXTextControl.ImageEventArgs e)
        {
            GetSelectedObject();
            ShowImageContextMenu();
        }

        /// <summary>
        /// Same order as the image case. ShowTextFrameContextMenu then falls back to the plain text
        /// menu when no text frame is found at the input position.
        /// </summary>
        private void TextControl_TextFrameRightClicked(object sender, TXTextControl.TextFrameEventArgs e)
        {
            GetSelectedObject();
            ShowTextFrameContextMenu();
        }

        /// <summary>
        /// Moving the caret can move it into or out of a selection, table or header, so the toolbar
        /// state is recomputed on every move.
        /// </summary>
        private void textControl_InputPositionChanged(object sender, System.EventArgs e)
        {
            EnableToolbarButtons();
        }

        /// <summary>
        /// _activeHF holds the header or footer currently being edited. The header/footer toolbar
        /// buttons and their handlers read it.
        /// </summary>
        private void textControl_HeaderFooterActivated(object sender, TXTextControl.HeaderFooterEventArgs e)
        {
            _activeHF = e.HeaderFooter;
            EnableToolbarButtons();
        }

        /// <summary>
        /// Setting _activeHF back to null marks the main text as active. EnableToolbarButtons then
        /// disables all four header/footer buttons.
        /// </summary>
        private void textControl_HeaderFooterDeactivated(object sender, TXTextControl.HeaderFooterEventArgs e)
        {
            _activeHF = null;
            EnableToolbarButtons();
        }

        private void textControl_GotFocus(object sender, RoutedEventArgs e)
        {
            EnableToolbarButtons();
        }

        /// <summary>
        /// CanDrop holds the result of the check made in DragEnter. The dropped file replaces the
        /// current document only after the save question. The file name is set before FileOpen; the
        /// other open routes clear it to string.Empty instead.
        /// </summary>
        private void textControl_Drop(object sender, DragEventArgs e)
        {
            if (!_fileDragDropHandler.CanDrop) return;

            // Ask to save the document if it's dirty
            if (_fileHandler.DocumentDirty && !FileSaveQuestion())
                return;

            _fileHandler.DocumentFileName = _fileDragDropHandler.FileName;
            _fileHandler.FileOpen();
        }

        /// <summary>
        /// Reset clears the verdict from any earlier drag before the new data is checked. GetData
        /// returns null when the dragged data has no file list, and CheckDraggedFiles receives that
        /// null.
        /// </summary>
        private void textControl_DragEnter(object sender, DragEventArgs e)
        {
            _fileDragDropHandler.Reset();
            _fileDragDropHandler.CheckDraggedFiles((string[])e.Data.GetData(DataFormats.FileDrop));
        }

        /// <summary>
        /// When CanDrop is false, e.Effects is left as WPF set it, so the cursor shows what WPF
        /// chose for the drag.
        /// </summary>
        private void textControl_DragOver(object sender, DragEventArgs e)
        {
            if (_fileDragDropHandler.CanDrop)
                e.Effects = _fileDragDropHandler.GetDragDropEffect(e.AllowedEffects);
        }

        /// <summary>
        /// Releasing the right mouse button over the horizontal ruler opens the tab dialog for the
        /// current paragraph.
        /// </summary>
        private void rulerBarHor_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            _textControl.TabDialog();
        }

        /// <summary>
        /// This handler and the click, image-deleted and frame-deleted handlers below all re-read
        /// _objSel. After a frame is left, clicked or removed, _objSel then reflects the new state
        /// instead of the earlier frame.
        /// </summary>
        private void TextControl_TextFrameDeactivated(object sender, TXTextControl.TextFrameEventArgs e)
        {
            GetSelectedObject();
        }

        private void TextControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GetSelectedObject();
        }

        private void TextControl_ImageClicked(object sender, TXTextControl.ImageEventArgs e)
        {
            GetSelectedObject();
        }

        private void TextControl_ImageDeleted(object sender, TXTextControl.ImageEventArgs e)
        {
            GetSelectedObject();
        }

        private void TextControl_TextFrameClicked(object sender, TXTextControl.TextFrameEventArgs e)
        {
            GetSelectedObject();
        }

        private void TextControl_TextFrameDeleted(object sender, TXTextControl.TextFrameEventArgs e)
        {
            GetSelectedObject();
        }

        private void textControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Each case checks Keyboard.Modifiers on its own. None of the cases sets e.Handled, so
            // the key event keeps routing after the action runs.
            switch (e.Key)
            {
                // Insert flips the insertion mode only when no Alt, Ctrl or Shift key is held;
                // Shift+Insert and the other combinations are left alone.
                case Key.Insert:
                    // Toggle between insert and overwrite mode
                    if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                        return;
                    // A toggle between two states: Overwrite becomes Insert, and any other mode
                    // becomes Overwrite.
                    _textControl.InsertionMode = _textControl.InsertionMode == TXTextControl.InsertionMode.Overwrite
                        ? TXTextControl.InsertionMode.Insert : TXTextControl.InsertionMode.Overwrite;
                    break;

                // Only Ctrl+A with neither Alt nor Shift selects all. Ctrl+Shift+A, for example,
                // returns at the second check.
                case Key.A:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
                    if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Shift)) != 0) return;
                    _textControl.SelectAll();
                    break;

                case Key.S:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
                    if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Shift)) != 0) return;
                    // Save errors are shown in a message box here, so an exception from FileSave
                    // does not escape the key event.
                    try
                    {
                        _fileHandler.FileSave();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error saving document", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    break;

                // Ctrl+O follows the same path as FileOpenHandler: save question, empty file name,
                // then FileOpen.
                case Key.O:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0) return;
                    if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Shift)) != 0) return;
                    // Ask to save the document if it's dirty
                    if (_fileHandler.DocumentDirty && !FileSaveQuestion())
                        return;
                    _fileHandler.DocumentFileName = string.Empty;
                    _fileHandler.FileOpen();
                    break;
            }
        }

        #endregion

        #region "ContextMenu Handling Handlers"

        /// <summary>
        /// Depends on the item positions in the ContextMenu_Text resource. Items 0 and 1 follow
        /// CanCopy, item 2 follows CanPaste, items 8 to 10 are table entries, and items 11 to 13
        /// are a separator and two field entries. Reordering the markup makes these casts fail or
        /// act on the wrong entries.
        /// </summary>
        private void ContextMenu_Text_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu ctx = (ContextMenu)Resources["ContextMenu_Text"];
            ((MenuItem)ctx.Items[0]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[1]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[2]).IsEnabled = _textControl.CanPaste;

            MenuItem mnuItem_MergeCells = (MenuItem)ctx.Items[8];
            // The null checks below handle the case where there is no table at the input position;
            // all three table entries then end up disabled and collapsed.
            Table tbl = _textControl.Tables.GetItem();
            mnuItem_MergeCells.IsEnabled = tbl != null ? tbl.CanMergeCells : false;
            // An entry is collapsed whenever it is disabled, so table actions appear in this menu
            // only when the table allows them.
            mnuItem_MergeCells.Visibility = mnuItem_MergeCells.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            MenuItem mnuItem_SplitCells = (MenuItem)ctx.Items[9];
            mnuItem_SplitCells.IsEnabled = tbl != null ? tbl.CanSplitCells : false;
            mnuItem_SplitCells.Visibility = mnuItem_SplitCells.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            MenuItem mnuItem_TableProperties = (MenuItem)ctx.Items[10];
            mnuItem_TableProperties.IsEnabled = tbl != null;
            mnuItem_TableProperties.Visibility = mnuItem_TableProperties.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            // Field entries change only when the edition probe found a Fields collection. The
            // chained assignment gives the separator and both field items one visibility, shown
            // only when a field is at the input position. Any exception leaves their previous
            // visibility in place.
            if (!IsStandardVersion)
            {
                try
                {
                    // show/hide menu items for deleting fields/field properties
                    ((Separator)ctx.Items[11]).Visibility = ((MenuItem)ctx.Items[12]).Visibility
                        = ((MenuItem)ctx.Items[13]).Visibility
                        = this._textControl.ApplicationFields.GetItem() != null ?
                            Visibility.Visible : Visibility.Collapsed;
                }
                catch { }
            }
        }

        private void MainTextCut_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Cut();
        }

        private void MainTextCopy_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Copy();
        }

        private void MainTextPaste_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Paste();
        }

        private void MainTextCharacterProperties_Click(object sender, RoutedEventArgs e)
        {
            _textControl.FontDialog();
        }

        private void MainTextParagraphProperties_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ParagraphFormatDialog();
        }

        private void MainTextBulletsAndNumberingProperties_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ListFormatDialog();
        }

        /// <summary>
        /// Passes null for the command arguments; InsertTableHandler never reads them.
        /// </summary>
        private void MainTextInsertTable_Click(object sender, RoutedEventArgs e)
        {
            InsertTableHandler(sender, null);
        }

        /// <summary>
        /// Acts on the table at the input position with no null check. The menu entry is enabled
        /// and visible only when that table exists and can merge.
        /// </summary>
        private void MainTextMergeCells_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().MergeCells();
        }

        private void MainTextSplitCells_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().SplitCells();
        }

        /// <summary>
        /// Exceptions from the table dialog are swallowed, so a failed open shows nothing.
        /// </summary>
        private void MainTextTableProperties_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.TableFormatDialog();
            }
            catch { }
        }

        private void MainTextDeleteField_Click(object sender, RoutedEventArgs e)
        {
            DeleteField();
        }

        private void MainTextFieldProperties_Click(object sender, RoutedEventArgs e)
        {
            FieldSettings();
        }

        /// <summary>
        /// Uses the same index layout as the text menu for items 0 to 2. Item 9 is enabled only
        /// when an image is at the input position, and the z-order submenus are then set from
        /// _objSel.
        /// </summary>
        private void ContextMenu_Images_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu ctx = (ContextMenu)Resources["ContextMenu_Images"];
            ((MenuItem)ctx.Items[0]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[1]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[2]).IsEnabled = _textControl.CanPaste;
            ((MenuItem)ctx.Items[9]).IsEnabled = _textControl.Images.GetItem() != null;
            EnableZOrderMnuItems_Images(ctx);
        }

        /// <summary>
        /// Items 4 and 5 are the bring-to and send-to submenus. All six of their first three
        /// children share one flag, which is true unless the selected object sits inline with text.
        /// With no selection, GetSelectedObjInsMode reports inline, so all six are disabled.
        /// </summary>
        private void EnableZOrderMnuItems_Images(ContextMenu cntMnu)
        {
            const TXTextControl.FrameInsertionMode INSERTIONMODE_INLINE = TXTextControl.FrameInsertionMode.InLineWithText;

            TXTextControl.FrameInsertionMode insMode = GetSelectedObjInsMode();
            MenuItem mnuItem_BringTo = (MenuItem)cntMnu.Items[4];
            MenuItem mnuItem_SendTo = (MenuItem)cntMnu.Items[5];

            ((MenuItem)mnuItem_BringTo.Items[0]).IsEnabled
                = ((MenuItem)mnuItem_BringTo.Items[1]).IsEnabled
                = ((MenuItem)mnuItem_BringTo.Items[2]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[0]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[1]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[2]).IsEnabled
                = insMode != INSERTIONMODE_INLINE;
        }

        private void ImageCut_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Cut();
        }

        private void ImageCopy_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Copy();
        }

        private void ImagePaste_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Paste();
        }

        /// <summary>
        /// The dirty flag is set only when the dialog returns OK; a cancelled dialog leaves the
        /// document state unchanged.
        /// </summary>
        private void FormatImage_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.ImageAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        /// <summary>
        /// Each z-order handler re-reads the image at the input position instead of using _objSel,
        /// and does nothing when there is none. The six handlers differ only in the ZOrder value
        /// they pass.
        /// </summary>
        private void ImageBringToFront_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.BringToFront);
        }

        private void ImageBringForward_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.BringForward);
        }

        private void ImageBringInFrontOfText_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.BringInFrontOfText);
        }

        private void ImageSendToBack_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.SendToBack);
        }

        private void ImageSendBackward_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.SendBackward);
        }

        private void ImageSendBehindText_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;
            img.ChangeZOrder(TXTextControl.ZOrder.SendBehindText);
        }

        /// <summary>
        /// Sets IsChecked on every child of subMenuItem. The foreach casts each item to MenuItem,
        /// so every child must be a MenuItem; a Separator in that submenu would raise
        /// InvalidCastException.
        /// </summary>
        private void CheckMenuItems(MenuItem subMenuItem, bool bCheck)
        {
            foreach (MenuItem mnuItem in subMenuItem.Items)
                mnuItem.IsChecked = bCheck;
        }

        /// <summary>
        /// Clears all five wrapping check marks, then checks the one that matches the image's
        /// current mode. Items 0 to 4 of submenu 7 stand for inline, top-and-bottom, square, behind
        /// text and in front of text.
        /// </summary>
        private void ImageTextWrapping_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image img = _textControl.Images.GetItem();
            if (img == null) return;

            ContextMenu ctxMnu = (ContextMenu)Resources["ContextMenu_Images"];
            MenuItem mnuItem_TextWrapping = (MenuItem)ctxMnu.Items[7];

            CheckMenuItems(mnuItem_TextWrapping, false);
            // Masking out NonBreakInFirstColumn lets an image carrying that extra flag still match
            // its basic mode. For example, Square combined with NonBreakInFirstColumn becomes
            // Square and checks item 2. Any other combination leaves all five items unchecked.
            TXTextControl.ImageInsertionMode insModeWithoutColumnBreakMask = img.InsertionMode
                & ~TXTextControl.ImageInsertionMode.NonBreakInFirstColumn;

            switch (insModeWithoutColumnBreakMask)
            {
                case TXTextControl.ImageInsertionMode.InLineWithText:
                    ((MenuItem)mnuItem_TextWrapping.Items[0]).IsChecked = true;
                    break;
                case TXTextControl.ImageInsertionMode.TopAndBottom:
                    ((MenuItem)mnuItem_TextWrapping.Items[1]).IsChecked = true;
                    break;
                case TXTextControl.ImageInsertionMode.Square:
                    ((MenuItem)mnuItem_TextWrapping.Items[2]).IsChecked = true;
                    break;
                case TXTextControl.ImageInsertionMode.BehindText:
                    ((MenuItem)mnuItem_TextWrapping.Items[3]).IsChecked = true;
                    break;
                case TXTextControl.ImageInsertionMode.BeforeText:
                    ((MenuItem)mnuItem_TextWrapping.Items[4]).IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// _objSel is the frame found by the last GetSelectedObject. If it is null,
        /// SetObjectInsertionMode returns without changing anything.
        /// </summary>
        private void ImageInLineWithText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.InLineWithText);
        }

        private void ImageTopAndBottom_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.TopAndBottom);
        }

        private void ImageSquare_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.Square);
        }

        /// <summary>
        /// The behind-text entry passes WrapLeft together with BehindText. SetObjectInsertionMode
        /// then ORs in whatever wrap bits the object already carries, so the result is WrapLeft,
        /// BehindText and any existing wrap style.
        /// </summary>
        private void ImageBehindText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.WrapLeft | FrameInsertionMode.BehindText);
        }

        private void ImageInFrontOfText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.BeforeText);
        }

        /// <summary>
        /// Same index layout as the image menu. Reading TextFrames can throw; in that case item 9
        /// keeps its previous enabled state and only the z-order items are refreshed.
        /// </summary>
        private void ContextMenu_TextFrames_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu ctx = (ContextMenu)Resources["ContextMenu_TextFrames"];
            ((MenuItem)ctx.Items[0]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[1]).IsEnabled = _textControl.CanCopy;
            ((MenuItem)ctx.Items[2]).IsEnabled = _textControl.CanPaste;
            try
            {
                ((MenuItem)ctx.Items[9]).IsEnabled = _textControl.TextFrames.GetItem() != null;
            }
            catch { }

            EnableZOrderMnuItems_TextFrames(ctx);
        }

        /// <summary>
        /// Same rule as EnableZOrderMnuItems_Images: the six z-order entries are enabled only for a
        /// selected frame that is not inline with text.
        /// </summary>
        private void EnableZOrderMnuItems_TextFrames(ContextMenu cntMnu)
        {
            const TXTextControl.FrameInsertionMode INSERTIONMODE_INLINEWITHTEXT = TXTextControl.FrameInsertionMode.InLineWithText;
            TXTextControl.FrameInsertionMode insMode = GetSelectedObjInsMode();
            MenuItem mnuItem_BringTo = (MenuItem)cntMnu.Items[4];
            MenuItem mnuItem_SendTo = (MenuItem)cntMnu.Items[5];

            ((MenuItem)mnuItem_BringTo.Items[0]).IsEnabled
                = ((MenuItem)mnuItem_BringTo.Items[1]).IsEnabled
                = ((MenuItem)mnuItem_BringTo.Items[2]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[0]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[1]).IsEnabled
                = ((MenuItem)mnuItem_SendTo.Items[2]).IsEnabled
                = insMode != INSERTIONMODE_INLINEWITHTEXT;
        }

        private void TextFrameCut_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Cut();
        }

        private void TextFrameCopy_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Copy();
        }

        private void TextFramePaste_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Paste();    
        }

        /// <summary>
        /// The dirty flag is set only on OK. Exceptions from the frame dialog are swallowed without
        /// a message.
        /// </summary>
        private void FormatTextFrame_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.TextFrameAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch { }
        }

        /// <summary>
        /// Like the image handlers, these six re-read the frame at the input position and return
        /// when there is none.
        /// </summary>
        private void TextFrameBringToFront_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.BringToFront);
        }

        private void TextFrameBringForward_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.BringForward);
        }

        private void TextFrameBringInFrontOfText_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.BringInFrontOfText);
        }

        private void TextFrameSendToBack_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.SendToBack);
        }

        private void TextFrameSendBackward_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.SendBackward);
        }

        private void TextFrameSendBehindText_Click(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;
            oTF.ChangeZOrder(TXTextControl.ZOrder.SendBehindText);
        }

        /// <summary>
        /// The text-frame version of ImageTextWrapping_SubmenuOpened. It strips
        /// NonBreakInFirstColumn from the frame's TextFrameInsertionMode and checks the matching
        /// item among 0 to 4 of submenu 7.
        /// </summary>
        private void TextFrameTextWrapping_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            TextFrame oTF = _textControl.TextFrames.GetItem();
            if (oTF == null) return;

            ContextMenu ctxMnu = (ContextMenu)Resources["ContextMenu_TextFrames"];
            MenuItem mnuItem_TextWrapping = (MenuItem)ctxMnu.Items[7];

            CheckMenuItems(mnuItem_TextWrapping, false);
            TXTextControl.TextFrameInsertionMode insModeWithoutColumnBreakMask = oTF.InsertionMode
                & ~TXTextControl.TextFrameInsertionMode.NonBreakInFirstColumn;

            switch (insModeWithoutColumnBreakMask)
            {
                case TXTextControl.TextFrameInsertionMode.InLineWithText:
                    ((MenuItem)mnuItem_TextWrapping.Items[0]).IsChecked = true;
                    break;
                case TXTextControl.TextFrameInsertionMode.TopAndBottom:
                    ((MenuItem)mnuItem_TextWrapping.Items[1]).IsChecked = true;
                    break;
                case TXTextControl.TextFrameInsertionMode.Square:
                    ((MenuItem)mnuItem_TextWrapping.Items[2]).IsChecked = true;
                    break;
                case TXTextControl.TextFrameInsertionMode.BehindText:
                    ((MenuItem)mnuItem_TextWrapping.Items[3]).IsChecked = true;
                    break;
                case TXTextControl.TextFrameInsertionMode.BeforeText:
                    ((MenuItem)mnuItem_TextWrapping.Items[4]).IsChecked = true;
                    break;
            }
        }

        private void TextFrameInLineWithText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.InLineWithText);
        }

        private void TextFrameTopAndBottom_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.TopAndBottom);
        }

        private void TextFrameSquare_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.Square);
        }

        private void TextFrameBehindText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.WrapLeft | FrameInsertionMode.BehindText);
        }

        private void TextFrameInFrontOfText_Checked(object sender, RoutedEventArgs e)
        {
            SetObjectInsertionMode(_objSel, FrameInsertionMode.BeforeText);
        }

        /// <summary>
        /// Opens the frame menu when a text frame is at the input position. It opens the text menu
        /// when there is no frame or when reading TextFrames throws, so a right-click always shows
        /// one of the two menus.
        /// </summary>
        private void ShowTextFrameContextMenu()
        {
            try
            {          
                TextFrame oTextFrame = _textControl.TextFrames.GetItem();
                if (oTextFrame == null)
                {
                    ((ContextMenu)Resources["ContextMenu_Text"]).IsOpen = true;
                }
                else
                {
                    ((ContextMenu)Resources["ContextMenu_TextFrames"]).IsOpen = true;
                }
            }
            catch
            {
                ((ContextMenu)Resources["ContextMenu_Text"]).IsOpen = true;
            }            
        }

        /// <summary>
        /// Opens the image menu directly. Its Opened handler sets the enabled states from the
        /// current selection.
        /// </summary>
        private void ShowImageContextMenu()
        {
            ((ContextMenu)Resources["ContextMenu_Images"]).IsOpen = true;            
        }
        #endregion

        #region "TXSpell.NET Methods"

        /// <summary>
        /// Full display name of the spell-checking assembly. Assembly.Load with an AssemblyName
        /// must resolve an assembly whose name, version, culture and public key token all match.
        /// </summary>
        private const string TXSpellAsmName = "TXSpell.WPF, Version=2.0.100.500, Culture=neutral, PublicKeyToken=6b83fe9a75cfb638";
        /// <summary>
        /// Name of the checker type, looked up inside the loaded assembly.
        /// </summary>
        private const string TXSpellCheckerTypeName = "TXTextControl.WPF.Proofing.TXSpellChecker";
        /// <summary>
        /// The checker instance, registered as a window resource. It stays null when loading or
        /// registration failed.
        /// </summary>
        private object _objTXSpellChk = null;
        /// <summary>
        /// Non-null only when the checker was both created and attached. MenuTools_Spelling uses it
        /// to choose between the spelling dialog and TXSpellAd, and the Options dialog receives it.
        /// </summary>
        private System.Reflection.MethodInfo _miSpellChk_OptionsDialog = null;

        /// <summary>
        /// Attaches the spell checker in two stages, load by reflection and then register. A
        /// failure in either stage sets both fields back to null, so the rest of the window sees
        /// either a fully attached checker or none.
        /// </summary>
        private void LoadTXSpellAssembly()
        {
            System.Reflection.Assembly tmpAsm = null;
            try
            {
                // Assembly.Load throws when the assembly cannot be resolved; the catch below turns
                // that into "no spell checker".
                tmpAsm = System.Reflection.Assembly.Load(new System.Reflection.AssemblyName(TXSpellAsmName));
                // GetType returns null for an unknown type name. The GetMethod call on the next
                // line then throws, and the same catch handles it.
                Type typ = tmpAsm.GetType(TXSpellCheckerTypeName);
                _miSpellChk_OptionsDialog = typ.GetMethod("OptionsDialog", Type.EmptyTypes);
                // Activator.CreateInstance needs a public parameterless constructor on the checker
                // type.
                _objTXSpellChk = Activator.CreateInstance(typ);
            }
            catch (Exception)
            {
                _miSpellChk_OptionsDialog = null;
                _objTXSpellChk = null;
            }

            if (_objTXSpellChk == null) return;
            try
            {
                // The control receives the resource key, not the object. The string given to
                // SpellChecker must therefore match the key registered on this line.
                this.Resources.Add("spellChecker", _objTXSpellChk);
                _textControl.SpellChecker = "spellChecker";
            }
            catch (Exception)
            {
                _miSpellChk_OptionsDialog = null;
                _objTXSpellChk = null;
            }
        }

        #endregion

        #region "CommandManager Status Event Handlers"

        /// <summary>
        /// These CanExecute handlers drive the command enabling for menus and buttons. When
        /// _textControl is null they return without setting CanExecute or Handled, which leaves
        /// CanExecute false and lets the event keep routing.
        /// </summary>
        public void CanCopy(Object sender, CanExecuteRoutedEventArgs e)
        {
            if (_textControl == null) return;
            e.CanExecute = _textControl.CanCopy;
            e.Handled = true;
        }

        public void CanPaste(Object sender, CanExecuteRoutedEventArgs e)
        {
            if (_textControl == null) return;
            e.CanExecute = _textControl.CanPaste;
            e.Handled = true;
        }

        public void CanUndo(Object sender, CanExecuteRoutedEventArgs e)
        {
            if (_textControl == null) return;
            e.CanExecute = _textControl.CanUndo;
            e.Handled = true;
        }

        public void CanRedo(Object sender, CanExecuteRoutedEventArgs e)
        {
            if (_textControl == null) return;
            e.CanExecute = _textControl.CanRedo;
            e.Handled = true;
        }

        /// <summary>
        /// Save is offered only while the document is dirty. After a successful save the flag, and
        /// with it this result, depends on FileHandler.
        /// </summary>
        public void CanSave(Object sender, CanExecuteRoutedEventArgs e)
        {
            if (_textControl == null) return;
            e.CanExecute = _fileHandler.DocumentDirty;
            e.Handled = true;
        }

        /// <summary>
        /// Enables commands that only need the control to exist, whatever the selection.
        /// </summary>
        public void TextControlExists(Object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _textControl != null;
            e.Handled = true;
        }
        #endregion

        //*****************************************************************************
        // Public members section
        //
        public Boolean LoadFileOnCreate
        {
            // Set the flag determining whether to open an existing
            // document upon program start.
            set { _loadFileOnCreate = value; }
        }
        //*****************************************************************************
        // Private member section
        //
        //*****************************************************************************
        // private enums
        private enum FieldDisplayMode { ShowFieldText, ShowFieldCodes };
        /// <summary>
        /// Holds the exception message captured by CheckStandardVersion. The field menu handlers
        /// show it when IsStandardVersion is true; it stays empty until the probe fails.
        /// </summary>
        private string _strStdVerExcMessage = "";
        /// <summary>
        /// Passed as ShowActivated to every new field and, through SetDefaultFieldProperties, to
        /// existing ones. The highlight menu item flips it.
        /// </summary>
        private Boolean _bHighlightFields = true;
        // private variables
        private FileHandler _fileHandler;
        /// <summary>
        /// Holds the verdict from DragEnter, which DragOver and Drop read.
        /// </summary>
        private FileDragDropHandler _fileDragDropHandler;
        /// <summary>
        /// True when a file should be opened during Window_Loaded.
        /// </summary>
        private Boolean _loadFileOnCreate;
        /// <summary>
        /// The header or footer being edited, or null while the main text has the input focus.
        /// </summary>
        HeaderFooter _activeHF;
        /// <summary>
        /// Becomes true when the ApplicationFields probe in CheckStandardVersion throws. Field
        /// features then show _strStdVerExcMessage instead of acting.
        /// </summary>
        public Boolean IsStandardVersion
        { get; private set; }        
        /// <summary>
        /// Makes CheckStandardVersion probe only once per window.
        /// </summary>
        Boolean _bCheckedVersion;
        
        /// <summary>
        /// The frame found by the last GetSelectedObject, or null when there is none or the lookup
        /// threw. Wrapping-mode changes apply to it.
        /// </summary>
        FrameBase _objSel;
        /// <summary>
        /// Message shown when export or the text-frame dialog throws.
        /// </summary>
        const String ExpressEditionInfoMessage = "Not available in Express Edition.";
        /// <summary>
        /// Field display mode; UpdateFieldValues rewrites the text of every field to match it. It
        /// starts with field text shown.
        /// </summary>
        FieldDisplayMode _fldDispModeCur = FieldDisplayMode.ShowFieldText;
        //*****************************************************************************
        // Public methods
        //
        public MainWindow()
        {
            // InitializeComponent comes first because FileHandler, built below, takes
            // _textControl, a named element of the window markup.
            InitializeComponent();

            // Element 0 of GetCommandLineArgs is the program itself, so a user argument exists
            // only when the length is above 1.
            string[] strArgs = System.Environment.GetCommandLineArgs();
            _fileHandler = new FileHandler(this, _textControl);
            _fileDragDropHandler = new FileDragDropHandler();

            if (strArgs.Length > 1)
            {
                // Only the first argument is used as the file to open; any further arguments are
                // ignored.
                _fileHandler.DocumentFileName = strArgs[1];
                _loadFileOnCreate = true;
            }
        }

        private void About()
        {
            System.Reflection.Assembly asm = this.GetType().Assembly;
            string strAsmCopyRight = ((System.Reflection.AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asm, typeof(System.Reflection.AssemblyCopyrightAttribute))).Copyright;
            string strAsmVer = asm.GetName().Version.Major.ToString() + "." + asm.GetName().Version.Minor.ToString();
            MessageBox.Show(ProductName + " " + strAsmVer + " " + (IntPtr.Size == 8 ? "(64-bit)" : "(32-bit)") + "\r\n" + strAsmCopyRight + "\r\n\r\nIcons by Mark James, www.famfamfam.com", "About " + ProductName, MessageBoxButton.OK);
        }
        //*****************************************************************************
        // File menu handler
        //
        private void FileNewHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            // Ask to save the document if it's dirty
            if (_fileHandler.DocumentDirty && !FileSaveQuestion())
                return;

            // After the optional save, the file name is cleared and the contents are reset. The
            // dirty flag is cleared last, so any Changed event raised during the reset does not
            // leave a fresh document marked dirty.
            _fileHandler.DocumentFileName = string.Empty;
            _textControl.ResetContents();
            this.Title = ProductName + " – " + _fileHandler.DocumentTitle;
            _fileHandler.DocumentDirty = false;
        }

        private void FileOpenHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            //  Ask to save the document if it's dirty
            if (_fileHandler.DocumentDirty && !FileSaveQuestion())
                return;

            // Clears the file name before FileOpen, the same way as the Ctrl+O path, so both open
            // routes behave alike.
            _fileHandler.DocumentFileName = string.Empty;
            _fileHandler.FileOpen();
        }

        private void FileSaveHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            //  Save the document 
            try
            {
                _fileHandler.FileSave();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error saving document", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void FileSaveAsHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            //  Show the save as dialog
            try
            {
                // Save As always passes WordprocessingML as the stream type. Errors are reported
                // in a message box, as in FileSaveHandler.
                _fileHandler.FileSaveAs(StreamType.WordprocessingML);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error saving document", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns true when the caller may go on to discard or replace the document, and false to
        /// abort. Cancel returns false and No returns true without saving. Yes saves and returns
        /// false if the file name is still empty afterwards. Exceptions from FileSave are not
        /// caught here and reach the caller.
        /// </summary>
        internal Boolean FileSaveQuestion()
        {
            MessageBoxResult mbResult = MessageBox.Show("Save changes to " + _fileHandler.DocumentTitle + "?", "Question", MessageBoxButton.YesNoCancel);
            switch (mbResult)
            {
                case MessageBoxResult.Cancel:
                    return false;
                case MessageBoxResult.Yes:
                    _fileHandler.FileSave();
                    if (_fileHandler.DocumentFileName == "") return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// The print job title combines the product name and the document title, in the same format
        /// as the window title after a New.
        /// </summary>
        private void PrintHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Print(ProductName + " – " + _fileHandler.DocumentTitle, true);
            e.Handled = true;
        }

        /// <summary>
        /// Close raises Window_Closing, so Exit goes through the same save question and settings
        /// save as the window's close button.
        /// </summary>
        private void ExitHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
            e.Handled = true;
        }
        //*****************************************************************************
        // Edit menu handler
        //
        private void UndoHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Undo();
            e.Handled = true;
        }

        private void RedoHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Redo();
            e.Handled = true;
        }

        private void CutHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Cut();
            e.Handled = true;
        }

        private void CopyHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Copy();
            e.Handled = true;
        }

        private void PasteHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Paste();
            e.Handled = true;
        }

        private void SelectAllHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.SelectAll();
            e.Handled = true;
        }

        private void FindHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Find();
            e.Handled = true;
        }

        private void ReplaceHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            _textControl.Replace();
            e.Handled = true;
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Clear();
        }
        //*****************************************************************************
        // "Header and footer" handling functions ("hf" toolbar buttons)
        //
        void GoTo(TXTextControl.HeaderFooterType hfType)
        {
            // Creates the requested header or footer in the current section when it is missing,
            // then activates it. Activation raises HeaderFooterActivated, which updates _activeHF.
            // Any exception is swallowed, so a failed switch leaves editing where it was.
            try
            {
                // If hdftype does not exist, create it:
                if (_textControl.Sections.GetItem().HeadersAndFooters.GetItem(hfType) == null)
                    _textControl.Sections.GetItem().HeadersAndFooters.Add(hfType);
                // Now go:
                _textControl.Sections.GetItem().HeadersAndFooters.GetItem(hfType).Activate();
            }
            catch { }
        }

        /// <summary>
        /// Removes every header or footer in the current section of the active one's type. Nothing
        /// happens while the main text is active, and errors are shown with the product name as
        /// caption.
        /// </summary>
        private void RemoveHF()
        {
            // Handler for "Header or footer remove" button ("hf")
            if (_activeHF != null)
            {
                try
                {
                    _textControl.Sections.GetItem().HeadersAndFooters.Remove(_activeHF.Type);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, ProductName);
                }
            }
        }

        /// <summary>
        /// Moves between header and footer while keeping the page kind. FirstHeader goes to
        /// FirstFooter, Header to Footer, and the reverse. GoTo creates the target when it does not
        /// exist yet.
        /// </summary>
        private void SwitchBetweenHeaderAndFooter()
        {
            // Handler for button "switch between header and footer" ("hf")
            TXTextControl.HeaderFooterType hfType;
            if (_activeHF == null)
                return;

            try
            {
                hfType = _activeHF.Type;
                switch (hfType)
                {
                    case TXTextControl.HeaderFooterType.FirstHeader:
                        GoTo(TXTextControl.HeaderFooterType.FirstFooter);
                        break;
                    case TXTextControl.HeaderFooterType.Header:
                        GoTo(TXTextControl.HeaderFooterType.Footer);
                        break;
                    case TXTextControl.HeaderFooterType.FirstFooter:
                        GoTo(TXTextControl.HeaderFooterType.FirstHeader);
                        break;
                    case TXTextControl.HeaderFooterType.Footer:
                        GoTo(TXTextControl.HeaderFooterType.Header);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves from a normal header or footer to the first-page one of the same kind, for example
        /// Footer to FirstFooter. It returns at once when a first-page one is already active, which
        /// matches ButtonHFFirstPage being disabled there.
        /// </summary>
        private void GoToFirstPage()
        {
            // Handler for button "go to first page header/footer"
            TXTextControl.HeaderFooterType hfType;
            if (_activeHF == null)
                return;

            try
            {
                hfType = _activeHF.Type;
                if (hfType == TXTextControl.HeaderFooterType.FirstHeader || hfType == TXTextControl.HeaderFooterType.FirstFooter)
                    return;

                switch (hfType)
                {
                    case TXTextControl.HeaderFooterType.Header:
                        GoTo(TXTextControl.HeaderFooterType.FirstHeader);
                        break;
                    case TXTextControl.HeaderFooterType.Footer:
                        GoTo(TXTextControl.HeaderFooterType.FirstFooter);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// The reverse of GoToFirstPage: FirstHeader goes to Header and FirstFooter to Footer. It
        /// returns when a normal header or footer is already active.
        /// </summary>
        private void GoToDefault()
        {
            // Handler for button "go to default page header/footer"
            TXTextControl.HeaderFooterType hfType;
            if (_activeHF == null)
                return;

            try
            {
                hfType = _activeHF.Type;
                if (hfType == TXTextControl.HeaderFooterType.Header || hfType == TXTextControl.HeaderFooterType.Footer)
                    return;

                switch (hfType)
                {
                    case TXTextControl.HeaderFooterType.FirstHeader:
                        GoTo(TXTextControl.HeaderFooterType.Header);
                        break;
                    case TXTextControl.HeaderFooterType.FirstFooter:
                        GoTo(TXTextControl.HeaderFooterType.Footer);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Counts the pages whose Section equals the number of the section at the input position.
        /// For example, with 5 pages where section 2 covers pages 3 to 5, inside section 2 it
        /// returns 3. An exception stops the loop and returns the count reached so far.
        /// </summary>
        int PagesInCurrentSection()
        {
            int i;
            int pageCount = 0;
            try
            {
                for (i = 1; i <= _textControl.Pages; i++)
                {
                    // Pages are indexed from 1 to _textControl.Pages inclusive, which is why the
                    // loop starts at 1.
                    if (_textControl.GetPages()[i].Section == _textControl.Sections.GetItem().Number)
                        pageCount++;
                }
            }
            catch { }
            return pageCount;
        }

        /// <summary>
        /// Packs a color into a 0x00BBGGRR integer with blue in the high byte, and drops alpha. For
        /// example, R 0x12, G 0x34 and B 0x56 give 0x563412.
        /// </summary>
        private static int ColorToBGR(System.Drawing.Color color)
        {
            return color.B << 16 | color.G << 8 | color.R;
        }

        /// <summary>
        /// Converts a GDI+ bitmap into a WPF BitmapSource through its HBITMAP handle. It uses no
        /// palette (IntPtr.Zero), the whole image (Int32Rect.Empty) and default size options.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapSource FromSystemDrawingBitmap(System.Drawing.Bitmap source)
        {
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(source.GetHbitmap(), IntPtr.Zero,
                Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
        //*****************************************************************************
        // View menu handler
        //
        private void MenuView_Draft_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ViewMode = TXTextControl.ViewMode.Normal;
        }

        private void MenuView_PageLayout_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ViewMode = TXTextControl.ViewMode.PageView;
        }

        /// <summary>
        /// Enters header editing for the current section. It prefers the first-page header, then
        /// the normal header, and creates a normal header when neither exists. Errors, such as one
        /// raised outside page view, are shown in a message box.
        /// </summary>
        private void MenuView_HeadersAndFooters_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TXTextControl.Section oSect = _textControl.Sections.GetItem();
                TXTextControl.HeaderFooter oHF = null;

                oHF = oSect.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.FirstHeader);
                if (oHF == null) oHF = oSect.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);

                if (oHF == null)
                {
                    oSect.HeadersAndFooters.Add(TXTextControl.HeaderFooterType.Header);
                    // The activation style is set only on the path that creates a new header;
                    // existing headers are activated with the current style.
                    _textControl.HeaderFooterActivationStyle = HeaderFooterActivationStyle.ShowHeader;
                    oHF = oSect.HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header);
                }
                oHF.Activate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Each bar's visibility follows the menu item's IsChecked state after the click.
        /// MenuView_SubmenuOpened sets the check marks from the bars each time the menu opens, so
        /// the two stay in step.
        /// </summary>
        private void MenuView_Toolbar_Click(object sender, RoutedEventArgs e)
        {
            toolBar.Visibility = MenuView_Toolbar.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        private void MenuView_ButtonBar_Click(object sender, RoutedEventArgs e)
        {
            buttonBar.Visibility = MenuView_ButtonBar.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        private void MenuView_StatusBar_Click(object sender, RoutedEventArgs e)
        {
            statusBar.Visibility = MenuView_StatusBar.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        private void MenuView_HorizontalRuler_Click(object sender, RoutedEventArgs e)
        {
            rulerBarHor.Visibility = MenuView_HorizontalRuler.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        private void MenuView_VerticalRuler_Click(object sender, RoutedEventArgs e)
        {
            rulerBarVert.Visibility = MenuView_VerticalRuler.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the section dialog with the same argument as MenuFormat_Columns_Click, but ignores
        /// the result and does not mark the document dirty.
        /// </summary>
        private void ButtonColumns_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.SectionFormatDialog(2);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }
        //*****************************************************************************
        // Header and footer toolbar button handlers
        //
        private void ButtonHFSwitch_Click(object sender, RoutedEventArgs e)
        {
            SwitchBetweenHeaderAndFooter();
        }

        private void ButtonHFNormal_Click(object sender, RoutedEventArgs e)
        {
            GoToDefault();
        }

        private void ButtonHFFirstPage_Click(object sender, RoutedEventArgs e)
        {
            GoToFirstPage();
        }

        private void ButtonHFRemove_Click(object sender, RoutedEventArgs e)
        {
            RemoveHF();
        }

        /// <summary>
        /// Recomputes the delete, columns and header/footer buttons. It runs after load, focus,
        /// caret moves, content changes and header/footer activation. The header/footer part
        /// depends only on _activeHF's type and on which headers and footers the current section
        /// contains.
        /// </summary>
        void EnableToolbarButtons()
        {
            // This function enables / disables toolbar buttons depending on
            // the current selection and the active header or footer.
            //
            ButtonDelete.IsEnabled = _textControl.CanCopy;
            // The columns button is always enabled; its handler reports errors in a message box.
            ButtonColumns.IsEnabled = true;

            // "Header and footer" buttons ("hf")
            String StrBtnHF;
            String StrBtnHF_FirstPage;
            TXTextControl.HeaderFooterType hfType;
            Boolean blnFirstPage = false, blnFooter = false;
            Boolean blnHFExists = false,
                    blnHFFirstPageExists = false;

            // With no active header or footer, both button images switch back to their normal form
            // and all four header/footer buttons are disabled.
            if (_activeHF == null)
            {
                ButtonHFNormal_Image_Add.Visibility = System.Windows.Visibility.Hidden;
                ButtonHFNormal_Image_Normal.Visibility = System.Windows.Visibility.Visible;
                ButtonHFFirstPage_Image_Add.Visibility = System.Windows.Visibility.Hidden;
                ButtonHFFirstPage_Image_Normal.Visibility = System.Windows.Visibility.Visible;

                ButtonHFSwitch.IsEnabled = ButtonHFNormal.IsEnabled = ButtonHFFirstPage.IsEnabled = ButtonHFRemove.IsEnabled = false;
            }
            else
            {
                // The default of true only matters in the first-page branch; outside it,
                // ButtonHFNormal ends up disabled anyway.
                Boolean blnMultipageSection = true;
                ButtonHFSwitch.IsEnabled = ButtonHFRemove.IsEnabled = true;
                // FirstHeader sets blnFirstPage, FirstFooter sets both flags, Footer sets only
                // blnFooter, and Header sets neither. So blnFirstPage marks a first-page header or
                // footer, and blnFooter marks either kind of footer.
                hfType = _activeHF.Type;
                switch (hfType)
                {
                    case TXTextControl.HeaderFooterType.FirstHeader:
                        blnFirstPage = true;
                        break;
                    case TXTextControl.HeaderFooterType.FirstFooter:
                        blnFirstPage = true;
                        blnFooter = true;
                        break;
                    case TXTextControl.HeaderFooterType.Footer:
                        blnFooter = true;
                        break;
                }

                // blnFooter decides which pair is probed: FirstFooter and Footer for a footer, or
                // FirstHeader and Header for a header.
                blnHFFirstPageExists = blnFooter ?
                    _textControl.Sections.GetItem().HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.FirstFooter) != null :
                    _textControl.Sections.GetItem().HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.FirstHeader) != null;
                blnHFExists = blnFooter ?
                    _textControl.Sections.GetItem().HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Footer) != null :
                    _textControl.Sections.GetItem().HeadersAndFooters.GetItem(TXTextControl.HeaderFooterType.Header) != null;
                // Example: the active part is FirstFooter and no Footer exists. The tooltip then
                // reads "Insert normal footer…", the add image shows, and the button is enabled
                // only if the current section has more than one page.
                if (blnFirstPage)
                {
                    StrBtnHF = blnHFExists ? "Go to " : "Insert ";
                    StrBtnHF += "normal " + (blnFooter ? "footer…" : "header…");

                    blnMultipageSection = PagesInCurrentSection() > 1;
                    ButtonHFNormal.ToolTip = StrBtnHF;
                    ButtonHFNormal_Image_Normal.Visibility = blnHFExists ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    ButtonHFNormal_Image_Add.Visibility = blnHFExists ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                }
                else
                {
                    // Example: the active part is Header and a FirstHeader exists. The tooltip
                    // reads "Go to first header…" and the normal image shows instead of the add
                    // image.
                    StrBtnHF_FirstPage = blnHFFirstPageExists ? "Go to " : "Insert ";
                    StrBtnHF_FirstPage += "first " + (blnFooter ? "footer…" : "header…");
                    ButtonHFFirstPage.ToolTip = StrBtnHF_FirstPage;
                    ButtonHFFirstPage_Image_Normal.Visibility = blnHFFirstPageExists ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    ButtonHFFirstPage_Image_Add.Visibility = blnHFFirstPageExists ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                }

                // ButtonHFNormal is usable only from a first-page header or footer in a section of
                // several pages. ButtonHFFirstPage is usable only from a normal one. This mirrors
                // the early returns in GoToDefault and GoToFirstPage.
                ButtonHFNormal.IsEnabled = blnFirstPage ? blnMultipageSection : false;
                ButtonHFFirstPage.IsEnabled = !blnFirstPage;
            }
        }

        //*****************************************************************************
        // About dialog and editor status handler
        //
        private void MenuHelp_About_Click(object sender, RoutedEventArgs e)
        {
            About();
        }

        /// <summary>
        /// Copies the dirty flag onto the Save button and the Save menu item. It is public so that
        /// code outside the window can refresh them.
        /// </summary>
        public void UpdateSaveStatus()
        {
            ButtonSave.IsEnabled = _fileHandler.DocumentDirty;
            MenuFile_Save.IsEnabled = _fileHandler.DocumentDirty;
        }

        //*****************************************************************************
        // Content control events
        //
        private void MenuFile_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // The recent-files list is rebuilt each time the File menu opens, so it reflects files
            // opened since the last time.
            _fileHandler.InitRecentFiles();
        }

        /// <summary>
        /// DocumentTargets.GetItem is called only as a probe, before Export. Any exception, whether
        /// from the probe or from Export itself, ends in the edition message.
        /// </summary>
        private void MenuFile_Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.DocumentTargets.GetItem();
                _fileHandler.Export();
            }
            catch
            {
                MessageBox.Show(ExpressEditionInfoMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the section dialog with argument 0 and marks the document dirty only on OK; errors
        /// are shown in a message box.
        /// </summary>
        private void MenuFile_PageSetup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.SectionFormatDialog(0) == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Sets the Edit menu from the control's state each time it opens. The undo and redo
        /// headers append the control's action names after the access-key underscore.
        /// </summary>
        private void MenuEdit_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuEdit_Undo.IsEnabled = _textControl.CanUndo;
            MenuEdit_Redo.IsEnabled = _textControl.CanRedo;
            MenuEdit_Cut.IsEnabled = _textControl.CanCopy;
            MenuEdit_Copy.IsEnabled = _textControl.CanCopy;
            MenuEdit_Paste.IsEnabled = _textControl.CanPaste;
            MenuEdit_Undo.Header = "_Undo " + _textControl.UndoActionName;
            MenuEdit_Redo.Header = "_Redo " + _textControl.RedoActionName;

            try
            {
                // The link item is enabled when either a hypertext link or a document link is at
                // the input position. An exception keeps its previous state.
                MenuEdit_Hyperlink.IsEnabled = _textControl.HypertextLinks.GetItem() != null || _textControl.DocumentLinks.GetItem() != null;
            }
            catch { }
        }

        private void MenuEdit_Delete_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Clear();
        }

        private void MenuEdit_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            _textControl.SelectAll();
        }

        private void MenuEdit_Replace_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Replace();
        }

        /// <summary>
        /// The GetItem call is a probe only; its result is not used. ShowDialog returns bool?, and
        /// the cast to bool needs a non-null result. The document is marked dirty only when the
        /// dialog returns true.
        /// </summary>
        private void MenuEdit_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.HypertextLinks.GetItem();  // Throws exception if nothing is selected
                Hyperlink oHyperlink = new Hyperlink();
                oHyperlink.TextControlMain = _textControl;
                if ((bool)oHyperlink.ShowDialog())
                    _fileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        private void MenuEdit_Target_Click(object sender, RoutedEventArgs e)
        {
            // Change target
            try
            {
                TXTextControl.DocumentTarget oTarget = _textControl.DocumentTargets.GetItem();
                if (oTarget == null)
                    return;
                String strTargetName = oTarget.Name;
                // strTargetName goes in holding the current name and comes back with the edited
                // text. The target is renamed only when the box returns true.
                if (InputBoxDialog.ShowInputBox("Enter a name for this target:", ref strTargetName, this) == true)
                    oTarget.Name = strTargetName;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }    
        }

        /// <summary>
        /// Syncs every View check mark with the real state of the control and the bars.
        /// Headers-and-footers editing is offered only in page view, and
        /// MenuView_HeadersAndFooters_Click relies on that.
        /// </summary>
        private void MenuView_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuView_Draft.IsChecked = _textControl.ViewMode == TXTextControl.ViewMode.Normal;
            MenuView_PageLayout.IsChecked = _textControl.ViewMode == TXTextControl.ViewMode.PageView;
            MenuView_Toolbar.IsChecked = toolBar.Visibility == Visibility.Visible;
            MenuView_ButtonBar.IsChecked = buttonBar.Visibility == Visibility.Visible;
            MenuView_StatusBar.IsChecked = statusBar.Visibility == Visibility.Visible;
            MenuView_HorizontalRuler.IsChecked = rulerBarHor.Visibility == Visibility.Visible;
            MenuView_VerticalRuler.IsChecked = rulerBarVert.Visibility == Visibility.Visible;
            MenuView_HeadersAndFooters.IsEnabled = _textControl.ViewMode == TXTextControl.ViewMode.PageView;
        }

        /// <summary>
        /// Only an exact match checks an item. A zoom such as 120 leaves all seven items unchecked.
        /// </summary>
        private void MenuView_Zoom_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuView_Zoom_25.IsChecked = _textControl.ZoomFactor == 25;
            MenuView_Zoom_50.IsChecked = _textControl.ZoomFactor == 50;
            MenuView_Zoom_75.IsChecked = _textControl.ZoomFactor == 75;
            MenuView_Zoom_100.IsChecked = _textControl.ZoomFactor == 100;
            MenuView_Zoom_150.IsChecked = _textControl.ZoomFactor == 150;
            MenuView_Zoom_200.IsChecked = _textControl.ZoomFactor == 200;
            MenuView_Zoom_400.IsChecked = _textControl.ZoomFactor == 400;
        }

        private void MenuView_Zoom_25_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 25;
        }

        private void MenuView_Zoom_50_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 50;
        }

        private void MenuView_Zoom_75_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 75;
        }

        private void MenuView_Zoom_100_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 100;
        }

        private void MenuView_Zoom_150_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 150;
        }

        private void MenuView_Zoom_200_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 200;
        }

        private void MenuView_Zoom_400_Click(object sender, RoutedEventArgs e)
        {
            _textControl.ZoomFactor = 400;
        }

        /// <summary>
        /// CanAdd decides whether a hyperlink or target can be inserted at the input position.
        /// Exceptions leave both items as they were.
        /// </summary>
        private void MenuInsert_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuInsert_Hyperlink.IsEnabled = _textControl.HypertextLinks.CanAdd;
                MenuInsert_Target.IsEnabled = _textControl.DocumentTargets.CanAdd;
            }
            catch { }
        }

        /// <summary>
        /// Inserting a file goes through FileHandler. Its errors are shown here with the product
        /// name as caption.
        /// </summary>
        private void MenuInsert_File_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _fileHandler.Insert();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Adds a new Image object centred with square wrapping. No other property of the image is
        /// set before Add.
        /// </summary>
        private void MenuInsert_Image_Click(object sender, RoutedEventArgs e)
        {
            TXTextControl.Image oImg = new TXTextControl.Image();
            _textControl.Images.Add(oImg, TXTextControl.HorizontalAlignment.Center, -1, TXTextControl.ImageInsertionMode.Square);  
        }

        /// <summary>
        /// Probes TextFrames first, so an unavailable collection throws and shows its message
        /// before any frame is built. A new frame of fixed size is then added centred with
        /// top-and-bottom wrapping.
        /// </summary>
        private void MenuInsert_TextFrame_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.TextFrames.GetItem();
                TextFrame oTxtFrame = new TextFrame(new System.Drawing.Size(2268, 2268));

                _textControl.TextFrames.Add(oTxtFrame, TXTextControl.HorizontalAlignment.Center, -1, TXTextControl.TextFrameInsertionMode.TopAndBottom);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }

        }

        //*****************************************************************************
        // Insert Field
        //

        internal void SetDefaultFieldProperties()
        {
            // Applies the default field settings to every field in the document: not editable,
            // doubled input position, and highlighting from _bHighlightFields. An exception ends
            // the loop silently and leaves the remaining fields unchanged.
            try
            {
                foreach (TXTextControl.ApplicationField f in this._textControl.ApplicationFields)
                {
                    f.Editable = false;
                    f.DoubledInputPosition = true;
                    f.ShowActivated = _bHighlightFields;
                }

            }
            catch { }
        }

        /// <summary>
        /// The field settings are applied before the dialog, so the field added on OK already
        /// carries them. Cancelling adds nothing. The If, Date and IncludeText inserters below
        /// follow the same pattern.
        /// </summary>
        private void InsertMergeField()
        {
            TXTextControl.DocumentServer.Fields.MergeField f = new TXTextControl.DocumentServer.Fields.MergeField();
            f.ApplicationField.DoubledInputPosition = true;
            f.ApplicationField.Editable = false;
            f.ApplicationField.ShowActivated = this._bHighlightFields;
            if (f.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK)
                _textControl.ApplicationFields.Add(f.ApplicationField);
        }

        private void InsertIfField()
        {
            TXTextControl.DocumentServer.Fields.IfField f = new TXTextControl.DocumentServer.Fields.IfField();
            f.ApplicationField.DoubledInputPosition = true;
            f.ApplicationField.Editable = false;
            f.ApplicationField.ShowActivated = this._bHighlightFields;
            if (f.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK)
                _textControl.ApplicationFields.Add(f.ApplicationField);
        }

        private void InsertDateField()
        {
            TXTextControl.DocumentServer.Fields.DateField f = new TXTextControl.DocumentServer.Fields.DateField();
            f.ApplicationField.DoubledInputPosition = true;
            f.ApplicationField.Editable = false;
            f.ApplicationField.ShowActivated = this._bHighlightFields;
            if (f.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK)
                _textControl.ApplicationFields.Add(f.ApplicationField);
        }

        private void InsertIncludeTextField()
        {
            TXTextControl.DocumentServer.Fields.IncludeText f = new TXTextControl.DocumentServer.Fields.IncludeText();
            f.ApplicationField.DoubledInputPosition = true;
            f.ApplicationField.Editable = false;
            f.ApplicationField.ShowActivated = this._bHighlightFields;
            if (f.ShowDialog() == TXTextControl.DocumentServer.Fields.DialogResult.OK)
                _textControl.ApplicationFields.Add(f.ApplicationField);
        }

        /// <summary>
        /// Removes the field that ApplicationFields.GetItem reports at the input position. In the
        /// standard version it shows the stored probe message instead.
        /// </summary>
        private void DeleteField()
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            _textControl.ApplicationFields.Remove(_textControl.ApplicationFields.GetItem());
        }

        /// <summary>
        /// Opens the edit dialog that matches the field's type name by wrapping the existing
        /// ApplicationField in that class. An unknown type gets no dialog, but the display refresh
        /// still runs. Exceptions end the method silently.
        /// </summary>
        private void FieldSettings()
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            try
            {
                if (_textControl.ApplicationFields.GetItem() == null) return;
                switch (_textControl.ApplicationFields.GetItem().TypeName)
                {
                    case "MERGEFIELD":
                        new TXTextControl.DocumentServer.Fields.MergeField(_textControl.ApplicationFields.GetItem()).ShowDialog();
                        break;
                    case "DATE":
                        new TXTextControl.DocumentServer.Fields.DateField(_textControl.ApplicationFields.GetItem()).ShowDialog();
                        break;
                    case "INCLUDETEXT":
                        new TXTextControl.DocumentServer.Fields.IncludeText(_textControl.ApplicationFields.GetItem()).ShowDialog();
                        break;
                    case "IF":
                        new TXTextControl.DocumentServer.Fields.IfField(_textControl.ApplicationFields.GetItem()).ShowDialog();
                        break;
                }
                // After editing, every field's text is rewritten in the current display mode, so
                // the edited field shows its new name or code.
                UpdateFieldValues();
            }
            catch { }
        }
  
        /// <summary>
        /// Rewrites the visible text of every field according to _fldDispModeCur. Field text mode
        /// shows merge fields by name and other known types by type. Field code mode shows the type
        /// and its parameters. Any exception ends the pass, and the remaining fields keep their old
        /// text.
        /// </summary>
        void UpdateFieldValues()
        {
            try
            {
                switch (_fldDispModeCur)
                {   // What to do depends on selected mode
                    case FieldDisplayMode.ShowFieldText:
                        foreach (TXTextControl.ApplicationField f in _textControl.ApplicationFields)
                        {
                            switch (f.TypeName)
                            {
                                case "MERGEFIELD":
                                    TXTextControl.DocumentServer.Fields.MergeField fMerge = new TXTextControl.DocumentServer.Fields.MergeField(f);
                                    // A merge field named City is shown as «City».
                                    fMerge.Text = "«" + fMerge.Name + "»";
                                    break;
                                case "IF":
                                    TXTextControl.DocumentServer.Fields.IfField fIf = new TXTextControl.DocumentServer.Fields.IfField(f);
                                    // If, date and include-text fields show their type name in
                                    // braces, so that the field type is visible in the text.
                                    fIf.Text = "{" + fIf.TypeName + "}";
                                    break;
                                case "DATE":
                                    TXTextControl.DocumentServer.Fields.DateField fDate = new TXTextControl.DocumentServer.Fields.DateField(f);
                                    fDate.Text = "{" + fDate.TypeName + "}";
                                    break;
                                case "INCLUDETEXT":
                                    TXTextControl.DocumentServer.Fields.IncludeText fIncl = new TXTextControl.DocumentServer.Fields.IncludeText(f);
                                    // The include-text case writes through ApplicationField.Text,
                                    // while the others set Text on the wrapper object.
                                    fIncl.ApplicationField.Text = "{" + fIncl.TypeName + "}";
                                    break;
                            }
                        }
                        break;
                    case FieldDisplayMode.ShowFieldCodes:
                        // Code mode applies to every field, including types with no case above.
                        foreach (TXTextControl.ApplicationField f in _textControl.ApplicationFields)
                        {
                            String strParam = String.Empty;
                            foreach (String strTmp in f.Parameters)
                                strParam += " " + strTmp;
                            // With TypeName MERGEFIELD and the parameters A and B, strParam is " A
                            // B", which gives "{ MERGEFIELD  A B }" with two spaces after the type
                            // name.
                            f.Text = "{ " + f.TypeName + " " + strParam + " }";
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the two display-mode check marks and the highlight check mark from the stored state
        /// each time the Fields submenu opens.
        /// </summary>
        private void MnuInsert_Fields_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            switch (_fldDispModeCur)
            {
                case FieldDisplayMode.ShowFieldText:
                    _mnuInsert_Fields_showFieldCodes.IsChecked = false;
                    _mnuInsert_Fields_showFieldText.IsChecked = true;
                    break;
                case FieldDisplayMode.ShowFieldCodes:
                    _mnuInsert_Fields_showFieldCodes.IsChecked = true;
                    _mnuInsert_Fields_showFieldText.IsChecked = false;
                    break;
            }
            _mnuInsert_Fields_highlightMergeFields.IsChecked = _bHighlightFields;
        }

        private void MnuInsert_Fields_insertMergeField_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Inserting a field and then rewriting all field texts makes the new field match the
            // current display mode right away. The other insert handlers do the same.
            InsertMergeField();
            UpdateFieldValues();
        }

        private void MnuInsert_Fields_insertSpecialField_IF_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            InsertIfField();
            UpdateFieldValues();
        }

        private void MnuInsert_Fields_insertSpecialField_inclText_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            InsertIncludeTextField();
            UpdateFieldValues();
        }

        private void MnuInsert_Fields_insertSpecialField_date_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            InsertDateField();
            UpdateFieldValues();
        }

        /// <summary>
        /// The flag and the check mark change before the edition check. In the standard version the
        /// setting therefore still flips, although no field is updated.
        /// </summary>
        private void MnuInsert_Fields_highlightMergeFields_Click(object sender, RoutedEventArgs e)
        {
            this._bHighlightFields = ! this._bHighlightFields;
            _mnuInsert_Fields_highlightMergeFields.IsChecked = _bHighlightFields;
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            SetDefaultFieldProperties();
        }

        private void CheckFieldDisplayModeMenuItems()
        {
            switch (_fldDispModeCur)
            {
                case FieldDisplayMode.ShowFieldText:
                    _mnuInsert_Fields_showFieldCodes.IsChecked = false;
                    _mnuInsert_Fields_showFieldText.IsChecked = true;
                    break;
                case FieldDisplayMode.ShowFieldCodes:
                    _mnuInsert_Fields_showFieldCodes.IsChecked = true;
                    _mnuInsert_Fields_showFieldText.IsChecked = false;
                    break;
            }
        }

        private void MnuInsert_Fields_showFieldCodes_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Returns when the item already shows as checked. Otherwise the mode switches, both
            // check marks are reset, and every field's text is rewritten. The field-text handler
            // below mirrors this.
            if (_mnuInsert_Fields_showFieldCodes.IsChecked) return;
            _fldDispModeCur = FieldDisplayMode.ShowFieldCodes;
            CheckFieldDisplayModeMenuItems();
            UpdateFieldValues();
        }

        private void MnuInsert_Fields_showFieldText_Click(object sender, RoutedEventArgs e)
        {
            if (IsStandardVersion)
            {
                // Standard version has no Fields collection.
                MessageBox.Show(_strStdVerExcMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (_mnuInsert_Fields_showFieldText.IsChecked) return;
            _fldDispModeCur = FieldDisplayMode.ShowFieldText;
            CheckFieldDisplayModeMenuItems();
            UpdateFieldValues();
        }
        //*****************************************************************************
        // Insert menu handler "hyperlink"
        //
        private void MenuInsert_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _textControl.HypertextLinks.GetItem();  // Throws exception if nothing is selected
                Hyperlink oHyperlink = new Hyperlink();
                oHyperlink.TextControlMain = _textControl;
                oHyperlink.ShowDialog();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }
        //*****************************************************************************
        // Insert target handler
        //
        private void MenuInsert_Target_Click(object sender, RoutedEventArgs e)
        {
            // The target name starts empty and is passed by reference, so the input box fills it
            // with what the user typed.
            String StrTargetName = "";
            try
            {
                _textControl.DocumentTargets.GetItem();  // Throws exception if nothing is selected
                if (InputBoxDialog.ShowInputBox("Target name:", ref StrTargetName, this) == true)
                {
                    TXTextControl.DocumentTarget oDocTarget = new DocumentTarget(StrTargetName);
                    _textControl.DocumentTargets.Add(oDocTarget);
                    // The document is marked dirty only after the new target has been added.
                    _fileHandler.DocumentDirty = true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// The break dialog works directly on _textControl through TextControlMain. A true result
        /// marks the document dirty.
        /// </summary>
        private void MenuInsert_Break_Click(object sender, RoutedEventArgs e)
        {
            InsertBreak oBreak = new InsertBreak();
            oBreak.TextControlMain = _textControl;
            if ((bool)oBreak.ShowDialog())
                _fileHandler.DocumentDirty = true;
        }

        /// <summary>
        /// Enables the image and text-frame format items only when such an object is at the input
        /// position. If reading TextFrames throws, that item is disabled.
        /// </summary>
        private void MenuFormat_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuFormat_Image.IsEnabled = _textControl.Images.GetItem() != null;
            try
            {
                MenuFormat_TextFrame.IsEnabled = _textControl.TextFrames.GetItem() != null;
            }
            catch
            {
                MenuFormat_TextFrame.IsEnabled = false;
            }
            // The marker-line check marks mirror the control's settings; their click handlers copy
            // IsChecked back.
            MenuFormat_TextFrameMarkerLines.IsChecked = _textControl.TextFrameMarkerLines;
            MenuFormat_TargetMarkerLines.IsChecked = _textControl.DocumentTargetMarkers;
        }

        private void MenuFormat_Character_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.FontDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        private void MenuFormat_Paragraph_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.ParagraphFormatDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        private void MenuFormat_Tabs_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.TabDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        private void MenuFormat_BulletsAndNumbering_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // List levels are kept between 1 and 10. Increase is offered only in a list below
            // level 10, and decrease only in a list above level 1.
            MenuFormat_BulletsAndNumbering_IncreaseLevel.IsEnabled = _textControl.Selection.ListFormat.Type != TXTextControl.ListType.NoList
                && _textControl.Selection.ListFormat.Level < 10;
            MenuFormat_BulletsAndNumbering_DecreaseLevel.IsEnabled = _textControl.Selection.ListFormat.Type != TXTextControl.ListType.NoList
                && _textControl.Selection.ListFormat.Level > 1;
        }

        private void MenuFormat_BulletsAndNumbering_Attributes_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.ListFormatDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        private void MenuFormat_BulletsAndNumbering_IncreaseLevel_Click(object sender, RoutedEventArgs e)
        {
            // Each level step shifts the left indent by one hanging indent. For example, level 2
            // with a left indent of 720 and a hanging indent of 360 becomes level 3 with an indent
            // of 1080.
            _textControl.Selection.ListFormat.Level++;
            _textControl.Selection.ListFormat.LeftIndent += _textControl.Selection.ListFormat.HangingIndent;
        }

        private void MenuFormat_BulletsAndNumbering_DecreaseLevel_Click(object sender, RoutedEventArgs e)
        {
            // Repeats the lower bound from the submenu check, so a level-1 list is never decreased
            // or moved left.
            if (_textControl.Selection.ListFormat.Level >= 2)
            {
                _textControl.Selection.ListFormat.Level--;
                _textControl.Selection.ListFormat.LeftIndent -= _textControl.Selection.ListFormat.HangingIndent;
            }
        }

        private void MenuFormat_BulletsAndNumbering_123_Click(object sender, RoutedEventArgs e)
        {
            // Each numbering handler first sets the list type to Numbered, then the number style,
            // so the same click both starts a list and picks its format.
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Numbered;
            _textControl.Selection.ListFormat.NumberFormat = TXTextControl.NumberFormat.ArabicNumbers;
        }

        private void MenuFormat_BulletsAndNumbering_ABC_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Numbered;
            _textControl.Selection.ListFormat.NumberFormat = TXTextControl.NumberFormat.CapitalLetters;
        }

        private void MenuFormat_BulletsAndNumbering_abc_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Numbered;
            _textControl.Selection.ListFormat.NumberFormat = TXTextControl.NumberFormat.Letters;
        }

        private void MenuFormat_BulletsAndNumbering_UpperRoman_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Numbered;
            _textControl.Selection.ListFormat.NumberFormat = TXTextControl.NumberFormat.CapitalRomanNumbers;
        }

        private void MenuFormat_BulletsAndNumbering_LowerRoman_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Numbered;
            _textControl.Selection.ListFormat.NumberFormat = TXTextControl.NumberFormat.RomanNumbers;
        }

        private void MenuFormat_BulletsAndNumbering_Bullets_Click(object sender, RoutedEventArgs e)
        {
            // The bullet handler sets only the type and keeps the existing bullet settings.
            _textControl.Selection.ListFormat.Type = TXTextControl.ListType.Bulleted;
        }

        /// <summary>
        /// Borders, columns and headers/footers open the same section dialog with different
        /// arguments. Each marks the document dirty only on OK and reports errors in a message box.
        /// </summary>
        private void MenuFormat_Borders_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.SectionFormatDialog(3) == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        private void MenuFormat_Columns_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.SectionFormatDialog(2) == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        private void MenuFormat_HeadersAndFooters_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.SectionFormatDialog(1) == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Style changes mark the document dirty only when the styles dialog returns OK.
        /// </summary>
        private void MenuFormat_Styles_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.FormattingStylesDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        private void MenuFormat_Image_Click(object sender, RoutedEventArgs e)
        {
            if (_textControl.ImageAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                _fileHandler.DocumentDirty = true;
        }

        /// <summary>
        /// Any exception from the text-frame dialog shows ExpressEditionInfoMessage as an error.
        /// </summary>
        private void MenuFormat_TextFrame_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_textControl.TextFrameAttributesDialog() == TXTextControl.WPF.DialogResult.OK)
                    _fileHandler.DocumentDirty = true;
            }
            catch
            {
                MessageBox.Show(ExpressEditionInfoMessage, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void MenuFormat_TextFrameMarkerLines_Click(object sender, RoutedEventArgs e)
        {
            _textControl.TextFrameMarkerLines = MenuFormat_TextFrameMarkerLines.IsChecked;
        }

        private void MenuFormat_TargetMarkerLines_Click(object sender, RoutedEventArgs e)
        {
            _textControl.DocumentTargetMarkers = MenuFormat_TargetMarkerLines.IsChecked;
        }

        /// <summary>
        /// The picker starts at the selection's current text color, converted to a WPF color. The
        /// choice is converted back and applied only when the dialog returns true.
        /// </summary>
        private void MenuFormat_TextColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker dlg = new ColorPicker();
            dlg.SelectedColor = ColorUtils.FromSystemDrawingColor(_textControl.Selection.ForeColor);
            dlg.Title = "Text Color";
            if (dlg.ShowDialog() == true)
            {
                _textControl.Selection.ForeColor = ColorUtils.FromWindowsMediaColor(dlg.SelectedColor);
            }
        }

        private void MenuFormat_TextBackgroundColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker dlg = new ColorPicker();
            dlg.SelectedColor = ColorUtils.FromSystemDrawingColor(_textControl.Selection.TextBackColor);
            dlg.Title = "Text Background Color";
            if (dlg.ShowDialog() == true)
            {
                _textControl.Selection.TextBackColor = ColorUtils.FromWindowsMediaColor(dlg.SelectedColor);
            }
        }

        /// <summary>
        /// The properties item and the grid-line check mark are always refreshed. Delete, select,
        /// split and the cell items are enabled from the table's abilities, or all disabled when
        /// there is no table at the input position.
        /// </summary>
        private void MenuTable_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            Table tbl = _textControl.Tables.GetItem();
            MenuTable_Properties.IsEnabled = tbl != null;
            MenuTable_GridLines.IsChecked = _textControl.Tables.GridLines;
            if (tbl != null)
            {
                MenuTable_Delete.IsEnabled = MenuTable_Select.IsEnabled = true;
                MenuTable_Split.IsEnabled = tbl.CanSplit;
                MenuTable_MergeCells.IsEnabled = tbl.CanMergeCells;
                MenuTable_SplitCells.IsEnabled = tbl.CanSplitCells;
            }
            else
                MenuTable_Delete.IsEnabled = MenuTable_Select.IsEnabled
                    = MenuTable_Split.IsEnabled = MenuTable_MergeCells.IsEnabled
                    = MenuTable_SplitCells.IsEnabled = false;
        }

        /// <summary>
        /// Table insertion depends on Tables.CanAdd. Column and row insertion depend on the current
        /// table's collections and are disabled outside a table.
        /// </summary>
        private void MenuTable_Insert_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MenuTable_Insert_Table.IsEnabled = _textControl.Tables.CanAdd;
            Table tbl = _textControl.Tables.GetItem();
            if (tbl == null)
            {
                MenuTable_Insert_ColumnToTheLeft.IsEnabled = MenuTable_Insert_ColumnToTheRight.IsEnabled
                    = MenuTable_Insert_RowAbove.IsEnabled = MenuTable_Insert_RowBelow.IsEnabled = false;
            }
            else
            {
                MenuTable_Insert_ColumnToTheLeft.IsEnabled = MenuTable_Insert_ColumnToTheRight.IsEnabled = tbl.Columns.CanAdd;
                MenuTable_Insert_RowAbove.IsEnabled = MenuTable_Insert_RowBelow.IsEnabled = tbl.Rows.CanAdd;
            }
        }

        private void MenuTable_Insert_Table_Click(object sender, RoutedEventArgs e)
        {
            InsertTable oInsertTable = new InsertTable();
            oInsertTable.TextControlMain = _textControl;
            oInsertTable.ShowDialog();
        }

        private void MenuTable_Insert_ColumnToTheLeft_Click(object sender, RoutedEventArgs e)
        {
            // Before inserts to the left of the current column and After to the right; the row
            // handlers use Before for above and After for below.
            _textControl.Tables.GetItem().Columns.Add(TableAddPosition.Before);
        }

        private void MenuTable_Insert_ColumnToTheRight_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Columns.Add(TableAddPosition.After);
        }

        private void MenuTable_Insert_RowAbove_Click(object sender, RoutedEventArgs e)
        {
            // Adds exactly one row at the chosen side of the current row.
            _textControl.Tables.GetItem().Rows.Add(TableAddPosition.Before, 1);
        }

        private void MenuTable_Insert_RowBelow_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Rows.Add(TableAddPosition.After, 1);
        }

        private void MenuTable_Delete_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            Table tbl = _textControl.Tables.GetItem();
            if (tbl == null)
            {
                MenuTable_Delete_Table.IsEnabled = MenuTable_Delete_Column.IsEnabled
                    = MenuTable_Delete_Rows.IsEnabled = MenuTable_Delete_Cells.IsEnabled = false;
            }
            else
            {
                // Deleting the whole table is gated by the same flag as deleting a column,
                // Columns.CanRemove.
                MenuTable_Delete_Table.IsEnabled = MenuTable_Delete_Column.IsEnabled = tbl.Columns.CanRemove;
                MenuTable_Delete_Rows.IsEnabled = tbl.Rows.CanRemove;
                MenuTable_Delete_Cells.IsEnabled = tbl.Cells.CanRemove;
                MenuTable_Delete_Cells_Row.IsEnabled = tbl.Rows.CanRemove;
                MenuTable_Delete_Cells_Column.IsEnabled = tbl.Columns.CanRemove;
            }
        }

        private void MenuTable_Delete_Table_Click(object sender, RoutedEventArgs e)
        {
            // Removes the table at the input position.
            _textControl.Tables.Remove();
        }

        private void MenuTable_Delete_Column_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Columns.Remove();
        }

        private void MenuTable_Delete_Rows_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Rows.Remove();
        }

        private void MenuTable_Delete_Cells_ShiftLeft_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Cells.Remove();
        }

        private void MenuTable_Delete_Cells_Row_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Rows.Remove();
        }

        private void MenuTable_Delete_Cells_Column_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Columns.Remove();
        }

        private void MenuTable_Split_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // Both split directions are offered whenever there is a table at the input position.
            MenuTable_Split_Above.IsEnabled = MenuTable_Split_Below.IsEnabled = _textControl.Tables.GetItem() != null;
        }

        private void MenuTable_Split_Above_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Split(TableAddPosition.Before);
        }

        private void MenuTable_Split_Below_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Split(TableAddPosition.After);
        }

        /// <summary>
        /// Each select item is enabled only when its object exists at the input position. Row and
        /// cell are looked up only inside a table.
        /// </summary>
        private void MenuTable_Select_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            Table tbl = null;
            TableRow row = null;
            TableCell cell = null;

            tbl = _textControl.Tables.GetItem();
            if (tbl != null)
            {
                row = tbl.Rows.GetItem();
                cell = tbl.Cells.GetItem();
            }

            MenuTable_Select_Table.IsEnabled = tbl != null;
            MenuTable_Select_Row.IsEnabled = row != null;
            MenuTable_Select_Cell.IsEnabled = cell != null;
        }

        private void MenuTable_Select_Table_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Select();
        }

        private void MenuTable_Select_Row_Click(object sender, RoutedEventArgs e)
        {
            // Chains GetItem calls with no null checks, relying on the select submenu having
            // enabled this item only inside a table row.
            _textControl.Tables.GetItem().Rows.GetItem().Select();
        }

        private void MenuTable_Select_Column_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Columns.GetItem().Select();
        }

        private void MenuTable_Select_Cell_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().Cells.GetItem().Select();
        }

        private void MenuTable_MergeCells_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().MergeCells();
        }

        private void MenuTable_SplitCells_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GetItem().SplitCells();
        }

        private void MenuTable_GridLines_Click(object sender, RoutedEventArgs e)
        {
            _textControl.Tables.GridLines = MenuTable_GridLines.IsChecked;
        }

        private void MenuTable_Properties_Click(object sender, RoutedEventArgs e)
        {
            _textControl.TableFormatDialog();
        }

        /// <summary>
        /// A non-null _miSpellChk_OptionsDialog means the checker was attached. Spell checking is
        /// switched on first if it was off, and then the spelling dialog opens. Without a checker,
        /// TXSpellAd is shown as a modal window instead.
        /// </summary>
        private void MenuTools_Spelling_Click(object sender, RoutedEventArgs e)
        {
            if (_miSpellChk_OptionsDialog != null)
            {
                // Check if spell checking is enabled
                if (!_textControl.IsSpellCheckingEnabled)
                {
                    // The spelling dialog runs only with spell checking enabled, so it is turned
                    // on here rather than left to the user.
                    _textControl.IsSpellCheckingEnabled = true;
                }
                _textControl.SpellCheckDialog();
            }
            else
            {
                TXSpellAd.ShowModal(this);
            }
        }

        /// <summary>
        /// The Options dialog receives the spell checker method and instance, either of which may
        /// be null, together with the same FileHandler the window uses.
        /// </summary>
        private void MenuTools_Options_Click(object sender, RoutedEventArgs e)
        {
            // options dialog
            Options options = new Options(_textControl, _miSpellChk_OptionsDialog, _objTXSpellChk);
            options.FileHandler = _fileHandler;
            options.ShowDialog();
        }

        private void InsertTableHandler(Object sender, ExecutedRoutedEventArgs e)
        {
            InsertTable oInsertTable = new InsertTable();
            oInsertTable.TextControlMain = _textControl;
            // ShowDialog returns bool?; the cast needs a non-null result. The document is marked
            // dirty only when the dialog returns true.
            if ((bool)oInsertTable.ShowDialog())
                _fileHandler.DocumentDirty = true;
        }
        //*****************************************************************************
        // Methods for z-ordering frame based objects (text frames, images)
        private TXTextControl.FrameInsertionMode GetSelectedObjInsMode()
        {
            // With no selected object the result is inline, which disables the z-order items.
            // Otherwise it returns the object's mode without the NonBreakInFirstColumn flag; for
            // example, Square combined with that flag gives Square.
            const TXTextControl.FrameInsertionMode INSERTIONMODE_INLINEWITHTEXT = TXTextControl.FrameInsertionMode.InLineWithText;
            if (_objSel == null) return INSERTIONMODE_INLINEWITHTEXT;
            return _objSel.InsertionMode & ~TXTextControl.FrameInsertionMode.NonBreakInFirstColumn;
        }

        /// <summary>
        /// Applies a wrapping choice to obj while keeping its wrap direction. Inline replaces the
        /// whole mode. Any other choice is ORed with the object's current WrapStyle bits, or with
        /// WrapBoth when it has none; for example, an object with no wrap bits and the choice
        /// Square becomes WrapBoth combined with Square.
        /// </summary>
        private void SetObjectInsertionMode(TXTextControl.FrameBase obj, TXTextControl.FrameInsertionMode insMode)
        {
            const TXTextControl.FrameInsertionMode INSERTIONMODE_INLINE = TXTextControl.FrameInsertionMode.InLineWithText;
            const TXTextControl.FrameInsertionMode INSERTIONMODE_NORMAL = TXTextControl.FrameInsertionMode.WrapStyle;

            if (obj == null) return;
            if (insMode == INSERTIONMODE_INLINE)
            {
                obj.InsertionMode = insMode;
                return;
            }
            TXTextControl.FrameInsertionMode wrappingStyle = obj.InsertionMode & INSERTIONMODE_NORMAL;
            if (wrappingStyle == 0)
                wrappingStyle = TXTextControl.FrameInsertionMode.WrapBoth;
            obj.InsertionMode = wrappingStyle | insMode;
        }
        //*****************************************************************************
        // Set _objSel with user clicked object. _objSel==null if none selected
        //
        private void GetSelectedObject()
        {
            // _objSel is cleared first, so an exception from Frames.GetItem leaves it null rather
            // than pointing at the previously selected frame.
            _objSel = null;
            try
            {
                _objSel = _textControl.Frames.GetItem();
            }
            catch { }
        }

        /// <summary>
        /// Probes once for the Fields collection by reading ApplicationFields. A thrown exception
        /// marks the standard version and keeps its message for the field handlers. The flag is set
        /// either way, and a null _textControl defers the probe to a later call.
        /// </summary>
        private void CheckStandardVersion()
        {
            if (_bCheckedVersion || _textControl == null) return;

            // Standard version has no Fields collection and throws here.
            try
            {
                _textControl.ApplicationFields.GetItem();
            }
            catch (Exception x)
            {
                _strStdVerExcMessage = x.Message;
                this.IsStandardVersion = true;
            }
            _bCheckedVersion = true;
        }
    }
}
