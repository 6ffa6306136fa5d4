/*
 * A modal dialog: ShowModal builds it with the private constructor, ties it to an owner window and
 * blocks until it closes. The OK button closes it, and its hyperlink opens in the system's default
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace ValneRa
{
    public partial class TXSpellAd : System.Windows.Window
    {
        #region " Show Dialog "
            public static void ShowModal(Window owner)
            {
                TXSpellAd dlg = new TXSpellAd();
                dlg.Owner = owner;

                // Copies the owner's flow direction so right-to-left layouts carry over to the
                // dialog.
                dlg.FlowDirection = owner.FlowDirection;

                dlg.ShowDialog();
            }
            private TXSpellAd()
            {
                InitializeComponent();
            }

            private void _btnOK_Click(object sender, RoutedEventArgs e)
            {
                this.Close();
            }

            private void Window_Loaded(object sender, RoutedEventArgs e)
            {
                this.Title = MainWindow.ProductName;
            }

            private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
            {
                string url = _hyperLink.NavigateUri.ToString();
                // UseShellExecute lets the shell open the address with its associated handler
                // instead of running it as a program.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                // Marks the event handled so the hyperlink itself does no further navigation.
                e.Handled = true;
            }
            #endregion
    }
}
