/*
 * A ribbon tab that runs view, proofing and layout-direction commands against a text control. The
 * ruler bars and the status bar are named by string properties. Each is looked up on first access
 * and cached, and the lookup returns null in design mode. The spell, language-detection and
 * hyphenation toggles show TXSpellAdDialog and uncheck themselves when no SpellChecker object has
 * been assigned. Toggling right-to-left saves the direction to settings and can restart the
 * application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using TXTextControl.WPF;
using System.Windows.Controls.Ribbon;
using TXTextControl;
using ValneRa.Properties;

namespace ValneRa
{
	public partial class RibbonViewTab : TXWordsRibbonTab
	{

		public RibbonViewTab()
		{
			InitializeComponent();
			// Makes the tab its own binding source, so XAML bindings can reach properties such as
			// SpellCheckEnableButton or SpellChecker.
			this.DataContext = this;
		}

		private TXTextControl.WPF.RulerBar _rulerBar;

		/// <summary>
		/// Holds the name that is resolved into RulerBarInstance. Once an instance has been found
		/// it is cached, so a later change to this name has no effect.
		/// </summary>
		public string RulerBar
		{
			get; set;
		}

		public TXTextControl.WPF.RulerBar RulerBarInstance
		{
			get
			{
				if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				{
					return null;
				}

				// A lookup that returns null is not cached. An empty or unresolved name therefore
				// yields null, and the lookup is tried again on the next read.
				if (_rulerBar == null)
				{
					if (!string.IsNullOrEmpty(RulerBar))
					{
						// initialize the RulerBar
						_rulerBar = (TXTextControl.WPF.RulerBar)
							FindFrameworkElement(RulerBar);
					}
				}

				return _rulerBar;
			}
		}

		private TXTextControl.WPF.RulerBar _rulerBarVert;

		public string VerticalRulerBar
		{
			get; set;
		}

		public TXTextControl.WPF.RulerBar VerticalRulerBarInstance
		{
			get
			{
				if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				{
					return null;
				}

				if (_rulerBarVert == null)
				{
					if (!string.IsNullOrEmpty(VerticalRulerBar))
					{
						// initialize the RulerBar
						_rulerBarVert = (TXTextControl.WPF.RulerBar)
							FindFrameworkElement(VerticalRulerBar);
					}
				}

				return _rulerBarVert;
			}
		}

		private TXTextControl.WPF.StatusBar _statusBar;

		public string StatusBar
		{
			get; set;
		}

		public TXTextControl.WPF.StatusBar StatusBarInstance
		{
			get
			{
				if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				{
					return null;
				}

				if (_statusBar == null)
				{
					if (!string.IsNullOrEmpty(StatusBar))
					{
						// initialize the StatusBar
						_statusBar = (TXTextControl.WPF.StatusBar)
							FindFrameworkElement(StatusBar);
					}
				}

				return _statusBar;
			}
		}

		/// <summary>
		/// Gets the SpellCheckEnableButton object.
		/// </summary>
		public RibbonToggleButton SpellCheckEnableButton
		{
			get
			{
				return rtgbtnSpellCheckEnable;
			}
		}

		/// <summary>
		/// Gets the SpellCheckButton object.
		/// </summary>
		public RibbonButton SpellCheckButton
		{
			get
			{
				return rbtnSpellCheck;
			}
		}

		/// <summary>
		/// Gets the LoadDictionaryButton object.
		/// </summary>
		public RibbonButton LoadDictionaryButton
		{
			get
			{
				return rbtnLoadDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the spell checker object if available.
		/// </summary>
		public object SpellChecker { get; set; }

		/// <summary>
		/// Does nothing in design mode, where there is no real window to read the flow direction
		/// from.
		/// </summary>
		void TXWordsRibbonTab_Loaded(object sender, RoutedEventArgs e)
		{
			if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			// The toggle is set from the window before the handlers are attached. Otherwise this
			// first sync would raise Checked, prompt the user and save the settings.
			rtgbtnRightToLeft.IsChecked = Window.GetWindow(this).FlowDirection == FlowDirection.RightToLeft;
			rtgbtnRightToLeft.Checked += DirectionToggleButton_Checked;
			rtgbtnRightToLeft.Unchecked += DirectionToggleButton_Unchecked;
		}

		/// <summary>
		/// When the options dialog cannot be shown, TXSpellAdDialog is shown instead.
		/// </summary>
		private void ProofingOptionsHandler(object sender, ExecutedRoutedEventArgs e)
		{
			if (!TryShowSpellOptionsDialog())
			{
				TXSpellAdDialog.Show
					(System.Windows.Window.GetWindow(this));
			}
		}

		private void SetLanguageHandler(object sender, ExecutedRoutedEventArgs e)
		{
			TextControlInstance.LanguageDialog();
		}

		private void PrintLayoutHandler(object sender, ExecutedRoutedEventArgs e)
		{
			TextControlInstance.ViewMode = ViewMode.PrintLayout;
		}

		private void DraftViewHandler(object sender, ExecutedRoutedEventArgs e)
		{
			TextControlInstance.ViewMode = ViewMode.Draft;
		}

		private void ShowHorizontalRulerHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// A null (indeterminate) IsChecked counts as unchecked, so the ruler collapses. The ??
			// binds tighter than ?:, so the null fallback is applied before the choice is made.
			RulerBarInstance.Visibility = _cbHorRul.IsChecked ?? false ?
				Visibility.Visible : Visibility.Collapsed;
		}

		private void ShowVerticalRulerHandler(object sender, ExecutedRoutedEventArgs e)
		{
			VerticalRulerBarInstance.Visibility = _cbVertRul.IsChecked ?? false ?
				Visibility.Visible : Visibility.Collapsed;
		}

		private void ShowStatusBarHandler(object sender, ExecutedRoutedEventArgs e)
		{
			StatusBarInstance.Visibility = _cbStatusBar.IsChecked ?? false ?
				Visibility.Visible : Visibility.Collapsed;
		}

		private void SpellCheckHandler(object sender, ExecutedRoutedEventArgs e)
		{
			TextControlInstance.SpellCheckDialog();
		}

		/// <summary>
		/// With no SpellChecker, the toggle shows the dialog and then resets itself. Setting
		/// IsChecked to false raises Unchecked, which does nothing because SpellChecker is still
		/// null.
		/// </summary>
		private void rtgbtnSpellCheckEnable_Checked
			(object sender, RoutedEventArgs e)
		{
			if (SpellChecker == null)
			{
				RibbonToggleButton tgb = sender as RibbonToggleButton;
				if (tgb == null) return;

				TXSpellAdDialog.Show
					(System.Windows.Window.GetWindow(this));
				tgb.IsChecked = false;
			}
			else
			{
				rbtnSpellCheck.IsEnabled = true;
			}
		}

		/// <summary>
		/// Only disables the spell check button when a checker exists. This matches the Checked
		/// handler, which only enables it in that case.
		/// </summary>
		private void rtgbtnSpellCheckEnable_Unchecked
		   (object sender, RoutedEventArgs e)
		{
			if (SpellChecker != null)
			{
				rbtnSpellCheck.IsEnabled = false;
			}
		}

		private void rtgbtnLangDetectEnable_Checked
		   (object sender, RoutedEventArgs e)
		{
			if (SpellChecker == null)
			{
				RibbonToggleButton tgb = sender as RibbonToggleButton;
				if (tgb == null) return;

				TXSpellAdDialog.Show
					(System.Windows.Window.GetWindow(this));
				tgb.IsChecked = false;
			}
		}

		private void rtgbtnHyphenationEnable_Checked
		   (object sender, RoutedEventArgs e)
		{
			if (SpellChecker == null)
			{
				RibbonToggleButton tgb = sender as RibbonToggleButton;
				if (tgb == null) return;

				TXSpellAdDialog.Show
					(System.Windows.Window.GetWindow(this));
				tgb.IsChecked = false;
			}
		}

		public event EventHandler<RoutedEventArgs>
			LoadDictionaryButtonClick;

		/// <summary>
		/// Subscribers receive a new RoutedEventArgs, not the command's ExecutedRoutedEventArgs.
		/// </summary>
		protected virtual void OnLoadDictionaryButtonClick()
		{
			if (LoadDictionaryButtonClick != null)
			{
				LoadDictionaryButtonClick(this, new RoutedEventArgs());
			}
		}

		private void LoadDictionaryHandler(object sender, ExecutedRoutedEventArgs e)
		{
			this.OnLoadDictionaryButtonClick();
		}

		/// <summary>
		/// No SpellChecker, or any exception from the options dialog, such as a failed cast of
		/// SpellChecker, falls back to the TX Spell dialog.
		/// </summary>
		private bool TryShowSpellOptionsDialog()
		{
			// ShowSpellOptionsDialog silently does nothing when SpellChecker is null. The null
			// check after the call is what decides the result. Any exception it throws is
			// swallowed and reported as false.
			try
			{
				ShowSpellOptionsDialog();
				return SpellChecker != null;
			}
			catch
			{
			}
			return false;
		}

		private void ShowSpellOptionsDialog()
		{
			if (SpellChecker != null)
			{
				// If SpellChecker holds any other type, this cast throws, and
				// TryShowSpellOptionsDialog catches the exception.
				TXTextControl.WPF.Proofing.
					TXSpellChecker spellChecker = (TXTextControl.WPF.Proofing.
						TXSpellChecker)SpellChecker;

				spellChecker.OptionsDialog();
			}
		}

		private void DirectionToggleButton_Checked(object sender, RoutedEventArgs e)
		{
			ChangeMainWindowFlowDirectionTo(FlowDirection.RightToLeft);
		}

		private void DirectionToggleButton_Unchecked(object sender, RoutedEventArgs e)
		{
			ChangeMainWindowFlowDirectionTo(FlowDirection.LeftToRight);
		}

		/// <summary>
		/// The direction is saved whatever the answer. With No it takes effect at the next start.
		/// With Yes it is saved before the new process starts, so that process reads the new value.
		/// The new instance is started from the assembly's location, and then the current one shuts
		/// down.
		/// </summary>
		private void ChangeMainWindowFlowDirectionTo(FlowDirection dir)
		{
			var result = ShowFlowDirChangeMsgBox();

			Settings.Default.FlowDirection = dir;

			Settings.Default.Save();

			if (result == MessageBoxResult.Yes)
			{
				System.Diagnostics.Process.Start
					(Application.ResourceAssembly.Location);

				Application.Current.Shutdown();
			}
		}

		MessageBoxResult ShowFlowDirChangeMsgBox()
		{
			return MessageBox.Show(Window.GetWindow(this),
				Properties.Resources.MSG_FORM_LAYOUT_DIR_CHNG_TXT,
				Properties.Resources.MSG_FORM_LAYOUT_DIR_CHNG_CAP,
				MessageBoxButton.YesNo,
				MessageBoxImage.Information);
		}
	}
}
