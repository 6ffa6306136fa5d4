// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The bars that go with the TextControl (empty controls), the result of the library's dialogs,
// and the provider of the library's icons and texts.
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace TXTextControl.WPF
{
    public class ButtonBar : Control
    {
    }

    public class RulerBar : Control
    {
    }

    public class StatusBar : Control
    {
    }

    public enum DialogResult
    {
        OK,
        Cancel
    }

    /// <summary>
    /// Icons and texts of the library's toolbar items by item name. The stand-in carries none:
    /// icons are null (blank) and texts are empty.
    /// </summary>
    public static class ResourceProvider
    {
        public static BitmapSource GetSmallIcon(string item, float dpi)
        {
            return null;
        }

        public static BitmapSource GetLargeIcon(string item, float dpi)
        {
            return null;
        }

        public static string GetToolTipTitle(string item)
        {
            return "";
        }

        public static string GetToolTipDescription(string item)
        {
            return "";
        }

        public static string GetText(string item)
        {
            return "";
        }

        public static string GetKeyTip(string item)
        {
            return "";
        }
    }
}
