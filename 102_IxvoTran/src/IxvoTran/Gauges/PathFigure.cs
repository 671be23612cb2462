using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace IxvoTran.Gauges
{
	using Brush = IxvoTran.Drawing.Brush;
	using IxvoTran.Drawing;
	using Pen = IxvoTran.Drawing.Pen;

	/// <summary>
	/// Represents a figure composed of several segments.
	/// </summary>
	public class PathFigure : VisualElement, IDisposable
	{
		/// <summary>
		/// Empty path figure.
		/// </summary>
		private static readonly PathFigure empty;
		
		/// <summary>
		/// Array of segments in the figure.
		/// </summary>
		private IList<StrokedPathBase> segments;
		
		/// <summary>
		/// Start point of the figure.
		/// </summary>
		private PointF startPoint;
		
		/// <summary>
		/// Specifies whether the figure is closed or open.
		/// </summary>
		private bool isClosed;
		
		/// <summary>
		/// Specifies that this figure will not change and the filling and outline have been cached.
		/// </summary>
		private bool isSealed;

		/// <summary>
		/// Transition regex.
		/// </summary>
		static readonly Regex transitionRegex;

		/// <summary>
		/// Parameters regex.
		/// </summary>
		static readonly Regex parametersRegex;

		/// <summary>
		/// Inline command regex.
		/// </summary>
		static readonly Regex commandsRegex;

		/// <summary>
		/// Initializes an empty figure object.
		/// </summary>
		static PathFigure()
		{
			// Each command letter ends the argument text of the previous letter. Letters that
			// ParsePath does not act on still split the data.
			transitionRegex = new Regex(@"([M|A|Z|H|V|L|C|S|Q|T|E])", RegexOptions.Compiled);
			// ParseCoordinates splits each match on ',' and expects exactly two numbers from it.
			parametersRegex = new Regex(@"(\-)?\d*\.?\d+\s*,\s*(\-)?\d*\.?\d+");
			// Greedy: one match spans from the first '<' to the last '>' in the text.
			commandsRegex = new Regex(@"(\<.*\>)");

			// Shared by every caller of Empty, so changes to it are seen everywhere.
			empty = new PathFigure();
            // The shared empty figure uses absolute coordinates.
            empty.RelativeCoordinates = false;
		}

        /// <summary>Initializes a new instance of the <see cref="T:IxvoTran.Gauges.PathFigure" />
        /// class.</summary>
        public PathFigure()
        {
            this.Segments = new List<StrokedPathBase>();
            // A figure made without data has no segments and is closed.
            this.IsClosed = true;
        }

        /// <summary>Initializes a new instance of the <see cref="T:IxvoTran.Gauges.PathFigure" />
        /// class.</summary>
        /// <param name="data">The path data.</param>
        public PathFigure(string data)
        {
            // ParseData resets this to false, so a parsed figure is closed only if its data
            // contains E or Z.
            IsClosed = true;
            ParseData(data);
        }

        /// <summary>Determines whether a specified point is in the interior of this element.</summary>
        /// <param name="point">The point to test.</param>
        /// <returns>True if the point is in the interior of this element, false otherwise.</returns>
        internal override bool HitTest(PointF point)
        {
			// Path and point go through the same matrix, so the hit region keeps its shape and
			// only its scale changes.
			using (Matrix unscale = new Matrix())
			{
                // handle margins
                if (this.Margin != Thickness.Zero)
                {
                    // These three steps scale the figure about the centre of its margin box. With
                    // Left 0.1 and Right 0.1, x is scaled by 0.8 about (0.1 + 0.9) / 2 = 0.5.
                    unscale.Translate(
                        (this.Margin.Left + (1 - this.Margin.Right)) / 2,
                        (this.Margin.Top + (1 - this.Margin.Bottom)) / 2);

                    unscale.Scale(
                        1 - (this.Margin.Left + this.Margin.Right),
                        1 - (this.Margin.Top + this.Margin.Bottom));

                    unscale.Translate(
                        -(this.Margin.Left + (1 - this.Margin.Right)) / 2,
                        -(this.Margin.Top + (1 - this.Margin.Bottom)) / 2);
                }

                // The point is moved into local space to match the path, which is built here
                // without relativizing.
                var localPoint = ToLocalPoint(point);

				unscale.Scale(1000, 1000);

				using (GraphicsPath path = CreatePath(false, false))
				{
					path.Transform(unscale);
					return path.IsVisible(Utils.Transform(unscale, localPoint));
				}
			}
        }

		/// <summary>
		/// Performs hit testing.
		/// </summary>
		/// <param name="point">Coordinate to test.</param>
		/// <param name="f">Delegate called in case and element has been hit.</param>
		public override bool HitTestObj(PointF point, HitTestResultHandler f)
		{
			// Unlike HitTest, there is no margin handling and the point is used as given. The path
			// is relativized when RelativeCoordinates is set.
			Matrix unscale = new Matrix();
			unscale.Scale(1000, 1000);

			using (GraphicsPath path = CreatePath(false, this.RelativeCoordinates))
			{
				path.Transform(unscale);
				return path.IsVisible(Utils.Transform(unscale, point));
			}
		}

		/// <summary>
		/// Caches the fill path without stroke and the outline path with stroke and relativizing.
		/// After this, segment changes don't reach the cached paths, because later calls return
		/// early.
		/// </summary>
		internal void Seal()
		{
			if (this.IsSealed)
				return;

			// Dispose the old cached paths before replacing them, since GraphicsPath holds native
			// resources.
			if (this.filling != null)
				this.filling.Dispose();
			this.filling = CreatePath(false, false);

			if (this.outline != null)
				this.outline.Dispose();
			this.outline = CreatePath(true, true);

			this.IsSealed = true;
		}

		/// <summary>
		/// Draws the fill and then the outline of this figure on the surface, in the figure's own
		/// coordinates, without its paint events.
		/// </summary>
		/// <param name="g">Graphics surface to draw on.</param>
		internal virtual void Draw(IGraphics g)
		{
			PaintFill(g);
			PaintStroke(g);
		}

		/// <summary>
		/// Renders this figure to the specified graphics surface.
		/// </summary>
		/// <param name="g">Graphics surface to render to.</param>
		internal override void Paint(IGraphics g)
		{
			base.Paint(g);
		}

		/// <summary>
		/// Each segment appends itself starting at the current point and returns its end point.
		/// That end point is the next segment's start, so the order of Segments is the drawing
		/// order.
		/// </summary>
		internal override GraphicsPath CreatePath(bool renderStroke, bool relative)
		{
			GraphicsPath path = new GraphicsPath();
			path.StartFigure();

			var currPoint = this.StartPoint;
			foreach (var segment in this.Segments)
				currPoint = segment.ComputePoint(path, currPoint, renderStroke);

            // Relativize stretches a relative figure's path over the unit square, or over
            // RenderSize when the caller asks for absolute units, so shapes given in any units
            // (a needle from 0 to 6) fill the element.
            if (this.RelativeCoordinates)
                path = Utils.Relativize(path, relative ? RenderSize : new SizeF(1, 1));

            if (IsClosed)
                path.CloseAllFigures();

            return path;
		}

		internal IList<StrokedPathBase> Segments
		{
			get { return this.segments; }
			set { this.segments = value; }
		}

		internal PointF StartPoint
		{
			get { return this.startPoint; }
			set { this.startPoint = value; }
		}

		internal bool IsClosed
		{
			get { return this.isClosed; }
			set { this.isClosed = value; }
		}

		internal bool IsSealed
		{
			get { return this.isSealed; }
			set { this.isSealed = value; }
		}

		internal static PathFigure Empty
		{
			get { return empty; }
		}
		
		/// <summary>
		/// Releases all the resources used by this instance
		/// </summary>
		void IDisposable.Dispose()
		{
			// Releases the paths cached by Seal.
			if (filling != null)
				filling.Dispose();
			if (outline != null)
				outline.Dispose();
		}
		
		/// <summary>
		/// Processes the path data.
		/// </summary>
		/// <param name="data">Path data.</param>
		private void ParseData(string data)
		{
			// Every parse starts from no segments and an open figure.
			this.Segments = new List<StrokedPathBase>();
			this.IsClosed = false;

			// Null data leaves an empty, open figure.
			if (data == null)
				return;

			// Lowercase command letters are treated as their uppercase commands.
			data = data.ToUpper();

			MatchCollection matches = transitionRegex.Matches(data);

			int lastMatchIndex = 0;
			string lastMatchingValue = "";

			// Each letter hands the text before it to the previous letter. For "M 0,0 L 1,1" the
			// calls are ("", ""), ("M", " 0,0 ") and then, after the loop, ("L", " 1,1").
			for (int i = 0; i < matches.Count; i++)
			{
				var match = matches[i];
				string command = data.Substring(lastMatchIndex, match.Index - lastMatchIndex);
				ParsePath(lastMatchingValue, command);

				lastMatchingValue = match.Value;
				lastMatchIndex = match.Index + match.Length;
			}

			// The text after the last letter belongs to that letter.
			string aggregatedCommand = data.Substring(lastMatchIndex, data.Length - lastMatchIndex);
			ParsePath(lastMatchingValue, aggregatedCommand);
		}

		private void ParsePath(string command, string data)
		{
			// new figure
			if(command == "M")
			{
				// Data without coordinates throws IndexOutOfRangeException here, and C needs at
				// least three points. Further points after M are lines to them.
				var point = ParseCoordinates(data);
				this.StartPoint = point[0];
				for (int i = 1; i < point.Length; i++)
					this.Segments.Add(new LineSegment(point[i], true));
				return;
			}

            if (command == "L")
            {
                var point = ParseCoordinates(data);

				foreach (var p in point)
					this.Segments.Add(new LineSegment(p, true));
                return;
            }

			if (command == "C")
			{
                var point = ParseCoordinates(data);

				var segment = new BezierSegment();
				segment.Point1 = point[0];
				segment.Point2 = point[1];
				segment.Point3 = point[2];
				this.Segments.Add(segment);
				return;
			}
			if (command == "A")
			{
				// Arc parameters are, in order: radii as a point, rotation, large-arc flag, sweep
				// flag, end point.
				var point = ParseParameters(data);

				if (point.Length != 5)
					throw new ArgumentException(Res.ArgcNotMatching, "data");

				if (!(point[0] is PointF && point[1] is float && point[2] is float && point[3] is float && point[4] is PointF))
					throw new ArgumentException(Res.ArgcNotMatching, "data");

				var segment = new ArcSegment();
				segment.Size = new SizeF(((PointF)point[0]).X, ((PointF)point[0]).Y);
				segment.RotationAngle = (float)point[1];
				segment.IsLargeArc = ((float)point[2]) > 0;
				// A sweep flag of 0 gives counterclockwise. Any other value gives clockwise.
				segment.IsCounterclockwise = ((float)point[3]) == 0;
				segment.Point = (PointF)point[4];
				this.Segments.Add(segment);
				return;
			}
			if(command == "E" || command == "Z")
			{
				// end of figure
				this.IsClosed = true;
				return;
			}
		}

		/// <summary>
		/// Parses a list of coordinates.
		/// </summary>
		/// <param name="coordinates">List of space separated coordinates.</param>
		/// <returns>Array of points.</returns> 
		private static PointF[] ParseCoordinates(string coordinates)
		{
			var points = new List<PointF>();

			var matches = parametersRegex.Matches(coordinates);

			foreach (var match in matches)
			{
				var values = match.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				float x, y;
				// Invariant culture makes '.' the decimal separator whatever the locale. Any other
				// count or text throws.
				if (values.Length != 2 || 
					!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
					!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				{
					throw new ArgumentException("Failed parsing coordinates.", "coordinates");
				}

				points.Add(new PointF(x, y));
			}

			return points.ToArray();
		}

		/// <summary>
		/// Parses parameters.
		/// </summary>
		/// <param name="parameters">String representation of parameters.</param>
		private static object[] ParseParameters(string parameters)
		{
			var list = new List<object>();

			var matches = commandsRegex.Matches(parameters);
			
			foreach(Match match in matches)
			{
				// An entry with a comma becomes a PointF, any other entry a float. The A handler
				// checks this order of kinds.
				if (match.Value.Contains(","))
				{
					var values = match.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					if (values.Length != 2)
					{
						throw new ArgumentException("Failed parsing parameters.", "parameters");
					}

					float x, y;
					if (!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					{
						throw new ArgumentException("Failed parsing parameters.", "parameters");
					}

					if (!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					{
						throw new ArgumentException("Failed parsing parameters.", "parameters");
					}

					list.Add(new PointF(x, y));
				}
				else
				{
					float number;

					if (!float.TryParse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					{
						throw new ArgumentException("Failed parsing parameters.", "parameters");
					}

					list.Add(number);
				}
			}

			return list.ToArray();
		}
	}
}
