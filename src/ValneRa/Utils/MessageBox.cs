using System.Windows;

namespace ValneRa.Utils
{
    /// <summary>
    /// The system message box, read from right to left when its owner's flow direction is.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            MessageBoxOptions options = MessageBoxOptions.None;

            if (owner.FlowDirection == FlowDirection.RightToLeft)
                options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;

            return System.Windows.MessageBox.Show(owner, text, caption, buttons, image, MessageBoxResult.None, options);
        }
    }
}
