using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using TXTextControl.WPF;

namespace ValneRa
{
    /// <summary>
    /// Extension method that puts the document editor's icon for one resource key onto a toolbar
    /// button, as RibbonExtensions does for the ribbon's controls.
    /// </summary>
    public static class ToolstripExtensions
    {
        /// <summary>
        /// Applies the small icon of a certain toolbar item to a Button or ToggleButton. A missing
        /// icon is replaced by the "dummy" icon; when there is none either, the button keeps its
        /// text.
        /// </summary>
        /// <param name="btn">toolbar button</param>
        /// <param name="txitem">TXTextControl.WPF.ToolStripItem.* reference</param>
        /// <param name="dpi">current DPI</param>
        public static void Apply(this ButtonBase btn, string txitem, float dpi)
        {
            BitmapSource icon_16 = ResourceProvider.GetSmallIcon(txitem, dpi);
            if (icon_16 == null)
            {
                icon_16 = ResourceProvider.GetSmallIcon("dummy", dpi);
            }
            if (icon_16 != null)
            {
                btn.Content = new Image() { Source = icon_16, Width = 16, Height = 16 };
            }
        }
    }
}
