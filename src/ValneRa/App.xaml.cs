using System.Windows;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The main window has no XAML of its own: its constructor builds it in code. The flow
            // direction that SetFlowDirectionTo saved takes effect here, at the start.
            ValneRa.MainWindow mainWindow = new ValneRa.MainWindow();
            mainWindow.FlowDirection = ValneRa.Properties.Settings.Default.FlowDirection;
            mainWindow.Show();
        }
    }
}
