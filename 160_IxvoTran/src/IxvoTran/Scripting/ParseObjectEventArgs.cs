using System;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Provides data for the <see cref="EvaluationContext.ParseObject"/> event.
    /// </summary>
    public class ParseObjectEventArgs : EventArgs
    {
        private string valueAsString;
        private bool handled;
        private object result;

        /// <summary>
        /// Initializes a new instance of the ParseObjectEventArgs class.
        /// </summary>
        /// <param name="valueAsString">A string that represents a literal value in a script statement.</param>
        public ParseObjectEventArgs(string valueAsString)
        {
            this.valueAsString = valueAsString;
            // Unhandled by default, so the regular parser runs unless a handler assigns Result.
            handled = false;
            result = null;
        }

        /// <summary>
        /// Gets the string value that needs to be converted.
        /// </summary>
        public string ValueAsString
        {
            get { return valueAsString; }
        }

        internal bool IsResultSet
        {
            get { return handled; }
        }

        /// <summary>
        /// Gets or sets the parse result.
        /// </summary>
        /// <remarks>
        /// The returned value replaces the regular parse result of the expression evaluator.
        /// The returned value is only used if it has been <see cref="IsResultSet">set</see>.
        /// </remarks>
        public object Result
        {
            get
            {
                // Throws until a value has been assigned, because a null result would be
                // ambiguous; internal code reads IsResultSet before touching Result.
                if (!handled)
                    throw new InvalidOperationException("You must set the Handled property to true before setting the Result property of this object.");

                return result;
            }
            set
            {
                result = value;
                // Setting Result is the only way to mark the literal as parsed; null is a valid
                // parse result once assigned.
                handled = true;
            }
        }
    }
}
