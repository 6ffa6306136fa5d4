using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValneRa
{
	public partial class MainWindow
	{
		/// <summary>
		/// Width of a new form field outside a table cell, in twips (one inch).
		/// </summary>
		private const int DEFAULT_FORMFIELD_EMPTYWIDTH = 1440;

		/// <summary>
		/// File name, title, dirty flag, open, save, export and recent files of the document.
		/// Created in the constructor, right after the window is built.
		/// </summary>
		private FileHandler m_fileHandler;
		private FileDragDropHandler m_fileDragDropHandler = new FileDragDropHandler();

		/// <summary>
		/// The "Delete Field" and "Field Properties" items and their separator, which the
		/// constructor adds to the text control's context menu.
		/// </summary>
		private Control[] m_contextMenuFieldItems;

		/// <summary>
		/// Current DPI for the toolbar icons; set when the text control is loaded.
		/// </summary>
		private float m_DPI = 96;

		/// <summary>
		/// Set by SetFlowDirectionTo before Close: the program starts again as it closes.
		/// </summary>
		private bool m_restartApplication;

		private static bool m_checkedVersion;

		/// <summary>
		/// The executing assembly must carry an AssemblyProductAttribute. The name is read again on
		/// every call.
		/// </summary>
		public static string ProductName
		{
			get
			{
				return ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(
					System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute))).Product;
			}
		}

		/// <summary>
		/// True when the document editor runs at a level without application fields. Set once by
		/// CheckStandardVersion; the merge commands read it.
		/// </summary>
		public static bool IsStandardVersion { get; private set; }

		/// <summary>
		/// The message of the exception the edition probe caught, shown by the commands that the
		/// standard version lacks.
		/// </summary>
		public static string StdVerExcMessage { get; private set; } = "";

		/// <summary>
		/// Called by the file handler when the dirty flag changes. Save (menu and toolbar) follows
		/// the flag through the CanSave command handler, so the commands are queried again.
		/// </summary>
		public void UpdateSaveStatus()
		{
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Shows the dialog over this window, in its flow direction; true when it was confirmed.
		/// </summary>
		private bool ShowOwnedDialog(Window dialog)
		{
			dialog.Owner = this;
			dialog.FlowDirection = this.FlowDirection;
			return dialog.ShowDialog() == true;
		}

		private void CheckStandardVersion()
		{
			// Checked only once. The result and the exception message are kept for all later field
			// commands.
			if (m_checkedVersion || m_textControl == null) return;

			// Standard version has no Fields collection and throws here.
			try
			{
				// The return value is not needed. The call is made only to see whether it throws.
				m_textControl.ApplicationFields.GetItem();
			}
			catch (Exception ex)
			{
				StdVerExcMessage = ex.Message;
				IsStandardVersion = true;
			}
			m_checkedVersion = true;
		}
	}
}
