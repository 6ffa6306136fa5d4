/*
 * Hosts the field navigator panel with two tree views: one of merge blocks with their nested
 * blocks and fields, and one of fields outside any block. RefreshContents rebuilds both trees from
 * the text control. It runs on each field or sub-text part create and delete event, and after this
 * control's own removals. Clicking a node scrolls the document to it, with m_focusedBlock tracking
 * the one block drawn fully highlighted. Search steps through prefix matches with a cached
 * enumerator per tab, and property dialogs rename items in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TXTextControl;
using TXTextControl.WPF;

namespace ValneRa
{
    using TXTextControl.DocumentServer;
    using TXTextControl.DocumentServer.Fields;

    public partial class FieldNavigator : UserControl
    {
        private TextControl m_textControl;
        private Brush m_placeholderBrush;
        /// <summary>
        /// Captured from the search box's initial text on Loaded; search text equal to it, ignoring
        /// case, is treated as no search.
        /// </summary>
        private string m_strPlaceholder;
        /// <summary>
        /// Bound as DataContext of the block and field trees on Loaded, so Clear and Add on these
        /// collections update the trees.
        /// </summary>
        private ObservableCollection<FieldNavTreeItemViewModel> m_blocks;
        private ObservableCollection<FieldNavTreeItemViewModel> m_fields;
        private ImageSource m_fieldImage;
        private ImageSource m_blockImage;
        private MainWindow m_mainWindow;
        /// <summary>
        /// Position within the current search results for each tab; set to null by any key other
        /// than Enter, so the next Enter starts a new search.
        /// </summary>
        private IEnumerator<FieldNavTreeItemViewModel> m_matchingBlockEnum;
        private IEnumerator<FieldNavTreeItemViewModel> m_matchingFieldEnum;
        /// <summary>
        /// The block whose part is set to FullTag highlighting, or null. Every path that changes
        /// focus first returns the previous part to OpenTag.
        /// </summary>
        private MergeBlock m_focusedBlock;

        public FieldNavigator(TextControl textControl, MainWindow mainWindow)
        {
            this.m_textControl = textControl;
            this.m_strPlaceholder = "";

            m_blocks = new ObservableCollection<FieldNavTreeItemViewModel>();
            m_fields = new ObservableCollection<FieldNavTreeItemViewModel>();

            this.m_mainWindow = mainWindow;

            // Subscribed before InitializeComponent; every create or delete in the document
            // rebuilds both trees.
            this.m_textControl.TextFieldDeleted += TextControl_TextFieldDeleted;
            this.m_textControl.TextFieldCreated += TextControl_TextFieldCreated;
            this.m_textControl.SubTextPartDeleted += TextControl_SubTextPartDeleted;
            this.m_textControl.SubTextPartCreated += TextControl_SubTextPartCreated;

            InitializeComponent();
        }

        internal void RefreshContents()
        {
            List<MergeBlock> blocks = new List<MergeBlock>();

            try
            {
                // If block parsing throws, the error is shown and blocks stays an empty, non-null
                // list. Fields are still listed, and every field then counts as outside a block.
                blocks.AddRange(MergeBlock.GetMergeBlocks(m_textControl));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MainWindow.ProductName, 
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            List<MergeField> fields = GetMergeFields(m_textControl, blocks);

            PopulateTreeViews(blocks, fields);
        }

        private void PopulateTreeViews(List<MergeBlock> blocks, List<MergeField> fields)
        {
            // Clear treeviews
            m_fields.Clear();
            m_blocks.Clear();

            // Populate the treeviews
            PopulateBlockTree(blocks);
            PopulateFieldTree(fields);

            // If no merge blocks available, show the field tab
            if (m_blocks.Count == 0)
            {
                // Index 0 is the block tab and 1 the field tab, the same mapping used by the
                // search, remove and properties switches.
                _tabControl.SelectedIndex = 1;
            }
        }

        private void PopulateFieldTree(List<MergeField> fields)
        {
            foreach (var field in fields)
            {
                m_fields.Add(new FieldNavTreeItemViewModel(
                    field.Name, field, m_fieldImage));
            }
        }

        private void PopulateBlockTree(List<MergeBlock> blocks)
        {
            foreach (var block in blocks)
            {
                FieldNavTreeItemViewModel itemBlock = new FieldNavTreeItemViewModel(
                    block.Name, block, m_blockImage);

                block.AddTo(itemBlock, m_blockImage, m_fieldImage);
                m_blocks.Add(itemBlock);
            }
        }

        private void RemoveSelectedItem()
        {
            FieldNavTreeItemViewModel item = null;

            switch (_tabControl.SelectedIndex)
            {
                case 0: // merge block tree selected
                    item = _tvBlocks.SelectedItem as FieldNavTreeItemViewModel;
                    break;

                case 1: // merge field tree selected
                    item = _tvFields.SelectedItem as FieldNavTreeItemViewModel;
                    break;
            }

            if (item != null)
            {
                RemoveItem(item);
            }
        }

        private void RemoveItem(FieldNavTreeItemViewModel item)
        {
            if (item.MailMergeItem is MergeField)
            {
                RemoveField((MergeField)item.MailMergeItem);
            }
            else if (item.MailMergeItem is MergeBlock)
            {
                RemoveBlock((MergeBlock)item.MailMergeItem);
            }
        }

        private void RemoveField(MergeField field)
        {
            m_textControl.ApplicationFields.Remove(field.ApplicationField, false);

            // Refresh field navigator
            RefreshContents();
        }

        private void RemoveBlock(MergeBlock block)
        {
            // Only empty blocks can be removed: a block with child blocks or fields of its own
            // gets a warning and stays in the document.
            if (block.Children.Count > 0 || block.Fields.Count > 0)
            {
                MessageBox.Show(Properties.Resources.FIELDNAV_DLG_MERGE_BLOCK_NOT_EMPTY,
                    MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                return;
            }

            // unset focused block
            if (m_focusedBlock != null && ReferenceEquals(m_focusedBlock.SubTextPart,
                block.SubTextPart))
            {
                // Matched by part reference because each RefreshContents creates new MergeBlock
                // objects for the same parts. Clearing it keeps later highlight resets from
                // touching the removed part.
                m_focusedBlock = null;
            }

            // remove from SubTextParts
            m_textControl.SubTextParts.Remove(block.SubTextPart, true, false);

            // Refresh field navigator
            RefreshContents();
        }

        private void ShowSelectedItemProperties()
        {
            FieldNavTreeItemViewModel item = null;

            switch (_tabControl.SelectedIndex)
            {
                case 0: // merge block tree selected
                    item = _tvBlocks.SelectedItem as FieldNavTreeItemViewModel;
                    break;

                case 1: // merge field tree selected
                    item = _tvFields.SelectedItem as FieldNavTreeItemViewModel;
                    break;
            }

            if (item != null)
            {
                ShowItemProperties(item);
            }
        }

        private void ShowItemProperties(FieldNavTreeItemViewModel item)
        {
            if (item.MailMergeItem is MergeField)
            {
                ShowFieldProperties((MergeField)item.MailMergeItem, item);
            }
            else if (item.MailMergeItem is MergeBlock)
            {
                ShowBlockProperties((MergeBlock)item.MailMergeItem, item);
            }
        }

        private void ShowFieldProperties(MergeField field, FieldNavTreeItemViewModel item)
        {
            // The node name and FieldChanged are updated only on OK; the tree itself is not
            // rebuilt.
            if (field.ShowDialog(m_mainWindow) == DialogResult.OK)
            {
                item.Name = field.Name;

                OnFieldChanged(new FieldChangedEventArgs(field));
            }
        }

        private void ShowBlockProperties(MergeBlock block, FieldNavTreeItemViewModel item)
        {
            // A confirmed rename updates only this node's label in place.
            if (block.ShowDialog(m_mainWindow))
            {
                item.Name = block.Name;
            }
        }

        private void SelectItem(FieldNavTreeItemViewModel item)
        {
            if (item.MailMergeItem is MergeField)
            {
                this.ScrollTo((MergeField)item.MailMergeItem);
            }
            else if (item.MailMergeItem is MergeBlock)
            {
                this.ScrollTo((MergeBlock)item.MailMergeItem);
            }

            // both properties
            _btnProps.IsEnabled = _btnRemove.IsEnabled = true;
        }

        private void ScrollTo(MergeBlock block)
        {
            // Reset highlighting if necessary
            if (m_focusedBlock != null)
            {
                // Only one block keeps full highlighting: the previous one drops back to its open
                // tag before the new one is marked.
                m_focusedBlock.SubTextPart.HighlightMode = HighlightMode.OpenTag;
            }

            // Start highlighting of selected merge block
            block.SubTextPart.HighlightMode = HighlightMode.FullTag;
            m_focusedBlock = block;

            // Scroll merge block into focus
            block.ScrollTo();
        }

        private void ScrollTo(MergeField field)
        {
            // Reset highlighting if necessary
            if (m_focusedBlock != null)
            {
                m_focusedBlock.SubTextPart.HighlightMode = HighlightMode.OpenTag;
            }
            // Selecting a field leaves no block focused, so ResetBlockHighlighting has nothing to
            // undo afterwards.
            m_focusedBlock = null;

            // Set focus on merge field
            field.ApplicationField.ScrollTo();

            // Let scroll target show up
            this.m_textControl.Selection = new Selection(field.Start - 1, field.Length);
        }

        /// <summary>
        /// Dispatches search hits, which can be block or field nodes from either tree.
        /// </summary>
        private void ScrollTo(object mailMergeItem)
        {
            if (mailMergeItem is MergeBlock)
                this.ScrollTo((MergeBlock)mailMergeItem);
            else if (mailMergeItem is MergeField)
                this.ScrollTo((MergeField)mailMergeItem);
        }

        private void Search()
        {
            string text = this._txtSearch.Text;
            string placeholder = this.m_strPlaceholder.ToLower();
            // Skips searching while the box still shows its placeholder.
            if (text.ToLower() != placeholder)
            {
                Search(text);
            }
        }

        private void Search(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            //Perform seach in tabs

            switch (_tabControl.SelectedIndex)
            {
                case 0: // merge block tree selected
                    this.SearchBlock(text);
                    break;

                case 1: // merge field tree selected
                    this.SearchField(text);
                    break;
            }
        }

        private void SearchField(string text)
        {
            // Reuses the enumerator while it yields more matches, so repeated Enter steps forward.
            // Once it is exhausted or absent, a fresh enumeration starts again from the first
            // match, wrapping around.
            if (this.m_matchingFieldEnum == null || !this.m_matchingFieldEnum.MoveNext())
            {
                try
                {
                    var matched = this.FindMatches(text, this.m_fields);
                    this.m_matchingFieldEnum = matched.GetEnumerator();
                    this.m_matchingFieldEnum.MoveNext();
                }
                catch
                {
                    return;
                }
            }

            FieldNavTreeItemViewModel currentNode = m_matchingFieldEnum.Current;
            // Null when the text matches nothing.
            if (currentNode == null)
            {
                return;
            }

            if (currentNode.Parent != null)
            {
                currentNode.IsExpanded = true;
            }
            currentNode.IsSelected = true;

            this.ScrollTo(currentNode.MailMergeItem);
        }

        private void SearchBlock(string text)
        {
            // Same stepping and wrap-around scheme as SearchField, over the block tree.
            if (this.m_matchingBlockEnum == null || !this.m_matchingBlockEnum.MoveNext())
            {
                try
                {
                    var matched = this.FindMatches(text, this.m_blocks);
                    this.m_matchingBlockEnum = matched.GetEnumerator();
                    this.m_matchingBlockEnum.MoveNext();
                }
                catch
                {
                    return;
                }
            }

            FieldNavTreeItemViewModel currentNode = m_matchingBlockEnum.Current;
            if (currentNode == null)
            {
                return;
            }

            if (currentNode.Parent != null)
            {
                currentNode.IsExpanded = true;
            }
            currentNode.IsSelected = true;

            this.ScrollTo(currentNode.MailMergeItem);
        }

        private IEnumerable<FieldNavTreeItemViewModel> FindMatches(string text,
            IEnumerable<FieldNavTreeItemViewModel> items)
        {
            // Lazy pre-order walk: a matching node is yielded before its matching descendants, and
            // the children of non-matching nodes are still searched. Example: for "ad", a root
            // "Address" and then its child "AddressLine" are yielded before later roots.
            foreach (var item in items)
            {
                if (item.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    yield return item;
                }

                foreach (var child in FindMatches(text, item.Children))
                {
                    yield return child;
                }
            }
        }

        private static List<MergeField> GetMergeFields(TextControl textControl, List<MergeBlock> blocks)
        {
            List<MergeField> fields = new List<MergeField>();

            // RefreshContents always passes a list. Null makes the method fetch a flattened block
            // list itself, and it returns an empty result if that throws.
            if (blocks == null)
            {
                try
                {
                    blocks = MergeBlock.GetMergeBlocksFlattened(textControl);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, MainWindow.ProductName, 
                        MessageBoxButton.OK, MessageBoxImage.Error);

                    return fields;
                }
            }

            // add fields that are not part of a MergeBlock
            foreach (var applicationField in textControl.ApplicationFields)
            {
                // Fields inside any of the given blocks belong to the block tree; only the rest
                // are listed on the field tab.
                if (!MergeBlock.IsInside(applicationField, blocks))
                {
                    MergeField field = MergeBlock.MakeAdapterFrom(applicationField);

                    if (field != null)
                    {
                        fields.Add(field);
                    }
                }
            }

            return fields;
        }

        public event EventHandler CloseClicked;
        protected virtual void OnCloseClicked()
        {
            // Highlighting is undone before listeners are told the panel is closing.
            this.ResetBlockHighlighting();
            if (this.CloseClicked != null)
                this.CloseClicked(this, EventArgs.Empty);
        }

        public event EventHandler<FieldChangedEventArgs> FieldChanged;
        protected virtual void OnFieldChanged(FieldChangedEventArgs e)
        {
            if (this.FieldChanged != null)
                this.FieldChanged(this, e);
        }

        #region Internal Methods

        internal void ResetBlockHighlighting()
        {
            if (this.m_focusedBlock != null)
            {
                this.m_focusedBlock.SubTextPart.HighlightMode = HighlightMode.OpenTag;
                this.m_focusedBlock = null;
            }
        }

        #endregion

        #region Event Methods

        /// <remarks>Fires when user presses 'Properties' menu item</remarks>
        private void PropertiesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's DataContext is the tree node it was opened on; other senders or
            // contexts are ignored.
            if (!(sender is MenuItem))
            {
                return;
            }

            MenuItem menuItem = (MenuItem)sender;

            FieldNavTreeItemViewModel item = menuItem.DataContext as FieldNavTreeItemViewModel;
            if (item == null)
            {
                return;
            }

            ShowItemProperties(item);
        }

        /// <remarks>Fires when user presses 'Remove' menu item</remarks>
        private void RemoveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuItem))
            {
                return;
            }

            MenuItem menuItem = (MenuItem)sender;

            FieldNavTreeItemViewModel item = menuItem.DataContext as FieldNavTreeItemViewModel;
            if (item == null)
            {
                return;
            }

            RemoveItem(item);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads the XAML-set search text as the placeholder before any user input. The trees
            // are bound and node icons loaded before the first RefreshContents uses them.
            m_strPlaceholder = _txtSearch.Text;
            m_placeholderBrush = _txtSearch.Foreground;

            _tvFields.DataContext = m_fields;
            _tvBlocks.DataContext = m_blocks;

            m_fieldImage = ((System.Windows.Controls.Image)this.FindResource("FieldNodeImage")).Source;

            m_blockImage = ((System.Windows.Controls.Image)this.FindResource("BlockNodeImage")).Source;

            this.RefreshContents();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.OnCloseClicked();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.Search();
        }

        private void TxtSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            string text = this._txtSearch.Text;
            string placeholder = this.m_strPlaceholder.ToLower();
            // Clears the placeholder on focus, comparing case-insensitively, and switches to the
            // normal text color.
            if (text.ToLower() == placeholder)
            {
                _txtSearch.Text = "";
                _txtSearch.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        private void TxtSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            string text = this._txtSearch.Text;
            // Whitespace-only text counts as empty and brings the placeholder and its brush back.
            if (text.Trim() == "")
            {
                _txtSearch.Foreground = m_placeholderBrush;
                _txtSearch.Text = m_strPlaceholder;
            }
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectedItem();
        }

        private void BtnProps_Click(object sender, RoutedEventArgs e)
        {
            ShowSelectedItemProperties();
        }

        private void TVItem_Click(object sender, MouseButtonEventArgs e)
        {
            // Assumes the handler sits on a StackPanel directly inside the tree item's
            // ContentPresenter; the casts throw otherwise.
            StackPanel panel = (StackPanel)sender;
            ContentPresenter cp = (VisualTreeHelper.GetParent(panel) as ContentPresenter);
            FieldNavTreeItemViewModel item = (FieldNavTreeItemViewModel)cp.Content;

            this.SelectItem(item);
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event can fire while InitializeComponent is still building the control, before
            // the buttons exist.
            if (!this.IsInitialized)
            {
                return;
            }

            /* Disable properties and remove button to prevent showing selected items:
             * - When user selects and deletes text containing a MergeBlock in TextControl
             * - When user switches tabs */

            _btnProps.IsEnabled = _btnRemove.IsEnabled = false;
        }

        private void TxtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    this.Search();
                    break;
                default:
                    // Any other key edits the search text, so both result enumerators are
                    // discarded and the next Enter searches anew.
                    this.m_matchingBlockEnum = this.m_matchingFieldEnum = null;
                    break;
            }
        }

        // TEXTCONTROL EVENTS -----------------------------------------------
        //------------------------------------------------------------------
        private void TextControl_SubTextPartCreated(
            object sender, SubTextPartEventArgs e)
        {
            // Each document change rebuilds both trees from scratch, replacing every node.
            RefreshContents();
        }

        private void TextControl_SubTextPartDeleted(
            object sender, SubTextPartEventArgs e)
        {
            RefreshContents();
        }

        private void TextControl_TextFieldCreated(
            object sender, TextFieldEventArgs e)
        {
            RefreshContents();
        }

        private void TextControl_TextFieldDeleted(
            object sender, TextFieldEventArgs e)
        {
            RefreshContents();
        }

        #endregion
    }
}
