using System;

namespace IxvoTran.Charting
{
    /// <summary>
    /// The FunctionArgs class is used to pass data about a range of
    /// values, mapped by the attached function.
    /// </summary>
    public class FunctionArgs : EventArgs
    {
		float startValue;
		float endValue;

		double functionDelta;


        /// <summary>
        /// Constructs an instance of the FunctionArgs class
        /// </summary>
        /// <param name="sVal">The starting value of the range, to be mapped</param>
        /// <param name="eVal">The ending value of the range, to be mapped</param>
        public FunctionArgs(float sVal, float eVal)
        {
            // Swapping here keeps StartValue no greater than EndValue whatever order the caller
            // passes, so (5, 2) is stored as 2..5. Equal values take the else branch and give the
            // same result either way.
            if (sVal < eVal)
            {
                startValue = sVal;
                endValue = eVal;
            }
            else
            {
                endValue = sVal;
                startValue = eVal;
            }

			// The default step is one half, so a 2..5 range gives seven points.
			functionDelta = 0.5;
        }

        /// <summary>
        /// Gets or sets the function delta. This is the distance between
        /// two data points of a series
        /// </summary>
		public double FunctionDelta
		{
			get
			{
				return functionDelta;
			}
			set
			{
				// A zero or negative step falls back to 0.5 instead of being stored, so the step
				// stays positive.
				if (value <= 0)
					functionDelta = 0.5;
				else
					functionDelta = value;
			}
		}

        /// <summary>
        /// Gets the first value of the mapping range
        /// </summary>
        public float StartValue
        {
            get { return startValue; }
        }

        /// <summary>
        /// Gets the last value of the mapping range
        /// </summary>
        public float EndValue
        {
            get { return endValue; }
        }
    }
}
