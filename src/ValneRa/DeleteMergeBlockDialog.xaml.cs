/*
 * Lists the given merge blocks by name so the user can scroll the document to a block's start
 * marker or delete the block. Deleting removes both markers from the held text control's document
 * targets and drops the block from the list, and the list selection enables the buttons.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TXTextControl;
using TXTextControl.WPF;
using TextControl = TXTextControl.WPF.TextControl;

namespace ValneRa
{
    /// <summary>
    /// Interaktionslogik für DeleteMergeBlockDialog.xaml
    /// </summary>
    public partial class DeleteMergeBlockDialog : Window
    {
        private TextControl _textControl;

        public DeleteMergeBlockDialog(List<MergeBlock> blocks, TextControl textControl)
        {
            InitializeComponent();

            _textControl = textControl;

            FillListBox(blocks);
        }

        private void FillListBox(List<MergeBlock> blocks)
        {
            // Items are the MergeBlock objects themselves, shown through their Name property, so
            // SelectedItem casts back to the block.
            _lbBlockNames.DisplayMemberPath = "Name";

            blocks.ForEach(block => _lbBlockNames.Items.Add(block));
        }

        private void lbBlockNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both buttons are enabled only while an item is selected, because SelectedIndex is -1
            // when nothing is selected.
            _btnDelete.IsEnabled = _btnGoTo.IsEnabled = _lbBlockNames.SelectedIndex > -1;
        }

        private void BtnGoTo_Click(object sender, RoutedEventArgs e)
        {
            var block = _lbBlockNames.SelectedItem as MergeBlock;

            if (block == null)
                return;

            block.StartMarker.ScrollTo();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var block = _lbBlockNames.SelectedItem as MergeBlock;

            if (block == null) 
                return;

            _textControl.DocumentTargets.Remove(block.StartMarker);
            _textControl.DocumentTargets.Remove(block.EndMarker);

            _lbBlockNames.Items.Remove(block);
        }
    }
}
