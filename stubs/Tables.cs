// Plain stand-in for the document-editor library, which is its maker's and can't be had.
// Tables: plain lists of rows, columns and cells, with a current cell that the row, column and
// cell collections work on.
using System.Collections.Generic;

namespace TXTextControl
{
    public class TableCollection
    {
        private const int NewRows = 2, NewColumns = 2;

        internal TableCollection(WPF.TextControl textControl)
        {
            List = new ItemList<Table>(textControl);
        }

        internal ItemList<Table> List { get; }

        public bool CanAdd
        {
            get { return List.CanAdd; }
        }

        public bool GridLines { get; set; } = true;

        public Table GetItem()
        {
            return List.GetItem();
        }

        /// <summary>Adds a table of the stand-in's default size at the input position.</summary>
        public bool Add()
        {
            if (!CanAdd)
                return false;
            List.AddAt(new Table(NewRows, NewColumns));
            return true;
        }

        /// <summary>Adds a table of that many rows and columns at the input position.</summary>
        public bool Add(int rows, int columns)
        {
            if (!CanAdd)
                return false;
            List.AddAt(new Table(rows, columns));
            return true;
        }

        /// <summary>Removes the table at the input position.</summary>
        public void Remove()
        {
            List.Delete(GetItem());
        }
    }

    public class Table : IPlaced
    {
        private IItemList _list;
        private int _start;

        internal Table(int rows, int columns)
        {
            Rows = new TableRowCollection(this);
            Columns = new TableColumnCollection(this);
            Cells = new TableCellCollection(this);
            for (int column = 0; column < columns; column++)
                ColumnList.Add(new TableColumn(this));
            for (int row = 0; row < rows; row++)
                RowList.Add(new TableRow(this, columns));
        }

        internal List<TableRow> RowList { get; } = new List<TableRow>();

        internal List<TableColumn> ColumnList { get; } = new List<TableColumn>();

        /// <summary>The current cell's row and column index.</summary>
        internal int Row { get; set; }

        internal int Column { get; set; }

        public TableRowCollection Rows { get; }

        public TableColumnCollection Columns { get; }

        public TableCellCollection Cells { get; }

        /// <summary>Whether the table stands in a document that can be edited at the input position.</summary>
        internal bool CanEdit
        {
            get { return _list?.TextControl != null && _list.TextControl.CanEdit; }
        }

        public bool CanSplit
        {
            get { return RowList.Count > 1; }
        }

        /// <summary>True when the current cell has a cell after it in its row to merge with.</summary>
        public bool CanMergeCells
        {
            get { return Cells.GetItem() != null && Column + 1 < RowList[Row].Cells.Count; }
        }

        public bool CanSplitCells
        {
            get { return Cells.GetItem() != null; }
        }

        /// <summary>Merges the current cell with the next one in its row.</summary>
        public void MergeCells()
        {
            if (!CanMergeCells)
                return;
            List<TableCell> cells = RowList[Row].Cells;
            cells[Column].Width += cells[Column + 1].Width;
            cells.RemoveAt(Column + 1);
            OnChanged();
        }

        /// <summary>Splits the current cell into two of half its width.</summary>
        public void SplitCells()
        {
            TableCell cell = Cells.GetItem();
            if (cell == null)
                return;
            cell.Width /= 2;
            RowList[Row].Cells.Insert(Column + 1, new TableCell(this, cell.Width));
            OnChanged();
        }

        /// <summary>Moves the input position to the table.</summary>
        public void Select()
        {
            _list?.TextControl?.Select(_start, 0);
        }

        /// <summary>Splits the table above or below the current row; the rows after the split form a new table.</summary>
        public void Split(TableAddPosition position)
        {
            int first = position == TableAddPosition.Before ? Row : Row + 1;
            if (_list == null || first <= 0 || first >= RowList.Count)
                return;
            Table table = new Table(0, ColumnList.Count);
            foreach (TableRow row in RowList.GetRange(first, RowList.Count - first))
            {
                row.Table = table;
                row.Cells.ForEach(cell => cell.Table = table);
                table.RowList.Add(row);
            }
            RowList.RemoveRange(first, RowList.Count - first);
            Row = System.Math.Min(Row, RowList.Count - 1);
            ((IPlaced)table).Place(_list, _start, 0);
            _list.Insert(_list.IndexOf(this) + 1, table);
            OnChanged();
        }

        /// <summary>
        /// After a change to its rows, columns or cells: raises the control's Changed; a table left
        /// without rows or columns goes from the document.
        /// </summary>
        internal void OnChanged()
        {
            if (RowList.Count == 0 || ColumnList.Count == 0)
                _list?.Delete(this);
            else
                _list?.TextControl?.OnChanged();
        }

        int IPlaced.Start { get { return _start; } }

        int IPlaced.Length { get { return 0; } }

        void IPlaced.Place(IItemList list, int start, int length)
        {
            _list = list;
            _start = start;
        }
    }

