/*
 * Models merge blocks, the document's SubTextParts whose names begin with txmb_ in any casing, as
 * a tree of MergeBlock objects that each hold their own merge fields and nested child blocks.
 * GetMergeBlocks filters those parts and lets the recursive constructor nest them by position,
 * after which each block collects the MERGEFIELD application fields inside it that no child
 * already covers. GetMergeBlocksFlattened instead wraps every part as a separate block without
 * children or fields. A second group of static methods checks that legacy markers, document
 * targets starting with blockstart_ and blockend_, open and close in properly nested order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media;
using TXTextControl.DocumentServer.Fields;

namespace ValneRa
{
	[DebuggerDisplay("Name: {Name}, Start: {Start}, End: {End}")]
	public class MergeBlock
	{
		#region Fields
		public const string NamePrefix = "txmb_";
		public const string LegacyStartPrefix = "blockstart_";
		public const string LegacyEndPrefix = "blockend_";

		List<MergeField> _fields;
		List<MergeBlock> _children;
		MergeBlock _parent;
		TXTextControl.SubTextPart _subTextPart;
		TXTextControl.WPF.TextControl _textControl;
		#endregion

		#region Constructors

		/// <summary>
		/// Flat wrapper used by GetMergeBlocksFlattened: no parent, and children and fields stay
		/// empty because nothing here fills them.
		/// </summary>
		public MergeBlock( TXTextControl.SubTextPart subTextPart, TXTextControl.WPF.TextControl textControl)
			: this()
		{
			_subTextPart = subTextPart;
			_textControl = textControl;
		}

		// Recursive ctor
		public MergeBlock( List<TXTextControl.SubTextPart> subTextParts, ref int i, TXTextControl.WPF.TextControl textControl, MergeBlock parent)
			: this()
		{
			_parent = parent;
			_textControl = textControl;
			// Takes part i and advances the shared index, then claims every following part that
			// starts before this block's End as a child, each child consuming its own descendants
			// first. Example: A at 0 to 100, B at 10 to 20, C at 30 to 40, D at 120: A takes B, B
			// stops at C because 30 is not below 20, A then takes C and stops at D, and the
			// caller's loop starts D as a new top-level block. The nesting therefore depends on
			// the list order.
			_subTextPart = subTextParts[i++];
			while (i < subTextParts.Count && subTextParts[i].Start < this.End)
			{
				_children.Add(new MergeBlock(subTextParts, ref i, textControl, this));
			}
			// Must run after the children exist, because fields lying inside a child are filtered
			// out against _children.
			GetFields(textControl);
		}

		MergeBlock()
		{
			_fields = new List<MergeField>();
			_children = new List<MergeBlock>();
		}

		#endregion

		#region Properties

		public string Name
		{
			get
			{
				if (_subTextPart == null)
					return string.Empty;

				// Strips the prefix by length only, so TXMB_Orders gives Orders with its casing
				// kept.
				return _subTextPart.Name.Substring(NamePrefix.Length);
			}

			set
			{
				if (_subTextPart == null)
					return;

				// A null or empty name is rejected with an exception.
				if (string.IsNullOrEmpty(value))
					throw new Exception(Properties.Resources.EXC_MERGEBLOCK_EMPTY_BLOCK_NAME);

				_subTextPart.Name = NamePrefix + value;
			}
		}

		public IList<MergeField> Fields
		{
			// Read-only views over the internal lists, so callers cannot add or remove entries.
			get { return new ReadOnlyCollection<MergeField>(_fields); }
		}

		public int Start
		{
			get
			{
				if (_subTextPart == null)
					return 0;
				
				return _subTextPart.Start;
			}
		}

		public int End
		{
			get
			{
				if (_subTextPart == null)
					return 0;

				// Start plus Length: a block at 10 with length 5 ends at 15, and Contains and
				// IsInside treat position 15 as still inside.
				return _subTextPart.Start + _subTextPart.Length;
			}
		}

		public int Length
		{
			get
			{
				if (_subTextPart == null)
					return 0;

				return _subTextPart.Length;
			}
		}

		public IList<MergeBlock> Children
		{
			get { return new ReadOnlyCollection<MergeBlock>(_children); }
		}

		public static IComparer<MergeBlock> SortLength
		{
			get { return new MergeBlockComparer(); }
		}

		public static IComparer<MergeBlock> SortPosition
		{ 
			get { return new MergeBlockPositionComparer(); }
		}

		public TXTextControl.SubTextPart SubTextPart
		{ 
			get { return _subTextPart; }
		}

		/// <summary>
		/// The legacy markers of this block: the document targets named LegacyStartPrefix or
		/// LegacyEndPrefix plus Name in any casing, or null when the document has none.
		/// </summary>
		public TXTextControl.DocumentTarget StartMarker
		{
			get { return FindLegacyMarker(LegacyStartPrefix + Name); }
		}

		public TXTextControl.DocumentTarget EndMarker
		{
			get { return FindLegacyMarker(LegacyEndPrefix + Name); }
		}
		#endregion

		#region Methods

		public static MergeBlock FindBlockContainingTextPos( List<MergeBlock> blocks, int nTextPos)
		{
			// There may be one, none, or multiple blocks containing nTextPos.
			List<MergeBlock> containingBlocks = blocks.FindAll(block => block.Contains(nTextPos));
			if (containingBlocks.Count == 0)
				return null;

			if (containingBlocks.Count == 1)
				return containingBlocks[0];

			// With nested candidates, the order given by the MergeBlockComparer behind SortLength
			// decides which one is returned.
			containingBlocks.Sort(MergeBlock.SortLength);
			return containingBlocks[0];
		}

		public static List<MergeBlock> GetMergeBlocks(TXTextControl.WPF.TextControl textControl)
		{
			List<MergeBlock> blocks = new List<MergeBlock>();
			if (textControl.SubTextParts.Count == 0)
				return blocks;

			List<TXTextControl.SubTextPart> subTextParts = new List<TXTextControl.SubTextPart>();
			foreach (TXTextControl.SubTextPart subTextPart in textControl.SubTextParts)
			{
				if (string.IsNullOrEmpty(subTextPart.Name))
					continue;

				// Unnamed parts are skipped first; lowercasing before the prefix test lets TXMB_
				// parts count too.
				if (subTextPart.Name.ToLower().StartsWith(NamePrefix))
					subTextParts.Add(subTextPart);
			}

			int i = 0;
			while (i < subTextParts.Count)
			{
				blocks.Add(new MergeBlock(subTextParts, ref i, textControl, null));
			}

			return blocks;
		}

		public static List<MergeBlock> GetMergeBlocksFlattened(TXTextControl.WPF.TextControl textControl)
		{
			List<MergeBlock> blocks = new List<MergeBlock>();

			if (textControl.SubTextParts.Count == 0 )
			{
				return blocks;
			}

			List<TXTextControl.SubTextPart> subTextParts = new List<TXTextControl.SubTextPart>();
			foreach (TXTextControl.SubTextPart subTextPart in textControl.SubTextParts)
			{
				if (string.IsNullOrEmpty(subTextPart.Name))
					continue;

				if (subTextPart.Name.ToLower().StartsWith(NamePrefix) )
					subTextParts.Add(subTextPart);
			}

			foreach (TXTextControl.SubTextPart subTextPart in subTextParts)
			{
				blocks.Add(new MergeBlock(subTextPart, textControl));
			}

			blocks.Sort(SortPosition);

			return blocks;
		}

		public static bool IsInside(TXTextControl.ApplicationField field, List<MergeBlock> blocks)
		{
			foreach (MergeBlock block in blocks)
			{
				if (IsInside(field, block))
					return true;
			}
			return false;
		}

		public static MergeField MakeAdapterFrom(TXTextControl.ApplicationField fld )
		{
			// Only MERGEFIELD fields get an adapter; the null for any other type tells callers to
			// skip the field.
			switch (fld.TypeName)
			{
				case "MERGEFIELD":
					return new MergeField(fld);

				default:
					return null;
			}
		}

		public static void ValidateLegacyMergeBlockNesting(TXTextControl.ServerTextControl textControl)
		{
			ValidateLegacyMergeBlockNesting(GetLegacyBlockMarkersSorted(textControl));
		}

		internal void ScrollTo()
		{
			if (_subTextPart == null)
				return;

			_subTextPart.ScrollTo();
		}

		#endregion

		#region Private methods

		static bool IsInside(TXTextControl.ApplicationField field, MergeBlock block)
		{
			int fieldEnd = field.Start + field.Length;
			// Both bounds are inclusive: a field from 10 to 15 fits a block from 10 to 15.
			return (block.Start <= field.Start && block.End >= fieldEnd);
		}

		void GetFields(TXTextControl.WPF.TextControl textControl)
		{
			List<MergeField> fields = new List<MergeField>();

			foreach (TXTextControl.ApplicationField field in textControl.ApplicationFields)
			{
				int end = field.Start + field.Length;
				// Fields that only overlap the block's edges are skipped; only fields lying fully
				// from Start to End count.
				if (field.Start < this.Start || end > this.End)
					continue;

				MergeField adapter = MakeAdapterFrom(field);
				if (adapter != null)
					fields.Add(adapter);
			}

			// The list must be filtered to exclude fields contained in child blocks
			foreach (MergeField field in fields)
			{
				if (!IsInside(field.ApplicationField, _children))
					_fields.Add(field);
			}
		}

		TXTextControl.DocumentTarget FindLegacyMarker(string targetName)
		{
			foreach (TXTextControl.DocumentTarget target in _textControl.DocumentTargets)
			{
				// The first target whose whole name matches, ignoring case, wins.
				if (string.Equals(target.TargetName, targetName, StringComparison.OrdinalIgnoreCase))
					return target;
			}
			return null;
		}

		bool Contains(int nTextPos)
		{
			if (_subTextPart == null)
				return false;

			// Inclusive at both ends, so position End itself counts as inside the block.
			return ( nTextPos >= this.Start && nTextPos <= this.End);
		}

		static void ValidateLegacyMergeBlockNesting(List<TXTextControl.DocumentTarget> blockMarkers)
		{
			string strMessage;

			// Make a stack of the start prefixes, and pop it when we find the end prefixes.
			// Verify that we get matching names, if not throw an exception.
			Stack<TXTextControl.DocumentTarget> stack = new Stack<TXTextControl.DocumentTarget>();
			// Relies on blockMarkers arriving in the order produced by
			// GetLegacyBlockMarkersSorted; targets matching neither prefix are ignored.
			foreach (TXTextControl.DocumentTarget t in blockMarkers)
			{
				if (t.TargetName.StartsWith(LegacyStartPrefix, StringComparison.OrdinalIgnoreCase))
				{
					stack.Push(t);
				}

				else
				if (t.TargetName.StartsWith(LegacyEndPrefix, StringComparison.OrdinalIgnoreCase))
				{
					string lastEndName = t.TargetName.Substring(LegacyEndPrefix.Length);
					TXTextControl.DocumentTarget top = stack.Count > 0 ? stack.Pop() : null;
					string topName = (top != null) ? top.TargetName.Substring(LegacyStartPrefix.Length) : string.Empty;
					// Names compare case-insensitively. Example: blockstart_a, blockstart_b,
					// blockend_a pops b, finds a mismatch and reports the still-open blockstart_b;
					// an end marker arriving with an empty stack is reported as unexpected
					// instead.
					if (lastEndName.ToLower() != topName.ToLower())
					{
						// End marker for block of block top is mismatching.
						if (topName != string.Empty)
						{
							strMessage = string.Format(Properties.Resources.EXC_INVALID_BLOCK_NESTING_AFTER, LegacyStartPrefix + topName);
							throw new Exception(strMessage);
						}
						else
						{
							strMessage = string.Format(Properties.Resources.EXC_UNEXPECTED_BLOCK_END_MARKER, LegacyEndPrefix + lastEndName);
							throw new Exception(strMessage);
						}
					}
				}
			}

			// Start markers left on the stack mean a block was opened and never closed.
			if (stack.Count > 0)
			{
				throw new Exception(Properties.Resources.EXC_INVALID_BLOCK_STRUCT);
			}
		}

		internal static List<TXTextControl.DocumentTarget> GetLegacyBlockMarkersSorted(TXTextControl.ServerTextControl textControl)
		{
			List<TXTextControl.DocumentTarget> markers = GetLegacyBlockMarkers(textControl);
			markers.Sort(new DocumentTargetComparer());
			return markers;
		}

		static List<TXTextControl.DocumentTarget> GetLegacyBlockMarkers(TXTextControl.ServerTextControl textControl)
		{
			List<TXTextControl.DocumentTarget> all = new List<TXTextControl.DocumentTarget>();

			foreach (TXTextControl.DocumentTarget target in textControl.DocumentTargets)
			{
				all.Add(target);
			}

			List<TXTextControl.DocumentTarget> markers = new List<TXTextControl.DocumentTarget>();
			// Start and end markers are kept in any casing; all other targets are dropped.
			foreach (TXTextControl.DocumentTarget t in all)
			{
				if (t.TargetName.StartsWith(LegacyStartPrefix, StringComparison.OrdinalIgnoreCase) ||
					t.TargetName.StartsWith(LegacyEndPrefix, StringComparison.OrdinalIgnoreCase))
				{
					markers.Add(t);
				}
			}
			return markers;
		}

		internal static string GetLegacyBlockName( string targetName)
		{
			// Lowercasing first makes the prefix test case-insensitive but also lowercases the
			// result: BlockStart_Orders gives orders, and a name with neither prefix gives null.
			targetName = targetName.ToLower();
			if (targetName.StartsWith(LegacyStartPrefix))
				return targetName.Substring(LegacyStartPrefix.Length);
			else
			if (targetName.StartsWith(LegacyEndPrefix))
				return targetName.Substring(LegacyEndPrefix.Length);
			return null;
		}

		internal static string GetLegacyBlockName( TXTextControl.DocumentTarget target)
		{ 
			return GetLegacyBlockName(target.TargetName);
		}

		internal bool ShowDialog(System.Windows.Window owner)
		{
			string strName = Name;
			bool success = false;

			// The input box edits a copy of the name; Name is assigned only when the box reports
			// OK, and an empty entry then makes the setter throw.
			if (InputBoxDialog.ShowInputBox("Merge Block Name", ref strName, owner))
			{
				Name = strName;
				success = true;
			}

			return success;
		}

		internal void AddTo(FieldNavTreeItemViewModel item, ImageSource blockImage, ImageSource fieldImage)
		{
			// A block's own fields come before its child blocks, and each child item is filled
			// recursively before being attached to this item.
			foreach (MergeField field in _fields)
			{
				item.Children.Add(new FieldNavTreeItemViewModel(field.Name, field, fieldImage, item));
			}

			foreach (MergeBlock child in _children)
			{
				FieldNavTreeItemViewModel childItem = new FieldNavTreeItemViewModel(child.Name, child, blockImage, item);
				child.AddTo(childItem, blockImage, fieldImage);
				item.Children.Add(childItem);
			}
		}

		#endregion
	}
}
