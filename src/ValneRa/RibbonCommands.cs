using System.Windows.Input;

namespace ValneRa
{
	/// <summary>
	/// Commands shared by a tab's buttons and its gallery items (local:RibbonCommands.* in XAML).
	/// </summary>
	public static class RibbonCommands
	{
		public static RoutedUICommand ObjectProperties { get; } =
			new RoutedUICommand("Properties", "ObjectProperties", typeof(RibbonCommands));

		public static RoutedUICommand SendToBack { get; } =
			new RoutedUICommand("Send to Back", "SendToBack", typeof(RibbonCommands));

		public static RoutedUICommand BringToFront { get; } =
			new RoutedUICommand("Bring to Front", "BringToFront", typeof(RibbonCommands));
	}
}
