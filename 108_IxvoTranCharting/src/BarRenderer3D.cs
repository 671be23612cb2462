/*
 * Turns each visible bar into 3D scene models. EnumVisibleBars supplies each bar's 2D bounds,
 * which are mapped to two corner points. A cuboid mesh is built between those corners with the
 * bar's fill and stroke pen. A flat label model spans the same corners and draws the bar's labels
 * through the inherited DrawBarLabels.
 */
using System.Collections.ObjectModel;
using System.Drawing;

using IxvoTran.Charting.ThreeD;

namespace IxvoTran.Charting
{
	/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer3D"]/*'/>
	public class BarRenderer3D : BarRenderer, Renderer3D
	{
/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer3D/m_const"]/*'/>
		public BarRenderer3D(ObservableCollection<Series> series)
			: base(series)
		{
		}

		// Renderer3D methods
		/// <include file='Doc/Common.xml' path='doc/*[@name="BarRenderer3D/m_BuildModels(Scene3D, RenderContext)"]/*'/>
		public virtual void BuildModels(Scene3D scene, RenderContext context)
		{
			EnumVisibleBars(context,
				(series, dataIndex, bounds, oppositeDirection) =>
				{
					Point3D[] corners = context.RectToPoints3D(bounds, 0, 20);

					Label3D label3d = new Label3D();
					// The label quad is placed at a fixed Z of -0.010 instead of at the corner
					// depths.
					double offset = -0.010;
					label3d.BottomLeft = new Point3D(corners[1].X, corners[1].Y, offset);
					// The callback draws into the boundaries it receives, not the 2D bar bounds;
					// the series, index and direction are captured from the current bar.
					label3d.DrawLabel = (boundaries) =>
						{
							TextRenderer renderer = CreateTextRenderer(context);
							DrawBarLabels(context, series, dataIndex, boundaries, renderer, oppositeDirection);
						};
					label3d.TopRight = new Point3D(corners[0].X, corners[0].Y, offset);
					scene.Models.Add(label3d);


					Mesh3D cuboid = scene.BuildCuboid(
						corners[0].X, corners[0].Y, corners[0].Z,
						corners[1].X, corners[1].Y, corners[1].Z,
						EffectiveFill(series, dataIndex, context));
					cuboid.Pen = EffectiveStrokePen(series, dataIndex, context);
					scene.Models.Add(cuboid);
				});
		}
	} // BarRenderer3D
} // IxvoTran.Charting
