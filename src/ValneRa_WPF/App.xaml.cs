using System.Windows;

namespace ValneRa_WPF
{
	/// <summary>
	/// Starts the program with its main window (StartupUri in App.xaml).
	/// </summary>
	public partial class App : Application
	{
	}
}
