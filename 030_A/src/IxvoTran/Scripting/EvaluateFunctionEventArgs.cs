using System;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Provides data for the DispatchFunctionCall event.
    /// </summary>
    /// <seealso cref="EvaluationContext.DispatchFunctionCall"/>
    public class EvaluateFunctionEventArgs : EventArgs
    {
        private string name;
        private Object[] arguments;
        private Object param;
        /// <summary>
        /// Kept apart from result so that null can be a valid handled result.
        /// </summary>
        private bool evaluated;
        private Object result;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluateFunctionEventArgs"/> class.
        /// </summary>
        /// <param name="name">The name of function to be evaluated.</param>
        /// <param name="arguments">The function arguments.</param>
        /// <param name="param">The custom user param, as set in the  EvaluationContext instance.</param>
        /// <seealso cref="EvaluationContext.DispatchFunctionParam"/>
        public EvaluateFunctionEventArgs(string name, Object[] arguments, Object param)
        {
            this.name = name;
            // Stores the caller's array itself, so a handler that changes elements changes that
            // array.
            this.arguments = arguments;
            this.param = param;
            evaluated = false;
            result = null;
        }

        /// <summary>
        /// Gets the name of function to be evaluated.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the function arguments to be evaluated.
        /// </summary>
        public Object[] Arguments
        {
            get { return arguments; }
        }

        /// <summary>
        /// Gets or sets the result from calling the specified function.
        /// </summary>
        public Object Result
        {
            get
            {
                // A handler cannot ask whether an earlier handler set Result, because IsEvaluated
                // is internal; reading Result first throws in that case.
                if (!evaluated)
                    throw new InvalidOperationException("Function call was not processed.");
                return result; 
            }
            set
            {
                result = value;
                // Any assignment, including null, marks the call as handled. If several handlers
                // set Result, the last one wins.
                evaluated = true;
            }
        }

        /// <summary>
        /// InvokeFunction reads this to choose between returning Result, throwing, and returning
        /// null.
        /// </summary>
        internal bool IsEvaluated
        {
            get { return evaluated; }
        }

        /// <summary>
        /// Inline helper property initialized to the specified value in EvaluationContext
        /// </summary>
        /// <seealso cref="EvaluationContext.DispatchFunctionParam"/>
        public object Param
        {
            get { return param; }
        }
    }
}
