using System;
using System.Linq;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Provides data for the ParseObject event.
    /// </summary>
    /// <seealso cref="EvaluationContext.ParseObject"/>
    public class ParseObjectEventArgs : EventArgs
    {
        private string valueAsString;
        /// <summary>
        /// Kept apart from result so a handler can give null as the parsed value.
        /// </summary>
        private bool parsed;
        private Object result;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseObjectEventArgs"/> class.
        /// </summary>
        /// <param name="valueAsString">String to be parsed.</param>
        /// <seealso cref="EvaluationContext.ParseObject"/>
        public ParseObjectEventArgs(string valueAsString)
        {
            this.valueAsString = valueAsString;
            parsed = false;
            result = null;
        }

        /// <summary>
        /// Gets the string to be parsed.
        /// </summary>
        public string ValueAsString
        {
            get { return valueAsString; }
        }

        internal bool IsParsed
        {
            get { return parsed; }
        }

        /// <summary>
        /// Gets or sets the resulting object from parsing.
        /// </summary>
        /// <seealso cref="EvaluationContext.ParseObject"/>
        /// <seealso cref="ValueAsString"/>
        public Object Result
        {
            get
            {
                // ParseObjectValue checks IsParsed before reading Result, so the unparsed case
                // never throws from there.
                if (!parsed)
                    throw new InvalidOperationException("Object was not parsed.");
                return result;
            }
            set
            {
                result = value;
                // Any assignment, including null, replaces the original string as the evaluated
                // value.
                parsed = true;
            }
        }
    }
}
