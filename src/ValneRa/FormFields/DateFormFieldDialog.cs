namespace ValneRa.FormFields
{
    /// <summary>
    /// The text form field dialog for a date form field: its text is the placeholder the field
    /// shows while no date is picked. A field without one gets the default proposed.
    /// </summary>
    public class DateFormFieldDialog : TextFormFieldDialog
    {
        TXTextControl.DateFormField m_dateField;

        public DateFormFieldDialog(TXTextControl.DateFormField field)
            : base(field, string.IsNullOrEmpty(field.PlaceholderText)
                ? Properties.Resources.DATEFORMFIELD_DLG_PLACEHOLDER_DEFAULT : field.PlaceholderText)
        {
            m_dateField = field;
            this.Title = Properties.Resources.DATEFORMFIELD_DLG_TITLE;
            m_lblText.Content = "Placeholder text:";
        }

        protected override void ApplyText(string text)
        {
            m_dateField.PlaceholderText = text;
        }
    }
}
