using System;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Drawing;
using IxvoTran;
using IxvoTran.Scripting;

namespace IxvoTran.Charting
{
	/// <summary>Represents a function defined over a 2-dimensional space.</summary>
    /// <remarks>
    /// The expression passed to FunctionSeries constructor can contain references
    /// to the variable x and built-in functions like sqrt, min, log, exp etc.
    /// If you need more functions, for instance to compute latest stock prices,
    /// you must specify the EvaluateFunctionDelegate property. Note that the set of
    /// variables used in the function compiled in this series is fixed: only x is 
    /// allowed.
    /// </remarks>
    public class FunctionSeries : Series
	{
		/// <summary>
		/// Receives the function name and its evaluated arguments, and returns the result that is
		/// handed back to the expression.
		/// </summary>
		public delegate object EvaluateFunction(string name, params object[] arguments);

        /// <summary>Initializes a new instance of the FunctionSeries class.</summary>
        /// <param name="fxExpression">The expression that represents the function.</param>
        /// <param name="size">Distance between two consecutive points.</param>
        /// <param name="maxX">Extreme limit on the X axis.</param>
		public FunctionSeries(string fxExpression, int size, double maxX)
			: this(fxExpression, size, 0.0, maxX)
		{ }

        /// <summary>Initializes a new instance of the FunctionSeries class.</summary>
        /// <param name="fxExpression">The expression that represents the function.</param>
        /// <param name="size">Distance between two consecutive points.</param>
        /// <param name="minX">Lower limit on the X axis.</param>
        /// <param name="maxX">Upper limit on the X axis.</param>
		public FunctionSeries(string fxExpression, int size, double minX, double maxX)
		{
			// The range is split into size steps and Size returns size + 1, so indexes 0 to size
			// cover both minX and maxX. A size of zero makes the step a division by zero, which yields
			// infinity or NaN instead of throwing.
			m_size = size;
			m_minX = minX;
			m_maxX = maxX;

            CompileOptions copts = new CompileOptions();

            // Compiled once here and reused for every GetValue call, so the expression text is
            // parsed only at construction.
            m_bytecode = Compiler.Compile(
                fxExpression, copts);

            // One shared context is reused by every evaluation, and the variable x is overwritten
            // on each call, so concurrent GetValue calls on the same series would interfere.
            m_context = new EvaluationContext(null);
            m_context.DispatchFunctionCall += EvaluateFunctionRouter;
        }

        /// <summary>Implements the GetValue method.</summary>
        /// <param name="index">The index.</param>
        /// <param name="dimension">The dimension.</param>
		public double GetValue(int index, int dimension)
		{
			if (dimension == 0)
				return m_minX + index * (m_maxX - m_minX) / m_size;
            else
            {
                // Dimension 1 reuses the same x as dimension 0, so each point pairs its sampled x
                // with the formula's value at that x. With minX 0, maxX 10 and size 5, index 2
                // gives x = 4, and index 5 gives x = 10.
                m_context.LocalVars["x"] = m_minX + index * (m_maxX - m_minX) / m_size;
                return Convert.ToDouble(m_bytecode.Evaluate(m_context));
            }
		}

        /// <summary>Returns the label for the specified section.</summary>
        /// <param name="index">Index of the section.</param>
        /// <param name="kind">Type of label to get.</param>
		public string GetLabel(int index, LabelKinds kind)
		{
			// No labels are produced, which matches SupportedLabels returning None.
			return null;
		}

        /// <summary>Returns a value indicating whether the series is sorted in the specified dimension.</summary>
        /// <param name="dimension">The dimension.</param>
        /// <returns>
        /// 	<c>true</c> if sorted; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSorted(int dimension)
		{
            // Function series is sorted only in 
            // its domain (mathematically).
            return dimension == 0;
		}

        /// <summary>Returns a value indicating whether the specified section is emphasized.</summary>
        /// <param name="index">The index.</param>
        /// <returns>
        /// 	<c>true</c> if is emphasized; otherwise, <c>false</c>.
        /// </returns>
		public bool IsEmphasized(int index)
		{
			return false;
		}

        /// <summary>Gets the number of sections stored by this series.</summary>
		public int Size
		{
			get
			{
				return m_size + 1;
			}
		}

        /// <summary>Gets the number of dimensions included in this series.</summary>
        /// <remarks>This property always returns 2.</remarks>
		public int Dimensions
		{
			get
			{
				return 2;
			}
		}

        /// <summary>Gets or sets the title of the series.</summary>
		public string Title
		{
			get
			{
				return m_title;
			}
			set
			{
				m_title = value;
			}
		}

        /// <summary>Returns a combination of LabelKinds flags which indicates which label types are supported by the series.</summary>
		public LabelKinds SupportedLabels
		{
			get
			{
				return LabelKinds.None;
			}
		}

        /// <summary>Event that occurs when this object has changed.</summary>
        public event EventHandler DataChanged;

        /// <summary>Occurs when this object has changed.</summary>
        protected virtual void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}

        /// <summary>Gets or sets a delegate to be invoked when the FunctionSeries needs to evaluate a function like min, max, sqrt, tan etc.</summary>
        /// <remarks>FunctionSeries evaluates only one type of functions: those consisting of specialized methods like cos, abs, sqrt etc.
        /// You must set this property to invoke custom functions defined in your application.</remarks>
		public EvaluateFunction EvaluateFunctionDelegate
		{
			get
			{
				return m_evalFunc;
			}
			set
			{
				m_evalFunc = value;
			}
		}

        string m_title;
        EvaluateFunction m_evalFunc;
        ByteCode m_bytecode;
        EvaluationContext m_context;
        int m_size;
        double m_minX, m_maxX;

        void EvaluateFunctionRouter(object sender,
            EvaluateFunctionEventArgs e)
        {
            // The delegate is invoked without a null check, so an expression that calls a custom
            // function needs EvaluateFunctionDelegate set beforehand.
            e.Result =
                EvaluateFunctionDelegate(e.Name, e.Arguments);
        }
    }
}
