/*
 * Checks the name and password the user typed, then asks the shared UserAccessControl to add a
 * user or to change the one passed to the constructor. Only a successful call closes the dialog
 * with a true result, which ManageUsersDialog answers by refilling its list.
 */
using System.Windows;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// Makes a new user or changes one: user name, password and its confirmation. An existing
    /// user keeps the password when both password boxes are left empty.
    /// </summary>
    public partial class EditUserDialog : Window
    {
        UserAccessControl m_UAC;
        User m_user;

        /// <summary>
        /// user is null for a new user.
        /// </summary>
        public EditUserDialog(UserAccessControl uac, User user)
        {
            InitializeComponent();
            m_UAC = uac;
            m_user = user;
            Title = Properties.Resources.EDIT_USER_DLG_TITLE;
            m_lblUserName.Content = DialogText.AccessText(Properties.Resources.EDIT_USER_DLG_LBL_USER_NAME);
            m_lblPassword.Content = DialogText.AccessText(user == null ? Properties.Resources.EDIT_USER_DLG_LBL_PASSWORD
                : Properties.Resources.EDIT_USER_DLG_LBL_NEW_PASSWORD);
            m_lblPasswordConfirm.Content = DialogText.AccessText(Properties.Resources.EDIT_USER_DLG_LBL_PASSWORD_CONFIRM);
            if (user != null)
                m_tbUserName.Text = user.Name;
            m_tbUserName.Focus();
        }

        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            string name = m_tbUserName.Text;
            string password = m_pbPassword.Password;
            // An empty name gets the same warning as a password that differs from its
            // confirmation. In both cases the dialog stays open so the entry can be corrected.
            if (name.Length == 0 || password != m_pbPasswordConfirm.Password)
            {
                MessageBox.Show(this, Properties.Resources.EDIT_USER_DLG_WRONG_PASSWORD, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // m_user chooses the call: null adds a user, anything else changes that user.
            // ChangeUser gets null for an empty password. A false result from either call is
            // reported as a user name that exists already, and the dialog stays open.
            bool done = m_user == null ? m_UAC.AddUser(name, password)
                : m_UAC.ChangeUser(m_user, name, password.Length == 0 ? null : password);
            if (!done)
            {
                MessageBox.Show(this, Properties.Resources.EDIT_USER_DLG_USER_EXISTS, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            this.DialogResult = true;
        }
    }
}
