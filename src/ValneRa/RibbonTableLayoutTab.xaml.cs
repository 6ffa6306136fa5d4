/*
 * Implements a WPF ribbon tab whose routed commands act on tables in the shared
 * TextControlInstance provided by the TXWordsRibbonTab base. The CanExecute handlers look up the
 * table returned by Tables.GetItem() and enable a command only when that table exists and allows
 * the operation. The Executed handlers then select, delete, insert, merge, split or align parts of
 * that same table. Update(table) refreshes the state of the merge, split, insert and alignment
 * buttons from a given table and its current cell. For cell alignment, the vertical part is stored
 * on the cell and the horizontal part on the selection's paragraph format.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;
using System.Runtime;
using System.Security.AccessControl;
using System.Resources;
using TXTextControl;
using VerticalAlignment = TXTextControl.VerticalAlignment;
using HorizontalAlignment = TXTextControl.HorizontalAlignment;

namespace ValneRa
{
    /// <summary>
    /// Interaction logic for RibbonTableLayoutTab.xaml
    /// </summary>
    public partial class RibbonTableLayoutTab : TXWordsRibbonTab
    {
        /// <summary>
        /// Builds the ribbon controls and command bindings declared in the XAML half of this
        /// partial class; the named buttons used below exist only after this call.
        /// </summary>
        public RibbonTableLayoutTab()
        {
            InitializeComponent();
        }

        #region command handlers

        /// <summary>
        /// Enables a command only when a table is current. If there is no text control, the handler
        /// returns without setting CanExecute, so the command keeps the WPF default of false.
        /// </summary>
        private void CanExecuteTableRelated(object sender,
            CanExecuteRoutedEventArgs e)
        {
            if (TextControlInstance == null)
                return;

            e.CanExecute = TextControlInstance.Tables != null &&
                TextControlInstance.Tables.GetItem() != null;
        }
        /// <summary>
        /// Each guard returns early and leaves CanExecute at its default false when there is no
        /// control, no table collection or no current table; otherwise the result is whatever the
        /// table's cell collection reports through CanRemove.
        /// </summary>
        private void CanRemoveTableCells(object sender,
                   CanExecuteRoutedEventArgs e)
        {
            if (TextControlInstance == null || TextControlInstance.Tables == null)
                return;

            Table table = TextControlInstance.Tables.GetItem();

            if (table == null)
                return;

            e.CanExecute = table.Cells.CanRemove;
        }
        /// <summary>
        /// Same guard chain as CanRemoveTableCells, but the result comes from the current table's
        /// column collection.
        /// </summary>
        private void CanRemoveTableColumns(object sender,
                   CanExecuteRoutedEventArgs e)
        {
            if (TextControlInstance == null || TextControlInstance.Tables == null)
                return;

            Table table = TextControlInstance.Tables.GetItem();

            if (table == null)
                return;

            e.CanExecute = table.Columns.CanRemove;
        }
        /// <summary>
        /// Same guard chain as CanRemoveTableCells, but the result comes from the current table's
        /// row collection.
        /// </summary>
        private void CanRemoveTableRows(object sender,
               CanExecuteRoutedEventArgs e)
        {
            if (TextControlInstance == null || TextControlInstance.Tables == null)
                return;

            Table table = TextControlInstance.Tables.GetItem();

            if (table == null)
                return;

            e.CanExecute = table.Rows.CanRemove;
        }
        /// <summary>
        /// Same guard chain as the removal checks, but the answer comes from the table's CanSplit,
        /// which gates both split-above and split-below.
        /// </summary>
        private void CanSplitTable(object sender,
               CanExecuteRoutedEventArgs e)
        {
            if (TextControlInstance == null || TextControlInstance.Tables == null)
                return;

            Table table = TextControlInstance.Tables.GetItem();

            if (table == null)
                return;

            e.CanExecute = table.CanSplit;
        }
        /// <summary>
        /// Reads the toggle button's state after the click, so grid lines follow the button. A null
        /// IsChecked counts as off through the == true comparison.
        /// </summary>
        private void TableGridLinesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GridLines =
                TableGridLinesToggleButton.IsChecked == true;
        }
        /// <summary>
        /// Opens the text control's own table formatting dialog for the current table.
        /// </summary>
        private void TablePropertiesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.TableFormatDialog();
        }
        /// <summary>
        /// From here on, most handlers call Tables.GetItem() without a null check, so they rely on
        /// their CanExecute handler having enabled the command only while a table is current.
        /// </summary>
        private void SelectTableHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Select();
        }
        /// <summary>
        /// Any exception from the chain is caught and ignored, including one caused by either
        /// GetItem() returning null, so in that case the command simply does nothing.
        /// </summary>
        private void SelectTableColumnHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TextControlInstance.Tables.GetItem().Columns.GetItem().Select();
            }
            catch( System.Exception ) { }
        }
        /// <summary>
        /// Same pattern as column selection: it selects the current row, and any exception leaves
        /// the selection unchanged.
        /// </summary>
        private void SelectTableRowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TextControlInstance.Tables.GetItem().Rows.GetItem().Select();
            }
            catch (System.Exception ) { }
        }
        /// <summary>
        /// Same pattern as column selection: it selects the current cell, and any exception leaves
        /// the selection unchanged.
        /// </summary>
        private void SelectTableCellHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TextControlInstance.Tables.GetItem().Cells.GetItem().Select();
            }
            catch (System.Exception ) { }
        }
        /// <summary>
        /// Removes the current table through the collection rather than through the table object,
        /// so it does not call GetItem() first.
        /// </summary>
        private void DeleteTableHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.Remove();
        }
        private void DeleteTableColumnsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Columns.Remove();
        }
        private void DeleteTableRowsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Rows.Remove();
        }
        /// <summary>
        /// Removes the selected cells; the handler name implies the remaining cells shift left, but
        /// that behaviour comes from Cells.Remove().
        /// </summary>
        private void DeleteCellsMoveLeftHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Cells.Remove();
        }
        /// <summary>
        /// Has the same effect as DeleteTableRowsHandler: it removes the rows covered by the
        /// selection.
        /// </summary>
        private void DeleteCellsWholeRowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Rows.Remove();
        }
        /// <summary>
        /// Has the same effect as DeleteTableColumnsHandler: it removes the columns covered by the
        /// selection.
        /// </summary>
        private void DeleteCellsWholeColumnHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Columns.Remove();
        }
        private void InsertColumnRightHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Columns.Add(
                TableAddPosition.After);
        }
        private void InsertColumnLeftHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Columns.Add(
                TableAddPosition.Before);
        }
        /// <summary>
        /// The second argument gives the number of rows to add, so each click inserts exactly one
        /// row.
        /// </summary>
        private void InsertRowAboveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Rows.Add(TableAddPosition.Before, 1);
        }
        private void InsertRowBelowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Rows.Add(TableAddPosition.After, 1);
        }
        private void MergeCellsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().MergeCells();
        }
        private void SplitCellsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().SplitCells();
        }
        /// <summary>
        /// TableAddPosition.Before and After choose which side of the current row the table is
        /// split on; CanSplitTable gates both commands.
        /// </summary>
        private void SplitTableAboveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Split(TableAddPosition.Before);
        }
        private void SplitTableBelowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlInstance.Tables.GetItem().Split(TableAddPosition.After);
        }
        /// <summary>
        /// The command parameter is a two-letter code. The first letter is the vertical position (T
        /// top, C center, B bottom) and the second is the horizontal position (L left, C center, R
        /// right, J justify). For example, "CR" centers the cell vertically and right-aligns the
        /// paragraphs. A missing or unknown code, or a non-string parameter, leaves everything
        /// unchanged.
        /// </summary>
        private void TableCellAlignHandler(object sender, ExecutedRoutedEventArgs e)
        {
            string strParam = e.Parameter as string;
            if (strParam == null)
                return;

            Table tbl = TextControlInstance.Tables.GetItem();
            if (tbl == null)
                return;

            // Horizontal alignment goes through the selection's paragraph format, which can cover
            // several paragraphs, while vertical alignment is set only on the single cell that
            // Cells.GetItem() returns.
            ParagraphFormat pf = TextControlInstance.Selection.ParagraphFormat;

            // Nothing is applied unless a current cell exists, including the horizontal part, even
            // though that part does not need the cell.
            if (tbl.Cells.GetItem() != null)
            {
                switch( strParam )
                {
                    case "TL":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;
                    case "TC":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;
                    case "TR":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;
                    case "TJ":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;
                    case "CL":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;
                    case "CC":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;
                    case "CR":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;
                    case "CJ":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;
                    case "BL":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;
                    case "BC":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;
                    case "BR":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;
                    case "BJ":
                        tbl.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        pf.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;
                }
            }
        }



        #endregion
        #region member functions
        /// <summary>
        /// A chained assignment sets all twelve alignment buttons to the same enabled state.
        /// </summary>
        private void EnableTblCellAlignBtns(bool bEnable)
        {
            TableCellAlignRadioBtnTL.IsEnabled = 
            TableCellAlignRadioBtnTC.IsEnabled = 
            TableCellAlignRadioBtnTR.IsEnabled = 
            TableCellAlignRadioBtnTJ.IsEnabled = 
            TableCellAlignRadioBtnCL.IsEnabled = 
            TableCellAlignRadioBtnCC.IsEnabled = 
            TableCellAlignRadioBtnCR.IsEnabled = 
            TableCellAlignRadioBtnCJ.IsEnabled =
            TableCellAlignRadioBtnBL.IsEnabled = 
            TableCellAlignRadioBtnBC.IsEnabled = 
            TableCellAlignRadioBtnBR.IsEnabled = 
            TableCellAlignRadioBtnBJ.IsEnabled = bEnable;
        }
        /// <summary>
        /// Performs the reverse of the TableCellAlignHandler mapping. The vertical alignment is
        /// read from the cell and the horizontal alignment from the selection's paragraph format,
        /// and the matching one of the twelve buttons is checked. For example, Bottom plus Justify
        /// checks the BJ button. Values outside the listed cases leave every button as it was. A
        /// null cell also returns without touching the buttons.
        /// </summary>
        private void CheckTblCellAlignBtns(TableCell cell)
        {
            if (cell == null)
                return;

            try
            {
                switch (cell.CellFormat.VerticalAlignment )
                {
                    case TXTextControl.VerticalAlignment.Top:
                        switch (TextControlInstance.Selection.ParagraphFormat.Alignment)
                        {
                            case TXTextControl.HorizontalAlignment.Left:
                                TableCellAlignRadioBtnTL.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Center:
                                TableCellAlignRadioBtnTC.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Right:
                                TableCellAlignRadioBtnTR.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Justify:
                                TableCellAlignRadioBtnTJ.IsChecked = true;
                                break;
                        }
                        break;
                    case TXTextControl.VerticalAlignment.Center:
                        switch (TextControlInstance.Selection.ParagraphFormat.Alignment)
                        {
                            case TXTextControl.HorizontalAlignment.Left:
                                TableCellAlignRadioBtnCL.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Center:
                                TableCellAlignRadioBtnCC.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Right:
                                TableCellAlignRadioBtnCR.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Justify:
                                TableCellAlignRadioBtnCJ.IsChecked = true;
                                break;
                        }
                        break;
                    case TXTextControl.VerticalAlignment.Bottom:
                        switch (TextControlInstance.Selection.ParagraphFormat.Alignment)
                        {
                            case TXTextControl.HorizontalAlignment.Left:
                                TableCellAlignRadioBtnBL.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Center:
                                TableCellAlignRadioBtnBC.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Right:
                                TableCellAlignRadioBtnBR.IsChecked = true;
                                break;
                            case TXTextControl.HorizontalAlignment.Justify:
                                TableCellAlignRadioBtnBJ.IsChecked = true;
                                break;
                        }
                        break;
                }
            }
            catch (System.Exception exc)
            {
                // Any exception raised while reading the formats is shown as an information box,
                // with MainWindow.ProductName as the caption, instead of propagating to the
                // caller.
                MessageBox.Show(exc.Message, MainWindow.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// With a null table the two buttons keep their previous state; otherwise they follow the
        /// table's CanMergeCells and CanSplitCells.
        /// </summary>
        private void EnableSplitAndMergeBtns(Table tbl)
        {
            if (tbl == null)
                return;

            rbtnMergeCells.IsEnabled = tbl.CanMergeCells;
            rbtnSplitCells.IsEnabled = tbl.CanSplitCells;
        }
        /// <summary>
        /// Both row insert buttons share the rows' CanAdd, and both column insert buttons share the
        /// columns' CanAdd. A null table leaves all four unchanged.
        /// </summary>
        private void EnableInsertBtns(Table tbl)
        {
            if (tbl == null)
                return;

            rbtnInsertAbove.IsEnabled = rbtnInsertBelow.IsEnabled =
                    tbl.Rows.CanAdd;

            rbtnInsertRight.IsEnabled = rbtnInsertLeft.IsEnabled =
                tbl.Columns.CanAdd;
        }       
        /// <summary>
        /// The table must not be null, because its cell collection is read before any check. When
        /// there is no current cell, the alignment buttons are disabled and CheckTblCellAlignBtns
        /// returns early, so whichever button was last checked stays checked. Enabling runs before
        /// checking, so when a cell exists the buttons are enabled before one of them is marked.
        /// </summary>
        internal void Update(Table table)
        {
            TableCell cell = table.Cells.GetItem();

            EnableSplitAndMergeBtns(table);
            EnableTblCellAlignBtns(cell != null);
            CheckTblCellAlignBtns(cell);
            EnableInsertBtns(table);
        }

        #endregion
    }
}
