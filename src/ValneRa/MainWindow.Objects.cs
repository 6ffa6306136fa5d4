using System;
using System.Windows;
using TXTextControl;
using MessageBox = ValneRa.Utils.MessageBox;

namespace ValneRa
{
	public partial class MainWindow
	{
		/// <summary>
		/// Asks for a new name of the object (image, text frame, barcode or drawing) and sets it.
		/// Called from the object tab, like its SetObjectID.
		/// </summary>
		public static void SetObjectName(FrameBase obj, Window owner)
		{
			if (obj == null) return;

			var name = obj.Name;

			if (InputBoxDialog.ShowInputBox(Properties.Resources.USR_INP_FRAME_NAME_TITLE, ref name, owner))
			{
				// An exception from the name setter is reported to the user.
				try
				{
					obj.Name = name;
				}
				catch (Exception exc)
				{
					MessageBox.Show(owner, exc.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}
	}
}
