using System.Collections.Generic;
using TXTextControl;

namespace ValneRa
{
	/// <summary>
	/// Represents a method that compares two <see cref="DocumentTarget"/> objects.
	/// </summary>
	class DocumentTargetComparer : IComparer<DocumentTarget>
	{
		/// <summary>
		/// Compares two <see cref="DocumentTarget"/> objects and returns a value that indicates 
		/// whether one is less than, equal to, or greater than the other.
		/// </summary>
		/// <param name="x">The first <see cref="DocumentTarget"/> to compare.</param>
		/// <param name="y">The second <see cref="DocumentTarget"/> to compare.</param>
		public int Compare(DocumentTarget x, DocumentTarget y)
		{
			// Orders targets by character position in the text. Subtracting positions gives a
			// negative, zero or positive result.
			return x.Start - y.Start;
		}
	}
}
