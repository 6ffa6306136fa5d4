using System;
using System.Windows;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        /// <summary>
        /// Shows the program's name and version, the document editor's version information and
        /// whether the program runs as a 32-bit or a 64-bit process. owner must not be null; the
        /// dialog copies its FlowDirection.
        /// </summary>
        public static bool? Show(Window owner, string versionInfo)
        {
            AboutBox dlg = new AboutBox()
            {
                FlowDirection = owner.FlowDirection,
                Owner = owner
            };

            Version version = typeof(AboutBox).Assembly.GetName().Version;
            dlg._lblProduct.Content = MainWindow.ProductName + " " + version.Major + "." + version.Minor;
            dlg._lblVersionInfo.Content = versionInfo;
            dlg._lblApplicationType.Content = Environment.Is64BitProcess ? "64-bit" : "32-bit";

            return dlg.ShowDialog();
        }

        private AboutBox()
        {
            InitializeComponent();

            Title = Properties.Resources.ABOUTBOX_FORMAT_TITLE;
            _lblApplicationTypeCaption.Content = Properties.Resources.ABOUTBOX_LBL_APPLICATIONTYPE;
        }
    }
}
