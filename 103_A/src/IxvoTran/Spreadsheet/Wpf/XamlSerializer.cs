/*
 * Converts WPF dash styles to and from strings. The five stock styles map to their names, and any
 * other style is written as its offset, a semicolon, then its dash list, both in invariant
 * culture, so StringToDashStyle can parse it back.
 */
using System;
using System.Linq;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Helper class to perform serialization of objects in XAML.
	/// </summary>
	class XamlSerializer
	{
		public XamlSerializer()
		{
		}

		#region Serialization

		/// <summary>
		/// Serializes DashStyle to string.
		/// </summary>
		/// <param name="value">DashStyle.</param>
		/// <returns>String representation of DashStyle.</returns>
		public static string DashStyleToString(System.Windows.Media.DashStyle value)
		{
			// DashStyle does not overload ==, so these are reference checks against the shared
			// DashStyles instances; a separately built style with equal dashes takes the custom
			// branch.
			if (value == System.Windows.Media.DashStyles.Solid)
				return "Solid";
			else if (value == System.Windows.Media.DashStyles.Dash)
				return "Dash";
			else if (value == System.Windows.Media.DashStyles.Dot)
				return "Dot";
			else if (value == System.Windows.Media.DashStyles.DashDot)
				return "DashDot";
			else if (value == System.Windows.Media.DashStyles.DashDotDot)
				return "DashDotDot";
			else
				return value.Offset.ToString(System.Globalization.CultureInfo.InvariantCulture) +
						";" + new System.Windows.Media.DoubleCollectionConverter().ConvertToInvariantString(value.Dashes);
		}

		#endregion

		#region Deserialization

		/// <summary>
		/// Deserializes DashStyle from string.
		/// </summary>
		/// <param name="str">String representation of DashStyle.</param>
		/// <returns>DashStyle.</returns>
		public static System.Windows.Media.DashStyle StringToDashStyle(string str)
		{
			if (str == "Solid")
				return System.Windows.Media.DashStyles.Solid;
			else if (str == "Dash")
				return System.Windows.Media.DashStyles.Dash;
			else if (str == "Dot")
				return System.Windows.Media.DashStyles.Dot;
			else if (str == "DashDot")
				return System.Windows.Media.DashStyles.DashDot;
			else if (str == "DashDotDot")
				return System.Windows.Media.DashStyles.DashDotDot;
			else
			{
				string[] tokens = str.Split(new char[] { ';' });

				// For example "0.5;2 1" gives offset "0.5" and dashes "2 1"; any tokens past the
				// second are ignored.
				if (tokens.Length > 1)
				{
					// The constructor takes dashes first and offset second, the reverse of their
					// order in the string.
					return new System.Windows.Media.DashStyle(
						(System.Windows.Media.DoubleCollection)new System.Windows.Media.DoubleCollectionConverter().ConvertFromInvariantString(tokens[1]),
						double.Parse(tokens[0], System.Globalization.CultureInfo.InvariantCulture));

				}
				else
				{
					// An unknown name with no semicolon falls back to Solid.
					return System.Windows.Media.DashStyles.Solid;
				}
			}
		}

		#endregion
	}
}
