namespace ValneRa_WPF
{
	/// <summary>
	/// Converts between the colours of the document editor (System.Drawing) and of WPF.
	/// </summary>
	public static class ColorUtils
	{
		public static System.Windows.Media.Color FromSystemDrawingColor(System.Drawing.Color color)
		{
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static System.Drawing.Color FromWindowsMediaColor(System.Windows.Media.Color color)
		{
			return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
