namespace M.FormulaCompiler
{
    /// <summary>
    /// Describes the parameters or arguments passed to a spreadsheet function.
    /// </summary>
    internal class Argument
    {
        string name;
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        string summary;
        /// <summary>
        /// Both flags default to false, so an argument is required and not a sequence start unless
        /// set after construction.
        /// </summary>
        bool isOptional;
        bool sequenceStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        /// <param name="name">The name of the argument.</param>
        public Argument(string name)
        {
            // The name is stored without any check, so a null or empty name is kept as given.
            Name = name;
        }

        /// <summary>
        /// Gets the name of the argument.
        /// </summary>
        public string Name
        {
            get { return name; }
            // Private so the name is fixed once the constructor has run; only the summary and
            // flags can change later.
            private set { name = value; }
        }

        /// <summary>
        /// Gets or sets the summary or description of the role of the argument.
        /// </summary>
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the argument is optional. In Excel, arguments enclosed in brackets are considered optional.
        /// </summary>
        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is the beginning of an indefinite sequence of arguments.
        /// </summary>
        public bool IsSequenceStart
        {
            get { return sequenceStart; }
            set { sequenceStart = value; }
        }
    }
}
