namespace ValneRa
{
	/// <summary>
	/// One table or view of the data source in the Mailings tab's galleries, shown by TableName.
	/// </summary>
	public class TableGalleryItemViewModel
	{
		public TableGalleryItemViewModel(string imagePath, string tableName)
		{
			ImagePath = imagePath;
			TableName = tableName;
		}

		public string ImagePath { get; }

		public string TableName { get; }
	}
}
