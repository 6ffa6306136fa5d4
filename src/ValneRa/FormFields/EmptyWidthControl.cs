using System.Windows;
using System.Windows.Controls;

namespace ValneRa.FormFields
{
    /// <summary>
    /// The width a form field takes while it is empty (in twips), under its label.
    /// </summary>
    public class EmptyWidthControl : CustomNumericUpDown
    {
        public EmptyWidthControl()
        {
            UIElement numberBox = (UIElement)Content;
            Content = null;

            StackPanel panel = new StackPanel();
            panel.Children.Add(new Label { Content = Properties.Resources.LABEL_EMPTYWIDTH_TEXT });
            panel.Children.Add(numberBox);
            Content = panel;
        }
    }
}
