namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Contains methods for operations with collections.
    /// </summary>
    internal static class GQueryCommon
    {
        /// <summary>
        /// Makes non-duplicate union of two sets of <see cref="DiagramItem">DiagramItems</see>.
        /// </summary>
        public static DiagramItemCollection UnionCollections(DiagramItemCollection dc1, DiagramItemCollection dc2)
        {
            // The first collection is changed in place and returned, so callers must not pass a
            // collection they still need unchanged. Containment is checked on each add, so a union
            // of n items costs O(n²).
            foreach (DiagramItem d in dc2)
            {
                if (!dc1.Contains(d))
                    dc1.Add(d);
            }
            return dc1;
        }
        /// <summary>
        /// Makes non-duplicate union of two sets of <see cref="DiagramLink">DiagramLinks</see>.
        /// </summary>
        public static DiagramLinkCollection UnionCollections(DiagramLinkCollection dc1, DiagramLinkCollection dc2)
        {
            foreach (DiagramLink d in dc2)
            {
                if (!dc1.Contains(d))
                    dc1.Add(d);
            }
            return dc1;
        }

        /// <summary>
        /// Makes non-duplicate union of two sets of <see cref="DiagramNode">DiagramNodes</see>.
        /// </summary>
        public static DiagramNodeCollection UnionCollections(DiagramNodeCollection dc1, DiagramNodeCollection dc2)
        {
            foreach (DiagramNode d in dc2)
            {
                if (!dc1.Contains(d))
                    dc1.Add(d);
            }
            return dc1;
        }
    }
}
