/*
 * Shows a modal dialog for picking a maximum row count. The spinner starts at the
 * MergePreviewMaxRows setting, and the value is written back to that setting only when the user
 * confirms with OK.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValneRa
{
	/// <summary>
	/// Interaction logic for LimitPreviewDataDialog.xaml
	/// </summary>
	public partial class LimitPreviewDataDialog : Window
	{
		private LimitPreviewDataDialog()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Returns the chosen maximum after storing it, or 0 when the dialog closes without OK.
		/// FlowDirection is copied so that the dialog follows the owner's layout direction.
		/// </summary>
		internal static int Show(Window owner) 
		{
			LimitPreviewDataDialog form = new LimitPreviewDataDialog();

			form.FlowDirection = owner.FlowDirection;
			form.Owner = owner;
			
			if (form.ShowDialog() == true) 
			{
				int max = form.m_spinnerMax.Value;
				Properties.Settings.Default.MergePreviewMaxRows = max;
				return max;
			}

			return 0; // Canceled
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			m_spinnerMax.Value = Properties.Settings.Default.MergePreviewMaxRows;
		}

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the window and makes ShowDialog return true.
            DialogResult = true;
        }
	}	
}
