using System.Linq;
using System.Windows;
using TXTextControl;
using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Inserts a link at the selection, or changes the link at the input position: to a web or
    /// mail address, or to a target in the document.
    /// </summary>
    public partial class Hyperlink : Window
    {
        private TextControl m_textControl;
        private TextField m_link;

        public Hyperlink()
        {
            InitializeComponent();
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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The first item, empty, stands for no target: the link goes to the address.
            _comboBoxTarget.Items.Add("");
            foreach (DocumentTarget target in m_textControl.DocumentTargets)
                _comboBoxTarget.Items.Add(target.TargetName);
            _comboBoxTarget.SelectedIndex = 0;

            HypertextLink hypertextLink = m_textControl.HypertextLinks.GetItem();
            DocumentLink documentLink = m_textControl.DocumentLinks.GetItem();
            if (hypertextLink != null)
            {
                m_link = hypertextLink;
                _textBoxText.Text = hypertextLink.Text;
                _textBoxAddress.Text = hypertextLink.Target;
            }
            else if (documentLink != null)
            {
                m_link = documentLink;
                _textBoxText.Text = documentLink.Text;
                _comboBoxTarget.SelectedItem = documentLink.DocumentTarget.TargetName;
            }
            else
                _textBoxText.Text = m_textControl.Selection.Text;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // A changed link is replaced: its text is selected and the new link put in its place.
            if (m_link != null)
            {
                m_textControl.Selection = new Selection(m_link.Start, m_link.Length);
                m_link.Remove();
            }
            if (_comboBoxTarget.SelectedIndex > 0)
                m_textControl.DocumentLinks.Add(new DocumentLink(_textBoxText.Text,
                    m_textControl.DocumentTargets.ElementAt(_comboBoxTarget.SelectedIndex - 1)));
            else
                m_textControl.HypertextLinks.Add(new HypertextLink(_textBoxText.Text, _textBoxAddress.Text));
            DialogResult = true;
        }
    }
}
