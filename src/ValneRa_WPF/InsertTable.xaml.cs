using System.Windows;

using TXTextControl.WPF;

namespace ValneRa_WPF
{
	/// <summary>
	/// Inserts a table of the given number of rows and columns at the input position.
	/// </summary>
	public partial class InsertTable : Window
	{
		private TextControl _textControl;

		public InsertTable()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Must be set before the dialog is shown; the dialog is centred on the control's window.
		/// </summary>
		public TextControl TextControlMain
		{
			set
			{
				_textControl = value;
				this.Owner = Window.GetWindow(value);
			}
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// The dialog stays open until both numbers are whole numbers above zero.
			int rows, columns;
			if (!int.TryParse(this.textBoxRows.Text, out rows) || rows < 1
				|| !int.TryParse(this.textBoxColumns.Text, out columns) || columns < 1)
				return;

			this.DialogResult = _textControl.Tables.Add(rows, columns);
		}
	}
}
