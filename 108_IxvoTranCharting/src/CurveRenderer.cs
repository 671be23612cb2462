using System.Collections.ObjectModel;
using System.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Renders XY series as integral curves in Cartesian coodinate systems.
	/// </summary>
	public class CurveRenderer : LineRenderer
	{
		/// <summary>
		/// Creates renderer for specified data series.
		/// </summary>
		public CurveRenderer(ObservableCollection<Series> series)
			: base(series)
		{ }

		/// <summary>
		/// Draws the series.
		/// </summary>
		protected internal override void Draw(RenderContext context)
		{
			// Curves are drawn first for every visible range, so the labels drawn below always sit
			// on top of the lines.
			EnumVisibleRanges(context, (series, points) =>
			{
#if MAUI || XAMARIN
				var pen = EffectiveStrokePen(series, 0, context);
#else
				using (var pen = EffectiveStrokePen(series, 0, context).CreateGdiPen(context.Graphics))
#endif
					context.Graphics.DrawCurve(pen, points.ToArray());
			});

			using (TextRenderer tr = CreateTextRenderer(context))
				EnumVisiblePoints(context,
					(series, index, pt) =>
					{
						if (CanShowLabel(Series[series], LabelKinds.InnerLabel))
							tr.DrawLabelAtPoint(Series[series], index, pt, LabelKinds.InnerLabel);

						// The outer label is placed 14 units above the point, so it does not
						// overlap an inner label drawn at the point itself.
						if (CanShowLabel(Series[series], LabelKinds.OuterLabel))
							tr.DrawLabelAtPoint(Series[series], index, new PointF(pt.X, pt.Y - 14), LabelKinds.OuterLabel);
					});
		}
	}
}
