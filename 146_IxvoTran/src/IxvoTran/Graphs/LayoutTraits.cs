namespace IxvoTran.Graphs
{
    /// <summary>Traits of each vertex that must be preserved during layout stages proportionally.</summary>
    public enum LayoutTraits
    {
        /// <summary>The width of the vertex is used during layout.</summary>
        Width,

        /// <summary>The height of the vertex is used during layout.</summary>
        Height
    }
}
