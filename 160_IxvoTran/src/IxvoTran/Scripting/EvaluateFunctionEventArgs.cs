using System;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Provides data for the <see cref="EvaluationContext.EvaluateFunction"/> event.
    /// </summary>
    public class EvaluateFunctionEventArgs : EventArgs
    {
        private string name;
        private object[] args;
        private object param;
        private bool handled;
        private object result;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluateFunctionEventArgs"/> class.
        /// </summary>
        /// <param name="name">The function name.</param>
        /// <param name="arguments">The function arguments.</param>
        /// <param name="param">The input parameter, passed to the <see cref="EvaluationContext.Evaluate"/> method.</param>
        public EvaluateFunctionEventArgs(string name, object[] arguments, object param)
        {
            this.name = name;
            this.args = arguments;
            this.param = param;
            // Starts unhandled so an event with no subscriber, or one that ignores the call,
            // leaves the context result untouched.
            handled = false;
            result = null;
        }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the function arguments.
        /// </summary>
        public object[] Arguments
        {
            get { return args; }
        }

        /// <summary>
        /// Gets or sets the function result.
        /// </summary>
        /// <remarks>
        /// The returned value replaces the value of the <see cref="EvaluationContext.Result"/>
        /// property of the context. The new result is only used if it has been <see cref="IsResultSet">set</see>.
        /// </remarks>
        public object Result
        {
            get
            {
                // Reading before any value has been assigned throws, so callers should check
                // IsResultSet first; assigning null still counts as a result.
                if (!handled)
                    throw new InvalidOperationException("You must set the Handled property to true before setting the Result property of this object.");

                return result;
            }
            set
            {
                result = value;
                // Any assignment, null included, marks the result as supplied, so a handler that
                // sets Result opts out of the default evaluation.
                handled = true;
            }
        }

        /// <summary>
        /// Lets the evaluator tell "no handler answered" apart from "a handler returned null",
        /// which Result alone cannot show.
        /// </summary>
        internal bool IsResultSet
        {
            get { return handled; }
        }

        /// <summary>
        /// Gets the value of the input parameter passed to the <see cref="EvaluationContext.Evaluate"/> method.
        /// </summary>
        public object Param
        {
            get { return param; }
        }
    }
}
