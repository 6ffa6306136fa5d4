/*
 * Orders merge blocks by ascending Length, so shorter blocks sort first.
 */
using System.Collections.Generic;

namespace ValneRa
{
    public class MergeBlockComparer : IComparer<MergeBlock>
    {
        public int Compare(MergeBlock x, MergeBlock y)
        {
            return x.Length - y.Length;
        }
    }
}
