using System.Windows;
using System.Windows.Media;

namespace ValneRa_WPF
{
	/// <summary>
	/// Picks an opaque colour from its red, green and blue parts.
	/// </summary>
	public partial class ColorPicker : Window
	{
		public ColorPicker()
		{
			this.InitializeComponent();
			this.Owner = Application.Current.MainWindow;
		}

		public Color SelectedColor
		{
			get { return Color.FromRgb((byte)this.sliderRed.Value, (byte)this.sliderGreen.Value, (byte)this.sliderBlue.Value); }
			set
			{
				this.sliderRed.Value = value.R;
				this.sliderGreen.Value = value.G;
				this.sliderBlue.Value = value.B;
			}
		}

		private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Raised while InitializeComponent builds the sliders, before the preview exists.
			if (this.rectanglePreview != null)
				this.rectanglePreview.Fill = new SolidColorBrush(this.SelectedColor);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
