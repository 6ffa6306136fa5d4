using System.Windows;
using System.Windows.Controls;

namespace ValneRa
{
	/// <summary>
	/// Interaction logic for InputBoxDialog.xaml
	/// </summary>
    public partial class InputBoxDialog : Window
    {
        bool _bAllowEmptyString;

        /// <summary>
        /// load the dialog with input string and caption.
        /// </summary>
        private InputBoxDialog(string strCaption, string strText)
        {
            InitializeComponent();
            
            this.Title = strCaption;
            // Assigning the text here raises TextChanged while empty strings are still disallowed,
            // so OK starts enabled only if this initial text is non-empty.
            textBoxInput.Text = strText;
        }

        public bool AllowEmptyString
        {
            get { return _bAllowEmptyString; }
            set 
            { 
                _bAllowEmptyString = value;
                // Setting this to false leaves the button as it is until the text next changes.
                if (_bAllowEmptyString) _buttonOK.IsEnabled = true;
            }
        }

        /// <summary>
        /// show custom input dialog.
        /// shows dialog window and retuns input string
        /// and result on close.
        /// </summary>
        public static bool ShowInputBox(string strCaption, ref string strInput, Window owner)
        {
            return ShowInputBox(strCaption, ref strInput, owner, false);
        }

        public static bool ShowInputBox(string strCaption, ref string strInput, Window owner, bool allowEmptyString)
        {
            InputBoxDialog dlg = new InputBoxDialog(strCaption, strInput);

            // The dialog takes the owner's flow direction so right-to-left layouts match the
            // parent window.
            dlg.FlowDirection = owner.FlowDirection;

            dlg.AllowEmptyString = allowEmptyString;

            // when we show a dialog, we set the owner window. this ensures that
            // wpf sets the dialog position relative to parent window and sets
            // the dialog position to center of parent window.
            dlg.Owner = owner;
            // ShowDialog returns a nullable bool, and both null and false count as cancelled.
            if (dlg.ShowDialog() == true)
            {
                strInput = dlg.textBoxInput.Text;
                return true;
            }
            else
            {
                // Cancelling or closing the window overwrites the caller's string with an empty
                // one, so its original value is lost.
                strInput = "";
                return false;
            }
        }

        /// <summary>
        /// OK button clicked so set result and close dialog
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // set the OK result
            this.DialogResult = true;
            Close();
        }
        
        private void textBoxInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_bAllowEmptyString) return;
            // OK stays disabled whenever the box is empty.
            _buttonOK.IsEnabled = textBoxInput.Text.Length > 0;
        }
    }
}
