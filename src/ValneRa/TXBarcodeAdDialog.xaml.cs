using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace ValneRa
{
	/// <summary>
	/// Interaction logic for TXBarcodeAdDialog.xaml
	/// </summary>
	public partial class TXBarcodeAdDialog : Window
	{
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="TXBarcodeAdDialog" /> class.
        /// </summary>
        private TXBarcodeAdDialog()
        {
            // Builds the visual tree from the XAML and wires _btnOK_Click, Window_Loaded and
            // Hyperlink_RequestNavigate; the named fields stay null until it runs.
            InitializeComponent();
        }

        #endregion Constructors 

        #region Public Methods (1) 

        /// <summary>
        /// Shows the specified owner.
        /// </summary>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <returns>
        /// A bool value representing the DialogResult of the window, or null if the window was not shown modally.
        /// </returns>
        public static bool? Show(Window owner)
        {
            // The constructor is private, so this method is the only way to create the dialog,
            // which keeps every instance owned and modal.
            TXBarcodeAdDialog adDialog = new TXBarcodeAdDialog();
            // Copies the owner's flow direction so right-to-left layouts mirror the dialog the
            // same way as the main window.
            adDialog.FlowDirection = owner.FlowDirection;
            // The owner is required for CenterOwner placement; a null owner throws on the
            // FlowDirection read above.
            adDialog.Owner = owner;

            // Closing without setting DialogResult returns false, both from OK and from Escape.
            return adDialog.ShowDialog();
        }

        #endregion Public Methods 

        #region Private Methods (3) 

        /// <summary>
        /// Handles the Click event of the _btnOK control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void _btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Replaces the placeholder title from the XAML.
            this.Title = MainWindow.ProductName;
        }

        /// <summary>
        /// Handles the RequestNavigate event of the Hyperlink control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RequestNavigateEventArgs"/> instance containing the event data.
        /// </param>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            string navigateUri = _hyperLink.NavigateUri.ToString();
            // A URL passed as the file name opens in the default browser through the shell.
            Process.Start(new ProcessStartInfo(navigateUri) { UseShellExecute = true });
            // Marks the navigation as done here so no other element tries to navigate.
            e.Handled = true;
        }

        #endregion Private Methods 
	}
}
