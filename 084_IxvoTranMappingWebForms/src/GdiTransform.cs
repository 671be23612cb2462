using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// GDI implementation of ITransform.
    /// </summary>
    /// <remarks>
    /// <img src="Resources/MapMatrix.jpg"
    /// alt="Relation between the GdiTransform's coordinate system and the control's client area."/>
    /// </remarks>
    public class GdiTransform : ITransform
    {
        #region GdiTransform Implementation

        /// <summary>
        /// World-to-device matrix; it belongs to the caller and is used without being copied.
        /// </summary>
        private Matrix toDevice;
        /// <summary>
        /// Built lazily as the inverse of toDevice on the first DeviceToWorld call, and kept for
        /// later calls.
        /// </summary>
        private Matrix fromDevice;

        /// <summary>
		/// Constructs a GdiTransform instance.
		/// </summary>
        /// <param name="matrix">The GDI+ transformation matrix.</param>
        public GdiTransform(Matrix matrix)
        {
            toDevice = matrix;
        }

        /// <summary>
        /// Transforms a point from logical to device coordinates.
        /// </summary>
        /// <param name="point">The logical coordinates of the point to transform.</param>
        public Point WorldToDevice(Point point)
        {
            // The coordinates are narrowed to float because GDI+ matrices transform PointF values,
            // so large coordinates lose precision.
            PointF[] pt = new PointF[] { new PointF((float)point.X, (float)point.Y) };
            toDevice.TransformPoints(pt);
            return new Point(pt[0].X, pt[0].Y);
        }

        /// <summary>
        /// Transforms an array of points from logical to device coordinates.
        /// </summary>
        /// <param name="points">The coordinates of points to transform.</param>
        public Point[] WorldToDevice(Point[] points)
        {
            Point[] result = new Point[points.Length];

            // Transforms all points in one call; an empty array gives an empty result, and a null
            // array throws.
            PointF[] temp = ToPointF(points);
            toDevice.TransformPoints(temp);

            for (int i = 0; i < temp.Length; i++)
                result[i] = new Point(temp[i].X, temp[i].Y);

            return result;
        }

        /// <summary>
        /// Transforms a rectangle from logical to device coordinates.
        /// </summary>
        /// <param name="rect">The logical coordinates of the rectangle to transform.</param>
        public Rect WorldToDevice(Rect rect)
		{
            // Only the two opposite corners are transformed. The result stays a true bounding box
            // only when the matrix has no rotation or shear, and a flipped axis can swap which
            // corner is the minimum.
            Point[] result = new Point[2];
            PointF[] temp = ToPointF(new Point[] {
                new Point(rect.XMin, rect.YMin), new Point(rect.XMax, rect.YMax) });
            toDevice.TransformPoints(temp);
            for (int i = 0; i < temp.Length; i++)
                result[i] = new Point(temp[i].X, temp[i].Y);
            return new Rect(result[0], result[1]);
        }

        /// <summary>
        /// Transforms a point from device to logical coordinates.
        /// </summary>
        /// <param name="point">The device coordinates of the point to transform.</param>
        public Point DeviceToWorld(Point point)
        {
            if (fromDevice == null)
            {
                // The clone is inverted so that the caller's matrix is left unchanged. Invert
                // throws if the matrix is not invertible, for example with a zero scale.
                fromDevice = toDevice.Clone();
                fromDevice.Invert();
            }

            PointF[] pt = new PointF[] { new PointF((float)point.X, (float)point.Y) };
            fromDevice.TransformPoints(pt);
            return new Point(pt[0].X, pt[0].Y);
        }

        internal static PointF[] ToPointF(Point[] points)
        {
            PointF[] result = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = ToPointF(points[i]);
            return result;
        }

        internal static PointF ToPointF(Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }

        #endregion
    }
}
