// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// Document permissions and tracked changes, and how ranges of the text follow an edit.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TXTextControl
{
    /// <summary>What the document allows. TextControl.CanEdit, CanCopy and the Can...Format properties honour it.</summary>
    public class DocumentPermissions
    {
        public bool ReadOnly { get; set; }
        public bool AllowCopy { get; set; } = true;
        public bool AllowFormatting { get; set; } = true;
        public bool AllowFormattingStyles { get; set; } = true;
        public bool AllowEditingFormFields { get; set; } = true;
        public bool AllowPrinting { get; set; } = true;
    }

    public enum TrackedChangeKind
    {
        InsertedText,
        DeletedText
    }

    /// <summary>
    /// Text inserted or deleted while changes were tracked. Deleted text stays in the document
    /// until the deletion is accepted.
    /// </summary>
    public class TrackedChange : IPlaced
    {
        private IItemList _list;

        internal TrackedChange(TrackedChangeKind changeKind)
        {
            ChangeKind = changeKind;
        }

        public TrackedChangeKind ChangeKind { get; }

        public int Start { get; private set; }

        public int Length { get; private set; }

        public string Text
        {
            get
            {
                string text = _list == null ? "" : _list.TextControl.Text;
                int start = Math.Min(Start, text.Length);
                return text.Substring(start, Math.Min(Length, text.Length - start));
            }
        }

        /// <summary>Keeps inserted text, or removes deleted text.</summary>
        public void Accept()
        {
            Apply(ChangeKind == TrackedChangeKind.DeletedText, "Accept Change");
        }

        /// <summary>Removes inserted text, or keeps deleted text.</summary>
        public void Reject()
        {
            Apply(ChangeKind == TrackedChangeKind.InsertedText, "Reject Change");
        }

        private void Apply(bool removeText, string actionName)
        {
            IItemList list = _list;
            // Gone already: applied, or its text went with another change.
            if (list == null || !list.Contains(this))
                return;
            list.Remove(this);
            _list = null;
            if (removeText)
                list.TextControl.RemoveText(Start, Length, actionName);
        }

        /// <summary>Inserted text takes in what is typed at its edges; deleted text takes in nothing.</summary>
        bool IPlaced.Joins
        {
            get { return ChangeKind == TrackedChangeKind.InsertedText; }
        }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            _list = list;
            Start = start;
            Length = length;
        }
    }

    public class TrackedChangeCollection : IEnumerable<TrackedChange>
    {
        private readonly ItemList<TrackedChange> _list;

        internal TrackedChangeCollection(WPF.TextControl textControl)
        {
            _list = new ItemList<TrackedChange>(textControl);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>After an edit has moved the changes: a change left with no text goes.</summary>
        internal void RemoveEmpty()
        {
            _list.RemoveAll(change => change.Length == 0);
        }

        /// <summary>
        /// Records a tracked edit made after Adjust: the text [start, start + deleted) stays and is
        /// marked deleted, and the inserted text follows it at insertedAt. Returns the new input position.
        /// </summary>
        internal int Record(int start, int deleted, int insertedAt, int inserted)
        {
            bool alreadyDeleted = _list.Exists(change => change.ChangeKind == TrackedChangeKind.DeletedText
                && change.Start <= start && start + deleted <= change.Start + change.Length);
            if (deleted > 0 && !alreadyDeleted)
                _list.Put(new TrackedChange(TrackedChangeKind.DeletedText), start, deleted);
            // Text typed at the end of an insertion has already joined it.
            if (inserted > 0 && !_list.Exists(change => change.ChangeKind == TrackedChangeKind.InsertedText
                && change.Start <= insertedAt && insertedAt + inserted <= change.Start + change.Length))
                _list.Put(new TrackedChange(TrackedChangeKind.InsertedText), insertedAt, inserted);
            if (inserted > 0)
                return insertedAt + inserted;
            return alreadyDeleted ? start + deleted : start;
        }

        public IEnumerator<TrackedChange> GetEnumerator()
        {
            return _list.Snapshot();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal static class TextRange
    {
        /// <summary>
        /// Moves the range [start, start + length) over an edit that replaced the text
        /// [at, at + removed) with inserted characters. A joining range takes in text inserted at
        /// its edges.
        /// </summary>
        internal static void Adjust(ref int start, ref int length, int at, int removed, int inserted, bool join)
        {
            int end = start + length;
            start = Map(start, at, removed, inserted, join ? at : at + inserted);
            end = Map(end, at, removed, inserted, join ? at + inserted : at);
            length = Math.Max(0, end - start);
        }

        private static int Map(int position, int at, int removed, int inserted, int edge)
        {
            if (position < at)
                return position;
            if (position > at + removed)
                return position - removed + inserted;
            return edge;
        }
    }
}
