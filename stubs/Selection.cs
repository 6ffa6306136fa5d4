// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The selection and the formatting reached through it.
namespace TXTextControl
{
    /// <summary>
    /// A range of the document text. The TextControl's own Selection is live: setting Start or
    /// Length on it moves the control's selection. One made with the constructor is a plain value
    /// that selects when it is assigned to TextControl.Selection.
    /// </summary>
    public class Selection
    {
        private readonly WPF.TextControl _textControl;
        private int _start;
        private int _length;

        public Selection(int start, int length)
        {
            _start = start;
            _length = length;
        }

        internal Selection(WPF.TextControl textControl)
        {
            _textControl = textControl;
        }

        public int Start
        {
            get { return _start; }
            set { if (_textControl != null) _textControl.Select(value, _length); else _start = value; }
        }

        public int Length
        {
            get { return _length; }
            set { if (_textControl != null) _textControl.Select(_start, value); else _length = value; }
        }

        public string Text
        {
            get { return _textControl == null ? "" : _textControl.Text.Substring(_start, _length); }
        }

        // The stand-in keeps one format for the text it holds, so the formatting lives here.
        public ListFormat ListFormat { get; } = new ListFormat();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        public System.Drawing.Color ForeColor { get; set; } = System.Drawing.Color.Black;

        public System.Drawing.Color TextBackColor { get; set; } = System.Drawing.Color.White;

        /// <summary>Replaces the selection with the file's text, so it is inserted at the input position.</summary>
        public void Load(string path, StreamType streamType)
        {
            _textControl?.ReplaceSelection(System.IO.File.ReadAllText(path), "Insert File");
        }

        public void IncreaseIndent()
        {
            ListFormat.LeftIndent += ListFormat.HangingIndent;
        }

        public void DecreaseIndent()
        {
            ListFormat.LeftIndent = System.Math.Max(0, ListFormat.LeftIndent - ListFormat.HangingIndent);
        }

        /// <summary>Sets the range without going through the control (the control calls this).</summary>
        internal void Move(int start, int length)
        {
            _start = start;
            _length = length;
        }
    }

    public class ListFormat
    {
        public ListType Type { get; set; } = ListType.NoList;

        public NumberFormat NumberFormat { get; set; } = NumberFormat.None;

        public int Level { get; set; } = 1;

        /// <summary>Indents in twips.</summary>
        public int LeftIndent { get; set; }

        public int HangingIndent { get; set; } = 360;
    }

    public class ParagraphFormat
    {
        public HorizontalAlignment Alignment { get; set; } = HorizontalAlignment.Left;
    }

    public class NonprintingCharacters
    {
        public bool Visible { get; set; }
    }
}
