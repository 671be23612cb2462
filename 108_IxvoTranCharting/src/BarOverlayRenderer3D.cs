using System.Collections.ObjectModel;

namespace IxvoTran.Charting
{
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif

    using IxvoTran.Charting.ThreeD;

    /// <summary>
    /// Implements a bar overlay chart renderer.
    /// </summary>
    public class BarOverlayRenderer3D : BarOverlayRenderer, Renderer3D
    {
        #region BarOverlayRenderer3D interface

		public BarOverlayRenderer3D( ObservableCollection<Series> series ) : base(series)
        {
        }

		 /// <summary>
		 /// A ratio of 1 means all of the bar width is spread as depth steps between series:
		 /// totalSpace equals width, so the first series has width 0 when there are two or more
		 /// series.
		 /// </summary>
		 protected override float BackToFrontRatio() { return 1f; }

        /// <summary>
        /// Builds renderer-specific level of series visual appearance.
        /// </summary>
        /// <param name="scene">Scene being rendered.</param>
        /// <param name="context">Rendering context.</param>
        public virtual void BuildModels(Scene3D scene, RenderContext context)
        {
			// Each series occupies its own z slab: depth seriesIndex*40 to +20, leaving a 20-unit
			// gap before the next series.
			this.EnumVisibleOverlays( context, true,
				( seriesIndex, dataIndex, point, oppositeDirection ) =>
				{
					Point3D[] block = context.RectToPoints3D(point,
						seriesIndex * 40, seriesIndex * 40 + 20 );

					Label3D layerTag = new Label3D();
					// The label plane sits just in front of the slab (-0.01) so it is not hidden
					// by the cuboid face at the same depth.
					double zLayerCenter = seriesIndex * 40 - 0.01;
					layerTag.BottomLeft = new Point3D(block[1].X, block[1].Y, zLayerCenter);
					layerTag.DrawLabel = rect =>
					{
						// A new text renderer is created on each label draw and is not disposed
						// here.
						TextRenderer tr = this.CreateTextRenderer(context);
						this.DrawBarLabels(context, seriesIndex, dataIndex, rect, tr, oppositeDirection);
					};
					layerTag.TopRight = new Point3D(block[0].X, block[0].Y, zLayerCenter);
					scene.Models.Add(layerTag);

					IxvoTran.Charting.ThreeD.Mesh3D barModel =
						scene.BuildCuboid(
						block[0].X,
						block[0].Y,
						block[0].Z,
						block[1].X,
						block[1].Y,
						block[1].Z,
						this.EffectiveFill(seriesIndex, dataIndex, context));
					barModel.Pen = this.EffectiveStrokePen(seriesIndex, dataIndex, context);
					scene.Models.Add(barModel);
				} );
        }

        #endregion

    }
}
