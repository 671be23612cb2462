/*
 * Holds descriptive data for one parameter: a name fixed when the object is built, plus a summary
 * and two flags that callers can set later, with no checks or links between any of them.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    internal class ParameterInfo
    {
        private string name;
        private string summary;
        private bool isOptional;
        private bool isSequenceStart;

        /// <summary>
        /// The name is stored exactly as given, null included, and cannot change afterward because
        /// its setter is private.
        /// </summary>
        public ParameterInfo(string name)
        {
            Name = name;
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

        /// <summary>
        /// Summary is null until a caller assigns it.
        /// </summary>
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

        /// <summary>
        /// Both flags start false until a caller sets them.
        /// </summary>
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
