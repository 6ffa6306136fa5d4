/*
 * Edits the stylesheet settings held on a FileHandler. On load, the stored CSS file name and save
 * mode are copied into the text box and one of four radio buttons. On OK, they are written back
 * and the dialog closes with a true result. FileHandler must be set before the window loads,
 * because both handlers read from it.
 */
using System.Windows;

using TXTextControl;

namespace ValneRa_WPF
{
	/// <summary>
	/// Interaction logic for HTMLOptions.xaml
	/// </summary>
	public partial class HTMLOptions : Window
	{
		public HTMLOptions()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Read in Window_Loaded and written in buttonOK_Click; the dialog keeps no copy of the
		/// values itself.
		/// </summary>
		public FileHandler FileHandler { get; set; }

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			this.FileHandler.CSSFileName = 
				this.textBoxStylesheetFile.Text;

			// The final else covers the fourth radio button, so if none of the first three is
			// checked the mode falls back to CreateFile.
			if (this.radioButtonNoStylesheet.IsChecked == true)
				this.FileHandler.CSSSaveMode = CssSaveMode.None;
			else if (this.radioButtonInlineStylesheet.IsChecked == true)
				this.FileHandler.CSSSaveMode = CssSaveMode.Inline;
			else if (this.radioButtonSaveInSeparateFile.IsChecked == true)
				this.FileHandler.CSSSaveMode = CssSaveMode.OverwriteFile;
			else
				this.FileHandler.CSSSaveMode = CssSaveMode.CreateFile;

			this.DialogResult = true;
			this.Close();
		}

		private void radioButtonNoStylesheet_Checked(object sender, RoutedEventArgs e)
		{
			this.EnableFilename(false);
		}

		private void radioButtonInlineStylesheet_Checked(object sender, RoutedEventArgs e)
		{
			this.EnableFilename(false);
		}

		private void radioButtonSaveInSeparateFile_Checked(object sender, RoutedEventArgs e)
		{
			this.EnableFilename(true);
		}

		private void radioButtonDoNotOverwrite_Checked(object sender, RoutedEventArgs e)
		{
			this.EnableFilename(true);
		}

		/// <summary>
		/// The label and the text box share one enabled state. The None and Inline handlers pass
		/// false, and the two separate-file handlers pass true.
		/// </summary>
		private void EnableFilename(bool enable)
		{
			this.labelStylesheetFile.IsEnabled =
				this.textBoxStylesheetFile.IsEnabled = enable;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.textBoxStylesheetFile.Text = this.FileHandler.CSSFileName;

			switch (this.FileHandler.CSSSaveMode)
			{
				case CssSaveMode.None:
					this.radioButtonNoStylesheet.IsChecked = true;
					break;

				case CssSaveMode.Inline:
					this.radioButtonInlineStylesheet.IsChecked = true;
					break;

				case CssSaveMode.OverwriteFile:
					this.radioButtonSaveInSeparateFile.IsChecked = true;
					break;

				case CssSaveMode.CreateFile:
					this.radioButtonDoNotOverwrite.IsChecked = true;
					break;
			}

		}
	}
}
