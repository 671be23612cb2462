namespace IxvoTran.Common
{
    /// <summary>
    /// This class describes an element of a syntax definition and its properties.
    /// </summary>
    internal class SyntaxElement
    {
        private string name;
        /// <summary>
        /// Stays null until set, so readers must allow for a missing summary.
        /// </summary>
        private string summary;
        /// <summary>
        /// Both flags default to false and are set independently.
        /// </summary>
        private bool isOptional;
        private bool isSequenceStart;

        /// <summary>
        /// Initializes a new instance with the specified name.
        /// </summary>
        /// <param name="name">The name of the element.</param>
        public SyntaxElement(string name)
        {
            // Name is only assigned here, so it cannot change after construction; a null or empty
            // name is stored unchecked.
            Name = name;
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        public string Name { get { return name; } private set { name = value; } }

        /// <summary>
        /// Gets or sets a summary explaining what the element represents.
        /// </summary>
        public string Summary { get { return summary; } set { summary = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether this element is optional.
        /// </summary>
        public bool IsOptional { get { return isOptional; } set { isOptional = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether this element starts a sequence.
        /// </summary>
        public bool IsSequenceStart { get { return isSequenceStart; } set { isSequenceStart = value; } }
    }
}
