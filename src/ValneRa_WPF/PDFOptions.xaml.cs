/*
 * Edits the PDF settings held on a FileHandler: user and master passwords, access permissions,
 * import mode and the embeddable-fonts (PDF/A) option. Window_Loaded turns the stored values into
 * check boxes, password boxes and combo indexes. buttonOK_Click validates the input and turns it
 * back, packing two permission combos and two check boxes into one flag value. The Checked and
 * Unchecked handlers keep password options and PDF/A exclusive, and make the permission controls
 * follow the master password box.
 */
using System.Windows;
using System.Windows.Controls;

using TXTextControl;

namespace ValneRa_WPF
{
	/// <summary>
	/// Interaction logic for PDFOptions.xaml
	/// </summary>
	public partial class PDFOptions : Window
	{
		public PDFOptions()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Must be non-null before Window_Loaded runs, since its passwords are read there.
		/// </summary>
		public FileHandler FileHandler { get; set; }

		private void checkBoxUserPassword_Checked(object sender, RoutedEventArgs e)
		{
			this.passwordBoxUserPassword.IsEnabled = true;

			this.checkBoxEnablePDFA.IsEnabled = false;
		}

		private void checkBoxUserPassword_Unchecked(object sender, RoutedEventArgs e)
		{
			// Clearing the box means an unchecked option saves an empty password, which
			// Window_Loaded reads back as unchecked.
			this.passwordBoxUserPassword.Password = "";
			this.passwordBoxUserPassword.IsEnabled = false;

			// PDF/A is offered again only if the master password is unchecked too.
			this.checkBoxEnablePDFA.IsEnabled = (this.checkBoxMasterPassword.IsChecked != true);
		}

		private void checkBoxMasterPassword_Checked(object sender, RoutedEventArgs e)
		{
			this.passwordBoxMasterPassword.IsEnabled = true;
			this.comboBoxPrintingAllowed.IsEnabled = true;
			this.comboBoxChangesAllowed.IsEnabled = true;
			this.checkBoxAllowContentAccessibility.IsEnabled = true;
			this.checkBoxAllowExtractContents.IsEnabled = true;

			this.checkBoxEnablePDFA.IsEnabled = false;
		}

		private void checkBoxMasterPassword_Unchecked(object sender, RoutedEventArgs e)
		{
			this.passwordBoxMasterPassword.Password = "";
			this.passwordBoxMasterPassword.IsEnabled = false;
			this.comboBoxPrintingAllowed.IsEnabled = false;
			this.comboBoxChangesAllowed.IsEnabled = false;
			this.checkBoxAllowContentAccessibility.IsEnabled = false;
			this.checkBoxAllowExtractContents.IsEnabled = false;

			this.checkBoxEnablePDFA.IsEnabled = (this.checkBoxUserPassword.IsChecked != true);
		}

		/// <summary>
		/// While PDF/A is checked both password groups stay disabled; unchecking it enables them
		/// again.
		/// </summary>
		private void checkBoxEnablePDFA_Checked(object sender, RoutedEventArgs e)
		{
			this.groupBoxUserPassword.IsEnabled = false;
			this.groupBoxPDFSecurity.IsEnabled = false;
		}

