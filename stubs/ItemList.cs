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

        /// <summary>Whether text typed at the item's edges joins it.</summary>
        bool Joins { get { return false; } }

        /// <summary>Called when the item is put into a list, and when an edit moves it.</summary>
        void Place(IItemList list, int start, int length);
    }

    internal interface IItemList : IList
    {
        /// <summary>The control whose document holds the list, or null.</summary>
        WPF.TextControl TextControl { get; }

        /// <summary>Moves the items over an edit that replaced the text [at, at + removed) with inserted characters.</summary>
        void Adjust(int at, int removed, int inserted);

        /// <summary>Removes the item, if the list holds it, as a change to the document.</summary>
        void Delete(IPlaced item);
    }

    internal sealed class ItemList<T> : List<T>, IItemList where T : class, IPlaced
    {
        internal ItemList(WPF.TextControl textControl)
        {
            TextControl = textControl;
            textControl?.ItemLists.Add(this);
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

        /// <summary>Adds the item at a text position, as a change to the document; a negative one means the input position.</summary>
        internal void AddAt(T item, int position = -1, int length = 0)
        {
            Put(item, position, length);
            TextControl?.OnChanged();
        }

        /// <summary>Adds the item at a text position, as AddAt does, but raises no Changed.</summary>
        internal void Put(T item, int position = -1, int length = 0)
        {
            if (position < 0)
                position = TextControl == null ? 0 : TextControl.CaretPosition;
            item.Place(this, position, length);
            Add(item);
        }

        /// <summary>Puts the text in place of the selection and adds the item over it; the text edit raises Changed.</summary>
        internal void AddText(T item, string text, string actionName)
        {
            int start = TextControl.Selection.Start;
            TextControl.ReplaceSelection(text, actionName);
            Put(item, start, text.Length);
        }

        public void Adjust(int at, int removed, int inserted)
        {
            foreach (T item in this)
            {
                int start = item.Start;
                int length = item.Length;
                TextRange.Adjust(ref start, ref length, at, removed, inserted, item.Joins);
                item.Place(this, start, length);
            }
        }

        public void Delete(IPlaced item)
        {
            if (Remove((T)item))
                TextControl?.OnChanged();
        }

        /// <summary>A copy to enumerate, so that callers may remove items meanwhile.</summary>
        internal IEnumerator<T> Snapshot()
        {
            return new List<T>(this).GetEnumerator();
        }
    }
}
