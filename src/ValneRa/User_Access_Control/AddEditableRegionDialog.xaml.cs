using System.Windows;
using System.Windows.Controls;
using TXTextControl;

namespace ValneRa.User_Access_Control
{
    /// <summary>
    /// The user picks one of the program's users; OK adds an editable region for that user over
    /// the selection of the owner's text control.
    /// </summary>
    public partial class AddEditableRegionDialog : Window
    {
        public AddEditableRegionDialog(UserAccessControl uac)
        {
            InitializeComponent();
            Title = Properties.Resources.USER_ADD_REGION_DLG_TITLE;
            foreach (User user in uac.Users)
                m_lbUsers.Items.Add(user);
        }

        private void m_lbUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_btnOK.IsEnabled = m_lbUsers.SelectedItem != null;
        }

        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Owner).m_textControl.EditableRegions.Add(new EditableRegion(((User)m_lbUsers.SelectedItem).Name, 0));
            this.DialogResult = true;
        }
    }
}
