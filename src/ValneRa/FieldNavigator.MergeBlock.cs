/*
 * Builds a tree of mail-merge blocks from the text control's named sub-text parts and places each
 * application field in the innermost block whose range holds it. GetMergeBlocks keeps only parts
 * whose names carry the merge block prefix. The recursive constructor then walks that list with a
 * shared index, so each block takes every following part that starts before its own end as a
 * child. Fields are gathered only after the children exist, which lets a block drop fields that
 * belong to a child. AddTo then copies the tree into navigator view-model nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Diagnostics;

namespace ValneRa
{
    using TXTextControl;
    using TXTextControl.WPF;
    using TXTextControl.DocumentServer.Fields;

    partial class FieldNavigator
    {
        /// <summary>
        /// One merge block node: it wraps a SubTextPart and holds its direct child blocks plus the
        /// merge fields that lie in it but in none of those children. The position properties
        /// return 0 when no part is wrapped.
        /// </summary>
        [DebuggerDisplay("Name: {Name}, Start: {Start}, End: {End}")]
        internal class MergeBlock
        {
            // Fields
            //------------------------------------------------------------------

            private List<MergeField> m_fields;
            private List<MergeBlock> m_children;
            /// <summary>
            /// Set by the recursive constructor to the enclosing block; null for top-level blocks
            /// and for blocks made with the single-part constructor.
            /// </summary>
            private MergeBlock m_parent;
            private SubTextPart m_subTextPart;
            private TextControl m_textControl;

            // Methods & Functions
            //------------------------------------------------------------------

            public MergeBlock(IList<SubTextPart> subTextParts, ref int i,
               TextControl textControl, MergeBlock parent)
            {
                // Consumes the part at i and advances the shared index, so on return i points past
                // this block and all its descendants.
                this.m_subTextPart = subTextParts[i++];
                this.m_textControl = textControl;
                this.m_fields = new List<MergeField>();
                this.m_children = new List<MergeBlock>();
                this.m_parent = parent;

                // Nesting relies on the list being ordered by start position. Each following part
                // that starts before this block ends becomes a child, and that child's constructor
                // consumes its own descendants first. Example: A 10–60, B 20–30, C 70–80 gives A
                // with child B; C fails 70 < 60 and is left for the caller.
                while (i < subTextParts.Count && subTextParts[i].Start < this.End)
                {
                    this.m_children.Add(new MergeBlock(subTextParts, ref i,
                      textControl, this));
                }
                // Must run after the children loop, because GetFields filters against m_children.
                this.GetFields(textControl);
            }

            /// <summary>
            /// Wraps one part without scanning for children or fields, so both lists stay empty and
            /// the parent stays null.
            /// </summary>
            public MergeBlock(SubTextPart subTextPart, TextControl textControl)
            {
                this.m_subTextPart = subTextPart;
                this.m_textControl = textControl;
                this.m_fields = new List<MergeField>();
                this.m_children = new List<MergeBlock>();
            }

            internal static IList<MergeBlock> GetMergeBlocks(TextControl textControl)
            {
                List<MergeBlock> blocks = new List<MergeBlock>();

                if (textControl.SubTextParts.Count == 0)
                {
                    return blocks;
                }

                // SubTextParts that are merge blocks
                List<SubTextPart> listTopLevelBlocks =
                  new List<SubTextPart>();

                // Collect SubTextParts named as merge blocks
                foreach (SubTextPart subTextPart in textControl.SubTextParts)
                {
                    if (!string.IsNullOrEmpty(subTextPart.Name) && 
                        subTextPart.Name.StartsWith(TXTextControl.DocumentServer.MailMerge.MergeBlockNamePrefix,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        listTopLevelBlocks.Add(subTextPart);
                    }
                }

                // Each constructor call consumes a top-level block and every part nested in it, so
                // i jumps ahead and this loop adds only roots; with A, B and C as above it adds A
                // and C.
                int i = 0;
                while (i < listTopLevelBlocks.Count)
                {
                    blocks.Add(new MergeBlock(listTopLevelBlocks, ref i, textControl, null));
                }

                return blocks;
            }

            // Properties
            //------------------------------------------------------------------

            #region Merge Block Properties

            public string Name
            {
                get
                {
                    if (this.m_subTextPart == null)
                    {
                        return string.Empty;
                    }

                    // Strips the prefix by length only; parts collected by GetMergeBlocks always
                    // begin with it (matched case-insensitively), so the remainder is the
                    // user-visible name.
                    return m_subTextPart.Name.Substring(
                        TXTextControl.DocumentServer.MailMerge.MergeBlockNamePrefix.Length);
                }
                set
                {
                    if (this.m_subTextPart == null)
                    {
                        return;
                    }

                    // Rejects an empty name before the part is touched, so a part never ends up
                    // carrying only the prefix; the exception is not caught here or in ShowDialog.
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new Exception(Properties.Resources.EXC_MERGEBLOCK_EMPTY_BLOCK_NAME);
                    }

                    m_subTextPart.Name = TXTextControl.DocumentServer.MailMerge.MergeBlockNamePrefix + value;
                }
            }

            public IList<MergeBlock> Children
            {
                get
                {
                    // Read-only wrappers over the live lists: callers cannot add or remove entries
                    // but do see later changes.
                    return new System.Collections.ObjectModel.ReadOnlyCollection
                        <MergeBlock>(this.m_children);
                }
            }

            public IList<MergeField> Fields
            {
                get
                {
                    return new System.Collections.ObjectModel.ReadOnlyCollection
                        <MergeField>(this.m_fields);
                }
            }

            public SubTextPart SubTextPart
            {
                get
                {
                    return this.m_subTextPart;
                }
            }

            /// <summary>
            /// Each access returns a new comparer instance.
            /// </summary>
            public static IComparer<MergeBlock> SortLength
            {
                get
                {
                    return new MergeBlockLengthComparer();
                }
            }

            public static IComparer<MergeBlock> SortPosition
            {
                get
                {
                    return new MergeBlockPositionComparer();
                }
            }

            public int Start
            {
                get
                {
                    if (this.m_subTextPart == null)
                    {
                        return 0;
                    }

                    return this.m_subTextPart.Start;
                }
            }

            public int End
            {
                get
                {
                    if (this.m_subTextPart == null)
                    {
                        return 0;
                    }

                    // End is exclusive: a part at 10 with length 50 ends at 60, and the nesting
                    // and field range tests compare against it with < and <=.
                    return this.m_subTextPart.Start + this.m_subTextPart.Length;
                }
            }

            public int Length
            {
                get
                {
                    if (this.m_subTextPart == null)
                    {
                        return 0;
                    }

                    return this.m_subTextPart.Length;
                }
            }

            #endregion

            // Internal Methods
            //------------------------------------------------------------------
            internal bool ShowDialog(Window mainwindow)
            {
                var currentName = this.Name;
                var applySuccess = false;

                // Prefills the prompt with the current name, and sets the main window as owner so
                // the dialog inherits its text direction.
                UserPromptDialog dlgUserPrompt = new UserPromptDialog(
                    Properties.Resources.USR_INP_MERGE_BLOCK_NAME_TITLE,
                    Properties.Resources.USR_INP_MERGE_BLOCK_NAME_LABEL,
                    currentName)
                {
                    Owner = mainwindow,
                    FlowDirection = mainwindow.FlowDirection
                };

                // ShowDialog returns bool?, so null and false both count as cancel and leave the
                // name unchanged.
                if (dlgUserPrompt.ShowDialog() == true)
                {
                    this.Name = dlgUserPrompt.Value;
                    applySuccess = true;
                }

                return applySuccess;
            }

            internal void AddTo(FieldNavTreeItemViewModel nodeBlock, 
                ImageSource fieldIconSource, ImageSource blockIconSource)
            {
                // Under each node, fields come before child blocks; each child node is filled
                // recursively before it is attached.
                foreach (MergeField field in this.m_fields)
                {
                    FieldNavTreeItemViewModel itemField = new FieldNavTreeItemViewModel(
                        field.Name, field, fieldIconSource, nodeBlock);
                    nodeBlock.Children.Add(itemField);
                }

                foreach (MergeBlock child in this.m_children)
                {
                    FieldNavTreeItemViewModel itemBlock = new FieldNavTreeItemViewModel(
                        child.Name, child, blockIconSource, nodeBlock);

                    child.AddTo(itemBlock, fieldIconSource, blockIconSource);
                    nodeBlock.Children.Add(itemBlock);
                }
            }

            internal void ScrollTo()
            {
                if (this.m_subTextPart == null)
                {
                    return;
                }

                this.m_subTextPart.ScrollTo();
            }

            // Private Methods
            //------------------------------------------------------------------

            private void GetFields(TextControl textControl)
            {
                List<MergeField> TempFields = new List<MergeField>();
                foreach (ApplicationField appField in textControl.ApplicationFields)
                {
                    int end = appField.Start + appField.Length;
                    // Keeps only fields fully within the block range: for a block 10–60, a field
                    // at 55 of length 5 (end 60) passes, one of length 6 does not.
                    if (appField.Start >= this.Start && end <= this.End)
                    {
                        // Fields for which no adapter is produced are skipped.
                        MergeField field = appField.ToFieldAdapter();

                        if (field != null)
                        {
                            TempFields.Add(field);
                        }
                    }
                }

                // keep only fields that are not inside a child block
                foreach (MergeField field in TempFields)
                {
                    if (!field.ApplicationField.IsInside(this.m_children))
                    {
                        this.m_fields.Add(field);
                    }
                }
            }
        }
    }
}
