// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The document server parts: the non-visual control and the field adapters.
namespace TXTextControl
{
    /// <summary>A document without a view; the programs only read its targets.</summary>
    public class ServerTextControl
    {
        public DocumentTargetCollection DocumentTargets { get; } = new DocumentTargetCollection(null);
    }
}

namespace TXTextControl.DocumentServer.Fields
{
    public enum DialogResult
    {
        OK,
        Cancel
    }

    /// <summary>What the field adapters share: the application field they wrap.</summary>
    public abstract class FieldAdapter
    {
        protected FieldAdapter(string typeName)
            : this(new ApplicationField(typeName))
        {
        }

        protected FieldAdapter(ApplicationField applicationField)
        {
            ApplicationField = applicationField;
        }

        public ApplicationField ApplicationField { get; }

        public string TypeName
        {
            get { return ApplicationField.TypeName; }
        }

        public string Text
        {
            get { return ApplicationField.Text; }
            set { ApplicationField.Text = value; }
        }

        /// <summary>The library's field dialog is not rebuilt: it shows nothing.</summary>
        public DialogResult ShowDialog()
        {
            return DialogResult.Cancel;
        }
    }

    public class MergeField : FieldAdapter
    {
        public MergeField()
            : base("MERGEFIELD")
        {
        }

        public MergeField(ApplicationField applicationField)
            : base(applicationField)
        {
        }

        /// <summary>The field's name: its first parameter.</summary>
        public string Name
        {
            get { return ApplicationField.Parameters.Length > 0 ? ApplicationField.Parameters[0] : ""; }
        }

        public int Start
        {
            get { return ApplicationField.Start; }
        }

        public int Length
        {
            get { return ApplicationField.Length; }
        }

        /// <summary>The library's field dialog is not rebuilt: it shows nothing.</summary>
        public DialogResult ShowDialog(System.Windows.Window owner)
        {
            return DialogResult.Cancel;
        }
    }

    public class IfField : FieldAdapter
    {
        public IfField()
            : base("IF")
        {
        }

        public IfField(ApplicationField applicationField)
            : base(applicationField)
        {
        }
    }

    public class DateField : FieldAdapter
    {
        public DateField()
            : base("DATE")
        {
        }

        public DateField(ApplicationField applicationField)
            : base(applicationField)
        {
        }
    }

    public class NextField : FieldAdapter
    {
        public NextField()
            : base("NEXT")
        {
        }
    }

    public class NextIfField : FieldAdapter
    {
        public NextIfField()
            : base("NEXTIF")
        {
        }
    }

    public class IncludeText : FieldAdapter
    {
        public IncludeText()
            : base("INCLUDETEXT")
        {
        }

        public IncludeText(ApplicationField applicationField)
            : base(applicationField)
        {
        }
    }
}

namespace TXTextControl.DocumentServer.PDF
{
    // The programs import this namespace and use none of its types.
    internal static class Placeholder
    {
    }
}
