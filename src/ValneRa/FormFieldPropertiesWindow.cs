using System.Windows;
using TXTextControl;

namespace ValneRa
{
    /// <summary>
    /// The properties of a form field, opened from the text control's context menu. Showing it
    /// shows the property dialog of the field's type, as "Format | Form Fields | Properties" does.
    /// </summary>
    public class FormFieldPropertiesWindow : Window
    {
        TXTextControl.WPF.TextControl m_textControl;
        FormField m_field;

        public FormFieldPropertiesWindow(TXTextControl.WPF.TextControl textControl, FormField field)
        {
            m_textControl = textControl;
            m_field = field;
        }

        /// <summary>
        /// Shows the dialog for the field's type in place of this window. The first matching type
        /// decides; a field of any other type gets no dialog and the result is false.
        /// </summary>
        public new bool? ShowDialog()
        {
            Window propertyDialog = null;

            if (m_field is SelectionFormField)
                propertyDialog = new FormFields.SelectionFormFieldDialog((SelectionFormField)m_field);
            else if (m_field is TextFormField)
                propertyDialog = new FormFields.TextFormFieldDialog((TextFormField)m_field);
            else if (m_field is CheckFormField)
                propertyDialog = new FormFields.CheckFormFieldDialog((CheckFormField)m_field);
            else if (m_field is DateFormField)
                propertyDialog = new FormFields.DateFormFieldDialog((DateFormField)m_field);

            if (propertyDialog == null)
                return false;

            propertyDialog.Owner = Window.GetWindow(m_textControl);
            propertyDialog.FlowDirection = m_textControl.FlowDirection;
            return propertyDialog.ShowDialog();
        }
    }
}
