using System.Collections.Generic;
using System.Windows;
using TXTextControl;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for SelectTextTargetDialog.xaml
    /// </summary>
    public partial class SelectTextTargetDialog : Window
    {
        public SelectTextTargetDialog(IEnumerable<TextTarget> textTargets)
        {
            InitializeComponent();
            m_lbTargets.ItemsSource = textTargets;
        }

        /// <summary>
        /// The text target chosen in the list, or null.
        /// </summary>
        public TextTarget SelectedTarget
        {
            get { return m_lbTargets.SelectedItem as TextTarget; }
        }

        /// <summary>
        /// OK (or a double click) closes the dialog only once a target is chosen.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedTarget != null)
                this.DialogResult = true;
        }
    }
}
