/*
 * Shows the program's users together with any other names the document grants access to, each with
 * a check box telling whether it has access, and grants or revokes that access on the text
 * control. Granting to a program user first asks for that user's password, while any other name,
 * such as the system logon name, is granted directly. Every change writes a new name array to the
 * control and rebuilds the list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// Lists the users, each checked when it has access to the document (its editable regions can
    /// be edited while the document is protected). Grant asks for the user's password first.
    /// </summary>
    public partial class UserAccessDialog : Window
    {
        /// <summary>
        /// Source of the program's users and of password checks.
        /// </summary>
        UserAccessControl m_UAC;
        /// <summary>
        /// The control whose UserNames array holds the names with access.
        /// </summary>
        TXTextControl.WPF.TextControl m_textControl;

        public UserAccessDialog(UserAccessControl uac, TXTextControl.WPF.TextControl textControl)
        {
            InitializeComponent();
            m_UAC = uac;
            m_textControl = textControl;
            Title = Properties.Resources.USER_ACC_DLG_TITLE;
            m_lblUsers.Content = DialogText.AccessText(Properties.Resources.USER_ACC_DLG_LBL_USERS);
            m_btnGrant.Content = DialogText.AccessText(Properties.Resources.USER_ACC_DLG_BTN_GRANT);
            m_btnRevoke.Content = DialogText.AccessText(Properties.Resources.USER_ACC_DLG_BTN_REVOKE);
            m_btnCurrentAuthor.Content = DialogText.AccessText(Properties.Resources.USER_ACC_DLG_BTN_CURRENTAUTHOR);
            m_btnManage.Content = DialogText.AccessText(Properties.Resources.USER_ACC_DLG_BTN_MANAGE);
            FillUserList();
        }

        /// <summary>
        /// The program's users and any other user with access to the document.
        /// </summary>
        private void FillUserList()
        {
            m_lbUsers.Items.Clear();
            // Union joins both name sources without duplicates, program users first. The check
            // boxes ignore clicks and focus, so they only display access, and a click selects the
            // list entry instead.
            foreach (string name in m_UAC.Users.Select(user => user.Name).Union(m_textControl.UserNames))
                m_lbUsers.Items.Add(new CheckBox { Content = name, IsChecked = HasAccess(name), IsHitTestVisible = false, Focusable = false });
            // Called directly with null arguments because rebuilding clears the selection, which
            // brings the Grant and Revoke buttons in line with it.
            m_lbUsers_SelectionChanged(null, null);
        }

        private bool HasAccess(string name)
        {
            return m_textControl.UserNames.Contains(name);
        }

        private string SelectedName
        {
            get { return m_lbUsers.SelectedItem == null ? null : (string)((CheckBox)m_lbUsers.SelectedItem).Content; }
        }

        private void m_lbUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_btnGrant.IsEnabled = SelectedName != null && !HasAccess(SelectedName);
            m_btnRevoke.IsEnabled = SelectedName != null && HasAccess(SelectedName);
        }

        /// <summary>
        /// Gives the user access; a user of the program only after its password.
        /// </summary>
        private void Grant(string name)
        {
            if (m_UAC.Find(name) != null)
            {
                string password;
                // A cancelled prompt grants nothing.
                if (!PasswordInputDialog.ShowPasswordInput(this, out password))
                    return;
                if (!m_UAC.CheckPassword(name, password))
                {
                    MessageBox.Show(this, Properties.Resources.USER_ACC_DLG_WRONG_PASSWORD, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            // Guards against adding a name twice, since the current author may already have
            // access.
            if (!HasAccess(name))
                m_textControl.UserNames = m_textControl.UserNames.Append(name).ToArray();
            FillUserList();
        }

        private void m_btnGrant_Click(object sender, RoutedEventArgs e)
        {
            Grant(SelectedName);
        }

        private void m_btnRevoke_Click(object sender, RoutedEventArgs e)
        {
            string name = SelectedName;
            // Keeps every name but the selected one, so any repeats of it are removed too.
            m_textControl.UserNames = m_textControl.UserNames.Where(userName => userName != name).ToArray();
            FillUserList();
        }

        /// <summary>
        /// The current author is the user logged on to the system.
        /// </summary>
        private void m_btnCurrentAuthor_Click(object sender, RoutedEventArgs e)
        {
            Grant(Environment.UserName);
        }

        private void m_btnManage_Click(object sender, RoutedEventArgs e)
        {
            // The list is rebuilt after the manage dialog closes, so it shows the users as they
            // are then.
            new ManageUsersDialog(m_UAC) { Owner = this, FlowDirection = this.FlowDirection }.ShowDialog();
            FillUserList();
        }
    }
}
