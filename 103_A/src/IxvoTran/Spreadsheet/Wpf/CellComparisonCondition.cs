namespace IxvoTran.Spreadsheet.Wpf {
    
    /// <summary>
    /// Describes a named condition with a summary text.
    /// </summary>
    internal class CellComparisonCondition {
    
        private string name; 
        private string summary; 
        private bool isOptional; 
        private bool isSequenceStart;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="CellComparisonCondition"/> class.
        /// </summary>
        /// <param name="name">The name of the condition.</param>
        public CellComparisonCondition(string name) {
            // The name is set only here, since its setter is private, and a null name is stored
            // unchecked.
            Name = name; 
        }
        
        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        public string Name { 
            get { return name; } private set { name = value; }
        }
        
        /// <summary>
        /// Gets or sets the summary text.
        /// </summary>
        /// <value>The summary.</value>
        public string Summary { 
            // Stays null until assigned, because the constructor never sets it.
            get { return summary; } set { summary = value; }
        }
        
        /// <summary>
        /// Gets or sets the optional state.
        /// </summary>
        public bool IsOptional { 
            get { return isOptional; } set { isOptional = value; }
        }
        
        /// <summary>
        /// Gets or sets whether this condition starts a sequence of optional conditions.
        /// </summary>
        public bool IsSequenceStart { 
            // Set independently of IsOptional; this class does not tie a sequence start to being
            // optional.
            get { return isSequenceStart; } set { isSequenceStart = value; }
        }
    }
}
