using System;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace ValneRa
{
	/// <summary>
	/// Base of the ribbon tabs. The host names its TextControl element in TextControl; the tab
	/// looks it up in its window when first needed, as the View tab does with its bars.
	/// </summary>
	public class TXWordsRibbonTab : RibbonTab
	{
		private TXTextControl.WPF.TextControl _textControl;

		public string TextControl
		{
			get; set;
		}

		/// <summary>
		/// Resolved lazily by element name and cached once found. Returns null in the designer, when
		/// TextControl is empty or when the window holds no element of that name.
		/// </summary>
		public TXTextControl.WPF.TextControl TextControlInstance
		{
			get
			{
				if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				{
					return null;
				}

				if (_textControl == null && !string.IsNullOrEmpty(TextControl))
				{
					_textControl = (TXTextControl.WPF.TextControl)FindFrameworkElement(TextControl);
				}

				return _textControl;
			}
		}

		/// <summary>
		/// Raised when an action of the tab changed the document, so the host can mark it dirty.
		/// </summary>
		public event EventHandler<ReadOnlyEventArgs<bool>> DocumentDirtyChanged;

		protected void OnDocumentDirtyChanged(bool dirty)
		{
			if (DocumentDirtyChanged != null)
				DocumentDirtyChanged(this, DocumentDirtyChanged.CreateArgs(dirty));
		}

		/// <summary>
		/// The element of that name in the window that holds the tab, or null.
		/// </summary>
		protected object FindFrameworkElement(string name)
		{
			Window window = Window.GetWindow(this);
			return (window != null) ? window.FindName(name) : null;
		}
	}
}
