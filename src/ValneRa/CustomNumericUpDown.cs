using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ValneRa
{
    /// <summary>
    /// A box for a whole number with up and down buttons. The value does not go below 0; typed
    /// text that is not a number leaves it unchanged.
    /// </summary>
    public class CustomNumericUpDown : UserControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(CustomNumericUpDown),
                new PropertyMetadata(0, OnValueChanged, (d, value) => System.Math.Max(0, (int)value)));

        TextBox m_textBox = new TextBox();

        public CustomNumericUpDown()
        {
            RepeatButton up = new RepeatButton { Content = "\u25B2", FontSize = 6 };
            up.Click += (sender, e) => Value++;
            RepeatButton down = new RepeatButton { Content = "\u25BC", FontSize = 6 };
            down.Click += (sender, e) => Value--;

            StackPanel buttons = new StackPanel();
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            DockPanel.SetDock(buttons, Dock.Right);

            m_textBox.Text = "0";
            m_textBox.MinWidth = 50;
            m_textBox.VerticalContentAlignment = VerticalAlignment.Center;
            m_textBox.TextChanged += (sender, e) =>
            {
                int value;
                if (int.TryParse(m_textBox.Text, out value))
                    Value = value;
            };
            // On leaving the box, text that was not taken shows the value again.
            m_textBox.LostFocus += (sender, e) => m_textBox.Text = Value.ToString();

            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(m_textBox);
            Content = panel;
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomNumericUpDown)d).m_textBox.Text = e.NewValue.ToString();
        }
    }
}
