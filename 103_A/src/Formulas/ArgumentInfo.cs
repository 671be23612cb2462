/*
 * Holds metadata about one formula argument: a name fixed by the constructor, plus a settable
 * summary and optional and sequence-start flags, which stay null and false until assigned.
 */
namespace Formulas
{
    class ArgumentInfo
    {
        public ArgumentInfo (string name)
        {
            Name = name;
        }
        /// <summary>
        /// Only the constructor assigns Name, because its setter is private.
        /// </summary>
        public string Name
        {
            get { return name; }
            private set { name = value; } }
        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }
        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }
        public bool IsSequenceStart
        {
            get { return isSequenceStart; }
            set { isSequenceStart = value; }
        }
        private string name;
        private string summary;
        private bool isOptional;
        private bool isSequenceStart;
    }
}