    public class TableRow
    {
        internal TableRow(Table table, int columns)
        {
            Table = table;
            for (int column = 0; column < columns; column++)
                Cells.Add(new TableCell(table, TableCell.DefaultWidth));
        }

        internal Table Table { get; set; }

        internal List<TableCell> Cells { get; } = new List<TableCell>();

        /// <summary>Makes the row current.</summary>
        public void Select()
        {
            Table.Row = Table.RowList.IndexOf(this);
        }
    }

    public class TableColumn
    {
        private readonly Table _table;

        internal TableColumn(Table table)
        {
            _table = table;
        }

        /// <summary>Makes the column current.</summary>
        public void Select()
        {
            _table.Column = _table.ColumnList.IndexOf(this);
        }
    }

    public class TableCell
    {
        /// <summary>Width of a new cell in twips.</summary>
        internal const int DefaultWidth = 1440;

        internal TableCell(Table table, int width)
        {
            Table = table;
            Width = width;
        }

        internal Table Table { get; set; }

        public int Width { get; internal set; }

        public TableCellFormat CellFormat { get; } = new TableCellFormat();

        /// <summary>Makes the cell current.</summary>
        public void Select()
        {
            int row = Table.RowList.FindIndex(r => r.Cells.Contains(this));
            if (row < 0)
                return;
            Table.Row = row;
            Table.Column = Table.RowList[row].Cells.IndexOf(this);
        }
    }

    public class TableCellFormat
    {
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Top;
    }

    public class TableRowCollection
    {
        private readonly Table _table;

        internal TableRowCollection(Table table)
        {
            _table = table;
        }

        public bool CanAdd
        {
            get { return true; }
        }

        /// <summary>Removing the last row removes the table.</summary>
        public bool CanRemove
        {
            get { return _table.CanEdit; }
        }

        public TableRow GetItem()
        {
            return _table.Row < _table.RowList.Count ? _table.RowList[_table.Row] : null;
        }

        /// <summary>Adds rows above or below the current row.</summary>
        public void Add(TableAddPosition position, int count)
        {
            int index = position == TableAddPosition.Before ? _table.Row : _table.Row + 1;
            for (int i = 0; i < count; i++)
                _table.RowList.Insert(index, new TableRow(_table, _table.ColumnList.Count));
            if (position == TableAddPosition.Before)
                _table.Row += count;
            _table.OnChanged();
        }

        /// <summary>Removes the current row.</summary>
        public void Remove()
        {
            if (!CanRemove)
                return;
            _table.RowList.RemoveAt(_table.Row);
            _table.Row = System.Math.Min(_table.Row, _table.RowList.Count - 1);
            _table.OnChanged();
        }
    }

    public class TableColumnCollection
    {
        private readonly Table _table;

        internal TableColumnCollection(Table table)
        {
            _table = table;
        }

        public bool CanAdd
        {
            get { return true; }
        }

        /// <summary>Removing the last column removes the table.</summary>
        public bool CanRemove
        {
            get { return _table.CanEdit; }
        }

        public TableColumn GetItem()
        {
            return _table.Column < _table.ColumnList.Count ? _table.ColumnList[_table.Column] : null;
        }

        /// <summary>Adds a column left or right of the current one, with a new cell in each row.</summary>
        public void Add(TableAddPosition position)
        {
            int index = position == TableAddPosition.Before ? _table.Column : _table.Column + 1;
            _table.ColumnList.Insert(index, new TableColumn(_table));
            foreach (TableRow row in _table.RowList)
                row.Cells.Insert(System.Math.Min(index, row.Cells.Count), new TableCell(_table, TableCell.DefaultWidth));
            if (position == TableAddPosition.Before)
                _table.Column++;
            _table.OnChanged();
        }

        /// <summary>Removes the current column and its cells.</summary>
        public void Remove()
        {
            if (!CanRemove)
                return;
            _table.ColumnList.RemoveAt(_table.Column);
            foreach (TableRow row in _table.RowList)
                if (_table.Column < row.Cells.Count && row.Cells.Count > 1)
                    row.Cells.RemoveAt(_table.Column);
            _table.Column = System.Math.Min(_table.Column, _table.ColumnList.Count - 1);
            _table.OnChanged();
        }
    }

    public class TableCellCollection
    {
        private readonly Table _table;

        internal TableCellCollection(Table table)
        {
            _table = table;
        }

        public bool CanRemove
        {
            get { return GetItem() != null && _table.RowList[_table.Row].Cells.Count > 1; }
        }

        /// <summary>The current cell, or null.</summary>
        public TableCell GetItem()
        {
            TableRow row = _table.Rows.GetItem();
            return row != null && _table.Column < row.Cells.Count ? row.Cells[_table.Column] : null;
        }

        /// <summary>Removes the current cell from its row.</summary>
        public void Remove()
        {
            if (!CanRemove)
                return;
            _table.RowList[_table.Row].Cells.RemoveAt(_table.Column);
            _table.Column = System.Math.Min(_table.Column, _table.RowList[_table.Row].Cells.Count - 1);
            _table.OnChanged();
        }
    }
}
