// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// Sections, headers and footers, and pages. The stand-in's document is one section on one page:
// it lays out no pages.
using System.Collections.Generic;

namespace TXTextControl
{
    public class SectionCollection
    {
        private readonly WPF.TextControl _textControl;
        private readonly Section _section;

        internal SectionCollection(WPF.TextControl textControl)
        {
            _textControl = textControl;
            _section = new Section(textControl, 1);
        }

        /// <summary>
        /// Starts a new section at the input position. The stand-in keeps one section, so the
        /// break is a line break or a form feed (new page) in its text.
        /// </summary>
        public bool Add(SectionBreakKind sectionBreakKind)
        {
            _textControl.ReplaceSelection(sectionBreakKind == SectionBreakKind.BeginAtNewPage ? "\f" : "\n", "Insert Section Break");
            return true;
        }

        /// <summary>The section at the input position: the document's only one.</summary>
        public Section GetItem()
        {
            return _section;
        }
    }

    public class Section
    {
        internal Section(WPF.TextControl textControl, int number)
        {
            Number = number;
            HeadersAndFooters = new HeaderFooterCollection(textControl);
        }

        public int Number { get; }

        public HeaderFooterCollection HeadersAndFooters { get; }
    }

    public class HeaderFooterCollection
    {
        private readonly WPF.TextControl _textControl;
        private readonly List<HeaderFooter> _items = new List<HeaderFooter>();

        internal HeaderFooterCollection(WPF.TextControl textControl)
        {
            _textControl = textControl;
        }

        /// <summary>The header or footer of that type, or null if the section has none.</summary>
        public HeaderFooter GetItem(HeaderFooterType type)
        {
            return _items.Find(item => item.Type == type);
        }

        public bool Add(HeaderFooterType type)
        {
            if (GetItem(type) != null)
                return false;
            _items.Add(new HeaderFooter(_textControl, type));
            return true;
        }

        public void Remove(HeaderFooterType type)
        {
            HeaderFooter headerFooter = GetItem(type);
            if (headerFooter == null)
                return;
            _items.Remove(headerFooter);
            _textControl.DeactivateHeaderFooter(headerFooter);
        }
    }

    public class HeaderFooter
    {
        private readonly WPF.TextControl _textControl;

        internal HeaderFooter(WPF.TextControl textControl, HeaderFooterType type)
        {
            _textControl = textControl;
            Type = type;
        }

        public HeaderFooterType Type { get; }

        /// <summary>Makes this the active header or footer, raising the control's activation events.</summary>
        public void Activate()
        {
            _textControl.ActivateHeaderFooter(this);
        }
    }

    public class PageCollection
    {
        private readonly List<Page> _pages = new List<Page>();

        internal PageCollection(int pages, int section)
        {
            for (int i = 0; i < pages; i++)
                _pages.Add(new Page(section));
        }

        /// <summary>The page of that number, counted from 1.</summary>
        public Page this[int number]
        {
            get { return _pages[number - 1]; }
        }
    }

    public class Page
    {
        internal Page(int section)
        {
            Section = section;
        }

        /// <summary>The number of the section the page belongs to.</summary>
        public int Section { get; }
    }
}
