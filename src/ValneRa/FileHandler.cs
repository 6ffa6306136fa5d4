using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using TXTextControl;

namespace ValneRa
{
    /// <summary>
    /// Opens, saves, exports and inserts the documents of a main window's TextControl, and keeps
    /// the document's file name, dirty flag, the window title and the recent-file list.
    /// </summary>
    public class FileHandler
    {
        /// <summary>
        /// The formats, in the order of the save dialogs' filter. A file is read by its extension.
        /// </summary>
        private static readonly (string Name, string Extensions, StreamType Type)[] s_formats =
        {
            ("Word Document (*.docx)", "*.docx", StreamType.WordprocessingML),
            ("Word 97-2003 Document (*.doc)", "*.doc", StreamType.MSWord),
            ("Adobe PDF (*.pdf)", "*.pdf", StreamType.AdobePDF),
            ("Rich Text Format (*.rtf)", "*.rtf", StreamType.RichTextFormat),
            ("HTML Format (*.htm;*.html)", "*.htm;*.html", StreamType.HTMLFormat),
            ("XHTML Format (*.xhtml)", "*.xhtml", StreamType.HTMLFormat),
            ("Text Document with formatting (*.rtxt)", "*.rtxt", StreamType.InternalUnicodeFormat),
            ("Text (*.txt)", "*.txt", StreamType.PlainText)
        };

        private const int MaxRecentFiles = 10;

        private readonly MainWindow m_owner;
        private readonly TXTextControl.WPF.TextControl m_textControl;
        private bool m_documentDirty;
        private string m_documentFileName = "";
        // The name before the last change: callers clear or set the name before FileOpen, which
        // gives it back when the user cancels or the file can't be read.
        private string m_previousFileName = "";

        public FileHandler(MainWindow owner, TXTextControl.WPF.TextControl textControl)
        {
            m_owner = owner;
            m_textControl = textControl;
        }

        /// <summary>
        /// Setting it shows the document title in the window's title and lets the window enable
        /// or disable Save.
        /// </summary>
        public bool DocumentDirty
        {
            get { return m_documentDirty; }
            set
            {
                m_documentDirty = value;
                m_owner.Title = MainWindow.ProductName + " – " + DocumentTitle;
                m_owner.UpdateSaveStatus();
            }
        }

        /// <summary>
        /// The path of the document; "" while it has never been saved.
        /// </summary>
        public string DocumentFileName
        {
            get { return m_documentFileName; }
            set { m_previousFileName = m_documentFileName; m_documentFileName = value; }
        }

        public string DocumentTitle
        {
            get { return DocumentFileName == "" ? Properties.Resources.DOC_TITLE_UNTITLED : Path.GetFileName(DocumentFileName); }
        }

        public MenuItem RecentFilesMenuItem { get; set; }

        // Settings for HTML and PDF files, edited by HTMLOptions and PDFOptions.
        public string CSSFileName { get; set; } = "";
        public CssSaveMode CSSSaveMode { get; set; }
        public string PDFUserPassword { get; set; } = "";
        public string PDFMasterPassword { get; set; } = "";
        public DocumentAccessPermissions PDFDocumentAccessPermissions { get; set; }
        public PDFImportSettings PDFImportSettings { get; set; }
        public bool PDFEmbeddableFontsOnly { get; set; }

        /// <summary>
        /// Fills RecentFilesMenuItem with an item for each recent file and one that clears the list.
        /// </summary>
        public void InitRecentFiles()
        {
            StringCollection files = Properties.Settings.Default.RecentFiles;
            RecentFilesMenuItem.Items.Clear();
            foreach (string file in files)
            {
                // An underscore in a header marks the access key, so the path's own ones are doubled.
                MenuItem item = new MenuItem { Header = file.Replace("_", "__"), Tag = file };
                item.Click += RecentFile_Click;
                RecentFilesMenuItem.Items.Add(item);
            }
            if (files.Count > 0)
                RecentFilesMenuItem.Items.Add(new Separator());
            MenuItem clear = new MenuItem { Header = Properties.Resources.MNUFILE_RECENTFILES_CLEAR_TEXT.Replace('&', '_'), IsEnabled = files.Count > 0 };
            clear.Click += delegate { files.Clear(); Properties.Settings.Default.Save(); };
            RecentFilesMenuItem.Items.Add(clear);
        }

        /// <summary>
        /// Opens DocumentFileName, or the file the user picks when it is "". Returns false when
        /// the user cancels or the file can't be read; the file name is then the one before.
        /// </summary>
        public bool FileOpen()
        {
            string fileName = DocumentFileName;
            if (fileName == "")
            {
                fileName = AskFileToOpen();
                if (fileName == null)
                {
                    DocumentFileName = m_previousFileName;
                    return false;
                }
            }
            int format = KnownFormat(fileName);
            try
            {
                if (format < 0)
                    throw new Exception(Properties.Resources.MSG_UNKNOWN_FILE_TYPE);
                m_textControl.Load(fileName, s_formats[format].Type, new LoadSettings { PDFImportSettings = PDFImportSettings });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                DocumentFileName = m_previousFileName;
                return false;
            }
            DocumentFileName = fileName;
            AddRecentFile(fileName);
            DocumentDirty = false;
            return true;
        }

