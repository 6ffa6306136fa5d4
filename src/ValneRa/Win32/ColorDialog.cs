/*
 * Shows the native color picker modally for a WPF window, starting from the caller's color and
 * writing the choice back, with one custom-color block shared by every call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace ValneRa.Win32
{
	static class ColorDialog
	{
		static IntPtr CustomColors;

		static ColorDialog()
		{
			// Sixteen four-byte entries, shared across calls so custom colors persist between
			// dialogs.
			CustomColors = Marshal.AllocHGlobal(64);
			int[] colors = new int[16];
			colors.Fill((int)0xFFFFFF);
			Marshal.Copy(colors, 0, CustomColors, 16);
		}

		public static bool? ShowDialog(ref Color color, Window owner)
		{
			WindowInteropHelper owner_helper = new WindowInteropHelper(owner);

			ChooseColorInput cc = new ChooseColorInput(); cc.dlgOwner = owner_helper.Handle;
			cc.custColors = ColorDialog.CustomColors;
			cc.Flags = CHOOSECOLOR_FLAGS.CC_FULLOPEN | CHOOSECOLOR_FLAGS.CC_RGBINIT;
			cc.rgbResult = color.ToNativeColor();

			if (PInvoke.ChooseColor(cc) != 0)
			{
				int col = cc.rgbResult;
				// Reverses ToNativeColor; the returned color is always fully opaque.
				color = ColorFromInt(col);
				return true;
			}
			return false;
		}

		static Color ColorFromInt(int col)
		{
			return new Color()
			{
				R = (byte)(col & 0xFF),
				G = (byte)((col >> 8) & 0xFF),
				B = (byte)((col >> 16) & 0xFF),
				A = (byte)0xFF
			};
		}
	}
}
