using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for TXSpellAdDialog.xaml
    /// </summary>
    public partial class TXSpellAdDialog : Window
    {
        /// <summary>
        /// owner must not be null; the dialog copies its FlowDirection.
        /// </summary>
        public static Nullable<bool> Show(Window owner)
        {
            // create TXSpellAdDialog
            TXSpellAdDialog dlg = new TXSpellAdDialog()
            {
                FlowDirection = owner.FlowDirection,
                Owner = owner
            };
            
            return dlg.ShowDialog();
        }

        private TXSpellAdDialog()
        {
            InitializeComponent();
        }

        private void _btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // set title to the ProductName from the MainWindow class
            Title = MainWindow.ProductName;
        }

        private void Hyperlink_RequestNavigate(object sender,
            System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Shell execution opens the URI in the default browser.
            Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
            // A plain Window has no navigation host, so the request is marked handled here.
            e.Handled = true;
        }
    }
}
