/*
 * Holds descriptive data for one parameter of an expression function: a name set once at
 * construction, plus a summary and two flags that callers may change at any time.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class FunctionParameter
    {
        private string name;
        private string summary;
        /// <summary>
        /// Stored as given; nothing in this class reads or enforces the optional and sequence-start
        /// flags.
        /// </summary>
        private bool isOptional;
        private bool isSequenceStart;

        /// <summary>
        ///  Initializes a new instance of the FunctionParameter class
        /// </summary>
        public FunctionParameter(string n)
        {
            // Goes through the private setter, so outside code cannot rename the parameter later;
            // a null name is stored unchanged.
            this.Name = n;
        }

        public string Name
        {
            get
            {
                return name;
            }

            private set
            {
                name = value;
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }

            set
            {
                summary = value;
            }
        }

        public bool IsOptional
        {
            get
            {
                return isOptional;
            }

            set
            {
                isOptional = value;
            }
        }

        public bool IsSequenceStart
        {
            get
            {
                return isSequenceStart;
            }

            set
            {
                isSequenceStart = value;
            }
        }
    }
}
