/*
 * Bar series that adds outer (top) labels and X-axis labels to the values and inner labels handled
 * by SimpleSeries. GetLabel answers those two kinds from its own lists and hands every other kind
 * to the base. SupportedLabels advertises both extra kinds. The list setters raise OnDataChanged
 * only when a different list reference is assigned.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries"]/*'/>
	public class BarSeries : SimpleSeries
	{
		IList<string> topLabels;
		IList<string> xAxisLabels;

/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/m_const(IList(Double), IList(String), IList(String), IList(String))"]/*'/>
		public BarSeries(
			IList<double> values,
			IList<string> innerLabels,
			IList<string> topLabels,
			IList<string> xAxisLabels)
			:this(values, innerLabels, topLabels)
		{
			// This constructor first runs the three-argument one, then stores the X-axis labels.
			this.xAxisLabels = xAxisLabels;
		}

/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/m_const(IList(Double), IList(String), IList(String))"]/*'/>
		public BarSeries(
			IList<double> values,
			IList<string> innerLabels,
			IList<string> topLabels)
			: base(values, innerLabels)
		{
			this.topLabels = topLabels;
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/m_GetLabel(Int32, LabelsKind)"]/*'/>
		public override string GetLabel(int index, LabelKinds kind)
		{
			if (kind == LabelKinds.OuterLabel)
			{
				// A null list yields null for any index; a non-null list is indexed directly, so
				// it needs an entry for every index asked for.
				if (topLabels == null)
					return null;

				return topLabels[index];
			}
			else if(kind == LabelKinds.XAxisLabel)
			{
				if (xAxisLabels == null)
					return null;

				return xAxisLabels[index];
			}
			else
				return base.GetLabel(index, kind);
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/p_SupportedLabels"]/*'/>
		public override LabelKinds SupportedLabels
		{
			get
			{
				// The extra kinds are OR-ed onto the base flags, so inherited kinds stay
				// supported.
				return base.SupportedLabels |
					LabelKinds.OuterLabel | LabelKinds.XAxisLabel;
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/p_InnerLabels"]/*'/>
		public IList<string> InnerLabels
		{
			get
			{
				// Reads and writes the labels field inherited from the base class rather than a
				// field of its own.
				return labels;
			}
			set
			{
				// Comparison is by reference, so editing the same list in place and assigning it
				// again raises no change.
				if (labels == value)
					return;

				labels = value;
				OnDataChanged();
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/p_TopLabels"]/*'/>
		public IList<string> TopLabels
		{
			get
			{
				return topLabels;
			}
			set
			{
				if (topLabels == value)
					return;

				topLabels = value;
				OnDataChanged();
			}
		}

		/// <include file='Doc/Common.xml' path='doc/*[@name="BarSeries/p_XAxisLabels"]/*'/>
		public IList<string> XAxisLabels
		{
			get
			{
				return xAxisLabels;
			}
			set
			{
				if (xAxisLabels == value)
					return;

				xAxisLabels = value;
				OnDataChanged();
			}
		}
	} // BarSeries
} // IxvoTran.Charting
