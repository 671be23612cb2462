namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Describes a named entry with a summary and flags.
    /// </summary>
    internal class EntryInfo
    {
        private string name;
        /// <summary>
        /// Stays null until Summary is set, because the constructor does not assign it.
        /// </summary>
        private string summary;
        /// <summary>
        /// Both flags start false, so a new entry is required and does not start a sequence.
        /// </summary>
        private bool isOptional;
        private bool isSequenceStart;
        /// <summary>
        /// Initializes a new instance of the <see cref="EntryInfo"/> class.
        /// </summary>
        /// <param name="name">The name of the entry.</param>
        public EntryInfo(string name)
        {
            // This is the only place Name is assigned, since its setter is private. Null or empty
            // is kept as given.
            Name = name;
        }

        /// <summary>
        /// Gets the name of the entry.
        /// </summary>
        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        /// <summary>
        /// Gets or sets the summary of the entry.
        /// </summary>
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// Gets or sets whether the entry is optional.
        /// </summary>
        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }

        /// <summary>
        /// Gets or sets whether the entry is the start of a sequence.
        /// </summary>
        public bool IsSequenceStart
        {
            get { return isSequenceStart; }
            set { isSequenceStart = value; }
        }
    }
}
