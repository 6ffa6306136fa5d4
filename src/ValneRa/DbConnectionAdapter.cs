using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace ValneRa
{
	/// <summary>
	/// An opened data source as an ADO.NET DataSet: its tables, the views read into it (named
	/// apart, as a DataSet holds both as tables), the master table and the data relations.
	/// </summary>
	public class DbConnectionAdapter
	{
		/// <summary>
		/// A table or view of the data source, by name.
		/// </summary>
		public class TableInfo
		{
			public TableInfo(string name)
			{
				Name = name;
			}

			public string Name { get; }
		}

		public DbConnectionAdapter(DataSet dataSet, IEnumerable<string> viewNames)
		{
			DataSet = dataSet;
			ViewNames = new List<string>(viewNames);
			TableNames = new List<string>();

			foreach (DataTable table in dataSet.Tables)
			{
				if (!ViewNames.Contains(table.TableName))
					TableNames.Add(table.TableName);
			}
		}

		public DataSet DataSet { get; }

		public List<string> TableNames { get; }

		public List<string> ViewNames { get; }

		/// <summary>
		/// The master table or view, or null while none is chosen.
		/// </summary>
		public TableInfo SelectedTable { get; set; }

		/// <summary>
		/// The table or view of that name, or null for an unknown name.
		/// </summary>
		public DataTable GetTable(string name)
		{
			if (name == null || !DataSet.Tables.Contains(name))
				return null;

			return DataSet.Tables[name];
		}

		/// <summary>
		/// Relates the child table's rows to the parent table's rows by one column each. When the
		/// relation cannot be made (for example columns of different types, values that break it,
		/// or the same relation twice), the reason is shown and false is returned.
		/// </summary>
		public bool AddDataRelation(string parentTable, string parentColumn, string childTable, string childColumn)
		{
			try
			{
				DataSet.Relations.Add(GetTable(parentTable).Columns[parentColumn], GetTable(childTable).Columns[childColumn]);
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, MainWindow.ProductName, MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}
		}
	}
}
