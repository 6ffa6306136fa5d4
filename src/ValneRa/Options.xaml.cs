using System.Reflection;
using System.Windows;
using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Program options: opens the HTML and PDF options of the FileHandler, and the spell
    /// checker's own options when the spell checker was loaded.
    /// </summary>
    public partial class Options : Window
    {
        private readonly MethodInfo m_spellOptionsDialog;
        private readonly object m_spellChecker;

        /// <summary>
        /// spellOptionsDialog and spellChecker are null when no spell checker was loaded.
        /// </summary>
        public Options(TextControl textControl, MethodInfo spellOptionsDialog, object spellChecker)
        {
            InitializeComponent();

            Owner = Window.GetWindow(textControl);
            m_spellOptionsDialog = spellOptionsDialog;
            m_spellChecker = spellChecker;
            Title = Properties.Resources.OPT_DLG_TITLE;
            _buttonHTML.Content = "_" + Properties.Resources.OPT_DLG_TAB_HTMLOPTS + "…";
            _buttonSpelling.IsEnabled = spellOptionsDialog != null;
        }

        /// <summary>
        /// Holds the settings the HTML and PDF options edit; must be set before the dialog is shown.
        /// </summary>
        public FileHandler FileHandler { get; set; }

        private void buttonHTML_Click(object sender, RoutedEventArgs e)
        {
            ValneRa_WPF.HTMLOptions dlg = new ValneRa_WPF.HTMLOptions();
            dlg.FileHandler = FileHandler;
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        private void buttonPDF_Click(object sender, RoutedEventArgs e)
        {
            ValneRa_WPF.PDFOptions dlg = new ValneRa_WPF.PDFOptions();
            dlg.FileHandler = FileHandler;
            dlg.Owner = this;
            dlg.ShowDialog();
        }

        private void buttonSpelling_Click(object sender, RoutedEventArgs e)
        {
            m_spellOptionsDialog.Invoke(m_spellChecker, null);
        }
    }
}
