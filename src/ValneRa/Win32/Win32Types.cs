/*
 * Declares Win32 interop values: a folder-browse callback signature and flag enums whose bits
 * combine with bitwise OR.
 */
using System;

namespace ValneRa.Win32
{
    /// <summary>
    /// An instance handed to native code must stay referenced for as long as that code can still
    /// call it.
    /// </summary>
    public delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

    [Flags]
    internal enum BIF : uint
    {
        RETURNONLYFSDIRS = 0x0001,
        DONTGOBELOWDOMAIN = 0x0002,
        STATUSTEXT = 0x0004,
        RETURNFSANCESTORS = 0x0008,
        EDITBOX = 0x0010,
        VALIDATE = 0x0020,
        NEWDIALOGSTYLE = 0x0040,
        /// <summary>
        /// Composite value: 0x0010 | 0x0040 = 0x0050.
        /// </summary>
        USENEWUI = (EDITBOX | NEWDIALOGSTYLE),
        BROWSEINCLUDEURLS = 0x0080,
        UAHINT = 0x0100,
        NONEWFOLDERBUTTON = 0x0200,
        NOTRANSLATETARGETS = 0x0400,
        BROWSEFORCOMPUTER = 0x1000,
        BROWSEFORPRINTER = 0x2000,
        BROWSEINCLUDEFILES = 0x4000,
        SHAREABLE = 0x8000
    }

    /// <summary>
    /// Bits for the color dialog's flags field.
    /// </summary>
    [Flags]
    internal enum CC : uint
    {
        RGBINIT = 0x00000001,
        FULLOPEN = 0x00000002,
        PREVENTFULLOPEN = 0x00000004,
        ENABLEHOOK = 0x00000010,
        ENABLETEMPLATE = 0x00000020,
        ENABLETEMPLATEHANDLE = 0x00000040,
        SOLIDCOLOR = 0x00000080,
        ANYCOLOR = 0x00000100
    }

    internal enum WM : uint
    {
        USER = 0x00000400  //start of private messages range
    }

    internal enum GWL : int
    {
        STYLE = -16,            //offset for window style 
    }

    [Flags]
    internal enum WS : uint
    {
        /// <summary>
        /// A bit inside the value read at the STYLE offset; clearing it hides the window's system
        /// menu.
        /// </summary>
        SYSMENU = 0x00080000
    }
}
