// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The TextControl's collections. Each holds what is added to it; GetItem returns the item at the
// input position or null; enumerating goes over a copy, so callers may remove items meanwhile.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TXTextControl
{
    public class ApplicationFieldCollection : IEnumerable<ApplicationField>
    {
        private readonly ItemList<ApplicationField> _list;

        internal ApplicationFieldCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<ApplicationField>(textControl);
        }

        public ApplicationField GetItem()
        {
            return _list.GetItem();
        }

        public void Add(ApplicationField applicationField)
        {
            _list.AddAt(applicationField);
        }

        public void Remove(ApplicationField applicationField)
        {
            _list.Delete(applicationField);
        }

        /// <summary>The stand-in keeps no field text apart from the field, so the flag changes nothing.</summary>
        public void Remove(ApplicationField applicationField, bool keepText)
        {
            _list.Delete(applicationField);
        }

        public IEnumerator<ApplicationField> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ImageCollection
    {
        internal ImageCollection(WPF.TextControl textControl)
        {
            List = new ItemList<Image>(textControl);
        }

        internal ItemList<Image> List { get; }

        public Image GetItem()
        {
            return List.GetItem();
        }

        /// <summary>Adds the image at the text position (-1: the input position).</summary>
        public void Add(Image image, HorizontalAlignment alignment, int textPosition, ImageInsertionMode insertionMode)
        {
            FrameBase.Add(List, image, alignment, textPosition, (FrameInsertionMode)insertionMode);
        }
    }

    public class TextFrameCollection
    {
        internal TextFrameCollection(WPF.TextControl textControl)
        {
            List = new ItemList<TextFrame>(textControl);
        }

        internal ItemList<TextFrame> List { get; }

        public TextFrame GetItem()
        {
            return List.GetItem();
        }

        /// <summary>Adds the text frame at the text position (-1: the input position).</summary>
        public void Add(TextFrame textFrame, HorizontalAlignment alignment, int textPosition, TextFrameInsertionMode insertionMode)
        {
            FrameBase.Add(List, textFrame, alignment, textPosition, (FrameInsertionMode)insertionMode);
        }
    }

    public class DrawingCollection
    {
        internal DrawingCollection(WPF.TextControl textControl)
        {
            List = new ItemList<DataVisualization.DrawingFrame>(textControl);
        }

        internal ItemList<DataVisualization.DrawingFrame> List { get; }

        public DataVisualization.DrawingFrame GetItem()
        {
            return List.GetItem();
        }

        /// <summary>Adds the drawing at the text position (-1: the input position).</summary>
        public void Add(DataVisualization.DrawingFrame drawing, HorizontalAlignment alignment, int textPosition, FrameInsertionMode insertionMode)
        {
            FrameBase.Add(List, drawing, alignment, textPosition, insertionMode);
        }
    }

    /// <summary>All frames of the document: images, text frames and drawings.</summary>
    public class FrameCollection
    {
        private readonly WPF.TextControl _textControl;

        internal FrameCollection(WPF.TextControl textControl)
        {
            _textControl = textControl;
        }

        public FrameBase GetItem()
        {
            return (FrameBase)_textControl.Images.List.GetItem()
                ?? (FrameBase)_textControl.TextFrames.List.GetItem()
                ?? _textControl.Drawings.List.GetItem();
        }
    }

    public class HypertextLinkCollection
    {
        private readonly ItemList<HypertextLink> _list;

        internal HypertextLinkCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<HypertextLink>(textControl);
        }

        internal ItemList<HypertextLink> List
        {
            get { return _list; }
        }

        public bool CanAdd
        {
            get { return _list.CanAdd; }
        }

        public HypertextLink GetItem()
        {
            return _list.GetItem();
        }

        /// <summary>Puts the link's text in place of the selection, with the link over it.</summary>
        public void Add(HypertextLink hypertextLink)
        {
            _list.AddText(hypertextLink, hypertextLink.Text, "Insert Hyperlink");
        }
    }

    public class DocumentLinkCollection
    {
        private readonly ItemList<DocumentLink> _list;

        internal DocumentLinkCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<DocumentLink>(textControl);
        }

        internal ItemList<DocumentLink> List
        {
            get { return _list; }
        }

        public DocumentLink GetItem()
        {
            return _list.GetItem();
        }

        /// <summary>Puts the link's text in place of the selection, with the link over it.</summary>
        public void Add(DocumentLink documentLink)
        {
            _list.AddText(documentLink, documentLink.Text, "Insert Hyperlink");
        }
    }

    public class DocumentTargetCollection : IEnumerable<DocumentTarget>
    {
        private readonly ItemList<DocumentTarget> _list;

        internal DocumentTargetCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<DocumentTarget>(textControl);
        }

        public bool CanAdd
        {
            get { return _list.CanAdd; }
        }

        public DocumentTarget GetItem()
        {
            return _list.GetItem();
        }

        public void Add(DocumentTarget documentTarget)
        {
            _list.AddAt(documentTarget);
        }

        public void Remove(DocumentTarget documentTarget)
        {
            _list.Delete(documentTarget);
        }

        public IEnumerator<DocumentTarget> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class FormFieldCollection : IEnumerable<FormField>
    {
        private readonly ItemList<FormField> _list;

        internal FormFieldCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<FormField>(textControl);
        }

        public bool CanAdd
        {
            get { return _list.CanAdd; }
        }

        public FormField GetItem()
        {
            return _list.GetItem();
        }

        public void Add(FormField formField)
        {
            _list.AddAt(formField);
        }

        public void Remove(FormField formField)
        {
            _list.Delete(formField);
        }

        public IEnumerator<FormField> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>All text fields of the document, tables of contents among them.</summary>
    public class TextFieldCollection : IEnumerable<TextField>
    {
        private readonly ItemList<TextField> _list;

        internal TextFieldCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<TextField>(textControl);
        }

        internal ItemList<TextField> List
        {
            get { return _list; }
        }

        public TextField GetItem()
        {
            return _list.GetItem();
        }

        /// <summary>Adds the field at the input position.</summary>
        public void Add(TextField textField)
        {
            _list.AddAt(textField);
        }

        /// <summary>
        /// Brings a table of contents up to date. The stand-in's plain text has no headings, so
        /// there are no entries to update.
        /// </summary>
        public void UpdateTextTargetFields(TextTargetField textTargetField)
        {
        }

        public IEnumerator<TextField> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The tables of contents among the document's text fields.</summary>
    public class TextTargetFieldCollection : IEnumerable<TextTargetField>
    {
        private readonly WPF.TextControl _textControl;

        internal TextTargetFieldCollection(WPF.TextControl textControl)
        {
            _textControl = textControl;
        }

        public TextTargetField GetItem()
        {
            return _textControl.TextFields.List.GetItem<TextTargetField>();
        }

        /// <summary>Adds the table of contents at the input position.</summary>
        public void Add(TextTargetField textTargetField)
        {
            _textControl.TextFields.Add(textTargetField);
        }

        public IEnumerator<TextTargetField> GetEnumerator()
        {
            return new List<TextField>(_textControl.TextFields.List).OfType<TextTargetField>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TextTargetCollection : IEnumerable<TextTarget>
    {
        private readonly ItemList<TextTarget> _list;

        internal TextTargetCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<TextTarget>(textControl);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator<TextTarget> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SubTextPartCollection : IEnumerable<SubTextPart>
    {
        private readonly ItemList<SubTextPart> _list;

        internal SubTextPartCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<SubTextPart>(textControl);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Removes the part and raises SubTextPartDeleted. The stand-in keeps no text apart from
        /// the part, so the flags change nothing.
        /// </summary>
        public void Remove(SubTextPart subTextPart, bool removeText, bool removeNested)
        {
            if (_list.Remove(subTextPart))
                _list.TextControl.OnSubTextPartDeleted(new SubTextPartEventArgs());
        }

        public IEnumerator<SubTextPart> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class EditableRegionCollection
    {
        private readonly ItemList<EditableRegion> _list;

        internal EditableRegionCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<EditableRegion>(textControl);
        }

        /// <summary>Adds the region over the current selection.</summary>
        public void Add(EditableRegion editableRegion)
        {
            Selection selection = _list.TextControl.Selection;
            _list.Put(editableRegion, selection.Start, selection.Length);
        }

        /// <summary>
        /// Removes the user's region that overlaps the selection (selectionOnly: only the selected
        /// part of it, the parts before and after stay) or the whole region that holds the input
        /// position, and returns it; null if the user has none there.
        /// </summary>
        public EditableRegion Remove(bool selectionOnly, string user)
        {
            Selection selection = _list.TextControl.Selection;
            int from = selectionOnly ? selection.Start : _list.TextControl.CaretPosition;
            int to = selectionOnly ? selection.Start + selection.Length : from;
            EditableRegion region = _list.Find(item => item.User == user
                && ((IPlaced)item).Start <= to && from <= ((IPlaced)item).Start + ((IPlaced)item).Length);
            if (region != null)
                _list.Remove(region);
            if (region != null && selectionOnly)
            {
                int start = ((IPlaced)region).Start, end = start + ((IPlaced)region).Length;
                if (start < from)
                    _list.Put(new EditableRegion(user, region.ID), start, from - start);
                if (to < end)
                    _list.Put(new EditableRegion(user, region.ID), to, end - to);
            }
            return region;
        }

        /// <summary>Whether a region of everyone ("") or of one of the users holds the range.</summary>
        internal bool Contains(int start, int length, string[] users)
        {
            return _list.Exists(item => (item.User == "" || System.Array.IndexOf(users, item.User) >= 0)
                && ((IPlaced)item).Start <= start && start + length <= ((IPlaced)item).Start + ((IPlaced)item).Length);
        }
    }
}