		private void checkBoxEnablePDFA_Unchecked(object sender, RoutedEventArgs e)
		{
			this.groupBoxUserPassword.IsEnabled = true;
			this.groupBoxPDFSecurity.IsEnabled = true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Each failed rule shows its message and returns, leaving the dialog open with nothing
			// written to FileHandler.
			if (this.checkBoxMasterPassword.IsChecked == true
				&& this.passwordBoxMasterPassword.Password.Length == 0)
			{
				MessageBox.Show(Properties.Resources.strMsgPDFOptionsDlg01, MainWindow.ProductName);
				return;
			}

			if (this.checkBoxUserPassword.IsChecked == true
				&& this.passwordBoxUserPassword.Password.Length == 0)
			{
				MessageBox.Show(Properties.Resources.strMsgPDFOptionsDlg02, MainWindow.ProductName);
				return;
			}

			if (this.checkBoxMasterPassword.IsChecked == true
				&& this.checkBoxUserPassword.IsChecked == true
				&& this.passwordBoxMasterPassword.Password == this.passwordBoxUserPassword.Password)
			{
				MessageBox.Show(Properties.Resources.strMsgPDFOptionsDlg03, MainWindow.ProductName);
				return;
			}

			this.FileHandler.PDFUserPassword = this.passwordBoxUserPassword.Password;
			this.FileHandler.PDFMasterPassword = this.passwordBoxMasterPassword.Password;

			// Flags start at zero, so combo index 0 and unchecked boxes add no bits.
			uint flags = 0;
			if (this.comboBoxPrintingAllowed.SelectedIndex == 2)
				flags |= 0x40;
			else if (this.comboBoxPrintingAllowed.SelectedIndex == 1)
				flags |= 0x80;

			// Index 4 sets three bits at once: 0x01|0x08|0x20 = 0x29.
			if (this.comboBoxChangesAllowed.SelectedIndex == 4)
				flags |= 0x01 | 0x08 | 0x20;
			else if (this.comboBoxChangesAllowed.SelectedIndex == 3)
				flags |= 0x01;
			else if (this.comboBoxChangesAllowed.SelectedIndex == 2)
				flags |= 0x02;
			else if (this.comboBoxChangesAllowed.SelectedIndex == 1)
				flags |= 0x08;

			if (this.checkBoxAllowContentAccessibility.IsChecked == true)
				flags |= 0x04;

			if (this.checkBoxAllowExtractContents.IsChecked == true)
				flags |= 0x10;

			this.FileHandler.PDFDocumentAccessPermissions = (DocumentAccessPermissions)flags;

			// An index outside 0–2, such as -1 when nothing is selected, matches no case and keeps
			// the previous import setting.
			switch (this.comboBoxImportOptions.SelectedIndex)
			{
				case 0:
					this.FileHandler.PDFImportSettings = PDFImportSettings.GenerateLines;
					break;

				case 1:
					this.FileHandler.PDFImportSettings = PDFImportSettings.GenerateParagraphs;
					break;

				case 2:
					this.FileHandler.PDFImportSettings = PDFImportSettings.GenerateTextFrames;
					break;
			}

			this.FileHandler.PDFEmbeddableFontsOnly = 
				(this.checkBoxEnablePDFA.IsChecked == true);

			this.DialogResult = true;
			this.Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.passwordBoxUserPassword.Password = this.FileHandler.PDFUserPassword;
			// The check box is ticked exactly when the stored password is non-empty; reading
			// Length requires PDFUserPassword to be non-null.
			this.checkBoxUserPassword.IsChecked = (this.FileHandler.PDFUserPassword.Length > 0);
			this.passwordBoxUserPassword.IsEnabled = (this.checkBoxUserPassword.IsChecked == true);

			this.passwordBoxMasterPassword.Password = this.FileHandler.PDFMasterPassword;
			this.checkBoxMasterPassword.IsChecked = (this.FileHandler.PDFMasterPassword.Length > 0);
			this.passwordBoxMasterPassword.IsEnabled = (this.checkBoxMasterPassword.IsChecked == true);

			switch (this.FileHandler.PDFImportSettings)
			{
				case PDFImportSettings.GenerateLines:
					this.comboBoxImportOptions.SelectedIndex = 0;
					break;

				case PDFImportSettings.GenerateParagraphs:
					this.comboBoxImportOptions.SelectedIndex = 1;
					break;

				case PDFImportSettings.GenerateTextFrames:
					this.comboBoxImportOptions.SelectedIndex = 2;
					break;
			}

			this.checkBoxEnablePDFA.IsChecked = (this.FileHandler.PDFEmbeddableFontsOnly);

			uint flags = (uint)this.FileHandler.PDFDocumentAccessPermissions;
			// Reverses the OK mapping: 0x40 takes precedence over 0x80, and neither bit gives
			// index 0.
			if ((flags & 0x40) != 0)
				this.comboBoxPrintingAllowed.SelectedIndex = 2;
			else if ((flags & 0x80) != 0)
				this.comboBoxPrintingAllowed.SelectedIndex = 1;
			else
				this.comboBoxPrintingAllowed.SelectedIndex = 0;

			// Enabled states are set directly here, so the permission controls load disabled
			// unless a master password was stored.
			this.comboBoxPrintingAllowed.IsEnabled = (this.checkBoxMasterPassword.IsChecked == true);

			// The three-bit test must come before the single-bit ones: flags 0x29 gives 4, while
			// 0x01 alone gives 3.
			if (((flags & 0x01) != 0) && ((flags & 0x08) != 0) && ((flags & 0x20) != 0))
				this.comboBoxChangesAllowed.SelectedIndex = 4;
			else if ((flags & 0x01) != 0)
				this.comboBoxChangesAllowed.SelectedIndex = 3;
			else if ((flags & 0x02) != 0)
				this.comboBoxChangesAllowed.SelectedIndex = 2;
			else if ((flags & 0x08) != 0)
				this.comboBoxChangesAllowed.SelectedIndex = 1;
			else
				this.comboBoxChangesAllowed.SelectedIndex = 0;

			this.comboBoxChangesAllowed.IsEnabled = (this.checkBoxMasterPassword.IsChecked == true);

			// Each box is ticked when its own bit is set; for example, flags 0x14 ticks both.
			this.checkBoxAllowContentAccessibility.IsChecked = ((flags & 0x04) > 0) ? true : false;
			this.checkBoxAllowExtractContents.IsChecked = ((flags & 0x10) > 0) ? true : false;

			this.checkBoxAllowContentAccessibility.IsEnabled = 
				(this.checkBoxMasterPassword.IsChecked == true);
			this.checkBoxAllowExtractContents.IsEnabled = 
				(this.checkBoxMasterPassword.IsChecked == true);
		}
	}
}
