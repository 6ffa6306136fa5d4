/*
 * Shows the users held by the shared UserAccessControl and adds, edits or deletes them through it.
 * After every change, FillUserList rebuilds the list box from m_UAC.Users. The rebuilt list has no
 * selection, so Edit and Delete stay disabled until an item is picked again.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// Lists the program's users; New..., Edit... (both through the Edit User dialog) and Delete.
    /// </summary>
    public partial class ManageUsersDialog : Window
    {
        UserAccessControl m_UAC;

        public ManageUsersDialog(UserAccessControl uac)
        {
            InitializeComponent();
            m_UAC = uac;
            Title = Properties.Resources.USER_ADMIN_DLG_TITLE;
            m_lblUsers.Content = DialogText.AccessText(Properties.Resources.USER_ADMIN_DLG_LBL_USERS);
            m_btnNew.Content = DialogText.AccessText(Properties.Resources.USER_ADMIN_DLG_BTN_NEW);
            m_btnEdit.Content = DialogText.AccessText(Properties.Resources.USER_ADMIN_DLG_BTN_EDIT);
            m_btnDelete.Content = DialogText.AccessText(Properties.Resources.USER_ADMIN_DLG_BTN_DELETE);
            FillUserList();
        }

        private void FillUserList()
        {
            m_lbUsers.Items.Clear();
            foreach (User user in m_UAC.Users)
                m_lbUsers.Items.Add(user);
            // The handler is called directly with nulls, which works because it reads only the
            // list box. After the refill nothing is selected, so this disables Edit and Delete.
            m_lbUsers_SelectionChanged(null, null);
        }

        private void m_lbUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_btnEdit.IsEnabled = m_btnDelete.IsEnabled = m_lbUsers.SelectedItem != null;
        }

        private void m_btnNew_Click(object sender, RoutedEventArgs e)
        {
            EditUser(null);
        }

        private void m_btnEdit_Click(object sender, RoutedEventArgs e)
        {
            EditUser((User)m_lbUsers.SelectedItem);
        }

        private void EditUser(User user)
        {
            // The list is rebuilt only when the Edit User dialog returns true. Cancel leaves both
            // the list and its selection as they were.
            if (new EditUserDialog(m_UAC, user) { Owner = this, FlowDirection = this.FlowDirection }.ShowDialog() == true)
                FillUserList();
        }

        private void m_btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The refill removes the deleted user from the list and turns the buttons off again.
            m_UAC.DeleteUser((User)m_lbUsers.SelectedItem);
            FillUserList();
        }
    }
}
