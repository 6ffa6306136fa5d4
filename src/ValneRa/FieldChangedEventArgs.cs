using System;
using TXTextControl.DocumentServer.Fields;

namespace ValneRa
{
	/// <summary>
	/// Event data of FieldNavigator.FieldChanged: the merge field whose properties were changed.
	/// </summary>
	public class FieldChangedEventArgs : EventArgs
	{
		public FieldChangedEventArgs(MergeField field)
		{
			Field = field;
		}

		public MergeField Field { get; }
	}
}
