/*
 * Lists a text control's tracked changes and lets the user accept or reject the chosen one or all
 * of them. Each list entry carries its change, and the selected entry decides both the document
 * selection and whether Accept and Reject are enabled. Every accept or reject rebuilds the list
 * from the control and keeps the chosen position where it can.
 */
using System.Windows;
using System.Windows.Controls;
using TXTextControl;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// Lists the document's tracked changes as inserted or deleted text. The chosen change is
    /// selected in the document; Accept and Reject apply to it, Accept All and Reject All to all.
    /// </summary>
    public partial class TrackedChangesDialog : Window
    {
        /// <summary>
        /// The control whose tracked changes are listed and applied; it is set once in the
        /// constructor.
        /// </summary>
        TXTextControl.WPF.TextControl m_textControl;

        public TrackedChangesDialog(TXTextControl.WPF.TextControl textControl)
        {
            InitializeComponent();
            m_textControl = textControl;
            Title = Properties.Resources.TRACKED_CHANGES_DLG_TITLE;
            m_btnAccept.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_ACCEPT);
            m_btnReject.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_REJECT);
            m_btnAcceptAll.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_ACCEPTALL);
            m_btnRejectAll.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_REJECTALL);
            m_btnNext.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_NEXT);
            m_btnClose.Content = DialogText.AccessText(Properties.Resources.TRACKED_CHANGES_DLG_BTN_CLOSE);
            FillChangeList(0);
        }

        /// <summary>
        /// Lists the changes and chooses the one at index (or the last).
        /// </summary>
        private void FillChangeList(int index)
        {
            m_lbChanges.Items.Clear();
            foreach (TrackedChange change in m_textControl.TrackedChanges)
            {
                string kind = change.ChangeKind == TrackedChangeKind.InsertedText
                    ? Properties.Resources.TRACKED_CHANGES_DLG_CHANGEKIND_INSERTEDTEXT
                    : Properties.Resources.TRACKED_CHANGES_DLG_CHANGEKIND_DELETEDTEXT;
                // The Tag keeps the change itself, so SelectedChange can reach it from the list
                // entry.
                m_lbChanges.Items.Add(new ListBoxItem { Content = kind + ": " + change.Text, Tag = change });
            }
            // Clamps to the last entry. With index 2 and only 2 entries left, Min(2, 1) picks the
            // new last entry. An empty list gives -1, which means no selection.
            m_lbChanges.SelectedIndex = System.Math.Min(index, m_lbChanges.Items.Count - 1);
            // These buttons are off while the list is empty, which also keeps the modulo in
            // m_btnNext_Click from dividing by zero.
            m_btnAcceptAll.IsEnabled = m_btnRejectAll.IsEnabled = m_btnNext.IsEnabled = m_lbChanges.Items.Count > 0;
        }

        private TrackedChange SelectedChange
        {
            get { return m_lbChanges.SelectedItem == null ? null : (TrackedChange)((ListBoxItem)m_lbChanges.SelectedItem).Tag; }
        }

        private void m_lbChanges_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_btnAccept.IsEnabled = m_btnReject.IsEnabled = SelectedChange != null;
            // Highlights the chosen change in the document so the user sees what Accept or Reject
            // will act on.
            if (SelectedChange != null)
                m_textControl.Select(SelectedChange.Start, SelectedChange.Length);
        }

        private void m_btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // The position is read before the change is applied, so the rebuilt list chooses the
            // same place again. That is the following entry if the applied change is no longer
            // listed.
            int index = m_lbChanges.SelectedIndex;
            SelectedChange.Accept();
            FillChangeList(index);
        }

        private void m_btnReject_Click(object sender, RoutedEventArgs e)
        {
            int index = m_lbChanges.SelectedIndex;
            SelectedChange.Reject();
            FillChangeList(index);
        }

        private void m_btnAcceptAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (TrackedChange change in m_textControl.TrackedChanges)
                change.Accept();
            FillChangeList(0);
        }

        private void m_btnRejectAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (TrackedChange change in m_textControl.TrackedChanges)
                change.Reject();
            FillChangeList(0);
        }

        /// <summary>
        /// Chooses the next change, after the last the first again.
        /// </summary>
        private void m_btnNext_Click(object sender, RoutedEventArgs e)
        {
            // With 4 entries and the last one chosen, (3 + 1) % 4 = 0 chooses the first.
            m_lbChanges.SelectedIndex = (m_lbChanges.SelectedIndex + 1) % m_lbChanges.Items.Count;
        }
    }
}
