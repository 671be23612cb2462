using System;
using System.Collections.Generic;
#if MAUI
using Microsoft.Maui.Graphics;
using Rectangle = Microsoft.Maui.Graphics.Rect;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Factory class for creating <see cref="IMatrix"/> and <see cref="Path"/> objects.
	/// </summary>
	public interface IGraphicsFactory
	{
		/// <summary>
		/// Checks whether the factory is ready to create new
		/// services.
		/// </summary>
		bool IsContextReady { get; }

		/// <summary>
		/// Creates a new graphics object capable of drawing on a <see cref="Panel"/> instance.
		/// </summary>
		IGraphics CreateGraphics();

		/// <summary>
		/// Creates a new graphics object that can be drawn to an image in memory.
		/// </summary>
		/// <param name="bounds">Size and position of the area that may be drawn on.</param>
		IGraphics CreateImageGraphics(Rectangle bounds);

		/// <summary>
		/// Creates a <see cref="IGraphicsPath"/> object with <see cref="FillMode.Alternate"/> fill mode.
		/// </summary>
		IGraphicsPath CreatePath();

		/// <summary>
		/// Creates a <see cref="IGraphicsPath"/> object with the specified fill mode.
		/// </summary>
		/// <param name="fillMode">Determines how the interior of a <see cref="IGraphicsPath"/> object is filled when overlapping figures occur.</param>
		IGraphicsPath CreatePath(FillMode fillMode);

		/// <summary>
		/// Creates a <see cref="IGraphicsPath"/> object from the specified rectangle.
		/// </summary>
		/// <param name="rect">Rectangle that defines this <see cref="IGraphicsPath"/> object.</param>
		IGraphicsPath CreatePath(Rectangle rect);

		/// <summary>
		/// Creates a <see cref="IMatrix"/> object with identity matrix.
		/// </summary>
		IMatrix CreateMatrix();
	}

	/// <summary>
	/// Represents a series of connected lines and curves.
	/// </summary>
	public interface IGraphicsPath
	{
		/// <summary>
		/// Multiplies each point in the path by the matrix.
		/// </summary>
		/// <param name="matrix">Transformation to apply on this <see cref="Path"/>.</param>
		void Transform(IMatrix matrix);

		/// <summary>
		/// Converts each curve in this path into a sequence of connected line segments.
		/// Uses flatness 0.25.
		/// </summary>
		void Flatten();

		/// <summary>
		/// Converts each curve in this path into a sequence of connected line segments.
		/// </summary>
		/// <param name="flatness">
		/// A value between 0.0 and 1.0 inclusive representing the maximum error 
		/// between the path and its flattened approximation. Small values for flatness result in a
		/// better approximation. Large values result in a coarser approximation.
		/// </param>
		void Flatten(double flatness);

		/// <summary>
		/// Gets the last point in the <see cref="PathPoints"/> array of this path.
		/// If the point is integer returns a Point object otherwise returns null.
		/// </summary>
		Point? GetLastPoint();

		/// <summary>
		/// Gets a rectangle that bounds this path.
		/// </summary>
		Rectangle GetBounds();

		/// <summary>
		/// Determines whether the outline of this path intersects the outline of a specified path.
		/// </summary>
		/// <param name="path">The <see cref="Path"/> object to test.</param>
		bool IntersectsWith(IGraphicsPath path);

		/// <summary>
		/// Indicates whether the specified point is contained within this path.
		/// </summary>
		/// <param name="point">The <see cref="Point"/> object to test.</param>
		bool IsVisible(Point point);

		///<summary>
		/// Starts a new figure.
		/// </summary>
		void StartFigure();

		/// <summary>
		/// Closes the current figure and starts a new one. If the current figure contains a sequence 
		/// of connected lines and curves, the method closes the loop by connecting a line from the 
		/// endpoint to the starting point.
		/// </summary>
		void CloseFigure();

		///<summary>
		/// Adds a rectangle to this path. 
		/// </summary>
		/// <param name="x">X coordinate of the top-left corner.</param>
		/// <param name="y">Y coordinate of the top-left corner.</param>
		/// <param name="width">Width of the rectangle.</param>
		/// <param name="height">Height of the rectangle.</param>
		void AddRectangle(double x, double y, double width, double height);

		///<summary>
		/// Adds a rectangle to this path. 
		/// </summary>
		/// <param name="rect">The rectangle to add.</param>
		void AddRectangle(Rectangle rect);

		/// <summary>
		/// Adds an arc to the current path. 
		/// </summary>
		/// <param name="x">X coordinate of the upper-left corner of the bounding 
		/// rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="y">Y coordinate of the upper-left corner of the bounding 
		/// rectangle that defines the ellipse from which the arc is drawn.</param>
		/// <param name="width">Width of the ellipse from which the arc is drawn.</param>
		/// <param name="height">Height of the ellipse from which the arc is drawn.</param>
		/// <param name="startAngle">Starting angle, in degrees, of the arc measured clockwise from the x-axis.</param>
		/// <param name="sweepAngle">Angle, in degrees, measured clockwise from the startAngle parameter that 
		/// specifies the endpoint of the arc.</param>
		void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle);

		/// <summary>
		/// Adds an arc to the current path. 
		/// </summary>
		/// <param name="rect">Rectangle that bounds the arc.</param>
		/// <param name="startAngle">Starting angle, in degrees, of the arc measured clockwise from the x-axis.</param>
		/// <param name="sweepAngle">Angle, in degrees, measured clockwise from the startAngle parameter that 
		/// specifies the endpoint of the arc.</param>
		void AddArc(Rectangle rect, double startAngle, double sweepAngle);

		///<summary>
		/// Adds an ellipse to the path.
		/// </summary>
		/// <param name="x">X coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="y">Y coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.</param>
		/// <param name="width">Width of the bounding rectangle that defines the ellipse.</param>
		/// <param name="height">Height of the bounding rectangle that defines the ellipse.</param>
		void AddEllipse(double x, double y, double width, double height);

		///<summary>
		/// Adds an ellipse to the path.
		/// </summary>
		/// <param name="rect">Bounding rectangle that defines the ellipse.</param>
		void AddEllipse(Rectangle rect);

		///<summary>
		/// Adds a line to the path from a starting point to an ending point. 
		/// </summary>
		/// <param name="x1">X coordinate of the starting point.</param>
		/// <param name="y1">Y coordinate of the starting point.</param>
		/// <param name="x2">X coordinate of the ending point.</param>
		/// <param name="y2">Y coordinate of the ending point.</param>
		void AddLine(double x1, double y1, double x2, double y2);

		///<summary>
		/// Adds a line to the path from a starting point to an ending point. 
		/// </summary>
		/// <param name="p1">Starting point.</param>
		/// <param name="p2">Ending point.</param>
		void AddLine(Point p1, Point p2);

		/// <summary>
		/// Adds a line to the current path.
		/// </summary>
		/// <param name="points">Sequence of points that make up the line. 
		/// The points are connected in the order that they occur in the collection.</param>
		void AddLines(IList<Point> points);

		/// <summary>
		/// Adds a Bezier spline to the path.
		/// </summary>
		/// <param name="x1">X coordinate of the starting point of the Bezier.</param>
		/// <param name="y1">Y coordinate of the starting point of the Bezier.</param>
		/// <param name="x2">X coordinate of the first control point of the Bezier.</param>
		/// <param name="y2">Y coordinate of the first control point of the Bezier.</param>
		/// <param name="x3">X coordinate of the second control point of the Bezier.</param>
		/// <param name="y3">Y coordinate of the second control point of the Bezier.</param>
		/// <param name="x4">X coordinate of the ending point of the Bezier.</param>
		/// <param name="y4">Y coordinate of the ending point of the Bezier.</param>
		void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4);

		/// <summary>
		/// Adds a Bezier spline to the path.
		/// </summary>
		/// <param name="p1">Point structure that represents the starting point of the Bezier.</param>
		/// <param name="p2">Point structure that represents the first control point for the Bezier.</param>
		/// <param name="p3">Point structure that represents the second control point for the Bezier.</param>
		/// <param name="p4">Point that represents the ending point of the Bezier.</param>
		void AddBezier(Point p1, Point p2, Point p3, Point p4);

		/// <summary>
		/// Adds an open Bezier listed to the path.
		/// </summary>
		/// <param name="points">Point structures that define the list. 
		/// The number of points in the array should be a multiple of 3 plus 1.</param>
		void AddBeziers(IList<Point> points);

		/// <summary>
		/// Adds a round rectangle to this path.
		/// </summary>
		/// <param name="x">X coordinate of the top-left corner.</param>
		/// <param name="y">Y coordinate of the top-left corner.</param>
		/// <param name="width">Width of the rectangle.</param>
		/// <param name="height">Height of the rectangle.</param>
		/// <param name="radius">Radius of the arcs of the rectangle corners.</param>
		void AddRoundRect(double x, double y, double width, double height, double radius);

		/// <summary>
		/// Adds a closed polygon to this path. 
		/// </summary>
		/// <param name="points">Polygon points. Points are connected in the given order with 
		/// line segments. The first and last point are also connected and the returned polygon
		/// is always closed.</param>
		void AddPolygon(IList<Point> points);

		/// <summary>
		/// Gets an array of <see cref="Point"/> structures that represent the points in this path. 
		/// </summary>
		List<Point> PathPoints { get; }

		/// <summary>
		/// Gets the number of points in the <see cref="PathPoints"/> array.
		/// </summary>
		int PointCount { get; }
	}

	/// <summary>
	/// Represents a 3-by-3 geometric transformation matrix.
	/// </summary>
	public interface IMatrix : IDisposable
	{
		/// <summary>
		/// Creates an exact copy of this matrix.
		/// </summary>
		IMatrix Clone();

		/// <summary>
		/// Resets this matrix to have the elements of the identity matrix.
		/// </summary>
		void Reset();

		/// <summary>
		/// Inverts this matrix if it is invertible. Returns this.
		/// </summary>
		IMatrix Inverse();

		/// <summary>
		/// Applies the geometric transformation represented by this matrix to a collection of points.
		/// </summary>
		void TransformPoints(IList<Point> points);

		/// <summary>
		/// Applies the geometric transformation represented by this matrix to a point.
		/// </summary>
		Point TransformPoint(Point point);

		/// <summary>
		/// Applies the geometric transformation represented by this matrix to a rectangle.
		/// </summary>
		Rectangle TransformRect(Rectangle rect);

		/// <summary>
		/// Applies the specified rotation to the transformation matrix of this Matrix.
		/// </summary>
		/// <param name="angle">Angle of rotation in degrees. Positive values rotate points clockwise, negative 
		/// values rotate points counterclockwise.</param>
		void RotateAt(double angle);

		/// <summary>
		/// Applies the specified rotation around the specified point to the transformation matrix of this Matrix.
		/// </summary>
		/// <param name="angle">Angle of rotation in degrees. Positive values rotate points clockwise, negative 
		/// values rotate points counterclockwise.</param>
		/// <param name="point">Point at which rotation is centered.</param>
		void RotateAt(double angle, Point point);

		/// <summary>
		/// Prepends the specified translation to the transformation matrix of this Matrix.
		/// </summary>
		/// <param name="dx">X coordinate of the translation.</param>
		/// <param name="dy">Y coordinate of the translation.</param>
		void Translate(double dx, double dy);

		/// <summary>
		/// Applies the specified scale vector to the transformation matrix of this Matrix by prepending the 
		/// scale operation to the existing transformation operation.
		/// </summary>
		/// <param name="sx">Scale factor in the x direction.</param>
		/// <param name="sy">Scale factor in the y direction.</param>
		void Scale(double sx, double sy);

		/// <summary>
		/// Gets a value indicating whether this instance is identity.
		/// </summary>
		bool IsIdentity { get; }

		/// <summary>
		/// Gets the x translation value (the dx value, or the element in the third row and first column) 
		/// of this Matrix.
		/// </summary>
		double OffsetX { get; }

		/// <summary>
		/// Gets the y translation value (the dy value, or the element in the third row and second column) 
		/// of this Matrix.
		/// </summary>
		double OffsetY { get; }
	}
}
