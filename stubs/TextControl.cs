// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The document editor as a WPF control.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TXTextControl.WPF
{
    /// <summary>
    /// Keeps the document as plain text. The selection, the caret (the input position), the
    /// editing commands and the collections work on that text; the control draws it and takes
    /// typed text. It runs at the library's lowest licence level.
    /// </summary>
    public class TextControl : Control
    {
        private const string LicenseLevelMessage =
            "This feature needs a higher licence level of the document-editor library.";

        private readonly Selection _selection;
        private readonly Stack<(string Name, string Text)> _undo = new Stack<(string Name, string Text)>();
        private readonly Stack<(string Name, string Text)> _redo = new Stack<(string Name, string Text)>();
        private string _text = "";
        private HeaderFooter _activeHeaderFooter;

        public TextControl()
        {
            _selection = new Selection(this);
            ContextMenu = new ContextMenu();
            Focusable = true;
            Background = Brushes.White;
            Frames = new FrameCollection(this);
            NewDocument("");
        }

        #region Events

        public event EventHandler Changed;
        public event EventHandler InputPositionChanged;
        public event EventHandler DocumentLoaded;
        public event EventHandler ContentsReset;
        public event EventHandler<HeaderFooterEventArgs> HeaderFooterActivated;
        public event EventHandler<HeaderFooterEventArgs> HeaderFooterDeactivated;
        public event EventHandler<SubTextPartEventArgs> SubTextPartDeleted;
        public event EventHandler TextContextMenuOpening;
        public event EventHandler<HypertextLinkEventArgs> HypertextLinkClicked;
        public event EventHandler<DocumentLinkEventArgs> DocumentLinkClicked;
#pragma warning disable CS0067 // raised on clicks on objects, and on inserting text parts and fields, which the stand-in has not
        public event EventHandler<ImageEventArgs> ImageRightClicked;
        public event EventHandler<ImageEventArgs> ImageClicked;
        public event EventHandler<ImageEventArgs> ImageDeleted;
        public event EventHandler<TextFrameEventArgs> TextFrameRightClicked;
        public event EventHandler<TextFrameEventArgs> TextFrameClicked;
        public event EventHandler<TextFrameEventArgs> TextFrameDeleted;
        public event EventHandler<TextFrameEventArgs> TextFrameDeactivated;
        public event EventHandler<TextFieldEventArgs> TextFieldCreated;
        public event EventHandler<TextFieldEventArgs> TextFieldDeleted;
        public event EventHandler<SubTextPartEventArgs> SubTextPartCreated;
#pragma warning restore CS0067

        #endregion

        #region Properties

        // Names of the bar elements (x:Name) and the resource key of a spell checker, as the XAML and code set them.
        public string ButtonBar { get; set; }
        public string RulerBar { get; set; }
        public string VerticalRulerBar { get; set; }
        public string StatusBar { get; set; }
        public string SpellChecker { get; set; }

        public string Text { get { return _text; } }

        public Selection Selection
        {
            get { return _selection; }
            set { Select(value.Start, value.Length); }
        }

        public int CaretPosition
        {
            get { return _selection.Start + _selection.Length; }
            set { Select(value, 0); }
        }

        public ListFormat ListFormat { get { return _selection.ListFormat; } }

        public NonprintingCharacters NonprintingCharacters { get; } = new NonprintingCharacters();

        /// <summary>
        /// Whether the selection may be edited: not in a read-only document; in a form field as its
        /// permission says; in a protected document only within an editable region of everyone ("")
        /// or of one of the UserNames.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                if (DocumentPermissions.ReadOnly)
                    return false;
                if (FormFields.GetItem() != null)
                    return DocumentPermissions.AllowEditingFormFields;
                return !IsDocumentProtected || EditableRegions.Contains(_selection.Start, _selection.Length, UserNames);
            }
        }
        public bool CanCharacterFormat { get { return CanEdit && DocumentPermissions.AllowFormatting; } }
        public bool CanParagraphFormat { get { return CanEdit && DocumentPermissions.AllowFormatting; } }
        public bool CanStyleFormat { get { return CanEdit && DocumentPermissions.AllowFormattingStyles; } }
        public bool CanTableFormat { get { return CanEdit && DocumentPermissions.AllowFormatting; } }
        public bool CanCopy { get { return _selection.Length > 0 && DocumentPermissions.AllowCopy; } }
        public bool CanPaste { get { return Clipboard.ContainsText(); } }
        public bool CanUndo { get { return _undo.Count > 0; } }
        public bool CanRedo { get { return _redo.Count > 0; } }
        public string UndoActionName { get { return CanUndo ? _undo.Peek().Name : ""; } }
        public string RedoActionName { get { return CanRedo ? _redo.Peek().Name : ""; } }

        /// <summary>The stand-in lays out no pages: the document is one page.</summary>
        public int Pages { get { return 1; } }

        public ViewMode ViewMode { get; set; } = ViewMode.PageView;
        public int ZoomFactor { get; set; } = 100;
        public InsertionMode InsertionMode { get; set; } = InsertionMode.Insert;
        public HeaderFooterActivationStyle HeaderFooterActivationStyle { get; set; }
        public bool TextFrameMarkerLines { get; set; }
        public bool DrawingMarkerLines { get; set; }
        public bool DocumentTargetMarkers { get; set; }
        public bool IsSpellCheckingEnabled { get; set; }
        public bool IsFormFieldValidationEnabled { get; set; }
        public bool IsFormulaCalculationEnabled { get; set; }
        public FormulaReferenceStyle FormulaReferenceStyle { get; set; } = FormulaReferenceStyle.A1;
        public bool SelectObjects { get; set; }

        // The document's permissions, protection, the users whose editable regions are open to
        // editing when it is protected, and its tracked changes.
        public DocumentPermissions DocumentPermissions { get; private set; }
        public bool IsDocumentProtected { get; set; }
        public string[] UserNames { get; set; }
        public bool IsTrackChangesEnabled { get; set; }
        public TrackedChangeCollection TrackedChanges { get; private set; }

        /// <summary>The lowest licence level has no application fields.</summary>
        public ApplicationFieldCollection ApplicationFields
        {
            get { throw new LicenseLevelException(LicenseLevelMessage); }
        }

        public TableCollection Tables { get; private set; }
        public ImageCollection Images { get; private set; }
        public TextFrameCollection TextFrames { get; private set; }
        public FrameCollection Frames { get; }
        public DrawingCollection Drawings { get; private set; }
        public SectionCollection Sections { get; private set; }
        public HypertextLinkCollection HypertextLinks { get; private set; }
        public DocumentLinkCollection DocumentLinks { get; private set; }
        public DocumentTargetCollection DocumentTargets { get; private set; }
        public FormFieldCollection FormFields { get; private set; }
        public TextFieldCollection TextFields { get; private set; }
        public TextTargetFieldCollection TextTargetFields { get; private set; }
        public TextTargetCollection TextTargets { get; private set; }
        public SubTextPartCollection SubTextParts { get; private set; }
        public EditableRegionCollection EditableRegions { get; private set; }

        #endregion

        #region Document and editing

        /// <summary>Reads the file's text, whatever the stream type, as a new document.</summary>
        public void Load(string path, StreamType streamType)
        {
            NewDocument(File.ReadAllText(path));
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The settings only shape what plain text lacks, so the stand-in loads the text.</summary>
        public void Load(string path, StreamType streamType, LoadSettings loadSettings)
        {
            Load(path, streamType);
        }

        /// <summary>Writes the document's text, whatever the stream type.</summary>
        public void Save(string path, StreamType streamType)
        {
            File.WriteAllText(path, _text);
        }

        /// <summary>The settings only shape what plain text lacks (styles, PDF security), so the stand-in writes the text.</summary>
        public void Save(string path, StreamType streamType, SaveSettings saveSettings)
        {
            Save(path, streamType);
        }

        /// <summary>
        /// A text break is a line break in the stand-in's text; page and column breaks are form
        /// feeds, as it lays out no pages or columns.
        /// </summary>
        public void InsertBreak(BreakKind breakKind)
        {
            ReplaceSelection(breakKind == BreakKind.TextBreak ? "\n" : "\f", "Insert Break");
        }

        public void ResetContents()
        {
            NewDocument("");
            ContentsReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Selects the range, kept within the text.</summary>
        public void Select(int start, int length)
        {
            start = Math.Max(0, Math.Min(start, _text.Length));
            length = Math.Max(0, Math.Min(length, _text.Length - start));
            if (start == _selection.Start && length == _selection.Length)
                return;
            _selection.Move(start, length);
            InvalidateVisual();
            InputPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectAll()
        {
            Select(0, _text.Length);
        }

        public void Undo()
        {
            if (CanUndo)
                SetText(Step(_undo, _redo), CaretPosition);
        }

        public void Redo()
        {
            if (CanRedo)
                SetText(Step(_redo, _undo), CaretPosition);
        }

        public void Copy()
        {
            if (CanCopy)
                Clipboard.SetText(_selection.Text);
        }

        public void Cut()
        {
            if (!CanCopy)
                return;
            Copy();
            ReplaceSelection("", "Cut");
        }

        public void Paste()
        {
            if (CanPaste)
                ReplaceSelection(Clipboard.GetText(), "Paste");
        }

        /// <summary>Deletes the selected text.</summary>
        public void Clear()
        {
            if (_selection.Length > 0)
                ReplaceSelection("", "Delete");
        }

        public PageCollection GetPages()
        {
            return new PageCollection(Pages, Sections.GetItem().Number);
        }

        /// <summary>The version of this stand-in.</summary>
        public string GetVersionInfo()
        {
            return typeof(TextControl).Assembly.GetName().Version.ToString();
        }

        #endregion

        #region The library's dialogs

        // The library's own dialogs are not rebuilt: they show nothing and return Cancel.
        public DialogResult FontDialog() { return DialogResult.Cancel; }
        public DialogResult ParagraphFormatDialog() { return DialogResult.Cancel; }
        public DialogResult ListFormatDialog() { return DialogResult.Cancel; }
        public DialogResult TabDialog() { return DialogResult.Cancel; }
        public DialogResult SectionFormatDialog(int tabIndex) { return DialogResult.Cancel; }
        public DialogResult FormattingStylesDialog() { return DialogResult.Cancel; }
        public DialogResult ImageAttributesDialog() { return DialogResult.Cancel; }
        public DialogResult TextFrameAttributesDialog() { return DialogResult.Cancel; }
        public DialogResult DrawingLayoutDialog() { return DialogResult.Cancel; }
        public DialogResult BarcodeLayoutDialog() { return DialogResult.Cancel; }
        public DialogResult TableFormatDialog() { return DialogResult.Cancel; }
        public DialogResult TableFormatDialog(int tabIndex) { return DialogResult.Cancel; }
        public void LanguageDialog() { }
        public DialogResult SymbolDialog() { return DialogResult.Cancel; }
        public void SpellCheckDialog() { }
        public void ManageConditionalInstructionsDialog() { }
        public void Find() { }
        public void Replace() { }

        /// <summary>The print dialog is not rebuilt, and the stand-in lays out no pages to print.</summary>
        public void Print(string documentName, bool showDialog) { }

        #endregion

        #region Drawing and typing

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
            if (_text.Length == 0)
                return;
            FormattedText text = LayOut();
            if (_selection.Length > 0)
                drawingContext.DrawGeometry(SystemColors.HighlightBrush, null,
                    text.BuildHighlightGeometry(new Point(), _selection.Start, _selection.Length));
            drawingContext.DrawText(text, new Point());
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            // A right click on an image or text frame at the input position is the program's to
            // answer with its own menu; on text the control's menu opens.
            if (ImageRightClicked != null && Images.GetItem() != null)
            {
                e.Handled = true;
                ImageRightClicked(this, new ImageEventArgs());
            }
            else if (TextFrameRightClicked != null && TextFrames.GetItem() != null)
            {
                e.Handled = true;
                TextFrameRightClicked(this, new TextFrameEventArgs());
            }
            else
                TextContextMenuOpening?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Focus();
            // A click on a link's text raises the link's event.
            Point point = e.GetPosition(this);
            FormattedText text = LayOut();
            HypertextLink hypertextLink = DrawnAt(text, HypertextLinks.List, point);
            DocumentLink documentLink = DrawnAt(text, DocumentLinks.List, point);
            if (hypertextLink != null)
                HypertextLinkClicked?.Invoke(this, new HypertextLinkEventArgs(hypertextLink));
            else if (documentLink != null)
                DocumentLinkClicked?.Invoke(this, new DocumentLinkEventArgs(documentLink));
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            string text = e.Text == "\r" ? "\n" : e.Text;
            if (text.Length == 0 || (char.IsControl(text[0]) && text != "\n" && text != "\t"))
                return;
            if (InsertionMode == InsertionMode.Overwrite && _selection.Length == 0 && CaretPosition < _text.Length)
                _selection.Move(CaretPosition, 1);
            ReplaceSelection(text, "Typing");
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                int start = e.Key == Key.Back ? CaretPosition - 1 : CaretPosition;
                bool oneCharacter = _selection.Length == 0 && start >= 0 && start < _text.Length;
                if (oneCharacter)
                    _selection.Move(start, 1);
                bool tracked = IsTrackChangesEnabled && CanEdit;
                Clear();
                // A tracked deletion keeps the character, marked deleted: the caret goes past it
                // for Delete and before it for Backspace, so that the next press marks the next one.
                if (oneCharacter && tracked)
                    CaretPosition = e.Key == Key.Delete ? start + 1 : start;
                e.Handled = true;
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                CaretPosition += e.Key == Key.Left ? -1 : 1;
                e.Handled = true;
            }
        }

        #endregion

        #region Stand-in internals

        /// <summary>The item lists of the document's collections, which move with each edit.</summary>
        internal List<IItemList> ItemLists { get; } = new List<IItemList>();

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The text laid out as the control draws it.</summary>
        private FormattedText LayOut()
        {
            FormattedText text = new FormattedText(_text, CultureInfo.CurrentCulture, FlowDirection,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            text.MaxTextWidth = Math.Max(1, ActualWidth);
            return text;
        }

        /// <summary>The item of the list whose text, laid out as text, is drawn at the point, or null.</summary>
        private T DrawnAt<T>(FormattedText text, ItemList<T> list, Point point) where T : class, IPlaced
        {
            return list.Find(item => item.Length > 0 && item.Start + item.Length <= _text.Length
                && text.BuildHighlightGeometry(new Point(), item.Start, item.Length)?.FillContains(point) == true);
        }

        internal void ActivateHeaderFooter(HeaderFooter headerFooter)
        {
            if (headerFooter == _activeHeaderFooter)
                return;
            DeactivateHeaderFooter(_activeHeaderFooter);
            _activeHeaderFooter = headerFooter;
            HeaderFooterActivated?.Invoke(this, new HeaderFooterEventArgs(headerFooter));
        }

        internal void DeactivateHeaderFooter(HeaderFooter headerFooter)
        {
            if (headerFooter == null || headerFooter != _activeHeaderFooter)
                return;
            _activeHeaderFooter = null;
            HeaderFooterDeactivated?.Invoke(this, new HeaderFooterEventArgs(headerFooter));
        }

        internal void OnSubTextPartDeleted(SubTextPartEventArgs e)
        {
            SubTextPartDeleted?.Invoke(this, e);
        }

        /// <summary>Starts a document with the text and none of the old one's objects.</summary>
        private void NewDocument(string text)
        {
            _undo.Clear();
            _redo.Clear();
            DeactivateHeaderFooter(_activeHeaderFooter);
            ItemLists.Clear();
            Tables = new TableCollection(this);
            Images = new ImageCollection(this);
            TextFrames = new TextFrameCollection(this);
            Drawings = new DrawingCollection(this);
            Sections = new SectionCollection(this);
            HypertextLinks = new HypertextLinkCollection(this);
            DocumentLinks = new DocumentLinkCollection(this);
            DocumentTargets = new DocumentTargetCollection(this);
            FormFields = new FormFieldCollection(this);
            TextFields = new TextFieldCollection(this);
            TextTargetFields = new TextTargetFieldCollection(this);
            TextTargets = new TextTargetCollection(this);
            SubTextParts = new SubTextPartCollection(this);
            EditableRegions = new EditableRegionCollection(this);
            DocumentPermissions = new DocumentPermissions();
            IsDocumentProtected = false;
            UserNames = new string[0];
            IsTrackChangesEnabled = false;
            TrackedChanges = new TrackedChangeCollection(this);
            SetText(text, 0);
        }

        /// <summary>Replaces the selection with the text as one step that Undo takes back.</summary>
        internal void ReplaceSelection(string text, string actionName)
        {
            if (!CanEdit)
                return;
            int start = _selection.Start;
            _undo.Push((actionName, _text));
            _redo.Clear();
            // While changes are tracked, the selected text stays (marked deleted) and the new text follows it.
            int at = IsTrackChangesEnabled ? start + _selection.Length : start;
            int removed = IsTrackChangesEnabled ? 0 : _selection.Length;
            MoveItems(at, removed, text.Length);
            int caret = IsTrackChangesEnabled ? TrackedChanges.Record(start, _selection.Length, at, text.Length) : start + text.Length;
            SetText(_text.Remove(at, removed).Insert(at, text), caret);
        }

        /// <summary>Removes text, untracked, as one step that Undo takes back: accepting a deletion or rejecting an insertion.</summary>
        internal void RemoveText(int start, int length, string actionName)
        {
            start = Math.Min(start, _text.Length);
            length = Math.Min(length, _text.Length - start);
            _undo.Push((actionName, _text));
            _redo.Clear();
            MoveItems(start, length, 0);
            SetText(_text.Remove(start, length), start);
        }

        /// <summary>Moves every collection's items over an edit; a tracked change left with no text goes.</summary>
        private void MoveItems(int at, int removed, int inserted)
        {
            foreach (IItemList list in ItemLists)
                list.Adjust(at, removed, inserted);
            TrackedChanges.RemoveEmpty();
        }

        /// <summary>Takes the last step off one stack, keeps the current text on the other and returns the step's text.</summary>
        private string Step(Stack<(string Name, string Text)> from, Stack<(string Name, string Text)> to)
        {
            (string Name, string Text) step = from.Pop();
            to.Push((step.Name, _text));
            return step.Text;
        }

        private void SetText(string text, int caret)
        {
            _text = text;
            _selection.Move(Math.Min(caret, text.Length), 0);
            InvalidateVisual();
            Changed?.Invoke(this, EventArgs.Empty);
            InputPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
