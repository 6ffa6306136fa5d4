/*
 * Packs colors into integers for native calls, and fills arrays.
 */
using System.Windows;
using System.Windows.Media;
using PImaging = System.Drawing.Imaging;

static class Extensions
{
	public static int ToNativeColor(this Color color)
	{
		// Red takes the low byte and blue bits 16-23; alpha is dropped.
		return color.B << 16 | color.G << 8 | color.R;
	}

	public static void Fill<T>(this T[] arr, T value)
	{
		for (int n = 0; n < arr.Length; n++)
		{
			arr[n] = value;
		}
	}
}
