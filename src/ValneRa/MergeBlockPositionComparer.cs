using System.Collections.Generic;

namespace ValneRa
{
    public class MergeBlockPositionComparer : IComparer<MergeBlock>
    {
        /// <summary>
        /// Orders blocks by Start, first in the text first; equal starts give zero.
        /// </summary>
        public int Compare(MergeBlock x, MergeBlock y)
        {
            return x.Start - y.Start;
        }
    }
}
