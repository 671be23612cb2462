namespace A
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    /// <exclude/>
    internal class IdentifierInfo
    {
        /// <summary>
        /// Holds a name as given; null is accepted and stored as it is.
        /// </summary>
        public IdentifierInfo(string name)
        {
            this.name = name;
        }

        string name;
        public string Name
        {
            get { return name; }
        }
    }
}
