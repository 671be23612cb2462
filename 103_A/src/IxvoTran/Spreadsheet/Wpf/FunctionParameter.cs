/*
 * Holds one named parameter record: the name is set only through the constructor, while the
 * summary and the optional and sequence-start flags stay settable by any caller afterwards.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    class FunctionParameter
    {
        private string name; private string summary;
        private bool isOptional; private bool isSequenceStart;
        public FunctionParameter(string name)
        {
            this.Name = name;
        }
        public string Name
        {
            get { return this.name; }
            // The private setter keeps the name fixed once constructed, and nothing rejects a null
            // or empty value.
            private set { this.name = value; }
        }
        public string Summary
        {
            get { return this.summary; }
            set { this.summary = value; }
        }
        public bool IsOptional
        {
            get { return this.isOptional; }
            set { this.isOptional = value; }
        }
        public bool IsSequenceStart
        {
            get { return this.isSequenceStart; }
            set { this.isSequenceStart = value; }
        }
    }
}
