namespace IxvoTran.Spreadsheet.Wpf.StandardForms {
  /// <summary>
    /// Holds a book, sheet, cell and value reference.
    /// </summary>
    internal class GloRefItem {
        #region Properties
        /// <summary>
        /// These plain auto-properties raise no change notification. Any of them may be null.
        /// </summary>
        public string Book { get; set; }
        public string Sheet { get; set; }
        public string Cell { get; set; }
        public string Value { get; set; }
        #endregion
    }
}
