/*
 * Turns ribbon commands, toggle buttons and gallery selections for mail merging into plain .NET
 * events that an owner subscribes to; the tab does no merge work itself. Each handler forwards to
 * an On... method that raises its event only when subscribers are attached. Some paths add a step
 * before raising: a standard-version check that shows a message and stops, a cancellable preview
 * before merging into the current document, and cancellable checks that reset a toggle when
 * vetoed. One table collection feeds three galleries and is filled by ListTablesAndViews, while
 * the properties read or set enabled, checked and visibility state on the named ribbon controls.
 */
using System.Windows.Controls.Ribbon;
using System.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValneRa
{
	public partial class RibbonMailingsTab : TXWordsRibbonTab
	{
		#region event handler

		/// <summary>
		/// Events like this carry no data; subscribers learn only that the matching ribbon command
		/// ran.
		/// </summary>
		public event EventHandler SelectDataSourceClick;
		/// <summary>
		/// Ignores sender and command arguments and forwards to the raiser, so a subclass can
		/// change how the event is raised by overriding that one method.
		/// </summary>
		void SelectDataSourceHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnSelectDataSourceClick();
		}

		protected virtual void OnSelectDataSourceClick()
		{
			if ( SelectDataSourceClick != null )
				SelectDataSourceClick(this, EventArgs.Empty);
		}

		public event EventHandler EditDataRelationsClick;
		void EditDataRelationsHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnEditDataRelationsClick();
		}

		/// <summary>
		/// Unlike most raisers in this class this one is not virtual, so a subclass cannot override
		/// how EditDataRelationsClick is raised.
		/// </summary>
		protected void OnEditDataRelationsClick()
		{
			if ( EditDataRelationsClick != null )
				EditDataRelationsClick(this, EventArgs.Empty);
		}

		public event EventHandler LoadDataSourceConfigClick;
		void LoadDataSourceConfigHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnLoadDataSourceConfigClick();
		}

		protected virtual void OnLoadDataSourceConfigClick()
		{
			if ( LoadDataSourceConfigClick != null )
				LoadDataSourceConfigClick(this, EventArgs.Empty);
		}

		public event EventHandler SaveDataSourceConfigClick;
		void SaveDataSourceConfigHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnSaveDataSourceConfigClick();
		}

		protected virtual void OnSaveDataSourceConfigClick()
		{
			if ( SaveDataSourceConfigClick != null )
				SaveDataSourceConfigClick(this, EventArgs.Empty);
		}

		public event EventHandler LoadSampleDBClick;
		void LoadSampleDatabaseHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnLoadSampleDBClick();
		}

		protected virtual void OnLoadSampleDBClick()
		{
			if ( LoadSampleDBClick != null )
				LoadSampleDBClick(this, EventArgs.Empty);
		}

		public event EventHandler<ReadOnlyEventArgs<string>> InsertMergeFieldClick;
		void InsertMergeFieldHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// In the standard version the user sees an information message and the method returns,
			// so InsertMergeFieldClick is never raised from this button.
			if ( MainWindow.IsStandardVersion )
			{
				MessageBox.Show(MainWindow.StdVerExcMessage, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// The plain button passes an empty table name, while
			// RgInsertMergeField_SelectionChanged passes the chosen table's name through the same
			// raiser and event.
			OnInsertMergeFieldClick("");
		}

		protected virtual void OnInsertMergeFieldClick(string tableName)
		{
			if ( InsertMergeFieldClick != null )
				InsertMergeFieldClick(this, InsertMergeFieldClick.CreateArgs(tableName));
		}

		public event EventHandler FieldPropertiesClick;
		void FieldPropertiesHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnFieldPropertiesClick();
		}

		protected virtual void OnFieldPropertiesClick()
		{
			if ( FieldPropertiesClick != null )
				FieldPropertiesClick(this, EventArgs.Empty);
		}

		public event EventHandler DeleteFieldClick;
		void DeleteMergeFieldHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnDeleteFieldClick();
		}

		protected virtual void OnDeleteFieldClick()
		{
			if ( DeleteFieldClick != null )
				DeleteFieldClick(this, EventArgs.Empty);
		}

		public event EventHandler<ReadOnlyEventArgs<string>> InsertMergeBlockClick;
		void InsertMergeBlockHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// Same split as for merge fields: the button passes an empty block name, and
			// RgInsertMergeBlock_SelectionChanged passes a table name.
			OnInsertMergeBlockClick(string.Empty);
		}

		protected virtual void OnInsertMergeBlockClick(string blockName)
		{
			if ( InsertMergeBlockClick != null )
			{
				InsertMergeBlockClick(this, InsertMergeBlockClick.CreateArgs(blockName));
			}
		}

		public event EventHandler EditMergeBlockClick;
		void EditMergeBlockHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnEditMergeBlockClick();
		}

		protected virtual void OnEditMergeBlockClick()
		{
			if ( EditMergeBlockClick != null )
				EditMergeBlockClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// The four navigation handlers only forward; whether each button can be clicked is set
		/// separately through the IsGoTo...ButtonEnabled properties.
		/// </summary>
		void FirstRecordHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnFirstRecordButtonClick();
		}
		void PreviousRecordHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnPreviousRecordButtonClick();
		}
		void NextRecordHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnNextRecordButtonClick();
		}
		void LastRecordHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnLastRecordButtonClick();
		}

		public event EventHandler FirstRecordButtonClick;
		public event EventHandler PreviousRecordButtonClick;
		public event EventHandler NextRecordButtonClick;
		public event EventHandler LastRecordButtonClick;

		protected virtual void OnFirstRecordButtonClick()
		{
			if ( FirstRecordButtonClick != null )
				FirstRecordButtonClick(this, EventArgs.Empty);
		}

		protected virtual void OnPreviousRecordButtonClick()
		{
			if ( PreviousRecordButtonClick != null )
				PreviousRecordButtonClick(this, EventArgs.Empty);
		}

		protected virtual void OnNextRecordButtonClick()
		{
			if ( NextRecordButtonClick != null )
				NextRecordButtonClick(this, EventArgs.Empty);
		}

		protected virtual void OnLastRecordButtonClick()
		{
			if ( LastRecordButtonClick != null )
				LastRecordButtonClick(this, EventArgs.Empty);
		}

		public event EventHandler<CancelEventArgs> MergeIntoCurrentDocumentClickPreview;
		/// <summary>
		/// bCancel starts false, so with no subscribers the merge goes ahead. All subscribers share
		/// one CancelEventArgs, so each sees the Cancel value left by the previous one and the
		/// value after the last subscriber decides.
		/// </summary>
		protected virtual void OnMergeIntoCurrentDocumentClickPreview(out bool bCancel)
		{
			// set out parameter
			bCancel = false;

			if ( MergeIntoCurrentDocumentClickPreview != null )
			{
				CancelEventArgs args = new CancelEventArgs();
				MergeIntoCurrentDocumentClickPreview(this, args);
				bCancel = args.Cancel;
			}
		}

		public event EventHandler MergeIntoCurrentDocumentClick;
		void MergeIntoCurrentDocumentHandler(object sender, ExecutedRoutedEventArgs e)
		{
			bool bCancel;
			// The preview has to run first; when any subscriber leaves Cancel set, the main
			// MergeIntoCurrentDocumentClick event is not raised at all.
			OnMergeIntoCurrentDocumentClickPreview(out bCancel);
			if ( bCancel )
				return;

			OnMergeIntoCurrentDocumentClick();
		}

		protected virtual void OnMergeIntoCurrentDocumentClick()
		{
			if ( MergeIntoCurrentDocumentClick != null )
				MergeIntoCurrentDocumentClick(this, EventArgs.Empty);
		}

		public event EventHandler<ReadOnlyEventArgs<string>> MergeIntoSingleFileClick;

		void MergeIntoSingleFileHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// The command parameter carries the target file extension; a null or non-string
			// parameter becomes an empty string, so subscribers never receive null.
			string fileExt = e.Parameter as string ?? string.Empty;
			OnMergeIntoSingleFileClick(fileExt);
		}

		protected virtual void OnMergeIntoSingleFileClick(string fileExt)
		{
			if ( MergeIntoSingleFileClick != null )
				MergeIntoSingleFileClick(this, MergeIntoSingleFileClick.CreateArgs(fileExt));
		}

		public event EventHandler<ReadOnlyEventArgs<string>> MergeIntoSeparateFilesClick;
		void MergeIntoSeparateFilesHandler(object sender, ExecutedRoutedEventArgs e)
		{
			// Same conversion as for single-file merging: a missing or non-string parameter is
			// passed on as an empty string.
			string fileExt = e.Parameter as string ?? string.Empty;
			OnMergeIntoSeparateFilesClick(fileExt);
		}

		protected virtual void OnMergeIntoSeparateFilesClick(string fileExt)
		{
			if ( MergeIntoSeparateFilesClick != null )
				MergeIntoSeparateFilesClick(this, MergeIntoSeparateFilesClick.CreateArgs(fileExt));
		}

		public event EventHandler MergePrintClick;

		void MergePrintHandler(object sender, ExecutedRoutedEventArgs e)
		{
			OnMergePrintClick();
		}

		protected virtual void OnMergePrintClick()
		{
			if ( MergePrintClick != null )
				MergePrintClick(this, EventArgs.Empty);
		}

		public event EventHandler HighlightMergeFieldsButtonChecked;
		/// <summary>
		/// Highlighting is reported as two separate events, one for checked and one for unchecked,
		/// rather than one event carrying a bool.
		/// </summary>
		void BtnHighlightMergeFields_Checked(object sender, RoutedEventArgs e)
		{
			OnHighlightMergeFieldsButtonChecked();
		}

		protected virtual void OnHighlightMergeFieldsButtonChecked()
		{
			if ( HighlightMergeFieldsButtonChecked != null )
				HighlightMergeFieldsButtonChecked(this, EventArgs.Empty);
		}

		public event EventHandler HighlightMergeFieldsButtonUnchecked;
		void BtnHighlightMergeFields_Unchecked(object sender, RoutedEventArgs e)
		{
			OnHighlightMergeFieldsButtonUnchecked();
		}

		protected virtual void OnHighlightMergeFieldsButtonUnchecked()
		{
			if ( HighlightMergeFieldsButtonUnchecked != null )
				HighlightMergeFieldsButtonUnchecked(this, EventArgs.Empty);
		}

		public event EventHandler ShowFieldCodesChecked;
		/// <summary>
		/// Only Checked is handled for the field-code and field-text buttons, so subscribers learn
		/// the display mode from which of the two became checked.
		/// </summary>
		void BtnShowFieldCodes_Checked(object sender, RoutedEventArgs e)
		{
			OnShowFieldCodesChecked();
		}

		protected virtual void OnShowFieldCodesChecked()
		{
			if ( ShowFieldCodesChecked != null )
				ShowFieldCodesChecked(this, EventArgs.Empty);
		}

		public event EventHandler ShowFieldTextChecked;
		void BtnShowFieldText_Checked(object sender, RoutedEventArgs e)
		{
			OnShowFieldTextChecked();
		}

		protected virtual void OnShowFieldTextChecked()
		{
			if ( ShowFieldTextChecked != null )
				ShowFieldTextChecked(this, EventArgs.Empty);
		}

		/// <summary>
		/// The button is already checked when this runs; a subscriber can set Cancel to veto it,
		/// and the toggle is then set back to false.
		/// </summary>
		void BtnShowFieldNav_Checked(object sender, RoutedEventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			OnFieldNavButtonChecking(args);

			if ( args.Cancel )
				rtgbtnShowFieldNav.IsChecked = false;
		}

		public event EventHandler<CancelEventArgs> FieldNavButtonChecking;
		protected virtual void OnFieldNavButtonChecking(CancelEventArgs args)
		{
			// Passes the caller's args object to the subscribers, so a Cancel set by any of them
			// is visible to BtnShowFieldNav_Checked afterwards.
			if ( FieldNavButtonChecking != null )
				FieldNavButtonChecking(this, args);
		}

		public event EventHandler FieldNavButtonUnchecked;
		void BtnShowFieldNav_UnChecked(object sender, RoutedEventArgs e)
		{
			OnFieldNavButtonUnchecked();
		}

		protected virtual void OnFieldNavButtonUnchecked()
		{
			if ( FieldNavButtonUnchecked != null )
				FieldNavButtonUnchecked(this, EventArgs.Empty);
		}

		void BtnPreviewMergeFields_Checked(object sender, RoutedEventArgs e)
		{
			// Same veto pattern as the field navigation button: a cancelled check resets the
			// preview toggle to false.
			CancelEventArgs args = new CancelEventArgs();
			OnPreviewButtonChecking(args);

			if ( args.Cancel )
				rtgbtnPreviewFields.IsChecked = false;
		}

		public event EventHandler<CancelEventArgs> PreviewButtonChecking;
		/// <summary>
		/// This raiser and OnPreviewButtonUnchecked are private and non-virtual, so subclasses
		/// cannot override them the way they can with most raisers here.
		/// </summary>
		void OnPreviewButtonChecking(CancelEventArgs args)
		{
			if ( PreviewButtonChecking != null )
				PreviewButtonChecking(this, args);
		}

		void BtnPreviewMergeFields_Unchecked(object sender, RoutedEventArgs e)
		{
			OnPreviewButtonUnchecked();
		}

		public event EventHandler PreviewButtonUnchecked;
		void OnPreviewButtonUnchecked()
		{
			if ( PreviewButtonUnchecked != null )
				PreviewButtonUnchecked(this, EventArgs.Empty);
		}

		public Nullable<bool> IsFieldNavBtnChecked
		{
			get { return rtgbtnShowFieldNav.IsChecked; }
			set { rtgbtnShowFieldNav.IsChecked = value; }
		}

		/// <summary>
		/// This property and IsDeleteFieldButtonEnabled both read and write
		/// rbtnDeleteMergeField.IsEnabled, so setting either one changes the same button.
		/// </summary>
		public bool IsFieldDeleteButtonEnabled
		{
			get { return rbtnDeleteMergeField.IsEnabled; }
			set { rbtnDeleteMergeField.IsEnabled = value; }
		}

		public bool IsFieldPropertiesButtonEnabled
		{
			get { return rbtnFieldProps.IsEnabled; }
			set { rbtnFieldProps.IsEnabled = value; }
		}

		public Nullable<bool> IsFieldCodesButtonChecked
		{
			get { return rrdbtnShowFieldCodes.IsChecked; }
			set { rrdbtnShowFieldCodes.IsChecked = value; }
		}

		public Nullable<bool> IsFieldTextButtonChecked
		{
			get { return rrdbtnShowFieldText.IsChecked; }
			set { rrdbtnShowFieldText.IsChecked = value; }
		}

		public Nullable<bool> IsPreviewButtonChecked
		{
			get { return rtgbtnPreviewFields.IsChecked; }
			set { rtgbtnPreviewFields.IsChecked = value; }
		}

		public bool IsPreviewButtonEnabled
		{
			get { return rtgbtnPreviewFields.IsEnabled; }
			set { rtgbtnPreviewFields.IsEnabled = value; }
		}

		public event EventHandler<ReadOnlyEventArgs<TableGalleryItemViewModel>> MasterTableSelectionChanged;
		void RgMasterTable_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// A cleared selection or a non-table item gives null here and is ignored, so
			// MasterTableSelectionChanged is raised only for a real table item.
			TableGalleryItemViewModel itm = e.NewValue as TableGalleryItemViewModel;
			if ( itm == null )
				return;

			OnMasterTableSelectionChanged(itm);
		}

		protected virtual void OnMasterTableSelectionChanged(TableGalleryItemViewModel item)
		{
			if ( MasterTableSelectionChanged != null )
				MasterTableSelectionChanged(this, MasterTableSelectionChanged.CreateArgs(item));
		}

		void RgInsertMergeField_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Clearing the selection first lets the same table be picked again on the next click;
			// any change raised by this reset has no table item as its new value and is ignored by
			// the check below.
			rgInsertMergeField.SelectedItem = null;

			TableGalleryItemViewModel itm = e.NewValue as TableGalleryItemViewModel;
			if ( itm == null )
				return;

			OnInsertMergeFieldClick(itm.TableName);
		}

		public event EventHandler<ReadOnlyEventArgs<string>> InsertSpecialFieldClick;
		void GlryInsSpecFld_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// The standard-version message returns before the selection reset at the end of this
			// method.
			if ( MainWindow.IsStandardVersion )
			{
				MessageBox.Show(MainWindow.StdVerExcMessage, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			FrameworkElement fwElement = e.NewValue as FrameworkElement;
			if ( fwElement == null )
				return;

			try
			{
				// The picked gallery item is identified by its element name and mapped to a field
				// type keyword, such as "rgcInsSpecFld_Date" to "DATE"; an unknown name raises
				// nothing.
				switch ( fwElement.Name )
				{
					case "rgcInsSpecFld_If":
						OnInsertSpecialFieldClick("IF");
						break;
					case "rgcInsSpecFld_IncludeText":
						OnInsertSpecialFieldClick("INCLUDETEXT");
						break;
					case "rgcInsSpecFld_Date":
						OnInsertSpecialFieldClick("DATE");
						break;
					case "rgcInsSpecFld_Next":
						OnInsertSpecialFieldClick("NEXT");
						break;
					case "rgcInsSpecFld_NextIf":
						OnInsertSpecialFieldClick("NEXTIF");
						break;
				}
			}
			catch ( Exception ex )
			{
				// Exceptions thrown by InsertSpecialFieldClick subscribers are shown as an
				// information message instead of propagating, so the selection reset below still
				// runs.
				MessageBox.Show(ex.Message, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
			}

			// Resetting the selection lets the user pick the same special field again.
			rgInsSpecFld.SelectedItem = null;
		}

		protected virtual void OnInsertSpecialFieldClick(string fieldType)
		{
			if ( InsertSpecialFieldClick != null )
				InsertSpecialFieldClick(this, InsertSpecialFieldClick.CreateArgs(fieldType));
		}

		void RgInsertMergeBlock_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Cleared first so the same table can be chosen again; a resulting change with no
			// table item is ignored by the null check.
			rgInsertMergeBlock.SelectedItem = null;

			TableGalleryItemViewModel itm = e.NewValue as TableGalleryItemViewModel;
			if ( itm == null )
				return;

			OnInsertMergeBlockClick(itm.TableName);
		}

		public event EventHandler HighlightMergeBlocksChecked;
		void BtnHighlightMergeBlocks_Checked(object sender, RoutedEventArgs e)
		{
			OnHighlightMergeBlocksChecked();
		}

		protected virtual void OnHighlightMergeBlocksChecked()
		{
			if ( HighlightMergeBlocksChecked != null )
				HighlightMergeBlocksChecked(this, EventArgs.Empty);
		}

		public event EventHandler HighlightMergeBlocksUnchecked;
		void BtnHighlightMergeBlocks_Unchecked(object sender, RoutedEventArgs e)
		{
			OnHighlightMergeBlocksUnchecked();
		}

		protected virtual void OnHighlightMergeBlocksUnchecked()
		{
			if ( HighlightMergeBlocksUnchecked != null )
				HighlightMergeBlocksUnchecked(this, EventArgs.Empty);
		}
		#endregion

		#region helper methods

		public RibbonMailingsTab()
		{
			// Creates the named ribbon controls that every handler and property in this class
			// uses, so it must run before any of them.
			this.InitializeComponent();

		}

		/// <summary>
		/// One collection is shared by three galleries; the initializer ensures a non-null, empty
		/// collection exists before the setter or ListTablesAndViews is used.
		/// </summary>
		private ObservableCollection<TableGalleryItemViewModel> _tables = new ObservableCollection<TableGalleryItemViewModel>();
		internal ObservableCollection<TableGalleryItemViewModel> TableItemsSource
		{
			set
			{
				// All three galleries are rebound to the new instance so they stay in sync, and
				// later Clear and Add calls in AddTablesAndViewsToItemSource act on it.
				_tables = value;
				rgcInsertMergeField.ItemsSource = _tables;
				rgcMasterTable.ItemsSource = _tables;
				rgcInsertMergeBlock.ItemsSource = _tables;

			}
			get { return _tables; }
		}

		public bool IsHighlightMergeFieldsButtonChecked
		{
			set { rmiHighlightMergeFields.IsChecked = value; }
			get { return rmiHighlightMergeFields.IsChecked; }
		}

		public Visibility InsertMergeFieldGalleryVisibility
		{
			set { rgInsertMergeField.Visibility = value; }
			get { return rgInsertMergeField.Visibility; }
		}

		public Visibility InsertMergeBlockGalleryVisibility
		{
			set { rgInsertMergeBlock.Visibility = value; }
			get { return rgInsertMergeBlock.Visibility; }
		}

		public bool IsSelectTableButtonEnabled
		{
			set { rmbSelectTable.IsEnabled = value; }
			get { return rmbSelectTable.IsEnabled; }
		}

		public bool IsEditDataRelsButtonEnabled
		{
			set { rbtnEditDataRels.IsEnabled = value; }
			get { return rbtnEditDataRels.IsEnabled; }
		}

		public bool IsMergeFinishButtonEnabled
		{
			set { rsbMergeFinish.IsEnabled = value; }
			get { return rsbMergeFinish.IsEnabled; }
		}

		public bool IsSaveConfButtonEnabled
		{
			set { rMnuItmSaveConf.IsEnabled = value; }
			get { return rMnuItmSaveConf.IsEnabled; }
		}

		public bool IsDeleteFieldButtonEnabled 
		{
			set { rbtnDeleteMergeField.IsEnabled = value; }
			get { return rbtnDeleteMergeField.IsEnabled; }
		}

		public bool IsGoToFirstButtonEnabled
		{
			set { rbtnGoToFirst.IsEnabled = value; }
			get { return rbtnGoToFirst.IsEnabled; }
		}

		public bool IsGoToPrevButtonEnabled
		{
			set { rbtnGoToPrev.IsEnabled = value; }
			get { return rbtnGoToPrev.IsEnabled; }
		}

		public bool IsGoToNextButtonEnabled
		{
			set { rbtnGoToNext.IsEnabled = value; }
			get { return rbtnGoToNext.IsEnabled; }
		}

		public bool IsGoToLastButtonEnabled
		{
			set { rbtnGoToLast.IsEnabled = value; }
			get { return rbtnGoToLast.IsEnabled; }
		}

		internal void ListTablesAndViews(DbConnectionAdapter dbCon)
		{
			// The fill must come first, because the selection step searches _tables for the
			// connection's selected table.
			AddTablesAndViewsToItemSource(dbCon);
			SelectCurrentMasterTableItem(dbCon);
		}

		void AddTablesAndViewsToItemSource(DbConnectionAdapter dbCon)
		{
			// Clearing and collapsing happen before the null check, so a null connection leaves
			// both insert galleries empty and hidden instead of showing stale tables.
			_tables.Clear();

			rgInsertMergeField.Visibility = rgInsertMergeBlock.Visibility = Visibility.Collapsed;
			if ( dbCon == null )
				return;

			List<string> names = new List<string>();
			// Tables come before views in the list. For example, tables A and B with view V give
			// three gallery items in the order A, B, V, and both insert galleries become visible.
			names.AddRange(dbCon.TableNames);
			names.AddRange(dbCon.ViewNames);


			foreach ( string strTable in names )
			{
				// Each item gets the same icon, so tables and views look alike; a name that
				// appears as both a table and a view produces two items.
				_tables.Add(new TableGalleryItemViewModel("Images/Large_32bit/table.png", strTable));
			}
			// With no tables and no views both insert galleries stay collapsed from the step
			// above.
			if ( names.Count > 0 )
				rgInsertMergeField.Visibility = rgInsertMergeBlock.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// With false, the four critical buttons are disabled, the data source, merge field, merge
		/// block, view and finish groups are collapsed, and only the navigation group is shown;
		/// true reverses all of this.
		/// </summary>
		internal void EnableMergePreviewCriticalButtons(bool bEnable)
		{
			// critical buttons
			rmbSelectTable.IsEnabled = rbtnEditDataRels.IsEnabled = rmbConfigFile.IsEnabled = rsbMergeFinish.IsEnabled = bEnable;

			// hide tab groups
			Visibility visib = (bEnable) ? Visibility.Visible : Visibility.Collapsed;
			rgrpDataSrc.Visibility = rgrpMergeField.Visibility = rgrpMergeBlock.Visibility = rgrpView.Visibility = rgrpFinish.Visibility = visib;

			// unhide navigation group
			rgrpNavigate.Visibility = (bEnable) ? Visibility.Collapsed : Visibility.Visible;
		}

		void SelectCurrentMasterTableItem(DbConnectionAdapter dbCon)
		{
			// Returns without changing the master-table selection when there is no connection or
			// no selected table.
			if ( dbCon == null )
				return;

			if ( dbCon.SelectedTable == null )
				return;

			foreach ( TableGalleryItemViewModel vm in _tables )
			{
				// Names are compared with ordinal, case-sensitive equality; the first matching
				// item is selected, and when nothing matches the gallery keeps its current
				// selection.
				if ( dbCon.SelectedTable.Name == vm.TableName )
				{
					rgMasterTable.SelectedItem = vm;
					return;
				}
			}
		}
		#endregion
	}
}
