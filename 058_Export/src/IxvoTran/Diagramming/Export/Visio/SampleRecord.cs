/*
 * Stores an integer, a double and two strings fixed at construction, and turns them into text only
 * through an explicit string cast that formats them with adjusted number separators.
 */
using Xml = System.Xml;
using IxvoTran.Zip;
using static Strings;

namespace IxvoTran.Diagramming.Export.Visio
{
	internal class SampleRecord
	{
		public readonly int Code;
        public readonly double Weight;
        public readonly string Label = string.Empty;
        public readonly string Note = string.Empty;
		public SampleRecord(int version, string name, double scale, string fileName)
		{
			this.Code = version;
			this.Label = name;
			this.Note = fileName;
			this.Weight = scale;
		}

		public static explicit operator string(SampleRecord value)
		{
			// necessary to override system's number group and decimal separators
			System.Globalization.NumberFormatInfo fi = new System.Globalization.CultureInfo(
				System.Globalization.CultureInfo.CurrentCulture.LCID).NumberFormat;

			fi.NumberDecimalSeparator = Lookup(7902);
			// Emptied so Weight is written without digit grouping.
			fi.NumberGroupSeparator = "";

			// Format arguments are indexed 0 Label, 1 Code, 2 Note, 3 Weight.
			return string.Format(fi, Lookup(7786), value.Label, value.Code, value.Note, value.Weight);
		}
	}
}
