/*
 * Lets the user edit the checked and unchecked characters of a CheckFormField. The constructor
 * that takes a field copies both characters into two string dependency properties and sets the
 * window as its own data context, so the window's bindings edit those strings. The OK handler
 * writes the first character of each string back to the field and closes with a true dialog
 * result. A multi-value converter returns false when any bound value is a boolean true, and true
 * otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;

namespace ValneRa.FormFields
{
    /// <summary>
    /// Interaction logic for CheckFormFieldDialog.xaml
    /// </summary>
    public partial class CheckFormFieldDialog : Window
    {
        /// <summary>
        /// The field being edited. Only the constructor that takes a field sets it, and the OK
        /// handler writes to it, so the dialog must be built with that constructor.
        /// </summary>
        TXTextControl.CheckFormField m_field;

        /// <summary>
        /// Registered with an empty default, so the text stays empty until the constructor copies
        /// the field's character into it.
        /// </summary>
        public static readonly DependencyProperty UncheckedSymbolProperty =
            DependencyProperty.Register("UncheckedSymbol", typeof(String), typeof(CheckFormFieldDialog), new PropertyMetadata(""));

        public String UncheckedSymbol
        {
            get { return (string)GetValue(UncheckedSymbolProperty); }
            set { SetValue(UncheckedSymbolProperty, value); }
        }

        public static readonly DependencyProperty CheckedSymbolProperty =
            DependencyProperty.Register("CheckedSymbol", typeof(String), typeof(CheckFormFieldDialog), new PropertyMetadata(""));

        public String CheckedSymbol
        {
            get { return (string)GetValue(CheckedSymbolProperty); }
            set { SetValue(CheckedSymbolProperty, value); }
        }

        public CheckFormFieldDialog()
        {
            InitializeComponent();
        }

        public CheckFormFieldDialog(TXTextControl.CheckFormField field)
            : this()
        {
            InitializeComponent();
            m_field = field;
            // Each char becomes a one-character string so text bindings can edit it; for example,
            // 'x' becomes "x".
            this.UncheckedSymbol = m_field.UncheckedCharacter.ToString();
            this.CheckedSymbol = m_field.CheckedCharacter.ToString();
            // Bindings in the window's markup resolve against the window's own properties, such as
            // CheckedSymbol.
            this.DataContext = this;
        }

        /// <summary>
        /// Only the first character of each text is written back; for example, "xy" stores 'x'.
        /// While either text is empty, OK leaves the dialog open.
        /// </summary>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(this.CheckedSymbol) || String.IsNullOrEmpty(this.UncheckedSymbol))
                return;
            m_field.CheckedCharacter = this.CheckedSymbol[0];
            m_field.UncheckedCharacter = this.UncheckedSymbol[0];
            this.DialogResult = true;
            this.Close();
        }
    }

    public class InverseAndBooleansToBooleanConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any boolean true makes the result false, and non-boolean or false values are
            // ignored. For example, {false, "a"} gives true, {false, true} gives false, and an
            // empty array gives true.
            if (values.Length > 0)
            {
                foreach (object value in values)
                {
                    if (value is bool && ((bool)value) == true)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way use is supported; converting back throws.
            throw new NotSupportedException();
        }
    }
}
