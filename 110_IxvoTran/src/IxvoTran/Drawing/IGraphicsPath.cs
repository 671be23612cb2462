using System.Collections.Generic;
using Xamarin.Forms;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes the interface that graphics paths implement.
	/// </summary>
	public interface IGraphicsPath
	{
		/// <summary>
		/// Points that lie on this path.
		/// </summary>
		List<Point>  PathPoints { get; }

		/// <summary>
		/// Gets the number of points in the path.
		/// </summary>
		int PointCount { get; }

		/// <summary>
		/// Applies a transformation to a graphics path.
		/// </summary>
		void Transform(IMatrix matrix);

		/// <summary>
		/// Converts each curve in this path into a sequence of connected line segments.
		/// </summary>
		void Flatten();

		/// <summary>
		/// Converts each curve in this path into a sequence of connected line segments.
		/// </summary>
		void Flatten(double flatness);

		/// <summary>
		/// Gets the smallest rectangle that contains all the points in the path.
		/// </summary>
		Rectangle GetBounds();

		/// <summary>
		/// Determines whether this path intersects with specified path.
		/// </summary>
		bool IntersectsWith(IGraphicsPath path);

		/// <summary>
		/// Determines whether a point is contained in the path.
		/// </summary>
		bool IsVisible(Point point);

		/// <summary>
		/// Starts a new figure without closing the current figure.
		/// </summary>
		void StartFigure();

		/// <summary>
		/// Closes the current figure and starts a new figure.
		/// </summary>
		void CloseFigure();

        /// <summary>
		/// Adds a line segment to the current figure.
		/// </summary>
		void AddLine(Point p1, Point p2);


        /// <summary>
        /// Adds an arc to the current figure.
        /// </summary>
        void AddArc(Rectangle rect, double startAngle, double sweepAngle);

        /// <summary>
        /// Adds an ellipse to the current path.
        /// </summary>
        void AddEllipse(Rectangle rect);

        /// <summary>
        /// Adds a series of connected line segments to the current figure.
        /// </summary>
        void AddLines(IList<Point> points);

        /// <summary>
        /// Adds a cubic Bezier curve to the current figure.
        /// </summary>
        void AddBezier(Point p1, Point p2, Point p3, Point p4);

        /// <summary>
        /// Adds a series of connected Bezier curves to the current figure.
        /// </summary>
        void AddBeziers(IList<Point> points);

        /// <summary>
        /// Adds a rectangle to the current figure.
        /// </summary>
        void AddRectangle(Rectangle rect);

        /// <summary>
        /// Adds an arc to the current figure.
        /// </summary>
        void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle);

        /// <summary>
        /// Adds an ellipse to the current path.
        /// </summary>
        void AddEllipse(double x, double y, double width, double height);

        /// <summary>
        /// Adds a line segment to the current figure.
        /// </summary>
        void AddLine(double x1, double y1, double x2, double y2);

        /// <summary>
        /// Adds a cubic Bezier curve to the current figure.
        /// </summary>
        void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4);

        /// <summary>
        /// Adds a rectangle to the current figure.
        /// </summary>
        void AddRectangle(double x, double y, double width, double height);

        /// <summary>
        /// Adds a rectangle whose corners are rounded with the given radius, from the x and y of
        /// its top-left corner.
        /// </summary>
        void AddRoundRect(double x, double y, double width, double height, double radius);
    }
}
