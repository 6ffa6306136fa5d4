using System.Windows;

namespace ValneRa.FormFields
{
    /// <summary>
    /// Interaction logic for TextFormFieldDialog.xaml
    /// </summary>
    public partial class TextFormFieldDialog : Window
    {
        TXTextControl.FormField m_field;

        public TextFormFieldDialog(TXTextControl.TextFormField field)
            : this(field, field.Text)
        {
        }

        /// <summary>
        /// Shows the field's empty width and a text of the field; ApplyText writes the text back.
        /// </summary>
        protected TextFormFieldDialog(TXTextControl.FormField field, string text)
        {
            InitializeComponent();
            m_field = field;
            m_tbText.Text = text;
            emptyWidthControl.Value = field.EmptyWidth;
        }

        protected virtual void ApplyText(string text)
        {
            ((TXTextControl.TextFormField)m_field).Text = text;
        }

        /// <summary>
        /// The field takes the settings only on OK; Cancel leaves it as it was.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            ApplyText(m_tbText.Text);
            m_field.EmptyWidth = emptyWidthControl.Value;
            this.DialogResult = true;
        }
    }
}
