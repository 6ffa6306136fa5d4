// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The TextControl's event arguments, and the exception of a feature above the licence level.
using System;

namespace TXTextControl
{
    public class DocumentLinkEventArgs : EventArgs
    {
        internal DocumentLinkEventArgs(DocumentLink documentLink)
        {
            DocumentLink = documentLink;
        }

        public DocumentLink DocumentLink { get; }
    }

    public class HypertextLinkEventArgs : EventArgs
    {
        internal HypertextLinkEventArgs(HypertextLink hypertextLink)
        {
            HypertextLink = hypertextLink;
        }

        public HypertextLink HypertextLink { get; }
    }

    public class HeaderFooterEventArgs : EventArgs
    {
        internal HeaderFooterEventArgs(HeaderFooter headerFooter)
        {
            HeaderFooter = headerFooter;
        }

        public HeaderFooter HeaderFooter { get; }
    }

    public class ImageEventArgs : EventArgs
    {
    }

    public class TextFrameEventArgs : EventArgs
    {
    }

    public class TextFieldEventArgs : EventArgs
    {
    }

    public class SubTextPartEventArgs : EventArgs
    {
    }

    /// <summary>Thrown by a feature that the licence level the library runs at does not include.</summary>
    public class LicenseLevelException : Exception
    {
        internal LicenseLevelException(string message)
            : base(message)
        {
        }
    }
}
