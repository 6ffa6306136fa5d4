// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// Fields, targets, form fields, links, text parts and editable regions: items that stand at a
// place in the document text.
namespace TXTextControl
{
    public class TextField : IPlaced
    {
        private IItemList _list;

        public int Start { get; private set; }

        public int Length { get; private set; }

        /// <summary>Removes the field from the collection that holds it.</summary>
        public void Remove()
        {
            _list?.Delete(this);
            _list = null;
        }

        /// <summary>Shows the field: the stand-in has no scrolled view, so it puts the input position at the field.</summary>
        public void ScrollTo()
        {
            _list?.TextControl?.Select(Start, 0);
        }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            _list = list;
            Start = start;
            Length = length;
        }
    }

    public class DocumentTarget : TextField
    {
        public DocumentTarget(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string TargetName
        {
            get { return Name; }
        }
    }

    /// <summary>A table of contents: it lists the document's headings.</summary>
    public class TextTargetField : TextField
    {
        /// <summary>How many heading levels it lists, from the top.</summary>
        public int NumberOfLevels { get; set; } = 3;

        public bool ShowPageNumbers { get; set; } = true;
    }

    /// <summary>A named part of the text that a table of contents can list.</summary>
    public class TextTarget : TextField
    {
        public string Name { get; set; }
    }

    /// <summary>The number of the page it stands on.</summary>
    public class PageNumberField : TextField
    {
    }

    public class ApplicationField : TextField
    {
        internal ApplicationField(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; }

        public string Text { get; set; } = "";

        public string[] Parameters { get; internal set; } = new string[0];

        public bool Editable { get; set; } = true;

        public bool DoubledInputPosition { get; set; }

        public bool ShowActivated { get; set; }
    }

    public class SubTextPart : IPlaced
    {
        internal SubTextPart(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public int Start { get; private set; }

        public int Length { get; private set; }

        public HighlightMode HighlightMode { get; set; }

        /// <summary>The stand-in shows the whole text without a scrolled view, so there is nothing to scroll.</summary>
        public void ScrollTo()
        {
        }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            Start = start;
            Length = length;
        }
    }

    public class EditableRegion : IPlaced
    {
        private int _start;
        private int _length;

        public EditableRegion(string user, int id)
        {
            User = user;
            ID = id;
        }

        internal string User { get; }

        internal int ID { get; }

        int IPlaced.Start { get { return _start; } }

        int IPlaced.Length { get { return _length; } }

        bool IPlaced.Joins { get { return true; } }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            _start = start;
            _length = length;
        }
    }

    public class HypertextLink : TextField
    {
        public HypertextLink(string text, string target)
        {
            Text = text;
            Target = target;
        }

        public string Text { get; }

        public string Target { get; internal set; } = "";
    }

    public class DocumentLink : TextField
    {
        public DocumentLink(string text, DocumentTarget documentTarget)
        {
            Text = text;
            DocumentTarget = documentTarget;
        }

        public string Text { get; }

        public DocumentTarget DocumentTarget { get; internal set; }
    }

    public class FormField : TextField
    {
        public int EmptyWidth { get; set; }
    }

    public class SelectionFormField : FormField
    {
        public SelectionFormField(int emptyWidth)
        {
            EmptyWidth = emptyWidth;
        }

        public bool Editable { get; set; } = true;

        public string[] Items { get; set; }
    }

    public class DateFormField : FormField
    {
        public DateFormField(int emptyWidth)
        {
            EmptyWidth = emptyWidth;
        }

        /// <summary>The text the field shows while no date is picked.</summary>
        public string PlaceholderText { get; set; } = "";
    }

    public class CheckFormField : FormField
    {
        public char CheckedCharacter { get; set; } = '\u2612';

        public char UncheckedCharacter { get; set; } = '\u2610';
    }

    public class TextFormField : FormField
    {
        public TextFormField(int emptyWidth)
        {
            EmptyWidth = emptyWidth;
        }

        public string Text { get; set; } = "";
    }
}
