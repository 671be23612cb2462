/*
 * Turns a bound Contact, Resource or ResourceHeader into display text, testing the types in that
 * order and returning any other value, null included, unchanged; converting back throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Converts data from Resource, Contact, <see cref="ResourceHeader"/>
	/// or <see cref="Contact"/> to string.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceNameConverter : IValueConverter
	{
		public ResourceNameConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is Contact)
			{
				Contact cont = (Contact)value;
				// The parts are joined with single spaces, so an empty or null middle name leaves
				// two spaces between the first and last names.
				return cont.FirstName + " " + cont.MiddleName + " " + cont.LastName;
			}

			if (value is Resource)
			{
				Resource res = (Resource)value;
				return res.Name;
			}

			ResourceHeader rh = value as ResourceHeader;
			if (rh == null) return value;
			return rh.Calendar.GetResourceNameOrLongName(rh.Resource);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
