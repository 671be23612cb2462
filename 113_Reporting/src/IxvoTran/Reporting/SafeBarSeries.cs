/*
 * Bar series whose x-axis label lookup returns null when there is no label list or the index is
 * past its end, instead of indexing the list. Every other label kind is answered by the base
 * class.
 */
using System.Collections.Generic;
using IxvoTran.Charting;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Removes some limitations of the <see cref="BarSeries"/> class.
	/// </summary>
	internal class SafeBarSeries : BarSeries
	{
		public SafeBarSeries(IList<double> values, IList<string> innerLabels, IList<string> topLabels)
			: base(values, innerLabels, topLabels)
		{
		}

		public SafeBarSeries(IList<double> values, IList<string> innerLabels, IList<string> topLabels,
			IList<string> xAxisLabels)
			: base(values, innerLabels, topLabels, xAxisLabels)
		{
		}

		public override string GetLabel(int index, LabelKinds kind)
		{
			if (kind == LabelKinds.XAxisLabel)
			{
				if (XAxisLabels == null || index >= XAxisLabels.Count)
					return null;

				return XAxisLabels[index];
			}
			else
				return base.GetLabel(index, kind);
		}
	}
}
