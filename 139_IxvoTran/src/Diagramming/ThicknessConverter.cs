using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A simple thickness converter.
	/// </summary>
	public class ThicknessConverter : System.Windows.Data.IValueConverter 
	{
		#region IValueConverter Members

		///<summary>
		///Converts a value.
		///</summary>
		///<param name="value">The value produced by the binding source.</param>
		///<param name="targetType">The type of the binding target property.</param>
		///<param name="parameter">The converter parameter to use.</param>
		///<param name="l">The culture to use in the converter.</param>
		///<returns>
		///A converted value. If the method returns null, the valid null value is used.
		///</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo l)
		{
			try 
			{
				// A value that cannot be converted to double throws here. The empty catch then
				// returns the input unchanged.
				double val = System.Convert.ToDouble(value);
				// With no side named, all four sides get the value, e.g. 2 gives (2,2,2,2).
				Thickness th = new Thickness(val);
				
				if (parameter != null)
				{
					// The parameter picks one side by exact, case-sensitive text. For example,
					// "Top" with 3 gives (0,3,0,0). Any other text keeps the uniform thickness.
					if (parameter.ToString() == "Left")
						th = new Thickness(val, 0, 0, 0);

					if (parameter.ToString() == "Top")
						th = new Thickness(0, val, 0, 0);

					if (parameter.ToString() == "Right")
						th = new Thickness(0, 0, val, 0);

					if (parameter.ToString() == "Bottom")
						th = new Thickness(0, 0, 0, val);
				}

				return th;
			}

			catch {}

			return value;
		}

		///<summary>
		///Converts a value.
		///</summary>
		///<param name="value">The value that is produced by the binding target.</param>
		///<param name="targetType">The type to convert to.</param>
		///<param name="parameter">The converter parameter to use.</param>
		///<param name="l">The culture to use in the converter.</param>
		///<returns>
		///A converted value. If the method returns null, the valid null value is used.
		///</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo l)
		{
			// One-way only; bindings must not write back through this converter.
			throw new NotSupportedException();
		}
		#endregion
	}
}
