namespace A
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    /// <exclude/>
    internal class RepresentationInfo
    {
        /// <summary>
        /// Holds a representation string as given, with no validation.
        /// </summary>
        public RepresentationInfo(string rep)
        {
            this.rep = rep;
        }

        string rep;
        public string Representation
        {
            get { return rep; }
        }
    }
}
