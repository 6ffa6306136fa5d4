/*
 * Shows a modal password prompt through one static call and returns the typed password along with
 * whether the user confirmed it.
 */
using System.Windows;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// Asks for a password (USR_INP_PASSWORD_*).
    /// </summary>
    public partial class PasswordInputDialog : Window
    {
        /// <summary>
        /// Private, so the dialog is only created by ShowPasswordInput.
        /// </summary>
        private PasswordInputDialog()
        {
            InitializeComponent();
            Title = Properties.Resources.USR_INP_PASSWORD_TITLE;
            m_lblPassword.Content = DialogText.AccessText(Properties.Resources.USR_INP_PASSWORD_LABEL);
            m_pbPassword.Focus();
        }

        /// <summary>
        /// Shows the dialog over the owner; false when it was cancelled.
        /// </summary>
        public static bool ShowPasswordInput(Window owner, out string password)
        {
            PasswordInputDialog dlg = new PasswordInputDialog
            {
                Owner = owner,
                FlowDirection = owner.FlowDirection
            };
            // ShowDialog returns null or false when the dialog is closed without OK, and both
            // count as cancelled.
            bool ok = dlg.ShowDialog() == true;
            // A cancelled prompt yields an empty string, never the typed text.
            password = ok ? dlg.m_pbPassword.Password : "";
            return ok;
        }

        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
