// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The spell-checker add-on is a separate product: its type is declared so that the programs
// compile, and nothing creates it. The programs load the add-on by reflection under its own
// assembly name, which this stand-in does not carry.
namespace TXTextControl.WPF.Proofing
{
    public class TXSpellChecker
    {
        /// <summary>The add-on's options dialog is not rebuilt: it shows nothing.</summary>
        public void OptionsDialog()
        {
        }
    }
}
