/*
 * Turns an array of SVG path-data commands, each a command letter followed by its numbers, into a
 * WPF PathGeometry. Alongside the geometry it builds a flat list of points, tagged 1 for points on
 * the path and 0 for control points, which Parse hands to the SvgElement. Parse first runs
 * Normalize, which rewrites the numbers into comma-separated form and splits repeated coordinate
 * groups into one command each, and then sends each command to its handler. The handlers share
 * mutable state: the current point, the figure being built, that figure's start point and the last
 * curve control point, which T and S reflect. Nothing resets this state after Parse returns.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Holds the drawing state that the command handlers read and update in sequence; LastPoint is
    /// the pen position each relative command is measured from.
    /// </summary>
    internal class PathParser
    {
        /// <summary>
        /// firstPoint starts as the NaN marker, but lastPoint keeps the struct default (0,0), so a
        /// path that starts without M draws from the origin.
        /// </summary>
        public PathParser()
        {
            this.firstPoint = EmptyPoint;
            this.Path = new PathGeometry();
            pathDescriptor = new System.Collections.ArrayList();
        }

	    /// <summary>
	    /// Normalizes the commands, applies each in order, then adds the figure still being built
	    /// to the geometry; the same geometry object is returned and stays in Path.
	    /// </summary>
	    public PathGeometry Parse(string[] commands, SvgElement element)
	    {
		    // The handlers read fixed comma-separated positions and expect exactly one coordinate
		    // group per command, so this rewrite must come before the loop.
		    commands = Normalize(commands);

		    for(int i = 0; i < commands.Length; i++)
		    {
                // Letters not listed below are skipped. Only the curve commands keep ControlPoint,
                // so a following T or S can reflect it; T and S clear it after a curve of the other
                // kind. Every other command clears it.
                char command = commands[i][0];					
				switch(command)
				{
					case 'M':
					case 'm':                    
                        ParseMoveCommand(commands[i], char.IsUpper(command));
                        this.ControlPoint = EmptyPoint;
						break;
					case 'L':
					case 'l':                    
						ParseLineCommand(commands[i], char.IsUpper(command));
                        this.ControlPoint = EmptyPoint;
						break;
					case 'H':
					case 'V':
					case 'h':
					case 'v':                    
						ParseShortLineCommand(commands[i], char.IsUpper(command));
                        this.ControlPoint = EmptyPoint;
						break;
					case 'Q':
					case 'q':                    
						ParseQuadrBezierCommand(commands[i], char.IsUpper(command));						
						break;
					case 'T':
					case 't':                    
						if (i == 0 || "QqTt".IndexOf(commands[i - 1][0]) < 0) this.ControlPoint = EmptyPoint;
						ParseShortQuadrBezierCommand(commands[i], char.IsUpper(command));
						break;
					case 'C':
					case 'c':                    
						ParseCubicBezierCommand(commands[i], char.IsUpper(command));
						break;
					case 'S':
					case 's':                    
						if (i == 0 || "CcSs".IndexOf(commands[i - 1][0]) < 0) this.ControlPoint = EmptyPoint;
						ParseShortCubicBezierCommand(commands[i], char.IsUpper(command));
						break;
					case 'A':
					case 'a':                    
						ParseArcCommand(commands[i], char.IsUpper(command));
                        this.ControlPoint = EmptyPoint;
						break;
					case 'Z':
					case 'z':     
						ParseCloseCommand();
                        this.ControlPoint = EmptyPoint;
						break;

				}				
		    }

            // The element gets the parser's own ArrayList object, not a copy, so later additions
            // by this instance would also show there.
            element.PathDescriptor = this.PathDescriptor;

            // Adds the open figure unless it is already the last one added, for example by a
            // trailing Z, so it is not added twice.
            if (Path.Figures.Count > 0 && !Path.Figures[this.Path.Figures.Count - 1].Equals(Figure))
            {
                this.Path.Figures.Add(this.Figure);
            }

            // Covers the case where no figure was added during the loop, such as a single M
            // followed by lines.
            if (Path.Figures.Count == 0 && this.Figure != null)
            {
                this.Path.Figures.Add(this.Figure);
            }

            return this.Path;
	    }


	    /// <summary>
	    /// Adds a relative offset to a base point; for example, offset (3,-2) from (10,10) gives
	    /// (13,8).
	    /// </summary>
	    private Point GetAbsPoint(Point p1, Point p2)
	    {
		    return NRoundPoint((p1.X + p2.X), (p1.Y + p2.Y));
        }

        /// <summary>
        /// Starts a new figure at the target point after handing the previous figure to the
        /// geometry. It writes nothing to the descriptor list.
        /// </summary>
        private void ParseMoveCommand(string command, bool abs)
        {
            command = command.Remove(0, 1);
            string xValue = command.Split(',')[0];
            string yValue = command.Split(',')[1];

            Point pn =  NRoundPoint(xValue, yValue);

            // A relative m is taken as absolute when SvgUtils.IsEmpty reports the current point as
            // empty, and also when the command is uppercase.
            if (SvgUtils.IsEmpty(this.LastPoint) || abs)
            {
                this.LastPoint = pn;                
            }
            else
            {
                this.LastPoint = GetAbsPoint(pn, LastPoint);
            }

            // The figure being replaced is added here, unless it is already the last one added, so
            // its segments are kept before Figure is overwritten.
            if (Path.Figures.Count > 0 && !Path.Figures[this.Path.Figures.Count - 1].Equals(Figure))
            {
                this.Path.Figures.Add(this.Figure);
            }

            if (Path.Figures.Count == 0 && this.Figure != null)
            {
                this.Path.Figures.Add(this.Figure);
            }

            this.Figure = new PathFigure();
            // firstPoint and InitialPoint both record the figure start; Z closes the figure with a
            // line to firstPoint and returns the pen to InitialPoint.
            this.firstPoint = LastPoint;

            this.Figure.StartPoint = LastPoint;
            this.InitialPoint = LastPoint;
            
        }

        /// <summary>
        /// Closes the current figure by drawing a line back to its start, and records that closing
        /// edge as two on-path points.
        /// </summary>
        private void ParseCloseCommand()
        {
            // InitialPoint is null only if no M has run yet; the fallback is the start point that
            // the first drawing command stored in firstPoint.
            Point movePoint = this.InitialPoint.HasValue ? 
                this.InitialPoint.Value : this.firstPoint;

            this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(movePoint, 1));

            // The line is skipped when the pen is already at the start, so the figure gets no
            // zero-length segment.
            if (LastPoint != firstPoint)
            {
                this.Figure.Segments.Add(new LineSegment(this.firstPoint, true));                
            }


            if (Path.Figures.Count > 0 && !Path.Figures[this.Path.Figures.Count - 1].Equals(Figure))
            {
                this.Path.Figures.Add(this.Figure);
            }

            if (Path.Figures.Count == 0)
            {
                this.Path.Figures.Add(this.Figure);
            }

            // The next relative command is measured from the figure start, not from where the pen
            // stopped before closing.
            this.LastPoint = movePoint;
        }

        /// <summary>
        /// Adds a straight segment to one point and records the pair of points in the descriptor
        /// list. Relative coordinates are offsets from LastPoint.
        /// </summary>
        private void ParseLineCommand(string command, bool abs)
        {
            command = command.Remove(0, 1);
            string[] vals = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string xValue = vals[0];
            string yValue = vals[1];

            Point pn = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            // Builds the figure on demand when drawing starts without an M; the same block appears
            // in every drawing handler.
            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }

            this.Figure.Segments.Add(new LineSegment(pn, true));

            // Records the start of the first segment as the figure start when no M has set one
            // yet, so Z has a point to return to.
            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }


            this.pathDescriptor.Add(new PathDecriptorData(this.lastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(pn, 1));
            
            LastPoint = pn;
        }

        /// <summary>
        /// Draws a horizontal (H) or vertical (V) line by reusing the other coordinate of the
        /// current point. From (10,20), "h5" adds (5,0) and gives (15,20), while "H5" gives (5,20).
        /// </summary>
        private void ParseShortLineCommand(string command, bool abs)
        {
            string x, y;
            Point pn;
            if (command[0] == 'H' || command[0] == 'h')
            {
                x = command.Remove(0, 1);
                y = LastPoint.Y.ToString(CultureInfo.InvariantCulture);
                pn = (abs) ? NRoundPoint(x, y) : GetAbsPoint(NRoundPoint(x, "0"), LastPoint);
            }
            else
            {
                x = LastPoint.X.ToString(CultureInfo.InvariantCulture);
                y = command.Remove(0, 1);
                pn = (abs) ? NRoundPoint(x, y) : GetAbsPoint(NRoundPoint("0", y), LastPoint);
            }

            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }

            this.Figure.Segments.Add(new LineSegment(pn, true));

            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }

            this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(pn, 1));

            LastPoint = pn;

        }

        /// <summary>
        /// Adds a quadratic curve with the control point and end point both given. The control
        /// point is stored so that a following T can reflect it.
        /// </summary>
        private void ParseQuadrBezierCommand(string command, bool abs)
        {            
            command = command.Remove(0, 1);
            string[] vals = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string xValue = vals[0];
            string yValue = vals[1];

            // two command points
            ControlPoint = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            string xValue2 = vals[2];
            string yValue2 = vals[3];
            // Both relative points are offsets from the same LastPoint, because LastPoint changes
            // only after the segment is added.
            Point pn2 = (abs) ? NRoundPoint(xValue2, yValue2) :
                GetAbsPoint(NRoundPoint(xValue2, yValue2), LastPoint);

            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }

            // The field controlPoint was just set through the ControlPoint property on the lines
            // above.
            this.Figure.Segments.Add(new QuadraticBezierSegment(controlPoint, pn2, true));

            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }

            this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(ControlPoint, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn2, 1));


            LastPoint = pn2;
        }

        /// <summary>
        /// Adds a quadratic curve whose control point is the previous control point mirrored
        /// through the current point. Only the end point is read from the command.
        /// </summary>
        private void ParseShortQuadrBezierCommand(string command, bool abs)
        {
            command = command.Remove(0, 1);
            string xValue = command.Split(',')[0];
            string yValue = command.Split(',')[1];


            // end point
            Point pn = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            Point pcp;
            // With no earlier control point, the control sits on the current point, so the curve
            // runs straight to the end point.
            if (SvgUtils.IsEmpty(ControlPoint))
            {
                pcp = this.LastPoint;
            }
            else
            {
                // control point
                pcp = GetReflectedPoint();
            }

            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }

            this.Figure.Segments.Add(new QuadraticBezierSegment(pcp, pn, true));

            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }

            this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(pcp, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn, 1));

            // Stores the derived control point so that each T in a chain reflects the one before
            // it.
            this.ControlPoint = pcp;
            LastPoint = pn;
        }

        /// <summary>
        /// Adds a cubic curve from the values c1x,c1y,c2x,c2y,x,y. ControlPoint first holds the
        /// first control point, which goes into the segment and the descriptor, and then holds the
        /// second control point.
        /// </summary>
        private void ParseCubicBezierCommand(string command, bool abs)
        {
            command = command.Remove(0, 1);
            string[] vals = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string xValue = vals[0];
            string yValue = vals[1];

            // two commands points
            this.ControlPoint = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            xValue = vals[2];
            yValue = vals[3];
            Point pn = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            xValue = vals[4];
            yValue = vals[5];
            Point pn2 = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }

            this.Figure.Segments.Add(new BezierSegment(controlPoint, pn, pn2, true));

            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }


            this.pathDescriptor.Add(new PathDecriptorData(this.lastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(this.ControlPoint, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn2, 1));

            // S reflects the second control point, so that point replaces the first before the
            // handler returns.
            this.ControlPoint = pn;
            this.LastPoint = pn2;
        }

		/// <summary>
		/// Adds a cubic curve whose first control point mirrors the previous second control point.
		/// The values are read as x2,y2,x,y: positions 2 and 3 give the end point, and 0 and 1 give
		/// the second control point.
		/// </summary>
		private void ParseShortCubicBezierCommand(string command, bool abs)
		{
            command = command.Remove(0, 1);
            string[] vals = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string xValue = vals[2];
            string yValue = vals[3];


            //cubic bezier end point
            Point pn2 = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);

            //returns the value of the secont command point
            xValue = vals[0];
            yValue = vals[1];
            Point pn = (abs) ? NRoundPoint(xValue, yValue) :
                GetAbsPoint(NRoundPoint(xValue, yValue), LastPoint);
            
            //returns the value of the first command point
            Point pn1;
            if (SvgUtils.IsEmpty(ControlPoint))
            {
                pn1 = this.LastPoint;
            }
            else
            {
                // The reflection must be computed while LastPoint is still the start of this
                // segment; LastPoint moves to the end point only at the end of the handler.
                pn1 = GetReflectedPoint();
            }


            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            
            this.Figure.Segments.Add(new BezierSegment(pn1, pn, pn2, true));

            if (SvgUtils.IsEmpty(this.firstPoint))
            {
                this.firstPoint = LastPoint;
            }

            this.pathDescriptor.Add(new PathDecriptorData(this.lastPoint, 1));
            this.pathDescriptor.Add(new PathDecriptorData(pn1, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn, 0));
            this.pathDescriptor.Add(new PathDecriptorData(pn2, 1));

            // The second control point, not the reflected one, is kept for the next S.
            this.ControlPoint = pn;
            this.LastPoint = pn2;
		}

		/// <summary>
		/// Turns an elliptical arc into up to four cubic Bezier segments. The pen position and the
		/// arc end point give the ellipse centre, and each segment covers at most a quarter turn.
		/// </summary>
		private void ParseArcCommand(string command, bool abs)
		{
            command = command.Remove(0, 1);
            string[] commands = command.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // A command with fewer than seven values is ignored, and the pen does not move.
            if (commands.Length < 7)
            {
                return;
            }

            // Values go through Convert.ToSingle, so they keep only float precision before being
            // widened to double.
            double rx = Convert.ToSingle(commands[0], CultureInfo.InvariantCulture);
            double ry = Convert.ToSingle(commands[1], CultureInfo.InvariantCulture);            
            double x = Convert.ToSingle(commands[5], CultureInfo.InvariantCulture);
            double y = Convert.ToSingle(commands[6], CultureInfo.InvariantCulture);

            if (!abs)
            {
                Point p = GetAbsPoint(NRoundPoint(x, y), LastPoint);                
                x = p.X;
                y = p.Y;                                
            }

            double xAxisRotation = Convert.ToSingle(commands[2], CultureInfo.InvariantCulture);
            // Only the exact text "1" sets a flag; any other text, such as "1.0", counts as 0.
            bool largeArcFlag = commands[3] == "1";
            bool sweepFlag = commands[4] == "1";

            //Get start and end point
            double x1 = LastPoint.X;
            double y1 = LastPoint.Y;

            double x2 = x;
            double y2 = y;

            // When the end point equals the current point, a zero-length line is added and the
            // method returns without writing to the descriptor.
            if (x1 == x2 && y1 == y2)
            {
                if (Figure == null)
                {
                    this.Figure = new PathFigure();
                    Figure.StartPoint = LastPoint;
                }
                this.Figure.Segments.Add(new LineSegment(new Point(x2, y2), true));

                if (SvgUtils.IsEmpty(this.firstPoint))
                {
                    this.firstPoint = LastPoint;
                }
                return;
            }

            //Return if 0 radii 
            if (rx == 0 || ry == 0)
            {
                if (Figure == null)
                {
                    this.Figure = new PathFigure();
                    Figure.StartPoint = LastPoint;
                }
                this.Figure.Segments.Add(new LineSegment(new Point(x2, y2), true));

                if (SvgUtils.IsEmpty(this.firstPoint))
                {
                    this.firstPoint = LastPoint;
                }
                this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
                this.pathDescriptor.Add(new PathDecriptorData(NRoundPoint(x2, y2), 1));
                LastPoint = NRoundPoint(x2, y2);
                return;
            }

            if (rx < 0)
            {
                rx = -rx;
            }
            if (ry < 0)
            {
                ry = -ry;
            }

            double phi = xAxisRotation;
            // The rotation angle is given in degrees; the constant converts it to radians
            // (pi/180).
            double sinphi = Math.Sin(phi * 0.017453292519944444);
            double cosphi = Math.Cos(phi * 0.017453292519944444);

            // (x1dash, y1dash) is half the vector from the end point to the start point, rotated
            // into the ellipse's own axes.
            double x1dash = cosphi * (x1 - x2) / 2.0 + sinphi * (y1 - y2) / 2.0;
            double y1dash = -sinphi * (x1 - x2) / 2.0 + cosphi * (y1 - y2) / 2.0;

            double root;
            // A negative numerator means the radii are too small to reach from the start point to
            // the end point.
            double numerator = rx * rx * ry * ry - rx * rx * y1dash * y1dash -
                ry * ry * x1dash * x1dash;

            if (numerator < 0.0 )
            {
                // The factor s equals sqrt(x1dash²/rx² + y1dash²/ry²), which grows the radii just
                // enough to fit. The centre then sits at the chord midpoint, so root is 0.
                double s = Math.Sqrt(1.0 - numerator /
                    (rx * rx * ry * ry));
                rx = rx * s;
                ry = ry * s;
                root = 0.0;
            }
            else
            {
                // The sign picks between the two possible centres: equal flags give the negative
                // root.
                root = ((largeArcFlag == sweepFlag) ? -1.0 : 1.0) *
                    Math.Sqrt(numerator /
                    (rx * rx * y1dash * y1dash + ry * ry * x1dash * x1dash));
            }


            // Centre in the rotated frame; the next lines rotate it back and shift it by the chord
            // midpoint.
            double cxdash = root * rx * y1dash / ry;
            double cydash = -root * ry * x1dash / rx;

            // Center
            double cx = cosphi * cxdash - sinphi * cydash + (x1 + x2) / 2.0;
            double cy = sinphi * cxdash + cosphi * cydash + (y1 + y2) / 2.0;

            // theta1 is the start angle on the unit circle, and dtheta is the angle swept from the
            // start point to the end point, both measured after scaling by the radii.
            double theta1 = CalcVectorAngle(1.0, 0.0,
                (x1dash - cxdash) / rx, (y1dash - cydash) / ry);

            double dtheta = CalcVectorAngle((x1dash - cxdash) / rx,
                (y1dash - cydash) / ry,
                (-x1dash - cxdash) / rx, (-y1dash - cydash) / ry);

            // CalcVectorAngle returns an angle in [0, 2π). When sweep is off, a positive angle
            // becomes the matching negative angle, so the arc runs the other way round.
            if (!sweepFlag && dtheta > 0)
            {
                dtheta -= 6.28318530718;
            }
            else if(sweepFlag && dtheta < 0)
            {                
                dtheta += 6.28318530718;                
            }

            // One segment per started quarter turn: dtheta = π gives 2 segments of π/2, and 3π/2 +
            // 0.1 gives 4.
            int segments = (int)Math.Ceiling((Math.Abs(dtheta / 1.570796326795)));
            double delta = dtheta / segments;
            // T is the handle-length factor for a circular arc of angle delta, equal to
            // 4/3·tan(delta/4). For delta = π/2: 8/3 · sin²(π/8) / sin(π/4) ≈ 2.667 · 0.1464 /
            // 0.7071 ≈ 0.552.
            double T = 8.0 / 3 * Math.Sin(delta / 4) *
                Math.Sin(delta / 4) / Math.Sin(delta / 2);

            for (int i = 0; i < segments; ++i)
            {
                double cosTheta1 = Math.Cos(theta1);
                double sinTheta1 = Math.Sin(theta1);
                
                double theta2 = theta1 + delta;
                double cosTheta2 = Math.Cos(theta2);
                double sinTheta2 = Math.Sin(theta2);

                // End point for current segment
                double endpoint_x = cosphi * rx * cosTheta2 - sinphi * ry * sinTheta2 + cx;
                double endpoint_y = sinphi * rx * cosTheta2 + cosphi * ry * sinTheta2 + cy;

                // First control point
                double dx1 = T * (-cosphi * rx * sinTheta1 - sinphi * ry * cosTheta1);
                double dy1 = T * (-sinphi * rx * sinTheta1 + cosphi * ry * cosTheta1);

                // Second control point
                double dxe = T * (cosphi * rx * sinTheta2 + sinphi * ry * cosTheta2);
                double dye = T * (sinphi * rx * sinTheta2 - cosphi * ry * cosTheta2);

                
                // Only the first and last segments write to the descriptor list. With a single
                // segment both blocks run, so eight entries are added.
                if (i == 0)
                {
                    if (SvgUtils.IsEmpty(this.firstPoint))
                    {
                        this.firstPoint = LastPoint;                        
                    }
                    this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 1));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(x1 + dx1, y1 + dy1), 0));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(endpoint_x + dxe, endpoint_y + dye), 0));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(endpoint_x, endpoint_y), 0));
                }
                if (i == segments - 1)
                {
                    this.pathDescriptor.Add(new PathDecriptorData(LastPoint, 0));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(x1 + dx1, y1 + dy1), 0));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(endpoint_x + dxe, endpoint_y + dye), 0));
                    this.pathDescriptor.Add(new PathDecriptorData(new Point(endpoint_x, endpoint_y),1));
                }

                // Curveto takes the end point first and then the two control points, and it moves
                // LastPoint to the segment end.
                Curveto(endpoint_x, endpoint_y,
                    x1 + dx1, y1 + dy1,
                    endpoint_x + dxe, endpoint_y + dye);


                // The end of this segment becomes the start of the next segment.
                theta1 = theta2;
                x1 = endpoint_x;
                y1 = endpoint_y;
            }

		}


        /// <summary>
        /// Appends one cubic segment, creating the figure when none exists, and moves the pen to
        /// the end point (x, y).
        /// </summary>
        private void Curveto(double x, double y, double x1, double y1,
            double x2, double y2)
        {

            if (Figure == null)
            {
                this.Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            
            this.Figure.Segments.Add(new BezierSegment(new Point(x1, y1),
                new Point(x2, y2), new Point(x, y), true));

            LastPoint = NRoundPoint(x, y);
        }

        /// <summary>
        /// Returns the counter-clockwise angle from u to v in [0, 2π). For u=(1,0) and v=(0,1) it
        /// returns π/2; for the two swapped it returns 2π − π/2 = 3π/2.
        /// </summary>
        private double CalcVectorAngle(double ux, double uy, double vx, double vy)
        {
            double ta = Math.Atan2(uy, ux);
            double tb = Math.Atan2(vy, vx);

            if (tb >= ta)
            {                
                return tb - ta;
            }
            return 6.28318530718 - (ta - tb);            
        }

        /// <summary>
        /// Mirrors the control point through the current point, giving 2·Last − Control: current
        /// point (10,10) and control point (6,4) give (14,16).
        /// </summary>
        private Point GetReflectedPoint()
        {
            return new Point(this.LastPoint.X + (this.LastPoint.X - this.ControlPoint.X),
                this.LastPoint.Y + (this.LastPoint.Y - this.ControlPoint.Y));            
        }

		private Point NRoundPoint(string x, string y)
		{
            return new Point(Convert.ToDouble(x, CultureInfo.InvariantCulture),
                Convert.ToDouble(y, CultureInfo.InvariantCulture));            
		}

        /// <summary>
        /// Builds the point from the coordinates unchanged.
        /// </summary>
        private Point NRoundPoint(double x, double y)
        {
            return new Point( x, y);            
        }

        /// <summary>
        /// The setter rebuilds the point from its coordinates through NRoundPoint.
        /// </summary>
        public Point LastPoint
        {
            get
            {
                return lastPoint;
            }
            set
            {
                lastPoint = NRoundPoint(value.X, value.Y);                
            }

        }

        /// <summary>
        /// Holds the control point that T and S reflect; it is EmptyPoint when there is nothing to
        /// reflect.
        /// </summary>
        public Point ControlPoint
        {
            get
            {
                return controlPoint;
            }
            set
            {
                this.controlPoint = value;
            }
        }

        /// <summary>
        /// Null until the first M; a non-null value is rebuilt through NRoundPoint.
        /// </summary>
        public Point? InitialPoint
        {
            get
            {
                return this.initialPoint;
            }
            set
            {
                this.initialPoint = (value != null) ? NRoundPoint(value.Value.X, value.Value.Y) : value;
            }
        }


        public PathGeometry Path
        {
            get
            {
                return path;
            }
            set
            {
                this.path = value;
            }
        }


        public PathFigure Figure
        {
            get
            {
                return figure;
            }
            set
            {
                this.figure = value;
            }
        }

        public System.Collections.ArrayList PathDescriptor
        {
            get
            {
                return this.pathDescriptor;
            }
            set
            {
                this.pathDescriptor = value;
            }
        }

	    /// <summary>
	    /// NaN coordinates act as the "no point" marker for firstPoint and controlPoint;
	    /// SvgUtils.IsEmpty is what the handlers use to test them.
	    /// </summary>
	    private static Point EmptyPoint = new Point(Double.NaN, Double.NaN);		 		
        /// <summary>
        /// Start of the current figure, which Z draws back to.
        /// </summary>
        private Point firstPoint;
        private Point lastPoint;

        private Point controlPoint = EmptyPoint;
        private Point? initialPoint = null;

        private PathFigure figure;

        private PathGeometry path;

        /// <summary>
        /// Holds PathDecriptorData entries in drawing order: each segment's start and end are
        /// tagged 1, and its control points are tagged 0.
        /// </summary>
        private System.Collections.ArrayList pathDescriptor;


        /// <summary>
        /// Rewrites a whole path string into comma-separated numbers, using the same steps as the
        /// per-command overload below.
        /// </summary>
        internal static string Normalize(string value)
        {
            while (value.IndexOf("  ") > -1)
            {
                value = value.Replace("  ", " ");
            }

            // "E-" is hidden as '*' so the next steps do not split an exponent: "1E-5" survives,
            // while a lowercase "1e-5" becomes "1e,-5" and is repaired by the "e," step.
            value = value.Replace("E-", "*");
            value = value.Replace(" ", ",");
            // A minus sign starts a new number: "10-5" becomes "10,-5", and "10 -5" becomes
            // "10,,-5" and then "10,-5".
            value = value.Replace("-", ",-");
            value = value.Replace(",,", ",");
            value = value.Replace("e,", "e");
            value = value.Replace("*", "E-");
            value = value.Replace("\r", "");
            value = value.Replace("\n", "");
            value = value.Replace("\t", "");

            string pattern = @"(\.)(\d+)(\.)(\d+)";
            System.Text.RegularExpressions.Match m = 
                System.Text.RegularExpressions.Regex.Match(value, pattern);
            while (m.Success)
            {
                value = System.Text.RegularExpressions.Regex.Replace(value, pattern,
                    "$1$2,$3$4");
                m = System.Text.RegularExpressions.Regex.Match(value, pattern);
            }
            

            return value;
        }

        /// <summary>
        /// Rewrites each command's values into comma-separated form, then splits a command that
        /// repeats its coordinate group into one command per group. The entries of the passed array
        /// are changed in place before the new array is built.
        /// </summary>
        internal static string[] Normalize(string[] commands)
        {
            string vals;
            for (int i = 0; i < commands.Length; i++)
            {                
                char dl = commands[i][0];
                // Each entry is taken as a letter followed by values; an entry that is only a
                // letter, such as "Z", is left as it is.
                vals = commands[i].Remove(0, 1);
                vals = vals.Trim();
                if (vals != "")
                {                    
                    while (vals.IndexOf("  ") > -1)
                    {
                        vals = vals.Replace("  ", " ");
                    }
                    vals = vals.Replace("E-", "*");
                    vals = vals.Replace(" ", ",");
                    vals = vals.Replace("-", ",-");
                    vals = vals.Replace(",,", ",");
                    vals = vals.Replace("e,", "e");
                    vals = vals.Replace("*", "E-");
                    vals = vals.Replace("\r", "");
                    vals = vals.Replace("\n", "");
                    vals = vals.Replace("\t", "");

                    string pattern = @"(\.)(\d+)(\.)(\d+)";
                    System.Text.RegularExpressions.Match m =
                        System.Text.RegularExpressions.Regex.Match(vals, pattern);
                    while (m.Success)
                    {
                        vals = System.Text.RegularExpressions.Regex.Replace(vals, pattern,
                            "$1$2,$3$4");
                        m = System.Text.RegularExpressions.Regex.Match(vals, pattern);
                    }

                    // A leading negative number leaves a leading comma ("-5,3" becomes ",-5,3"),
                    // which is removed here.
                    if (vals[0] == ',')
                    {
                        vals = vals.Remove(0, 1);
                    }

                    commands[i] = string.Concat(dl, vals);
                }
            }

            var splitCommands = new System.Collections.Generic.List<string>();
            for (int i = 0; i < commands.Length; i++)
            {
                char dl = commands[i][0];
                // After this split, xy[0] still begins with the command letter, which the next
                // line strips.
                var xy = commands[i].Split(new char[] { ',' }, 
                    StringSplitOptions.RemoveEmptyEntries);
                xy[0] = xy[0].Remove(0, 1);

                // Arc groups have seven values. Values after the last full group are dropped by
                // the integer division: nine values give one arc.
                if (dl == 'A' || dl == 'a')
                {
                    if (xy.Length > 7)
                    {
                        for (int j = 0; j < xy.Length / 7; j++)
                        {
                            int offset = j * 7;
                            var sb = new System.Text.StringBuilder();
                            sb.Append(dl.ToString());
                            sb.Append(xy[offset]);
                            sb.Append(",");
                            sb.Append(xy[offset + 1]);
                            sb.Append(",");
                            sb.Append(xy[offset + 2]);
                            sb.Append(",");
                            sb.Append(xy[offset + 3]);
                            sb.Append(",");
                            sb.Append(xy[offset + 4]);
                            sb.Append(",");
                            sb.Append(xy[offset + 5]);
                            sb.Append(",");
                            sb.Append(xy[offset + 6]);
                            splitCommands.Add(sb.ToString());
                        }
                    }
                    else
                        splitCommands.Add(commands[i]);
                }

                // Cubic groups have six values.
                if (dl == 'C' || dl == 'c')
                {
                    if (xy.Length > 6)
                    {
                        for (int j = 0; j < xy.Length / 6; j++)
                        {
                            int offset = j * 6;
                            var sb = new System.Text.StringBuilder();
                            sb.Append(dl.ToString());
                            sb.Append(xy[offset]);
                            sb.Append(",");
                            sb.Append(xy[offset + 1]);
                            sb.Append(",");
                            sb.Append(xy[offset + 2]);
                            sb.Append(",");
                            sb.Append(xy[offset + 3]);
                            sb.Append(",");
                            sb.Append(xy[offset + 4]);
                            sb.Append(",");
                            sb.Append(xy[offset + 5]);
                            splitCommands.Add(sb.ToString());
                        }
                    }
                    else
                        splitCommands.Add(commands[i]);
                }

                // Q and S both take four values per group.
                if (dl == 'Q' || dl == 'q' || dl == 'S' || dl == 's')
                {
                    if (xy.Length > 4)
                    {
                        for (int j = 0; j < xy.Length / 4; j++)
                        {
                            int offset = j * 4;
                            var sb = new System.Text.StringBuilder();
                            sb.Append(dl.ToString());
                            sb.Append(xy[offset]);
                            sb.Append(",");
                            sb.Append(xy[offset + 1]);
                            sb.Append(",");
                            sb.Append(xy[offset + 2]);
                            sb.Append(",");
                            sb.Append(xy[offset + 3]);
                            splitCommands.Add(sb.ToString());
                        }

                    }
                    else
                        splitCommands.Add(commands[i]);
                }

                // T and L take one coordinate pair per group.
                if (dl == 'T' || dl == 't' || dl == 'L' || dl == 'l' )
                {
                    if (xy.Length > 2)
                    {
                        for (int j = 0; j < xy.Length / 2; j++)
                        {
                            int offset = j * 2;
                            var sb = new System.Text.StringBuilder();
                            sb.Append(dl.ToString());
                            sb.Append(xy[offset]);
                            sb.Append(",");
                            sb.Append(xy[offset + 1]);
                            splitCommands.Add(sb.ToString());
                        }

                    }
                    else
                        splitCommands.Add(commands[i]);
                }

                // Pairs after the first one in a move become line commands, L or l to match the
                // case of the M, so "M1,2,3,4" becomes "M1,2" and then "L3,4".
                if (dl == 'M' || dl == 'm')
                {
                    if (xy.Length > 2)
                    {
                        for (int j = 0; j < xy.Length / 2; j++)
                        {
                            int offset = j * 2;
                            var sb = new System.Text.StringBuilder();
                            if (offset > 0)
                            {
                                if (dl == 'M')
                                {
                                    sb.Append("L");
                                }
                                else
                                {
                                    sb.Append("l");
                                }
                            }
                            else
                            {
                                sb.Append(dl.ToString());
                            }
                            sb.Append(xy[offset]);
                            sb.Append(",");
                            sb.Append(xy[offset + 1]);
                            splitCommands.Add(sb.ToString());
                        }
                        
                    }
                    else
                        splitCommands.Add(commands[i]);
                }

                // H and V take a single value each, so every value becomes its own command.
                if (dl == 'H' || dl == 'h' || dl == 'V' || dl == 'v')
                {
                    if (xy.Length > 1)
                    {
                        for (int j = 0; j < xy.Length; j++)
                        {
                            var sb = new System.Text.StringBuilder();
                            sb.Append(dl.ToString());
                            sb.Append(xy[j]);
                            splitCommands.Add(sb.ToString());
                        }

                    }
                    else
                        splitCommands.Add(commands[i]);
                }


                // Letters not handled above, apart from Z, are left out of the result.
                if (dl == 'Z' || dl == 'z')
                {                    
                    splitCommands.Add(commands[i]);
                }
            }

            string[] newCommands = new string[splitCommands.Count];
            for (int i = 0; i < splitCommands.Count; i++)
            {
                newCommands[i] = splitCommands[i];
            }
            
            return newCommands;
        }
    }

    /// <summary>
    /// One recorded point and its kind; in the shown code the kind is 1 for a point on the path and
    /// 0 for a control point.
    /// </summary>
    internal class PathDecriptorData
    {
        public PathDecriptorData(Point point, byte type)
        {
            this.point = point;
            this.type = type;
        }
        
        public Point Point
        {
            get
            {
                return this.point;
            }
        }

        public byte Type
        {
            get
            {
                return this.type;
            }
        }

        private Point point;

        private byte type;
    }
}
