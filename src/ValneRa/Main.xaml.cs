/*
 * Builds the main editor window in code around a TX Text Control editor, with a menu, a toolbar,
 * the library's button, ruler and status bars, and the text control itself. InitializeComponent
 * first binds the standard and custom routed commands, then adds menus, toolbar and bars to one
 * DockPanel, wiring each item to a handler or to a command. Menu items and toolbar buttons that
 * share a command also share its enabled state, which the command's can-execute handler sets. The
 * constructor then creates the file handler and puts field actions at the top of the editor's
 * context menu. On load, a single command-line argument that names an existing file is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;


using TXTextControl;
using TXTextControl.DocumentServer.PDF;
using TXTextControl.WPF;
using TXTextControl.DocumentServer;

namespace ValneRa
{
    /// <summary>
    /// Interaktionslogik für MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {

        #region Class Declaration

        /// <summary>
        /// Mouse position in window coordinates, held for handlers elsewhere in this class.
        /// </summary>
        System.Windows.Point MousePos;
        public static RoutedCommand NetsignFieldCommand = new RoutedCommand();
        /// <summary>
        /// These commands are static, so every window shares the same command objects. Each one is
        /// bound in InitializeComponent to its handler and to CanDocumentFormat, which decides
        /// whether menu items and toolbar buttons using it are enabled.
        /// </summary>
        public static RoutedCommand MarginsAndPaperCommand = new RoutedCommand();
        public static RoutedCommand HeadersAndFootersCommand = new RoutedCommand();
        public static RoutedCommand ColumnsCommand = new RoutedCommand();
        public static RoutedCommand PageBordersCommand = new RoutedCommand();
        public static RoutedCommand TabsCommand = new RoutedCommand();
        /// <summary>
        /// Static, so it is shared by all windows of the class; the constructor resets it to false
        /// each time a window is created.
        /// </summary>
        static bool sidebarsLoaded;
        /// <summary>
        /// Selection start and length kept as plain fields, both starting at zero.
        /// </summary>
        int selectionPosition = 0;
        int selectionLength = 0;

        #endregion       

        #region Layout Declaration

        /// <summary>
        /// Root layout panel that holds everything in the window. Its children dock in the order
        /// they are added, and the last child fills the space left over.
        /// </summary>
        internal System.Windows.Controls.DockPanel dockPanel;
        internal System.Windows.Controls.Menu mnuBar;

        internal System.Windows.Controls.MenuItem mnuFile;
        internal System.Windows.Controls.MenuItem mnuFile_New;
        internal System.Windows.Controls.MenuItem mnuFile_Open;
        internal System.Windows.Controls.MenuItem mnuFile_RecentFiles;
        internal System.Windows.Controls.MenuItem mnuFile_Save;
        internal System.Windows.Controls.MenuItem mnuFile_SaveAs;
        internal System.Windows.Controls.MenuItem mnuFile_Export;
        internal System.Windows.Controls.MenuItem mnuFile_PageSetup;
        internal System.Windows.Controls.MenuItem mnuFile_Print;
        internal System.Windows.Controls.MenuItem mnuFile_UserManagement;
        internal System.Windows.Controls.MenuItem mnuFile_UserAccess;
        internal System.Windows.Controls.MenuItem mnuFile_Options;
        internal System.Windows.Controls.MenuItem mnuFile_Exit;

        internal System.Windows.Controls.MenuItem mnuEdit;
        internal System.Windows.Controls.MenuItem mnuEdit_Undo;
        internal System.Windows.Controls.MenuItem mnuEdit_Redo;
        internal System.Windows.Controls.MenuItem mnuEdit_Cut;
        internal System.Windows.Controls.MenuItem mnuEdit_Copy;
        internal System.Windows.Controls.MenuItem mnuEdit_Paste;
        internal System.Windows.Controls.MenuItem mnuEdit_SelectAll;
        internal System.Windows.Controls.MenuItem mnuEdit_Find;
        internal System.Windows.Controls.MenuItem mnuEdit_Replace;
        internal System.Windows.Controls.MenuItem mnuEdit_Hyperlink;
        internal System.Windows.Controls.MenuItem mnuEdit_Target;
        internal System.Windows.Controls.MenuItem mnuEdit_TableOfContents;
        internal System.Windows.Controls.MenuItem mnuEdit_TableOfContents_Edit;
        internal System.Windows.Controls.MenuItem mnuEdit_TableOfContents_Update;
        internal System.Windows.Controls.MenuItem mnuEdit_TableOfContents_Delete;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_ReadOnly;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_AllowCopy;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_AllowFormatting;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_AllowFormattingStyles;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_AllowEditingFormFields;
        internal System.Windows.Controls.MenuItem mnuEdit_Permissions_AllowPrinting;
        internal System.Windows.Controls.MenuItem mnuEdit_ProtectDocument;
        internal System.Windows.Controls.MenuItem mnuEdit_Reviewing;
        internal System.Windows.Controls.MenuItem mnuEdit_Reviewing_TrackChanges;
        internal System.Windows.Controls.MenuItem mnuEdit_Reviewing_ReviewChanges;

        internal System.Windows.Controls.MenuItem mnuView;
        internal System.Windows.Controls.MenuItem mnuView_PageLayout;
        internal System.Windows.Controls.MenuItem mnuView_Draft;
        internal System.Windows.Controls.MenuItem mnuView_HeadersAndFooters;
        internal System.Windows.Controls.MenuItem mnuView_Toolbar;
        internal System.Windows.Controls.MenuItem mnuView_ButtonBar;
        internal System.Windows.Controls.MenuItem mnuView_StatusBar;
        internal System.Windows.Controls.MenuItem mnuView_HorizontalRuler;
        internal System.Windows.Controls.MenuItem mnuView_VerticalRuler;
        internal System.Windows.Controls.MenuItem mnuView_TextFrameMarkerLines;
        internal System.Windows.Controls.MenuItem mnuView_DrawingMarkerLines;
        internal System.Windows.Controls.MenuItem mnuView_DocumentTargetMarkers;
        internal System.Windows.Controls.MenuItem mnuView_Zoom;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_25;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_50;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_75;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_100;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_150;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_200;
        internal System.Windows.Controls.MenuItem mnuView_Zoom_400;
        internal System.Windows.Controls.MenuItem mnuView_FormLayout;

        internal System.Windows.Controls.MenuItem mnuInsert;
        internal System.Windows.Controls.MenuItem mnuInsert_File;
        internal System.Windows.Controls.MenuItem mnuInsert_Image;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Lines;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Rectangles;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Basic;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_BlockArrows;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Equation;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Flowchart;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_StarsBanners;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_Callouts;
        internal System.Windows.Controls.MenuItem mnuInsert_Shapes_DrawingCanvas;
        internal System.Windows.Controls.MenuItem mnuInsert_TextFrame;
        internal System.Windows.Controls.MenuItem mnuInsert_PageNum;
        internal System.Windows.Controls.MenuItem mnuInsert_PageNum_Insert;
        internal System.Windows.Controls.MenuItem mnuInsert_PageNum_Delete;
        internal System.Windows.Controls.MenuItem mnuInsert_TableOfContents;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertMergeField;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField_IF;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField_inclText;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField_date;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField_next;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_insertSpecialField_nextif;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_highlightMergeFields;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_showFieldCodes;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_showFieldText;
        internal System.Windows.Controls.MenuItem mnuInsert_Fields_deleteField;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields_TextFormField;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields_CheckFormField;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields_ComboBoxFormField;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields_DropDownListFormField;
        internal System.Windows.Controls.MenuItem mnuInsert_FormFields_DatePicker;
        internal System.Windows.Controls.MenuItem mnuInsert_Symbol;
        internal System.Windows.Controls.MenuItem mnuInsert_Hyperlink;
        internal System.Windows.Controls.MenuItem mnuInsert_Target;
        internal System.Windows.Controls.MenuItem mnuInsert_Break;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Add;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Add_User;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Add_Everyone;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Remove;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Remove_User;
        internal System.Windows.Controls.MenuItem mnuInsert_EditableRegion_Remove_Everyone;

        internal System.Windows.Controls.MenuItem mnuFormat;
        internal System.Windows.Controls.MenuItem mnuFormat_Character;
        internal System.Windows.Controls.MenuItem mnuFormat_Paragraph;
        internal System.Windows.Controls.MenuItem mnuFormat_List;
        internal System.Windows.Controls.MenuItem mnuFormat_List_Attributes;
        internal System.Windows.Controls.MenuItem mnuFormat_List_IncreaseLevel;
        internal System.Windows.Controls.MenuItem mnuFormat_List_DecreaseLevel;
        internal System.Windows.Controls.MenuItem mnuFormat_List_ArabicNumbers;
        internal System.Windows.Controls.MenuItem mnuFormat_List_CapitalLetters;
        internal System.Windows.Controls.MenuItem mnuFormat_List_Letters;
        internal System.Windows.Controls.MenuItem mnuFormat_List_RomanNumbers;
        internal System.Windows.Controls.MenuItem mnuFormat_List_SmallRomanNumbers;
        internal System.Windows.Controls.MenuItem mnuFormat_List_Bullets;
        internal System.Windows.Controls.MenuItem mnuFormat_Styles;
        internal System.Windows.Controls.MenuItem mnuFormat_HeadersAndFooters;
        internal System.Windows.Controls.MenuItem mnuFormat_Columns;
        internal System.Windows.Controls.MenuItem mnuFormat_PageBorders;
        internal System.Windows.Controls.MenuItem mnuFormat_Tabs;
        internal System.Windows.Controls.MenuItem mnuFormat_Image;
        internal System.Windows.Controls.MenuItem mnuFormat_TextFrame;
        internal System.Windows.Controls.MenuItem mnuFormat_Shape;
        internal System.Windows.Controls.MenuItem mnuFormat_FormFields;
        internal System.Windows.Controls.MenuItem mnuFormat_FormFields_Properties;
        internal System.Windows.Controls.MenuItem mnuFormat_FormFields_Delete;
        internal System.Windows.Controls.MenuItem mnuFormat_FormFields_IsFormFieldValidationEnabled;
        internal System.Windows.Controls.MenuItem mnuFormat_FormFields_ConditionalInstructions;
        internal System.Windows.Controls.MenuItem mnuFormat_Language;

        internal System.Windows.Controls.MenuItem mnuTable;
        internal System.Windows.Controls.MenuItem mnuTable_Insert;
        internal System.Windows.Controls.MenuItem mnuTable_Insert_Table;
        internal System.Windows.Controls.MenuItem mnuTable_Insert_ColumnToTheLeft;
        internal System.Windows.Controls.MenuItem mnuTable_Insert_ColumnToTheRight;
        internal System.Windows.Controls.MenuItem mnuTable_Insert_RowAbove;
        internal System.Windows.Controls.MenuItem mnuTable_Insert_RowBelow;
        internal System.Windows.Controls.MenuItem mnuTable_Delete;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Table;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Column;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Rows;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Cells;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Cells_ShiftLeft;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Cells_entireRow;
        internal System.Windows.Controls.MenuItem mnuTable_Delete_Cells_entireColumn;
        internal System.Windows.Controls.MenuItem mnuTable_Select;
        internal System.Windows.Controls.MenuItem mnuTable_Select_Table;
        internal System.Windows.Controls.MenuItem mnuTable_Select_Row;
        internal System.Windows.Controls.MenuItem mnuTable_Select_Column;
        internal System.Windows.Controls.MenuItem mnuTable_Select_Cell;
        internal System.Windows.Controls.MenuItem mnuTable_Merge_Cells;
        internal System.Windows.Controls.MenuItem mnuTable_Split_Cells;
        internal System.Windows.Controls.MenuItem mnuTable_Split;
        internal System.Windows.Controls.MenuItem mnuTable_Split_Above;
        internal System.Windows.Controls.MenuItem mnuTable_Split_Below;
        internal System.Windows.Controls.MenuItem mnuTable_Formulas;
        internal System.Windows.Controls.MenuItem mnuTable_Formulas_A1Style;
        internal System.Windows.Controls.MenuItem mnuTable_Formulas_R1C1Style;
        internal System.Windows.Controls.MenuItem mnuTable_Formulas_EditFormula;
        internal System.Windows.Controls.MenuItem mnuTable_Formulas_AutomaticCalculation;
        internal System.Windows.Controls.MenuItem mnuTable_GridLines;
        internal System.Windows.Controls.MenuItem mnuTable_Properties;

        internal System.Windows.Controls.MenuItem mnuHelp;
        internal System.Windows.Controls.MenuItem mnuHelp_AboutValneRa;

        internal System.Windows.Controls.ToolBar m_toolBar;
        internal System.Windows.Controls.Button mnuBtnNewFile;
        internal System.Windows.Controls.Button mnuBtnOpenFile;
        internal System.Windows.Controls.Button mnuBtnSave;
        internal System.Windows.Controls.Button mnuBtnPrint;
        internal System.Windows.Controls.Button mnuBtnCut;
        internal System.Windows.Controls.Button mnuBtnCopy;
        internal System.Windows.Controls.Button mnuBtnPaste;
        internal System.Windows.Controls.Button mnuBtnUndo;
        internal System.Windows.Controls.Button mnuBtnRedo;
        internal System.Windows.Controls.Button mnuBtnFind;
        internal System.Windows.Controls.Button mnuBtnMarginsAndPaper;
        internal System.Windows.Controls.Button mnuBtnHeadersAndFooters;
        internal System.Windows.Controls.Button mnuBtnColumns;
        internal System.Windows.Controls.Button mnuBtnPageBorders;
        internal System.Windows.Controls.Primitives.ToggleButton mnuBtnSelectObjects;

        /// <summary>
        /// The TX Text Control bars are found by the text control through their registered names,
        /// not through these references.
        /// </summary>
        internal TXTextControl.WPF.ButtonBar m_buttonBar;
        internal TXTextControl.WPF.RulerBar m_rulerBarHor;
        internal TXTextControl.WPF.StatusBar m_statusBar;
        internal TXTextControl.WPF.RulerBar m_rulerBarVert;
        /// <summary>
        /// Main editor. It is added to the dock panel last, so it takes the space the bars leave.
        /// </summary>
        internal TXTextControl.WPF.TextControl m_textControl;

        #endregion

        #region Constructor

        /// <summary>
        /// ValneRa WPF constructor
        /// </summary>
        public MainWindow()
        {
            // Must run first, because every statement below uses m_textControl or
            // mnuFile_RecentFiles, and both are created in InitializeComponent.
            InitializeComponent();
            m_fileHandler = new FileHandler(this, m_textControl);
            // Hands the File > Recent Files item to the file handler so it can fill that submenu.
            m_fileHandler.RecentFilesMenuItem = mnuFile_RecentFiles;

            this.Closing += Window_Closing;
            this.Loaded += Window_Loaded;

            sidebarsLoaded = false;

            // Each Insert(0, ...) pushes earlier items down. After the three inserts, the top of
            // the menu reads Delete Field, Field Properties, separator, then the text control's
            // own items.
            this.m_textControl.ContextMenu.Items.Insert(0, new Separator());

            MenuItem contextMenuFields_Properties = new MenuItem();
            contextMenuFields_Properties.Header = "Field Properties";
            contextMenuFields_Properties.Click += ContextMenuFields_Properties_Click;
            this.m_textControl.ContextMenu.Items.Insert(0, contextMenuFields_Properties);


            MenuItem contextMenuFields_Delete = new MenuItem();
            contextMenuFields_Delete.Header = "Delete Field";
            contextMenuFields_Delete.Click += ContextMenuFields_Delete_Click;
            this.m_textControl.ContextMenu.Items.Insert(0, contextMenuFields_Delete);
            // Index 2 is the separator inserted first, because the two items added after it sit at
            // 0 and 1. The array groups the two field items and their separator.
            m_contextMenuFieldItems = new Control[] { contextMenuFields_Delete, contextMenuFields_Properties, (Control)this.m_textControl.ContextMenu.Items[2] };

        }
        #endregion  

        #region Layout

        /// <summary>
        /// Builds the whole visual tree in code. Command bindings are added first, so menu items
        /// and buttons that get a Command below find a handler on this window. The order of
        /// dockPanel.Children.Add calls fixes the layout: menu, toolbar, button bar and horizontal
        /// ruler stack at the top, the status bar at the bottom and the vertical ruler on the left.
        /// The text control comes last and fills the rest, so a new bar must be added before it.
        /// m_toolBar must exist before AddToolBarButton is called.
        /// </summary>
        private void InitializeComponent()
        {
            // command bindings
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.New, FileNewHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, FileOpenHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, FileSaveHandler, CanSave));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SaveAs, FileSaveAsHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, PrintHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ExitHandler));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, UndoHandler, CanUndo));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, RedoHandler, CanRedo));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CutHandler, CanCut));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CopyHandler, CanCopy));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, PasteHandler, CanPaste));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, SelectAllHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Find, FindHandler, TextControlExists));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Replace, ReplaceHandler, CanEdit));
            this.CommandBindings.Add(new CommandBinding(MarginsAndPaperCommand, MarginsAndPaperCommandHandler, CanDocumentFormat));
            this.CommandBindings.Add(new CommandBinding(HeadersAndFootersCommand, HeadersAndFootersCommandHandler, CanDocumentFormat));
            this.CommandBindings.Add(new CommandBinding(ColumnsCommand, ColumnsCommandHandler, CanDocumentFormat));
            this.CommandBindings.Add(new CommandBinding(PageBordersCommand, PageBordersCommandHandler, CanDocumentFormat));
            this.CommandBindings.Add(new CommandBinding(TabsCommand, TabsCommandHandler, CanDocumentFormat));

            dockPanel = new System.Windows.Controls.DockPanel();
            this.Content = dockPanel;

            // menu
            mnuBar = new System.Windows.Controls.Menu();
            System.Windows.Controls.DockPanel.SetDock(mnuBar, System.Windows.Controls.Dock.Top);
            dockPanel.Children.Add(mnuBar);

            // "File" menu
            mnuFile = AddMenuItem(mnuBar.Items, "_File");
            mnuFile.SubmenuOpened += MnuFile_SubmenuOpened;
            mnuFile_New = AddMenuItem(mnuFile.Items, "_New");
            mnuFile_New.Command = ApplicationCommands.New;
            mnuFile_Open = AddMenuItem(mnuFile.Items, "_Open...");
            mnuFile_Open.Command = ApplicationCommands.Open;
            mnuFile_RecentFiles = AddMenuItem(mnuFile.Items, "Recent Files");
            mnuFile_Save = AddMenuItem(mnuFile.Items, "_Save");
            mnuFile_Save.Command = ApplicationCommands.Save;
            mnuFile_SaveAs = AddMenuItem(mnuFile.Items, "Save _As...");
            mnuFile_SaveAs.Command = ApplicationCommands.SaveAs;
            mnuFile_Export = AddMenuItem(mnuFile.Items, "_Export...");
            mnuFile_Export.Click += MnuFile_Export_Click;
            mnuFile_PageSetup = AddMenuItem(mnuFile.Items, "Page Set_up...");
            mnuFile_PageSetup.Click += MnuFile_PageSetup_Click;
            mnuFile_Print = AddMenuItem(mnuFile.Items, "_Print...");
            mnuFile_Print.Command = ApplicationCommands.Print;
            mnuFile_UserManagement = AddMenuItem(mnuFile.Items, "User Management...");
            mnuFile_UserManagement.Click += MnuFile_UserManagement_Click;
            mnuFile_UserAccess = AddMenuItem(mnuFile.Items, "User Access...");
            mnuFile_UserAccess.Click += MnuFile_UserAccess_Click;
            mnuFile_Options = AddMenuItem(mnuFile.Items, "Options...");
            mnuFile_Options.Click += MnuFile_Options_Click;
            mnuFile_Exit = AddMenuItem(mnuFile.Items, "E_xit");
            mnuFile_Exit.Command = ApplicationCommands.Close;

            // "Edit" menu
            mnuEdit = AddMenuItem(mnuBar.Items, "_Edit");
            mnuEdit.SubmenuOpened += MnuEdit_SubmenuOpened;
            mnuEdit_Undo = AddMenuItem(mnuEdit.Items, "_Undo");
            mnuEdit_Undo.Command = ApplicationCommands.Undo;
            mnuEdit_Redo = AddMenuItem(mnuEdit.Items, "_Redo");
            mnuEdit_Redo.Command = ApplicationCommands.Redo;
            mnuEdit_Cut = AddMenuItem(mnuEdit.Items, "Cu_t");
            mnuEdit_Cut.Command = ApplicationCommands.Cut;
            mnuEdit_Copy = AddMenuItem(mnuEdit.Items, "_Copy");
            mnuEdit_Copy.Command = ApplicationCommands.Copy;
            mnuEdit_Paste = AddMenuItem(mnuEdit.Items, "_Paste");
            mnuEdit_Paste.Command = ApplicationCommands.Paste;
            mnuEdit_SelectAll = AddMenuItem(mnuEdit.Items, "Select _All");
            mnuEdit_SelectAll.Command = ApplicationCommands.SelectAll;
            mnuEdit_Find = AddMenuItem(mnuEdit.Items, "_Find...");
            mnuEdit_Find.Command = ApplicationCommands.Find;
            mnuEdit_Replace = AddMenuItem(mnuEdit.Items, "R_eplace...");
            mnuEdit_Replace.Command = ApplicationCommands.Replace;
            mnuEdit_Hyperlink = AddMenuItem(mnuEdit.Items, "_Hyperlink...");
            mnuEdit_Hyperlink.Click += MnuEdit_Hyperlink_Click;
            mnuEdit_Target = AddMenuItem(mnuEdit.Items, "Tar_get...");
            mnuEdit_Target.Click += MnuEdit_Target_Click;
            mnuEdit_TableOfContents = AddMenuItem(mnuEdit.Items, "Table of Contents");
            mnuEdit_TableOfContents_Edit = AddMenuItem(mnuEdit_TableOfContents.Items, "Edit...");
            mnuEdit_TableOfContents_Edit.Click += mnuEdit_TableOfContents_Edit_Click;
            mnuEdit_TableOfContents_Update = AddMenuItem(mnuEdit_TableOfContents.Items, "Update");
            mnuEdit_TableOfContents_Update.Click += mnuEdit_TableOfContents_Update_Click;
            mnuEdit_TableOfContents_Delete = AddMenuItem(mnuEdit_TableOfContents.Items, "Delete");
            mnuEdit_TableOfContents_Delete.Click += mnuEdit_TableOfContents_Delete_Click;
            mnuEdit_Permissions = AddMenuItem(mnuEdit.Items, "Permissions");
            mnuEdit_Permissions.SubmenuOpened += MnuEdit_Permissions_SubmenuOpened;
            mnuEdit_Permissions_ReadOnly = AddMenuItem(mnuEdit_Permissions.Items, "Read Only");
            mnuEdit_Permissions_ReadOnly.Click += MnuEdit_Permissions_Click;
            mnuEdit_Permissions_AllowCopy = AddMenuItem(mnuEdit_Permissions.Items, "Allow Copy");
            mnuEdit_Permissions_AllowCopy.Click += MnuEdit_Permissions_Click;
            mnuEdit_Permissions_AllowFormatting = AddMenuItem(mnuEdit_Permissions.Items, "Allow Formatting");
            mnuEdit_Permissions_AllowFormatting.Click += MnuEdit_Permissions_Click;
            mnuEdit_Permissions_AllowFormattingStyles = AddMenuItem(mnuEdit_Permissions.Items, "Allow Formatting Styles");
            mnuEdit_Permissions_AllowFormattingStyles.Click += MnuEdit_Permissions_Click;
            mnuEdit_Permissions_AllowEditingFormFields = AddMenuItem(mnuEdit_Permissions.Items, "Allow Editing Form Fields");
            mnuEdit_Permissions_AllowEditingFormFields.Click += MnuEdit_Permissions_Click;
            mnuEdit_Permissions_AllowPrinting = AddMenuItem(mnuEdit_Permissions.Items, "Allow Printing");
            mnuEdit_Permissions_AllowPrinting.Click += MnuEdit_Permissions_Click;
            mnuEdit_ProtectDocument = AddMenuItem(mnuEdit.Items, "Protect Document...");
            mnuEdit_ProtectDocument.Click += MnuEdit_ProtectDocument_Click;
            mnuEdit_Reviewing = AddMenuItem(mnuEdit.Items, "Reviewing");
            mnuEdit_Reviewing.SubmenuOpened += MnuEdit_Reviewing_SubmenuOpened;
            mnuEdit_Reviewing_TrackChanges = AddMenuItem(mnuEdit_Reviewing.Items, "Track Changes");
            mnuEdit_Reviewing_TrackChanges.Click += MnuEdit_Reviewing_TrackChanges_Click;
            mnuEdit_Reviewing_ReviewChanges = AddMenuItem(mnuEdit_Reviewing.Items, "Review Changes...");
            mnuEdit_Reviewing_ReviewChanges.Click += MnuEdit_Reviewing_ReviewChanges_Click;

            // "View" menu
            mnuView = AddMenuItem(mnuBar.Items, "_View");
            mnuView.SubmenuOpened += MnuView_SubmenuOpened;
            mnuView_PageLayout = AddMenuItem(mnuView.Items, "Page Layout");
            mnuView_PageLayout.Click += MnuView_PageLayout_Click;
            mnuView_Draft = AddMenuItem(mnuView.Items, "Draft");
            mnuView_Draft.Click += MnuView_Draft_Click;
            mnuView_HeadersAndFooters = AddMenuItem(mnuView.Items, "Headers and Footers");
            mnuView_HeadersAndFooters.Click += MnuView_HeadersAndFooters_Click;
            mnuView_Toolbar = AddMenuItem(mnuView.Items, "Toolbar");
            mnuView_Toolbar.Click += MnuView_Toolbar_Click;
            mnuView_ButtonBar = AddMenuItem(mnuView.Items, "Button Bar");
            mnuView_ButtonBar.Click += MnuView_ButtonBar_Click;
            mnuView_StatusBar = AddMenuItem(mnuView.Items, "Status Bar");
            mnuView_StatusBar.Click += MnuView_StatusBar_Click;
            mnuView_HorizontalRuler = AddMenuItem(mnuView.Items, "Horizontal Ruler");
            mnuView_HorizontalRuler.Click += MnuView_HorizontalRuler_Click;
            mnuView_VerticalRuler = AddMenuItem(mnuView.Items, "Vertical Ruler");
            mnuView_VerticalRuler.Click += MnuView_VerticalRuler_Click;
            mnuView_TextFrameMarkerLines = AddMenuItem(mnuView.Items, "Text Frame Marker Lines");
            mnuView_TextFrameMarkerLines.Click += MnuView_TextFrameMarkerLines_Click;
            mnuView_DrawingMarkerLines = AddMenuItem(mnuView.Items, "Drawing Marker Lines");
            mnuView_DrawingMarkerLines.Click += MnuView_DrawingMarkerLines_Click;
            mnuView_DocumentTargetMarkers = AddMenuItem(mnuView.Items, "Document Target Markers");
            mnuView_DocumentTargetMarkers.Click += MnuView_TargetMarkerLines_Click;
            mnuView_Zoom = AddMenuItem(mnuView.Items, "Zoom");
            mnuView_Zoom.SubmenuOpened += MnuView_Zoom_SubmenuOpened;
            mnuView_Zoom_25 = AddMenuItem(mnuView_Zoom.Items, "25%");
            mnuView_Zoom_25.Click += MnuView_Zoom_25_Click;
            mnuView_Zoom_50 = AddMenuItem(mnuView_Zoom.Items, "50%");
            mnuView_Zoom_50.Click += MnuView_Zoom_50_Click;
            mnuView_Zoom_75 = AddMenuItem(mnuView_Zoom.Items, "75%");
            mnuView_Zoom_75.Click += MnuView_Zoom_75_Click;
            mnuView_Zoom_100 = AddMenuItem(mnuView_Zoom.Items, "100%");
            mnuView_Zoom_100.Click += MnuView_Zoom_100_Click;
            mnuView_Zoom_150 = AddMenuItem(mnuView_Zoom.Items, "150%");
            mnuView_Zoom_150.Click += MnuView_Zoom_150_Click;
            mnuView_Zoom_200 = AddMenuItem(mnuView_Zoom.Items, "200%");
            mnuView_Zoom_200.Click += MnuView_Zoom_200_Click;
            mnuView_Zoom_400 = AddMenuItem(mnuView_Zoom.Items, "400%");
            mnuView_Zoom_400.Click += MnuView_Zoom_400_Click;
            mnuView_FormLayout = AddMenuItem(mnuView.Items, "Right-to-Left Layout");
            mnuView_FormLayout.Click += MnuView_WindowLayoutRTL_Clicked;

            // "Insert" menu
            mnuInsert = AddMenuItem(mnuBar.Items, "_Insert");
            mnuInsert.SubmenuOpened += MnuInsert_SubmenuOpened;
            mnuInsert_File = AddMenuItem(mnuInsert.Items, "File...");
            mnuInsert_File.Click += MnuInsert_File_Click;
            mnuInsert_Image = AddMenuItem(mnuInsert.Items, "Image...");
            mnuInsert_Image.Click += MnuInsert_Image_Click;
            mnuInsert_Shapes = AddMenuItem(mnuInsert.Items, "Shapes");
            mnuInsert_Shapes.SubmenuOpened += MenuInsert_Shapes_SubMenuOpened;
            mnuInsert_Shapes_Lines = AddMenuItem(mnuInsert_Shapes.Items, "Lines");
            mnuInsert_Shapes_Rectangles = AddMenuItem(mnuInsert_Shapes.Items, "Rectangles");
            mnuInsert_Shapes_Basic = AddMenuItem(mnuInsert_Shapes.Items, "Basic Shapes");
            mnuInsert_Shapes_BlockArrows = AddMenuItem(mnuInsert_Shapes.Items, "Block Arrows");
            mnuInsert_Shapes_Equation = AddMenuItem(mnuInsert_Shapes.Items, "Equation Shapes");
            mnuInsert_Shapes_Flowchart = AddMenuItem(mnuInsert_Shapes.Items, "Flowchart");
            mnuInsert_Shapes_StarsBanners = AddMenuItem(mnuInsert_Shapes.Items, "Stars and Banners");
            mnuInsert_Shapes_Callouts = AddMenuItem(mnuInsert_Shapes.Items, "Callouts");
            mnuInsert_Shapes_DrawingCanvas = AddMenuItem(mnuInsert_Shapes.Items, "Drawing Canvas");
            mnuInsert_Shapes_DrawingCanvas.Click += MenuInsert_Shapes_DrawingCanvas_Click;
            mnuInsert_TextFrame = AddMenuItem(mnuInsert.Items, "Text Frame");
            mnuInsert_TextFrame.Click += MnuInsert_TextFrame_Click;
            mnuInsert_PageNum = AddMenuItem(mnuInsert.Items, "Page Number");
            mnuInsert_PageNum_Insert = AddMenuItem(mnuInsert_PageNum.Items, "Insert");
            mnuInsert_PageNum_Insert.Click += MnuInsert_PageNumber;
            mnuInsert_PageNum_Delete = AddMenuItem(mnuInsert_PageNum.Items, "Delete");
            mnuInsert_PageNum_Delete.Click += MnuInsert_PageNumber_Remove;
            mnuInsert_TableOfContents = AddMenuItem(mnuInsert.Items, "Table of Contents...");
            mnuInsert_TableOfContents.Click += mnuInsert_TableOfContents_Click;
            mnuInsert_Fields = AddMenuItem(mnuInsert.Items, "Fields");
            mnuInsert_Fields.SubmenuOpened += MnuInsert_Fields_SubmenuOpened;
            mnuInsert_Fields_insertMergeField = AddMenuItem(mnuInsert_Fields.Items, "Insert Merge Field...");
            mnuInsert_Fields_insertMergeField.Click += MnuInsert_Fields_insertMergeField_Click;
            mnuInsert_Fields_insertSpecialField = AddMenuItem(mnuInsert_Fields.Items, "Insert Special Field");
            mnuInsert_Fields_insertSpecialField_IF = AddMenuItem(mnuInsert_Fields_insertSpecialField.Items, "IF...");
            mnuInsert_Fields_insertSpecialField_IF.Click += MnuInsert_Fields_insertSpecialField_IF_Click;
            mnuInsert_Fields_insertSpecialField_inclText = AddMenuItem(mnuInsert_Fields_insertSpecialField.Items, "INCLUDETEXT...");
            mnuInsert_Fields_insertSpecialField_inclText.Click += MnuInsert_Fields_insertSpecialField_inclText_Click;
            mnuInsert_Fields_insertSpecialField_date = AddMenuItem(mnuInsert_Fields_insertSpecialField.Items, "DATE...");
            mnuInsert_Fields_insertSpecialField_date.Click += MnuInsert_Fields_insertSpecialField_date_Click;
            mnuInsert_Fields_insertSpecialField_next = AddMenuItem(mnuInsert_Fields_insertSpecialField.Items, "NEXT");
            mnuInsert_Fields_insertSpecialField_next.Click += MnuInsert_Fields_insertSpecialField_next_Click;
            mnuInsert_Fields_insertSpecialField_nextif = AddMenuItem(mnuInsert_Fields_insertSpecialField.Items, "NEXTIF...");
            mnuInsert_Fields_insertSpecialField_nextif.Click += MnuInsert_Fields_insertSpecialField_nextif_Click;
            mnuInsert_Fields_highlightMergeFields = AddMenuItem(mnuInsert_Fields.Items, "Highlight Merge Fields");
            mnuInsert_Fields_highlightMergeFields.Click += MnuInsert_Fields_highlightMergeFields_Click;
            mnuInsert_Fields_showFieldCodes = AddMenuItem(mnuInsert_Fields.Items, "Show Field Codes");
            mnuInsert_Fields_showFieldCodes.IsCheckable = true;
            mnuInsert_Fields_showFieldCodes.Checked += MnuInsert_Fields_showFieldCodes_Checked;
            mnuInsert_Fields_showFieldCodes.Unchecked += MnuInsert_Fields_showFieldCodes_Unchecked;
            mnuInsert_Fields_showFieldText = AddMenuItem(mnuInsert_Fields.Items, "Show Field Text");
            mnuInsert_Fields_showFieldText.IsCheckable = true;
            mnuInsert_Fields_showFieldText.Checked += MnuInsert_Fields_showFieldText_Checked;
            mnuInsert_Fields_showFieldText.Unchecked += MnuInsert_Fields_showFieldText_Unchecked;
            mnuInsert_Fields_deleteField = AddMenuItem(mnuInsert_Fields.Items, "Delete Field");
            mnuInsert_Fields_deleteField.Click += MnuInsert_Fields_Delete;
            mnuInsert_FormFields = AddMenuItem(mnuInsert.Items, "Form Fields");
            mnuInsert_FormFields.SubmenuOpened += mnuInsert_FormFields_SubmenuOpened;
            mnuInsert_FormFields_TextFormField = AddMenuItem(mnuInsert_FormFields.Items, "Text Form Field");
            mnuInsert_FormFields_TextFormField.Click += mnuInsert_FormFields_TextFormField_Click;
            mnuInsert_FormFields_CheckFormField = AddMenuItem(mnuInsert_FormFields.Items, "Check Box");
            mnuInsert_FormFields_CheckFormField.Click += mnuInsert_FormFields_CheckFormField_Click;
            mnuInsert_FormFields_ComboBoxFormField = AddMenuItem(mnuInsert_FormFields.Items, "Combo Box");
            mnuInsert_FormFields_ComboBoxFormField.Click += mnuInsert_FormFields_ComboBoxFormField_Click;
            mnuInsert_FormFields_DropDownListFormField = AddMenuItem(mnuInsert_FormFields.Items, "Drop-down List");
            mnuInsert_FormFields_DropDownListFormField.Click += mnuInsert_FormFields_DropDownListFormField_Click;
            mnuInsert_FormFields_DatePicker = AddMenuItem(mnuInsert_FormFields.Items, "Date Picker");
            mnuInsert_FormFields_DatePicker.Click += mnuInsert_FormFields_DatePicker_Click;
            mnuInsert_Symbol = AddMenuItem(mnuInsert.Items, "Symbol...");
            mnuInsert_Symbol.Click += MnuInsert_Symbol_Click;
            mnuInsert_Hyperlink = AddMenuItem(mnuInsert.Items, "Hyperlink...");
            mnuInsert_Hyperlink.Click += MnuInsert_Hyperlink_Click;
            mnuInsert_Target = AddMenuItem(mnuInsert.Items, "Target...");
            mnuInsert_Target.Click += MnuInsert_Target_Click;
            mnuInsert_Break = AddMenuItem(mnuInsert.Items, "Break...");
            mnuInsert_Break.Click += MnuInsert_Break_Click;
            mnuInsert_EditableRegion = AddMenuItem(mnuInsert.Items, "Editable Region");
            mnuInsert_EditableRegion_Add = AddMenuItem(mnuInsert_EditableRegion.Items, "Add");
            mnuInsert_EditableRegion_Add_User = AddMenuItem(mnuInsert_EditableRegion_Add.Items, "User...");
            mnuInsert_EditableRegion_Add_User.Click += MnuInsert_EditableRegion_Add_User_Click;
            mnuInsert_EditableRegion_Add_Everyone = AddMenuItem(mnuInsert_EditableRegion_Add.Items, "Everyone");
            mnuInsert_EditableRegion_Add_Everyone.Click += MnuInsert_EditableRegion_Add_Everyone_Click;
            mnuInsert_EditableRegion_Remove = AddMenuItem(mnuInsert_EditableRegion.Items, "Remove");
            mnuInsert_EditableRegion_Remove_User = AddMenuItem(mnuInsert_EditableRegion_Remove.Items, "User...");
            mnuInsert_EditableRegion_Remove_User.Click += MnuInsert_EditableRegion_Remove_User_Click;
            mnuInsert_EditableRegion_Remove_Everyone = AddMenuItem(mnuInsert_EditableRegion_Remove.Items, "Everyone");
            mnuInsert_EditableRegion_Remove_Everyone.Click += MnuInsert_EditableRegion_Remove_Everyone_Click;

            // "Format" menu
            mnuFormat = AddMenuItem(mnuBar.Items, "F_ormat");
            mnuFormat.SubmenuOpened += MnuFormat_SubmenuOpened;
            mnuFormat_Character = AddMenuItem(mnuFormat.Items, "Character...");
            mnuFormat_Character.Click += MnuFormat_Character_Click;
            mnuFormat_Paragraph = AddMenuItem(mnuFormat.Items, "Paragraph...");
            mnuFormat_Paragraph.Click += MnuFormat_Paragraph_Click;
            mnuFormat_List = AddMenuItem(mnuFormat.Items, "List");
            mnuFormat_List.SubmenuOpened += MnuFormat_List_SubmenuOpened;
            mnuFormat_List_Attributes = AddMenuItem(mnuFormat_List.Items, "Attributes...");
            mnuFormat_List_Attributes.Click += MnuFormat_List_Attributes_Click;
            mnuFormat_List_IncreaseLevel = AddMenuItem(mnuFormat_List.Items, "Increase Level");
            mnuFormat_List_IncreaseLevel.Click += MnuFormat_List_IncreaseLevel_Click;
            mnuFormat_List_DecreaseLevel = AddMenuItem(mnuFormat_List.Items, "Decrease Level");
            mnuFormat_List_DecreaseLevel.Click += MnuFormat_List_DecreaseLevel_Click;
            mnuFormat_List_ArabicNumbers = AddMenuItem(mnuFormat_List.Items, "Arabic Numbers");
            mnuFormat_List_ArabicNumbers.IsCheckable = true;
            mnuFormat_List_ArabicNumbers.Click += MnuFormat_List_ArabicNumbers_Click;
            mnuFormat_List_CapitalLetters = AddMenuItem(mnuFormat_List.Items, "Capital Letters");
            mnuFormat_List_CapitalLetters.IsCheckable = true;
            mnuFormat_List_CapitalLetters.Click += MnuFormat_List_CapitalLetters_Click;
            mnuFormat_List_Letters = AddMenuItem(mnuFormat_List.Items, "Letters");
            mnuFormat_List_Letters.IsCheckable = true;
            mnuFormat_List_Letters.Click += MnuFormat_List_Letters_Click;
            mnuFormat_List_RomanNumbers = AddMenuItem(mnuFormat_List.Items, "Roman Numbers");
            mnuFormat_List_RomanNumbers.IsCheckable = true;
            mnuFormat_List_RomanNumbers.Click += MnuFormat_List_UpperRoman_Click;
            mnuFormat_List_SmallRomanNumbers = AddMenuItem(mnuFormat_List.Items, "Small Roman Numbers");
            mnuFormat_List_SmallRomanNumbers.IsCheckable = true;
            mnuFormat_List_SmallRomanNumbers.Click += MnuFormat_List_LowerRoman_Click;
            mnuFormat_List_Bullets = AddMenuItem(mnuFormat_List.Items, "Bullets");
            mnuFormat_List_Bullets.IsCheckable = true;
            mnuFormat_List_Bullets.Click += MnuFormat_List_Bullets_Click;
            mnuFormat_Styles = AddMenuItem(mnuFormat.Items, "Styles...");
            mnuFormat_Styles.Click += MnuFormat_Styles_Click;
            mnuFormat_HeadersAndFooters = AddMenuItem(mnuFormat.Items, "Headers and Footers...");
            mnuFormat_HeadersAndFooters.Command = HeadersAndFootersCommand;
            mnuFormat_Columns = AddMenuItem(mnuFormat.Items, "Columns...");
            mnuFormat_Columns.Command = ColumnsCommand;
            mnuFormat_PageBorders = AddMenuItem(mnuFormat.Items, "Page Borders...");
            mnuFormat_PageBorders.Command = PageBordersCommand;
            mnuFormat_Tabs = AddMenuItem(mnuFormat.Items, "Tabs...");
            mnuFormat_Tabs.Command = TabsCommand;
            mnuFormat_Image = AddMenuItem(mnuFormat.Items, "Image...");
            mnuFormat_Image.Click += MnuFormat_Image_Click;
            mnuFormat_TextFrame = AddMenuItem(mnuFormat.Items, "Text Frame...");
            mnuFormat_TextFrame.Click += MnuFormat_TextFrame_Click;
            mnuFormat_Shape = AddMenuItem(mnuFormat.Items, "Shape...");
            mnuFormat_Shape.Click += MnuFormat_Shape_Click;
            mnuFormat_FormFields = AddMenuItem(mnuFormat.Items, "Form Fields");
            mnuFormat_FormFields.SubmenuOpened += mnuFormat_FormFields_SubmenuOpened;
            mnuFormat_FormFields_Properties = AddMenuItem(mnuFormat_FormFields.Items, "Properties...");
            mnuFormat_FormFields_Properties.Click += mnuFormat_FormFields_Properties_Click;
            mnuFormat_FormFields_Delete = AddMenuItem(mnuFormat_FormFields.Items, "Delete");
            mnuFormat_FormFields_Delete.Click += mnuFormat_FormFields_DeleteField_Click;
            mnuFormat_FormFields_IsFormFieldValidationEnabled = AddMenuItem(mnuFormat_FormFields.Items, "Enable Validation");
            mnuFormat_FormFields_IsFormFieldValidationEnabled.Click += mnuFormat_FormFields_IsFormFieldValidationEnabled_Click;
            mnuFormat_FormFields_ConditionalInstructions = AddMenuItem(mnuFormat_FormFields.Items, "Conditional Instructions...");
            mnuFormat_FormFields_ConditionalInstructions.Click += mnuFormat_FormFields_ConditionalInstructions_Click;
            mnuFormat_Language = AddMenuItem(mnuFormat.Items, "Language...");
            mnuFormat_Language.Click += MnuFormat_SetLanguage_Click;

            // "Table" menu
            mnuTable = AddMenuItem(mnuBar.Items, "T_able");
            mnuTable.SubmenuOpened += MnuTable_SubmenuOpened;
            mnuTable_Insert = AddMenuItem(mnuTable.Items, "Insert");
            mnuTable_Insert.SubmenuOpened += MnuTable_Insert_SubmenuOpened;
            mnuTable_Insert_Table = AddMenuItem(mnuTable_Insert.Items, "Table...");
            mnuTable_Insert_Table.Click += MnuTable_Insert_Table_Click;
            mnuTable_Insert_ColumnToTheLeft = AddMenuItem(mnuTable_Insert.Items, "Column to the Left");
            mnuTable_Insert_ColumnToTheLeft.Click += MnuTable_Insert_ColumnToTheLeft_Click;
            mnuTable_Insert_ColumnToTheRight = AddMenuItem(mnuTable_Insert.Items, "Column to the Right");
            mnuTable_Insert_ColumnToTheRight.Click += MnuTable_Insert_ColumnToTheRight_Click;
            mnuTable_Insert_RowAbove = AddMenuItem(mnuTable_Insert.Items, "Row Above");
            mnuTable_Insert_RowAbove.Click += MnuTable_Insert_RowAbove_Click;
            mnuTable_Insert_RowBelow = AddMenuItem(mnuTable_Insert.Items, "Row Below");
            mnuTable_Insert_RowBelow.Click += MenuTable_Insert_RowBelow_Click;
            mnuTable_Delete = AddMenuItem(mnuTable.Items, "Delete");
            mnuTable_Delete.SubmenuOpened += MnuTable_Delete_SubmenuOpened;
            mnuTable_Delete_Table = AddMenuItem(mnuTable_Delete.Items, "Table");
            mnuTable_Delete_Table.Click += MnuTable_Delete_Table_Click;
            mnuTable_Delete_Column = AddMenuItem(mnuTable_Delete.Items, "Columns");
            mnuTable_Delete_Column.Click += MnuTable_Delete_Column_Click;
            mnuTable_Delete_Rows = AddMenuItem(mnuTable_Delete.Items, "Rows");
            mnuTable_Delete_Rows.Click += MnuTable_Delete_Rows_Click;
            mnuTable_Delete_Cells = AddMenuItem(mnuTable_Delete.Items, "Cells");
            mnuTable_Delete_Cells_ShiftLeft = AddMenuItem(mnuTable_Delete_Cells.Items, "Shift Cells Left");
            mnuTable_Delete_Cells_ShiftLeft.Click += MnuTable_Delete_Cells_ShiftLeft_Click;
            mnuTable_Delete_Cells_entireRow = AddMenuItem(mnuTable_Delete_Cells.Items, "Delete Entire Row");
            mnuTable_Delete_Cells_entireRow.Click += MnuTable_Delete_Cells_Row_Click;
            mnuTable_Delete_Cells_entireColumn = AddMenuItem(mnuTable_Delete_Cells.Items, "Delete Entire Column");
            mnuTable_Delete_Cells_entireColumn.Click += MnuTable_Delete_Cells_Column_Click;
            mnuTable_Select = AddMenuItem(mnuTable.Items, "Select");
            mnuTable_Select.SubmenuOpened += MnuTable_Select_SubmenuOpened;
            mnuTable_Select_Table = AddMenuItem(mnuTable_Select.Items, "Table");
            mnuTable_Select_Table.Click += MnuTable_Select_Table_Click;
            mnuTable_Select_Row = AddMenuItem(mnuTable_Select.Items, "Row");
            mnuTable_Select_Row.Click += MnuTable_Select_Row_Click;
            mnuTable_Select_Column = AddMenuItem(mnuTable_Select.Items, "Column");
            mnuTable_Select_Column.Click += MnuTable_Select_Column_Click;
            mnuTable_Select_Cell = AddMenuItem(mnuTable_Select.Items, "Cell");
            mnuTable_Select_Cell.Click += MnuTable_Select_Cell_Click;
            mnuTable_Merge_Cells = AddMenuItem(mnuTable.Items, "Merge Cells");
            mnuTable_Merge_Cells.Click += MnuTable_MergeCells_Click;
            mnuTable_Split_Cells = AddMenuItem(mnuTable.Items, "Split Cells");
            mnuTable_Split_Cells.Click += MnuTable_SplitCells_Click;
            mnuTable_Split = AddMenuItem(mnuTable.Items, "Split Table");
            mnuTable_Split.SubmenuOpened += MnuTable_Split_SubmenuOpened;
            mnuTable_Split_Above = AddMenuItem(mnuTable_Split.Items, "Above");
            mnuTable_Split_Above.Click += MnuTable_Split_Above_Click;
            mnuTable_Split_Below = AddMenuItem(mnuTable_Split.Items, "Below");
            mnuTable_Split_Below.Click += MnuTable_Split_Below_Click;
            mnuTable_Formulas = AddMenuItem(mnuTable.Items, "Formulas");
            mnuTable_Formulas.SubmenuOpened += MnuTable_Formulas_SubmenuOpened;
            mnuTable_Formulas_A1Style = AddMenuItem(mnuTable_Formulas.Items, "A1 Style");
            mnuTable_Formulas_A1Style.Click += MnuTable_Formulas_A1Style_Click;
            mnuTable_Formulas_R1C1Style = AddMenuItem(mnuTable_Formulas.Items, "R1C1 Style");
            mnuTable_Formulas_R1C1Style.Click += MnuTable_Formulas_R1C1Style_Click;
            mnuTable_Formulas_EditFormula = AddMenuItem(mnuTable_Formulas.Items, "Edit Formula...");
            mnuTable_Formulas_EditFormula.Click += MnuTable_Formulas_EditFormula_Click;
            mnuTable_Formulas_AutomaticCalculation = AddMenuItem(mnuTable_Formulas.Items, "Automatic Calculation");
            mnuTable_Formulas_AutomaticCalculation.IsCheckable = true;
            mnuTable_Formulas_AutomaticCalculation.Click += MnuTable_Formulas_AutomaticCalculation_Click;
            mnuTable_GridLines = AddMenuItem(mnuTable.Items, "Gridlines");
            mnuTable_GridLines.IsCheckable = true;
            mnuTable_GridLines.Click += MnuTable_GridLines_Click;
            mnuTable_Properties = AddMenuItem(mnuTable.Items, "Properties...");
            mnuTable_Properties.Click += MnuTable_Properties_Click;

            // "Help" menu
            mnuHelp = AddMenuItem(mnuBar.Items, "_Help");
            mnuHelp_AboutValneRa = AddMenuItem(mnuHelp.Items, "_About...");
            mnuHelp_AboutValneRa.Click += MnuHelp_About_Click;

            // toolbar
            m_toolBar = new System.Windows.Controls.ToolBar();
            System.Windows.Controls.DockPanel.SetDock(m_toolBar, System.Windows.Controls.Dock.Top);
            dockPanel.Children.Add(m_toolBar);

            mnuBtnNewFile = AddToolBarButton("New", ApplicationCommands.New);
            mnuBtnNewFile.Name = nameof(mnuBtnNewFile);
            mnuBtnOpenFile = AddToolBarButton("Open", ApplicationCommands.Open);
            mnuBtnOpenFile.Name = nameof(mnuBtnOpenFile);
            mnuBtnSave = AddToolBarButton("Save", ApplicationCommands.Save);
            mnuBtnSave.Name = nameof(mnuBtnSave);
            mnuBtnPrint = AddToolBarButton("Print", ApplicationCommands.Print);
            mnuBtnPrint.Name = nameof(mnuBtnPrint);
            mnuBtnCut = AddToolBarButton("Cut", ApplicationCommands.Cut);
            mnuBtnCut.Name = nameof(mnuBtnCut);
            mnuBtnCopy = AddToolBarButton("Copy", ApplicationCommands.Copy);
            mnuBtnCopy.Name = nameof(mnuBtnCopy);
            mnuBtnPaste = AddToolBarButton("Paste", ApplicationCommands.Paste);
            mnuBtnPaste.Name = nameof(mnuBtnPaste);
            mnuBtnUndo = AddToolBarButton("Undo", ApplicationCommands.Undo);
            mnuBtnUndo.Name = nameof(mnuBtnUndo);
            mnuBtnRedo = AddToolBarButton("Redo", ApplicationCommands.Redo);
            mnuBtnRedo.Name = nameof(mnuBtnRedo);
            mnuBtnFind = AddToolBarButton("Find", ApplicationCommands.Find);
            mnuBtnFind.Name = nameof(mnuBtnFind);
            mnuBtnMarginsAndPaper = AddToolBarButton("Margins and Paper", MarginsAndPaperCommand);
            mnuBtnMarginsAndPaper.Name = nameof(mnuBtnMarginsAndPaper);
            mnuBtnHeadersAndFooters = AddToolBarButton("Headers and Footers", HeadersAndFootersCommand);
            mnuBtnHeadersAndFooters.Name = nameof(mnuBtnHeadersAndFooters);
            mnuBtnColumns = AddToolBarButton("Columns", ColumnsCommand);
            mnuBtnColumns.Name = nameof(mnuBtnColumns);
            mnuBtnPageBorders = AddToolBarButton("Page Borders", PageBordersCommand);
            mnuBtnPageBorders.Name = nameof(mnuBtnPageBorders);

            mnuBtnSelectObjects = new System.Windows.Controls.Primitives.ToggleButton();
            mnuBtnSelectObjects.Name = nameof(mnuBtnSelectObjects);
            mnuBtnSelectObjects.Content = "Select Objects";
            mnuBtnSelectObjects.ToolTip = "Select Objects";
            mnuBtnSelectObjects.Click += MnuBtnSelectObjects_Click;
            m_toolBar.Items.Add(mnuBtnSelectObjects);

            // TX Text Control bars. Each is named in the window's name scope, so the text control
            // finds it by the name that its ButtonBar, RulerBar, VerticalRulerBar or StatusBar holds.
            NameScope.SetNameScope(this, new NameScope());
            m_buttonBar = new TXTextControl.WPF.ButtonBar();
            m_buttonBar.Name = nameof(m_buttonBar);
            RegisterName(m_buttonBar.Name, m_buttonBar);
            System.Windows.Controls.DockPanel.SetDock(m_buttonBar, System.Windows.Controls.Dock.Top);
            dockPanel.Children.Add(m_buttonBar);

            m_rulerBarHor = new TXTextControl.WPF.RulerBar();
            m_rulerBarHor.Name = nameof(m_rulerBarHor);
            RegisterName(m_rulerBarHor.Name, m_rulerBarHor);
            System.Windows.Controls.DockPanel.SetDock(m_rulerBarHor, System.Windows.Controls.Dock.Top);
            m_rulerBarHor.MouseRightButtonUp += RulerBarHor_MouseRightButtonUp;
            dockPanel.Children.Add(m_rulerBarHor);

            m_statusBar = new TXTextControl.WPF.StatusBar();
            m_statusBar.Name = nameof(m_statusBar);
            RegisterName(m_statusBar.Name, m_statusBar);
            System.Windows.Controls.DockPanel.SetDock(m_statusBar, System.Windows.Controls.Dock.Bottom);
            dockPanel.Children.Add(m_statusBar);

            m_rulerBarVert = new TXTextControl.WPF.RulerBar();
            m_rulerBarVert.Name = nameof(m_rulerBarVert);
            RegisterName(m_rulerBarVert.Name, m_rulerBarVert);
            System.Windows.Controls.DockPanel.SetDock(m_rulerBarVert, System.Windows.Controls.Dock.Left);
            dockPanel.Children.Add(m_rulerBarVert);

            // text control
            m_textControl = new TXTextControl.WPF.TextControl();
            m_textControl.ButtonBar = m_buttonBar.Name;
            m_textControl.RulerBar = m_rulerBarHor.Name;
            m_textControl.VerticalRulerBar = m_rulerBarVert.Name;
            m_textControl.StatusBar = m_statusBar.Name;
            m_textControl.AllowDrop = true;
            m_textControl.Changed += TextControl_Changed;
            m_textControl.HypertextLinkClicked += TextControl_HypertextLinkClicked;
            m_textControl.InputPositionChanged += TextControl_InputPositionChanged;
            m_textControl.TextContextMenuOpening += TextControl_TextContextMenuOpening;
            m_textControl.GotFocus += TextControl_GotFocus;
            m_textControl.KeyDown += TextControl_KeyDown;
            m_textControl.Loaded += TextControl_Loaded;
            m_textControl.Drop += TextControl_Drop;
            m_textControl.DragEnter += TextControl_DragEnter;
            m_textControl.DragOver += TextControl_DragOver;
            m_textControl.DocumentLoaded += TextControl_DocumentLoaded;
            m_textControl.ContentsReset += TextControl_ContentsReset;
            dockPanel.Children.Add(m_textControl);
        }

        /// <summary>
        /// Appends a new item to the end of the given collection, so the order of calls is the
        /// order shown in the menu. It returns the item so the caller can attach a Command, a Click
        /// or a SubmenuOpened handler.
        /// </summary>
        private static MenuItem AddMenuItem(ItemCollection items, string header)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = header;
            items.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// The one string serves as both the button's visible text and its tooltip. The button adds
        /// no click handler of its own: the command's bound handler does the work, and its
        /// can-execute handler enables or disables the button.
        /// </summary>
        private System.Windows.Controls.Button AddToolBarButton(string toolTip, ICommand command)
        {
            // Appends to m_toolBar, which must already be created; otherwise this line throws.
            System.Windows.Controls.Button button = new System.Windows.Controls.Button();
            button.Content = toolTip;
            button.ToolTip = toolTip;
            button.Command = command;
            m_toolBar.Items.Add(button);
            return button;
        }

        #endregion

        #region General Event-Handler

        /// <summary>
        /// Runs once the window is loaded. Environment.GetCommandLineArgs puts the program path at
        /// index 0, so a length of 2 means exactly one user argument.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            // file has been passed as argument
            string[] arrArgs = Environment.GetCommandLineArgs();
            // With no argument or more than one, nothing is opened and the window keeps its empty
            // document.
            if (arrArgs.Length == 2)
            {
                // A path that does not exist is ignored without a message.
                if (File.Exists(arrArgs[1]))
                {
                    // The file is opened as File > Open does, in the format of its extension.
                    m_fileHandler.DocumentFileName = arrArgs[1];
                    // Loads the named file into the text control through the file handler, which
                    // was given the same text control in the constructor.
                    m_fileHandler.FileOpen();
                    this.m_textControl.ContextMenu.Items.Insert(0, new Separator());

                }
            }
        }
        #endregion  

        #region Class Implementation

        #region "File" Event-Handlers
        /// <summary>
        /// Bound to ApplicationCommands.New. Its enabled state comes from TextControlExists, and
        /// this handler forwards to the same routine as the New button.
        /// </summary>
        private void FileNewHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonNew_Click(sender, e);
        }

        private void FileOpenHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonLoad_Click(sender, e);
        }

        /// <summary>
        /// Unlike the other file handlers, this one marks the routed event as handled, so the Save
        /// command stops routing at this window. It is enabled only while CanSave allows it.
        /// </summary>
        private void FileSaveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.Save();
            e.Handled = true;
        }

        private void FileSaveAsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonSaveAs_Click(sender, e);
        }

        private void PrintHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonPrint_Click(sender, e);
        }

        /// <summary>
        /// ApplicationCommands.Close is bound without a can-execute handler, so Exit is always
        /// enabled.
        /// </summary>
        private void ExitHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes the main window: Window_Closing asks to save, and unless that is cancelled
            // the program ends with the window.
            this.Close();
        }


        #endregion        
        #region "Edit" Event-Handlers

        /// <summary>
        /// The Edit handlers below forward to the matching TextControl button routines. The
        /// can-execute handlers paired with them in InitializeComponent decide whether each one is
        /// enabled.
        /// </summary>
        private void UndoHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonUndo_Click(sender, e);
        }

        private void RedoHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonRedo_Click(sender, e);
        }

        private void CutHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonCut_Click(sender, e);
        }

        private void CopyHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonCopy_Click(sender, e);
        }

        private void PasteHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_ButtonPaste_Click(sender, e);
        }

        /// <summary>
        /// Select All first collapses the selection to position 0. If the document has any text
        /// targets it asks which part to select; otherwise it selects the whole text.
        /// </summary>
        private void SelectAllHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.m_textControl.Select(0, 0);

            // Any text target, even one, sends the user to the dialog instead of selecting
            // everything.
            if (this.m_textControl.TextTargets.Count > 0)
            {
                ShowDialogSelectTextTarget();
            }
            else
            {
                m_textControl.Selection.Start = 0;
                // Text.Length covers all characters. For "Hello" the selection is start 0, length
                // 5, and for an empty document it is length 0.
                m_textControl.Selection.Length = m_textControl.Text.Length;
            }
        }

        private void FindHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControl_FindClick(sender, e);
        }
        #endregion  

        #region TextControl Event Handlers

        /// <summary>
        /// Switches on display of nonprinting characters such as spaces and paragraph marks; the
        /// Unchecked handler below switches it off.
        /// </summary>
        private void TextControl_ShowSpecialCharacters_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.m_textControl.NonprintingCharacters.Visible = true;
        }

        private void TextControl_ShowSpecialCharacters_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.m_textControl.NonprintingCharacters.Visible = false;
        }

        /// <summary>
        /// Opens a properties dialog for every field that contains the caret, form fields first and
        /// then table-of-contents fields. The mouse cursor shows a wait cursor while this runs.
        /// </summary>
        private void ContextMenuFields_Properties_Click(object sender, RoutedEventArgs e)
        {
            // The cursor in use is kept so the handler can restore it at the end.
            Cursor formerCursor = this.m_textControl.Cursor;
            this.m_textControl.Cursor = System.Windows.Input.Cursors.Wait;

            // The caret position is read once, so later matches are not thrown off by dialogs that
            // move the caret.
            int position = this.m_textControl.CaretPosition;
            int selectedFieldLength = 0;
            int selectedFieldStart = 0;

            // field code
            foreach (FormField field in this.m_textControl.FormFields)
            {
                // Both ends count. A field with Start 10 and Length 5 matches caret positions 10
                // through 15, so a caret just after one field can also match the field that starts
                // there.
                if (position >= field.Start && position <= field.Start + field.Length)
                {
                    selectedFieldStart = field.Start;
                    selectedFieldLength = field.Length;


                    // The dialog is modal. Its changes are not re-applied here, so they are left
                    // to the dialog itself.
                    FormFieldPropertiesWindow formFieldPropertiesWindow =
                         new FormFieldPropertiesWindow(this.m_textControl, field);
                    formFieldPropertiesWindow.ShowDialog();
                    formFieldPropertiesWindow.Close();
                }
            }

            // tables of contents
            foreach (TextTargetField field in this.m_textControl.TextTargetFields)
            {
                if (position >= field.Start && position <= field.Start + field.Length)
                {
                    selectedFieldStart = field.Start;
                    selectedFieldLength = field.Length;

                    TableOfContentsPropertiesWindow tableOfContentsPropertiesWindow
                        = new TableOfContentsPropertiesWindow(this.m_textControl, field);
                    tableOfContentsPropertiesWindow.ShowDialog();

                    // The fields are updated only when the dialog was confirmed; Cancel or closing
                    // the dialog leaves the table of contents as it was.
                    if (tableOfContentsPropertiesWindow.DialogResult == true)
                    {
                        // Rebuilds the table of contents from the settings the dialog applied to
                        // this field.
                        this.m_textControl.TextFields.UpdateTextTargetFields(field);
                    }
                }
            }

            // Puts the caret back where it was before any dialog ran.
            this.m_textControl.CaretPosition = position;
            // Selects the last field that matched. If none matched, the caret stays where it was.
            if (selectedFieldLength > 0)
                this.m_textControl.Select(selectedFieldStart, selectedFieldLength);
            // Restores the cursor saved at the start.
            this.m_textControl.Cursor = formerCursor;
        }

        /// <summary>
        /// Removes every form field and every text field whose span contains the caret, with the
        /// same inclusive-end test as Field Properties, then restores the caret and the mouse
        /// cursor.
        /// </summary>
        private void ContextMenuFields_Delete_Click(object sender, RoutedEventArgs e)
        {
            Cursor formerCursor = this.m_textControl.Cursor;
            this.m_textControl.Cursor = System.Windows.Input.Cursors.Wait;
            // Read once, so every removal below is tested against where the caret was when the
            // menu was opened.
            int position = this.m_textControl.CaretPosition;

            // field code
            foreach (FormField field in this.m_textControl.FormFields)
            {
                if (position >= field.Start && position <= field.Start + field.Length)
                {
                    // More than one field can match, for example two adjacent fields meeting at
                    // the caret, and each match is removed.
                    field.Remove();
                }
            }
            // tables of contents
            foreach (TextField field in this.m_textControl.TextFields)
            {
                // This loop runs over TextFields, not TextTargetFields as in Field Properties, so
                // it can match any text field that contains the caret.
                if (position >= field.Start && position <= field.Start + field.Length)
                {
                    field.Remove();
                }
            }

            // Sets the caret to the saved position, which now lies in text where matching fields
            // may have been removed.
            this.m_textControl.CaretPosition = position;

            // Restores the cursor saved at the start of the handler.
            this.m_textControl.Cursor = formerCursor;
        }
        #endregion  

        #endregion     
    }
}
