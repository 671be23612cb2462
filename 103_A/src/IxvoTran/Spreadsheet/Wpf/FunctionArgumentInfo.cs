/*
 * Holds descriptive data for one function argument: a name fixed at construction, plus a settable
 * summary and flags marking it optional or the start of a sequence.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    class FunctionArgumentInfo
    {
        public FunctionArgumentInfo(string name)
        {
            Name = name;
        }

        string _name;
        public string Name
        {
            get { return _name; }
            // Only the constructor assigns this, so Name keeps whatever was passed in, null
            // included.
            private set { _name = value; }
        }

        string _summary;
        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
        bool _optional;
        public bool IsOptional
        {
            get { return _optional; }
            set { _optional = value; }
        }
        bool _sequenceStart;
        public bool IsSequenceStart
        {
            get { return _sequenceStart; }
            set { _sequenceStart = value; }
        }
    }
}
