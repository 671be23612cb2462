namespace IxvoTran.Spreadsheet.Wpf
{
    using System;

    /// <summary>
    /// Type of changes event arguments.
    /// </summary>
    internal class ChangesEventArgs : EventArgs
    {
        /// <summary>
        /// Creates ChangesEventArgs for changed cells and unchanged objects.
        /// </summary>
        public ChangesEventArgs()
            : this(true, false)
        {
        }

        /// <summary>
        /// Creates ChangesEventArgs with the specified flags.
        /// </summary>
        /// <param name="cells">A value indicating wether cells are changed.</param>
        /// <param name="objects">A value inicating wether spreadsheet objects changed.</param>
        public ChangesEventArgs(bool cells, bool objects)
        {
            CellsChanged = cells;
            ObjectsChanged = objects;
        }

        #region Properties

        /// <summary>
        /// Fixed at construction because the setter is private; the parameterless constructor makes
        /// this true.
        /// </summary>
        public bool CellsChanged { get; private set; }

        /// <summary>
        /// Independent of CellsChanged, so both or neither may be set; false unless passed
        /// explicitly.
        /// </summary>
        public bool ObjectsChanged { get; private set; }

        #endregion
    }
}
