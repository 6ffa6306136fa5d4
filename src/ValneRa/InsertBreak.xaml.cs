using System.Windows;
using TXTextControl;
using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Inserts a text, page or column break, or a section break that begins at a new line or
    /// page, at the input position. All five choices share one radio group.
    /// </summary>
    public partial class InsertBreak : Window
    {
        private TextControl m_textControl;

        public InsertBreak()
        {
            InitializeComponent();

            Title = Properties.Resources.INSERTBREAK_DLG_TITLE;
            grpBreak.Header = Properties.Resources.INSERTBREAK_DLG_grpBreak_Text;
            rbInsertTextBreak.Content = Properties.Resources.INSERTBREAK_DLG_rbInsertTextBreak_Text;
            rbInsertPageBreak.Content = Properties.Resources.INSERTBREAK_DLG_rbInsertPageBreak_Text;
            rbInsertColumn.Content = Properties.Resources.INSERTBREAK_DLG_rbInsertColumn_Text;
            grpSectionBreak.Header = Properties.Resources.INSERTBREAK_DLG_grpSectionBreak_Text;
            rbBeginAtNewLine.Content = Properties.Resources.INSERTBREAK_DLG_rbBeginAtNewLine_Text;
            rbBeginAtNewPage.Content = Properties.Resources.INSERTBREAK_DLG_rbBeginAtNewPage_Text;
            btnCancel.Content = Properties.Resources.INSERTBREAK_DLG_btnCancel_Text;
        }

        /// <summary>
        /// Must be set before the dialog is shown; the dialog is centred on the control's window.
        /// </summary>
        public TextControl TextControlMain
        {
            set
            {
                m_textControl = value;
                Owner = Window.GetWindow(value);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (rbInsertTextBreak.IsChecked == true)
                m_textControl.InsertBreak(BreakKind.TextBreak);
            else if (rbInsertPageBreak.IsChecked == true)
                m_textControl.InsertBreak(BreakKind.PageBreak);
            else if (rbInsertColumn.IsChecked == true)
                m_textControl.InsertBreak(BreakKind.ColumnBreak);
            else
                m_textControl.Sections.Add(rbBeginAtNewLine.IsChecked == true
                    ? SectionBreakKind.BeginAtNewLine : SectionBreakKind.BeginAtNewPage);
            DialogResult = true;
        }
    }
}