        /// <summary>
        /// Saves to DocumentFileName in the format of its extension; Save As when the document is
        /// untitled. Throws when the file can't be written.
        /// </summary>
        public void FileSave()
        {
            int format = KnownFormat(DocumentFileName);
            if (format < 0)
            {
                FileSaveAs(StreamType.WordprocessingML);
                return;
            }
            Save(DocumentFileName, s_formats[format].Type);
            DocumentDirty = false;
        }

        /// <summary>
        /// Saves under a name and in a format the user picks, defaultType preselected. Nothing
        /// changes when the user cancels.
        /// </summary>
        public void FileSaveAs(StreamType defaultType)
        {
            SaveFileDialog dlg = CreateSaveDialog();
            dlg.FilterIndex = Array.FindIndex(s_formats, format => format.Type == defaultType) + 1;
            if (dlg.ShowDialog(m_owner) != true)
                return;
            Save(dlg.FileName, s_formats[dlg.FilterIndex - 1].Type);
            DocumentFileName = dlg.FileName;
            AddRecentFile(dlg.FileName);
            DocumentDirty = false;
        }

        /// <summary>
        /// Saves a copy in the format the user picks. The document keeps its name and dirty flag.
        /// </summary>
        public void Export()
        {
            SaveFileDialog dlg = CreateSaveDialog();
            dlg.Title = Properties.Resources.EXPORTDLG_TITLE;
            if (dlg.ShowDialog(m_owner) == true)
                Save(dlg.FileName, s_formats[dlg.FilterIndex - 1].Type);
        }

        /// <summary>
        /// Inserts the content of a file the user picks at the input position.
        /// </summary>
        public void Insert()
        {
            string fileName = AskFileToOpen();
            if (fileName == null)
                return;
            int format = KnownFormat(fileName);
            if (format < 0)
                throw new Exception(Properties.Resources.MSG_UNKNOWN_FILE_TYPE);
            m_textControl.Selection.Load(fileName, s_formats[format].Type);
        }

        private void RecentFile_Click(object sender, RoutedEventArgs e)
        {
            string fileName = (string)((MenuItem)sender).Tag;
            if (!File.Exists(fileName))
            {
                if (MessageBox.Show(string.Format(Properties.Resources.MSG_FILE_DOES_NOT_EXIST, fileName) + "\n" + Properties.Resources.MSG_REMOVE_FILE_FROM_LIST,
                    MainWindow.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Properties.Settings.Default.RecentFiles.Remove(fileName);
                    Properties.Settings.Default.Save();
                }
                return;
            }
            // The open replaces the document, so unsaved changes are offered for saving first.
            try
            {
                if (DocumentDirty && !m_owner.FileSaveQuestion())
                    return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            DocumentFileName = fileName;
            FileOpen();
        }

        /// <summary>
        /// The path the user picks in an open dialog, or null on cancel.
        /// </summary>
        private string AskFileToOpen()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = string.Format(Properties.Resources.FILEHANDLER_MSGTEMPLATE_NAFILEFORMAT,
                string.Join(";", Array.ConvertAll(s_formats, format => format.Extensions)));
            return dlg.ShowDialog(m_owner) == true ? dlg.FileName : null;
        }

        private SaveFileDialog CreateSaveDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = string.Join("|", Array.ConvertAll(s_formats, format => format.Name + "|" + format.Extensions));
            dlg.FileName = Path.GetFileNameWithoutExtension(DocumentFileName);
            return dlg;
        }

        /// <summary>
        /// The index in s_formats of the file's format, by its extension; -1 when it is none of them.
        /// </summary>
        private static int KnownFormat(string fileName)
        {
            string pattern = "*" + Path.GetExtension(fileName).ToLowerInvariant();
            return Array.FindIndex(s_formats, format => Array.IndexOf(format.Extensions.Split(';'), pattern) >= 0);
        }

        private void Save(string fileName, StreamType streamType)
        {
            m_textControl.Save(fileName, streamType, new SaveSettings
            {
                CssFileName = CSSFileName,
                CssSaveMode = CSSSaveMode,
                UserPassword = PDFUserPassword,
                MasterPassword = PDFMasterPassword,
                DocumentAccessPermissions = PDFDocumentAccessPermissions,
                EmbeddableFontsOnly = PDFEmbeddableFontsOnly
            });
        }

        private static void AddRecentFile(string fileName)
        {
            StringCollection files = Properties.Settings.Default.RecentFiles;
            files.Remove(fileName);
            files.Insert(0, fileName);
            while (files.Count > MaxRecentFiles)
                files.RemoveAt(MaxRecentFiles);
            Properties.Settings.Default.Save();
        }
    }
}
