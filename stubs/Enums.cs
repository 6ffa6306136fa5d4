// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// The enums the programs use. Where two files spell one member differently, both names are here
// with the same value.
using System;

namespace TXTextControl
{
    [Flags]
    public enum FrameInsertionMode : uint
    {
        Default = 0,
        InLineWithText = 0x01,
        Inline = InLineWithText,
        TopAndBottom = 0x02,
        TopBottomWrapping = TopAndBottom,
        Square = 0x04,
        SquareWrapping = Square,
        BehindText = 0x08,
        BeforeText = 0x10,
        InFrontOfText = BeforeText,
        WrapLeft = 0x20,
        WrapBoth = 0x40,
        /// <summary>Mask of the wrap-side bits.</summary>
        WrapStyle = WrapLeft | WrapBoth,
        NonBreakInFirstColumn = 0x80,
        AutoVerPosition = 0x100,
        /// <summary>Mask of the vertical position bits.</summary>
        VerticalPosModes = 0x700,
        DisplaceCompleteLines = 0x800
    }

    // The same bits as FrameInsertionMode without the wrap sides and vertical positions, so an image's or a
    // text frame's mode reads as its frame mode without those.
    [Flags]
    public enum ImageInsertionMode : uint
    {
        InLineWithText = 0x01,
        TopAndBottom = 0x02,
        Square = 0x04,
        BehindText = 0x08,
        BeforeText = 0x10,
        NonBreakInFirstColumn = 0x80
    }

    [Flags]
    public enum TextFrameInsertionMode : uint
    {
        InLineWithText = 0x01,
        TopAndBottom = 0x02,
        Square = 0x04,
        BehindText = 0x08,
        BeforeText = 0x10,
        NonBreakInFirstColumn = 0x80
    }

    public enum ZOrder
    {
        BringToFront,
        SendToBack,
        BringForward,
        BringForwards = BringForward,
        SendBackward,
        SendBackwards = SendBackward,
        BringInFrontOfText,
        InFrontOfText = BringInFrontOfText,
        SendBehindText,
        BehindText = SendBehindText
    }

    public enum ViewMode
    {
        Normal,
        Draft = Normal,
        PageView,
        PrintLayout = PageView
    }

    public enum ListType
    {
        NoList,
        None = NoList,
        Numbered,
        Bulleted
    }

    public enum NumberFormat
    {
        None,
        ArabicNumbers,
        Letters,
        CapitalLetters,
        RomanNumbers,
        CapitalRomanNumbers,
        SmallRomanNumbers
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum HeaderFooterType
    {
        Header,
        Footer,
        FirstHeader,
        FirstFooter
    }

    public enum HeaderFooterActivationStyle
    {
        ShowHeader
    }

    public enum InsertionMode
    {
        Insert,
        Overwrite
    }

    public enum TableAddPosition
    {
        Before,
        After
    }

    public enum StreamType
    {
        InternalUnicodeFormat,
        WordprocessingML,
        MSWord,
        RichTextFormat,
        HTMLFormat,
        AdobePDF,
        PlainText
    }

    public enum BreakKind
    {
        TextBreak,
        PageBreak,
        ColumnBreak
    }

    public enum SectionBreakKind
    {
        BeginAtNewLine,
        BeginAtNewPage
    }

    public enum CssSaveMode
    {
        None,
        Inline,
        OverwriteFile,
        CreateFile
    }

    // The programs cast it from and to the permission bits they hold as uint.
    [Flags]
    public enum DocumentAccessPermissions : uint
    {
    }

    public enum PDFImportSettings
    {
        GenerateLines,
        GenerateParagraphs,
        GenerateTextFrames
    }

    public enum FormulaReferenceStyle
    {
        A1,
        R1C1
    }

    public enum HighlightMode
    {
        OpenTag,
        FullTag
    }
}
