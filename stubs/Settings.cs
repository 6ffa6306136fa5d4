// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The settings a document is loaded and saved with.
namespace TXTextControl
{
    public class LoadSettings
    {
        public PDFImportSettings PDFImportSettings { get; set; }
    }

    public class SaveSettings
    {
        public string CssFileName { get; set; } = "";

        public CssSaveMode CssSaveMode { get; set; }

        public string UserPassword { get; set; } = "";

        public string MasterPassword { get; set; } = "";

        public DocumentAccessPermissions DocumentAccessPermissions { get; set; }

        public bool EmbeddableFontsOnly { get; set; }
    }
}
