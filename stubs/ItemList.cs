// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// What the collections share: a list of items that each stand at a place in the document text.
using System.Collections;
using System.Collections.Generic;

namespace TXTextControl
{
    /// <summary>An item that stands at a place in the document text.</summary>
    internal interface IPlaced
    {
        int Start { get; }

        int Length { get; }

        /// <summary>Called when the item is put into a list.</summary>
        void Place(IItemList list, int start, int length);
    }

    internal interface IItemList : IList
    {
        /// <summary>The control whose document holds the list, or null.</summary>
        WPF.TextControl TextControl { get; }
    }

    internal sealed class ItemList<T> : List<T>, IItemList where T : class, IPlaced
    {
        internal ItemList(WPF.TextControl textControl)
        {
            TextControl = textControl;
        }

        public WPF.TextControl TextControl { get; }

        internal bool CanAdd
        {
            get { return TextControl != null && TextControl.CanEdit; }
        }

        /// <summary>The item at the input position (Start &lt;= position &lt;= Start + Length), or null.</summary>
        internal T GetItem()
        {
            return GetItem<T>();
        }

        /// <summary>The item of that type at the input position, or null.</summary>
        internal TItem GetItem<TItem>() where TItem : class, T
        {
            int position = TextControl == null ? 0 : TextControl.CaretPosition;
            return (TItem)Find(item => item is TItem && item.Start <= position && position <= item.Start + item.Length);
        }

        /// <summary>Adds the item at a text position; a negative one means the input position.</summary>
        internal void AddAt(T item, int position = -1, int length = 0)
        {
            if (position < 0)
                position = TextControl == null ? 0 : TextControl.CaretPosition;
            item.Place(this, position, length);
            Add(item);
        }

        /// <summary>Puts the text in place of the selection and adds the item over it.</summary>
        internal void AddText(T item, string text, string actionName)
        {
            int start = TextControl.Selection.Start;
            TextControl.ReplaceSelection(text, actionName);
            AddAt(item, start, text.Length);
        }

        /// <summary>A copy to enumerate, so that callers may remove items meanwhile.</summary>
        internal IEnumerator<T> Snapshot()
        {
            return new List<T>(this).GetEnumerator();
        }
    }
}
