using System.Windows;
using TXTextControl;
using ValneRa.User_Access_Control;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa
{
	/// <summary>
	/// Users, document access and protection, permissions and reviewing.
	/// </summary>
	public partial class MainWindow
	{
		/// <summary>
		/// The program's users, loaded from the settings.
		/// </summary>
		UserAccessControl m_UAC = new UserAccessControl();

		/// <summary>
		/// The hash of the password that lifts the document's protection.
		/// </summary>
		string m_protectionPassword;

		#region User handling methods
		/// <summary>
		/// Called when the "File | User Management" menu item was clicked.
		/// </summary>
		private void MnuFile_UserManagement_Click(object sender, RoutedEventArgs e)
		{
			ShowOwnedDialog(new ManageUsersDialog(m_UAC));
		}

		/// <summary>
		/// Called when the "File | User Access" menu item was clicked.
		/// </summary>
		private void MnuFile_UserAccess_Click(object sender, RoutedEventArgs e)
		{
			ShowOwnedDialog(new UserAccessDialog(m_UAC, m_textControl));
		}

		/// <summary>
		/// Called when the "Edit | Protect Document" menu item was clicked. Protecting asks for the
		/// password that lifting the protection asks for again.
		/// </summary>
		private void MnuEdit_ProtectDocument_Click(object sender, RoutedEventArgs e)
		{
			string password;
			if (!PasswordInputDialog.ShowPasswordInput(this, out password))
				return;

			if (!m_textControl.IsDocumentProtected)
				m_protectionPassword = UserAccessControl.HashPassword(password);
			else if (!UserAccessControl.VerifyPassword(password, m_protectionPassword))
			{
				MessageBox.Show(this, Properties.Resources.USER_ACC_DLG_WRONG_PASSWORD, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			m_textControl.IsDocumentProtected = !m_textControl.IsDocumentProtected;
			m_fileHandler.DocumentDirty = true;
		}
		#endregion

		#region Permissions handling methods
		/// <summary>
		/// Called when the "Edit | Permissions" menu is about to render.
		/// </summary>
		private void MnuEdit_Permissions_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			DocumentPermissions permissions = m_textControl.DocumentPermissions;
			mnuEdit_Permissions_ReadOnly.IsChecked = permissions.ReadOnly;
			mnuEdit_Permissions_AllowCopy.IsChecked = permissions.AllowCopy;
			mnuEdit_Permissions_AllowFormatting.IsChecked = permissions.AllowFormatting;
			mnuEdit_Permissions_AllowFormattingStyles.IsChecked = permissions.AllowFormattingStyles;
			mnuEdit_Permissions_AllowEditingFormFields.IsChecked = permissions.AllowEditingFormFields;
			mnuEdit_Permissions_AllowPrinting.IsChecked = permissions.AllowPrinting;
		}

		/// <summary>
		/// Called when one of the "Edit | Permissions" menu items was clicked: turns its permission
		/// on or off.
		/// </summary>
		private void MnuEdit_Permissions_Click(object sender, RoutedEventArgs e)
		{
			DocumentPermissions permissions = m_textControl.DocumentPermissions;
			if (sender == mnuEdit_Permissions_ReadOnly)
				permissions.ReadOnly = !permissions.ReadOnly;
			else if (sender == mnuEdit_Permissions_AllowCopy)
				permissions.AllowCopy = !permissions.AllowCopy;
			else if (sender == mnuEdit_Permissions_AllowFormatting)
				permissions.AllowFormatting = !permissions.AllowFormatting;
			else if (sender == mnuEdit_Permissions_AllowFormattingStyles)
				permissions.AllowFormattingStyles = !permissions.AllowFormattingStyles;
			else if (sender == mnuEdit_Permissions_AllowEditingFormFields)
				permissions.AllowEditingFormFields = !permissions.AllowEditingFormFields;
			else if (sender == mnuEdit_Permissions_AllowPrinting)
				permissions.AllowPrinting = !permissions.AllowPrinting;
			m_fileHandler.DocumentDirty = true;
		}
		#endregion

		#region Reviewing handling methods
		/// <summary>
		/// Called when the "Edit | Reviewing" menu is about to render.
		/// </summary>
		private void MnuEdit_Reviewing_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			mnuEdit_Reviewing_TrackChanges.IsChecked = m_textControl.IsTrackChangesEnabled;
			mnuEdit_Reviewing_ReviewChanges.IsEnabled = m_textControl.TrackedChanges.Count > 0;
		}

		/// <summary>
		/// Called when the "Edit | Reviewing | Track Changes" menu item was clicked.
		/// </summary>
		private void MnuEdit_Reviewing_TrackChanges_Click(object sender, RoutedEventArgs e)
		{
			m_textControl.IsTrackChangesEnabled = !m_textControl.IsTrackChangesEnabled;
		}

		/// <summary>
		/// Called when the "Edit | Reviewing | Review Changes" menu item was clicked.
		/// </summary>
		private void MnuEdit_Reviewing_ReviewChanges_Click(object sender, RoutedEventArgs e)
		{
			ShowOwnedDialog(new TrackedChangesDialog(m_textControl));
		}
		#endregion
	}
}
