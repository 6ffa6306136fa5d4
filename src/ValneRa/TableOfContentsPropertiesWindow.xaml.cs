using System.Windows;
using TXTextControl;
using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for TableOfContentsPropertiesWindow.xaml
    /// </summary>
    public partial class TableOfContentsPropertiesWindow : Window
    {
        TextTargetField m_field;

        /// <summary>
        /// The window belongs to the text control's window and takes its flow direction.
        /// </summary>
        public TableOfContentsPropertiesWindow(TextControl textControl, TextTargetField field)
        {
            InitializeComponent();
            this.Owner = Window.GetWindow(textControl);
            this.FlowDirection = textControl.FlowDirection;
            m_field = field;
            m_numLevels.Value = field.NumberOfLevels;
            m_chkShowPageNumbers.IsChecked = field.ShowPageNumbers;
        }

        /// <summary>
        /// The table of contents takes the settings only on OK. The caller then updates its
        /// entries.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            m_field.NumberOfLevels = m_numLevels.Value;
            m_field.ShowPageNumbers = m_chkShowPageNumbers.IsChecked == true;
            this.DialogResult = true;
        }
    }
}
