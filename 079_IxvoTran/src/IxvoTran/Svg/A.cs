/*
 * Converts an SVG path that has already been split into command strings into a System.Drawing
 * GraphicsPath. It also builds a parallel list of PathPoint records that describe the same
 * geometry. CalculateShape first runs the array through NormalizePath, which trims entries and
 * splits any entry holding several coordinate groups into one entry per group. It then dispatches
 * each entry on its first character to a per-command method. Those methods share the pen position,
 * the start of the current subpath and the last curve control point, so entries must be handled
 * strictly in order. The builder keeps this state, its path and its descriptor across calls, so a
 * second CalculateShape on the same instance appends to the earlier output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using IxvoTran.Svg;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Holds the drawing state for one command sequence; every command method reads and advances
    /// LastPoint, and appends to both Path and PathDescriptor.
    /// </summary>
    class PathBuilder
    {
        /// <summary>
        /// Start of the current subpath, which ClosePath returns the pen to. Drawing commands set
        /// it only while it still equals PointF.Empty, so a subpath that really starts at (0,0) is
        /// indistinguishable from an unset one.
        /// </summary>
        private PointF _startPoint;
        /// <summary>
        /// Current pen position; relative coordinates are added to it. It starts as (0,0).
        /// </summary>
        private PointF _lastPoint;
        /// <summary>
        /// Last curve handle, which the S and T commands mirror about the pen. Line and move
        /// commands do not clear it.
        /// </summary>
        private PointF _controlPoint;
        private GraphicsPath _shape;
        /// <summary>
        /// PathPoint records; in the line and Bezier commands, type 1 marks segment endpoints and
        /// type 0 marks control points.
        /// </summary>
        private ArrayList _shapeDescriptor;

        /// <summary>
        /// The pen, subpath start and control point keep their default (0,0) until the first
        /// command sets them.
        /// </summary>
        public PathBuilder()
        {
            Path = new GraphicsPath();
            PathDescriptor = new ArrayList();
        }

        /// <summary>
        /// Entries must be non-empty strings and owner must be non-null. Letters outside the switch
        /// are skipped without error.
        /// </summary>
        public GraphicsPath CalculateShape(string[] path, SvgElement owner)
        {
            // After this step each handler can read exactly one coordinate group from its entry.
            path = NormalizePath(path);

            for (int i = 0; i < path.Length; i++)
            {
                char ch = path[i][0];
                switch (ch)
                {
                    case 'M':
                    case 'm':
                        {
                            MoveTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'L':
                    case 'l':
                        {
                            LineTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'H':
                    case 'h':
                    case 'V':
                    case 'v':
                        {
                            HorizontalVerticalLineTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'C':
                    case 'c':
                        {
                            CurveTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'S':
                    case 's':
                        {
                            SmoothCurveTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'Q':
                    case 'q':
                        {
                            QuadraticCurveTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'T':
                    case 't':
                        {
                            SmoothQuadraticCurveTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'A':
                    case 'a':
                        {
                            ArcTo(path[i], char.IsUpper(ch));
                            break;
                        }
                    case 'Z':
                    case 'z':
                        {
                            ClosePath();
                            break;
                        }
                }
            }

            // The owner receives this builder's list instance itself, so later additions through
            // the builder are visible to the owner.
            owner.PathDescriptor = PathDescriptor;
            return Path;
        }

        //----------

        static internal string NormalizePath(string path)
        {
            // Each Replace call already rewrites every occurrence, so the loop stops once the
            // string holds no '-'.
            while (path.IndexOf("-") > -1)
            {
                path = path.Replace("-", "M");
            }

            // Substitutions run in sequence, each seeing the previous one's output. '%' is swapped
            // to another character during the middle steps and restored afterwards, and the last
            // three calls delete characters outright.
            path = path.Replace("%", "î");
            path = path.Replace("M", "ô");
            path = path.Replace("Ò", "ñ");
            path = path.Replace("Ú", "ô");
            path = path.Replace("ß", "ä");
            path = path.Replace("î", "%");
            path = path.Replace("ø", "");
            path = path.Replace("û", "");
            path = path.Replace("þ", "");

            return path;
        }

        /// <summary>
        /// Runs in two passes. The first pass removes the command letter, trims, substitutes
        /// characters, drops one leading comma and writes the result back into the caller's array.
        /// The second pass breaks multi-group entries into one entry per group. An entry whose
        /// remainder trims to nothing, such as "Z", is left unchanged by the first pass.
        /// </summary>
        static internal string[] NormalizePath(string[] path)
        {
            string s;

            // Remove white spaces
            for (int i = 0; i < path.Length; i++)
            {
                char ch = path[i][0];

                s = path[i].Remove(0, 1);
                s = s.Trim();

                if (s != "")
                {
                    while (s.IndexOf("-") > -1)
                    {
                        s = s.Replace("-", "M");
                    }

                    s = s.Replace("M", "ô");
                    s = s.Replace("Ò", "ñ");
                    s = s.Replace("Ú", "ô");
                    s = s.Replace("ß", "ä");

                    // Removes one leading comma so the value list starts with its first number.
                    // MoveTo and SmoothQuadraticCurveTo split without dropping empty entries and
                    // would otherwise read an empty x.
                    if (s[0] == ',')
                        s = s.Remove(0, 1);

                    path[i] = ch.ToString() + s;
                }
            }

            // Separate merged commands
            List<string> correctPath = new List<string>();

            for (int i = 0; i < path.Length; i++)
            {
                char ch = path[i][0];
                // Empty pieces between repeated commas are dropped. The command letter still leads
                // the first piece, so it is cut off next.
                string[] split = path[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                split[0] = split[0].Remove(0, 1);

                // ARC
                if (ch == 'A' || ch == 'a')
                {
                    // An arc group has seven values: two radii, rotation, large-arc flag, sweep
                    // flag, then the end point. Groups are counted by integer division, so surplus
                    // values are dropped. For example, 15 values give two arc entries, and the
                    // fifteenth value is lost.
                    if (split.Length > 7)
                    {
                        for (int k = 0; k < split.Length / 7; k++)
                        {
                            int index = k * 7;
                            System.Text.StringBuilder sb = new StringBuilder();

                            sb.Append(ch.ToString()).Append(split[index]);
                            sb.Append("ô").Append(split[index + 1]);
                            sb.Append("ô").Append(split[index + 2]);
                            sb.Append("ô").Append(split[index + 3]);
                            sb.Append("ô").Append(split[index + 4]);
                            sb.Append("ô").Append(split[index + 5]);
                            sb.Append("ô").Append(split[index + 6]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // BEZIER
                if (ch == 'C' || ch == 'c')
                {
                    // A cubic group has six values: two control points and an end point. For
                    // example, 12 values become two C entries.
                    if (split.Length > 6)
                    {
                        for (int k = 0; k < split.Length / 6; k++)
                        {
                            int index = k * 6;
                            System.Text.StringBuilder sb = new StringBuilder();

                            sb.Append(ch.ToString()).Append(split[index]);
                            sb.Append("ô").Append(split[index + 1]);
                            sb.Append("ô").Append(split[index + 2]);
                            sb.Append("ô").Append(split[index + 3]);
                            sb.Append("ô").Append(split[index + 4]);
                            sb.Append("ô").Append(split[index + 5]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // BEZIER TANGENT & QUADRATIC
                if (ch == 'S' || ch == 's' || ch == 'Q' || ch == 'q')
                {
                    // S and Q groups have four values each: one control point plus the end point.
                    if (split.Length > 4)
                    {
                        for (int k = 0; k < split.Length / 4; k++)
                        {
                            int index = k * 4;
                            System.Text.StringBuilder sb = new StringBuilder();

                            sb.Append(ch.ToString()).Append(split[index]);
                            sb.Append("ô").Append(split[index + 1]);
                            sb.Append("ô").Append(split[index + 2]);
                            sb.Append("ô").Append(split[index + 3]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // T and L take one coordinate pair per group; for example, "L 1,2,3,4" becomes two
                // L entries.
                if (ch == 'T' || ch == 't' || ch == 'L' || ch == 'l')
                {
                    if (split.Length > 2)
                    {
                        for (int k = 0; k < split.Length / 2; k++)
                        {
                            int index = k * 2;
                            System.Text.StringBuilder sb = new StringBuilder();

                            sb.Append(ch.ToString()).Append(split[index]);
                            sb.Append("ô").Append(split[index + 1]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // Only the first pair keeps the move letter. Each further pair becomes a line of
                // the same case, so "M 0,0 10,10" turns into a move followed by a line to (10,10).
                if (ch == 'M' || ch == 'm')
                {
                    if (split.Length > 2)
                    {
                        for (int k = 0; k < split.Length / 2; k++)
                        {
                            int index = k * 2;
                            System.Text.StringBuilder sb = new StringBuilder();
                            if (index > 0)
                            {
                                if (ch == 'M')
                                    sb.Append("L");
                                else
                                    sb.Append("l");
                            }
                            else
                                sb.Append(ch.ToString());

                            sb.Append(split[index]);
                            sb.Append("ô").Append(split[index + 1]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // TANGENT
                if (ch == 'H' || ch == 'h' || ch == 'V' || ch == 'v')
                {
                    // H and V carry one value per step, so each value becomes its own entry.
                    if (split.Length > 1)
                    {
                        for (int k = 0; k < split.Length; k++)
                        {
                            System.Text.StringBuilder sb = new StringBuilder();

                            sb.Append(ch.ToString()).Append(split[k]);

                            correctPath.Add(sb.ToString());
                        }
                    }
                    else
                        correctPath.Add(path[i]);
                }

                // CLOSE PATH
                if (ch == 'Z' || ch == 'z')
                    correctPath.Add(path[i]);
            }

            string[] cPath = new string[correctPath.Count];
            int copyIndex = 0;
            while (copyIndex < correctPath.Count)
            {
                cPath[copyIndex] = (string)correctPath[copyIndex];
                copyIndex++;
            }

            return cPath;
        }

        //----------

        private PointF Offset(PointF point, PointF offset)
        {
            // Plain vector addition, used to make relative coordinates absolute. For example,
            // (3,4) offset by a pen at (10,20) gives (13,24).
            float x = (point.X + offset.X);
            float y = (point.Y + offset.Y);

            return ToPoint(x, y);
        }

        //----------

        private void MoveTo(string path, bool absValues)
        {
            // Drops the command letter, leaving "x,y".
            path = path.Remove(0, 1);

            // Splits without removing empty entries, so the first two comma-separated fields are
            // taken as x and y.
            string x = path.Split(new char[] { ',' })[0];
            string y = path.Split(new char[] { ',' })[1];

            PointF moveTo = ToPoint(x, y);

            // At (0,0) a relative move lands on the same point as an absolute one, so treating an
            // empty pen as absolute gives the same result.
            if (LastPoint.IsEmpty || absValues)
                LastPoint = moveTo;
            else
                LastPoint = Offset(moveTo, LastPoint);

            // A move into a non-empty path begins a new figure, so the next segment is not joined
            // to the previous subpath. A leading move adds nothing to the GraphicsPath.
            if (Path.PointCount != 0) Path.StartFigure();

            // Remembered so that a later Z can draw back to this point and reset the pen here.
            _startPoint = LastPoint;
        }

        /// <summary>
        /// Records the closing segment as two endpoint records from the pen back to the subpath
        /// start. CloseFigure adds the closing line to the GraphicsPath. The pen then moves to the
        /// start so that a following relative command is measured from there.
        /// </summary>
        private void ClosePath()
        {
            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(_startPoint, 1));

            Path.CloseFigure();
            LastPoint = _startPoint;
        }

        private void LineTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string x, y;
            string[] split = path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            x = split[0];
            y = split[1];

            // For the relative form, the pair is added to the pen; for example, "l5,0" from
            // (10,10) ends at (15,10).
            PointF lineTo = absValues ? ToPoint(x, y) : Offset(ToPoint(x, y), LastPoint);

            Path.AddLine(LastPoint, lineTo);

            // Fills the subpath start when no move preceded the drawing, so Z still has a point to
            // return to.
            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(_lastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(lineTo, 1));

            // Advances the pen to the segment's end; the next command is measured from here.
            _lastPoint = lineTo;
        }

        /// <summary>
        /// The axis that is not given is taken from the pen. With the pen at (10,20), "H5" ends at
        /// (5,20) and "h5" ends at (15,20). For the relative forms, the unused axis is offset by
        /// "0".
        /// </summary>
        private void HorizontalVerticalLineTo(string path, bool absValues)
        {
            string x, y;
            PointF lineTo;

            if (path[0] == 'H' || path[0] == 'h')
            {
                x = path.Remove(0, 1);
                // Formatted with the invariant culture so the decimal separator does not depend on
                // the current culture before the value is parsed again by ToPoint.
                y = LastPoint.Y.ToString(CultureInfo.InvariantCulture);

                lineTo = absValues ? ToPoint(x, y) : Offset(ToPoint(x, "0"), LastPoint);
            }
            else // 'V' or 'v'
            {
                x = LastPoint.X.ToString(CultureInfo.InvariantCulture);
                y = path.Remove(0, 1);

                lineTo = absValues ? ToPoint(x, y) : Offset(ToPoint("0", y), LastPoint);
            }

            Path.AddLine(LastPoint, lineTo);

            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(lineTo, 1));

            _lastPoint = lineTo;
        }

        /// <summary>
        /// Reads a control point and an end point; controlPoint2 holds the end point. GraphicsPath
        /// only adds cubic Beziers, so the single control point is passed as both cubic handles.
        /// </summary>
        private void QuadraticCurveTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string[] split = path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string x1 = split[0];
            string y1 = split[1];

            PointF controlPoint1 = absValues ? ToPoint(x1, y1) : Offset(ToPoint(x1, y1), LastPoint);
            // Stored so that a following T can mirror it.
            _controlPoint = controlPoint1;

            string x2 = split[2];
            string y2 = split[3];
            PointF controlPoint2 = absValues ? ToPoint(x2, y2) : Offset(ToPoint(x2, y2), LastPoint);

            Path.AddBezier(LastPoint, ControlPoint, ControlPoint, controlPoint2);

            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(ControlPoint, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint2, 1));

            _lastPoint = controlPoint2;
        }

        /// <summary>
        /// The single pair given is the end point, held in controlPoint1. The handle is the mirror
        /// of the stored control point, or the end point itself while none is stored.
        /// </summary>
        private void SmoothQuadraticCurveTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string x1 = path.Split(new char[] { ',' })[0];
            string y1 = path.Split(new char[] { ',' })[1];

            PointF controlPoint1 = absValues ? ToPoint(x1, y1) : Offset(ToPoint(x1, y1), LastPoint);
            PointF controlPoint2;

            if (ControlPoint.IsEmpty)
                controlPoint2 = controlPoint1;
            else
                controlPoint2 = ReflectControlPoint();

            // Both cubic handles sit on the one reflected point, in the same way QuadraticCurveTo
            // draws its curve.
            Path.AddBezier(LastPoint, controlPoint2, controlPoint2, controlPoint1);

            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint2, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint1, 1));

            // The reflected handle becomes the new stored control point, so chained T commands
            // keep mirroring.
            _controlPoint = controlPoint2;
            _lastPoint = controlPoint1;
        }

        /// <summary>
        /// Reads six values: first handle, second handle and end point. In the relative form all
        /// three are offsets from the pen as it was before the command.
        /// </summary>
        private void CurveTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string[] split = path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string x1 = split[0];
            string y1 = split[1];

            PointF controlPoint1 = absValues ? ToPoint(x1, y1) : Offset(ToPoint(x1, y1), LastPoint);
            // Holds the first handle only long enough for AddBezier. It is replaced at the end by
            // the second handle, which a following S mirrors.
            _controlPoint = controlPoint1;

            string x2 = split[2];
            string y2 = split[3];

            PointF controlPoint2 = absValues ? ToPoint(x2, y2) : Offset(ToPoint(x2, y2), LastPoint);

            string x3 = split[4];
            string y3 = split[5];

            PointF finalPoint = absValues ? ToPoint(x3, y3) : Offset(ToPoint(x3, y3), LastPoint);

            Path.AddBezier(LastPoint, ControlPoint, controlPoint2, finalPoint);

            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(ControlPoint, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint2, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(finalPoint, 1));

            _controlPoint = controlPoint2;
            _lastPoint = finalPoint;
        }

        /// <summary>
        /// Reads the explicit second handle from the first pair and the end point from the second
        /// pair. The first handle is the stored control point mirrored about the pen, or the pen
        /// itself while none is stored.
        /// </summary>
        private void SmoothCurveTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string[] split = path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string x1 = split[2];
            string y1 = split[3];

            PointF finalPoint = absValues ? ToPoint(x1, y1) : Offset(ToPoint(x1, y1), LastPoint);

            string x2 = split[0];
            string y2 = split[1];

            PointF controlPoint1 = absValues ? ToPoint(x2, y2) : Offset(ToPoint(x2, y2), LastPoint);
            PointF controlPoint2;

            // For example, with the pen at (10,10) and a stored control point of (5,10), the first
            // handle becomes (15,10).
            if (ControlPoint.IsEmpty)
                controlPoint2 = LastPoint;
            else
                controlPoint2 = ReflectControlPoint();

            Path.AddBezier(LastPoint, controlPoint2, controlPoint1, finalPoint);

            if (_startPoint == PointF.Empty)
                _startPoint = LastPoint;

            // Add to descriptor
            int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint2, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(controlPoint1, 0));
            typeIndex = PathDescriptor.Add(new PathPoint(finalPoint, 1));

            // The explicit handle is kept for the next smooth command.
            _controlPoint = controlPoint1;
            _lastPoint = finalPoint;
        }

        /// <summary>
        /// Converts the endpoint form of an elliptical arc to centre form. It then draws the arc as
        /// cubic Beziers, each spanning at most a quarter turn. The pen ends at the arc's end
        /// point.
        /// </summary>
        private void ArcTo(string path, bool absValues)
        {
            path = path.Remove(0, 1);

            string[] split = path.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // With fewer than seven values nothing is drawn, and the pen stays where it is.
            if (split.Length < 7)
                return;

            float rx = IxvoTran.Convert.ToSingle(split[0]);
            float ry = IxvoTran.Convert.ToSingle(split[1]);
            float x2 = IxvoTran.Convert.ToSingle(split[5]);
            float y2 = IxvoTran.Convert.ToSingle(split[6]);

            if (!absValues)
            {
                PointF end = Offset(ToPoint(x2, y2), LastPoint);
                x2 = end.X;
                y2 = end.Y;
            }

            float angle = IxvoTran.Convert.ToSingle(split[2]);

            // A flag counts as set only when its text is exactly "1".
            bool largeArcFlag = split[3] == "1";
            bool sweepFlag = split[4] == "1";

            float x1 = LastPoint.X;
            float y1 = LastPoint.Y;

            // Start and end coincide, so only a zero-length line is added and the pen does not
            // move.
            if (x1 == x2 && y1 == y2)
            {
                Path.AddLine(x1, y1, x2, y2);

                if (_startPoint == PointF.Empty)
                    _startPoint = LastPoint;

                return;
            }

            // A zero radius degenerates into a straight line to the end point.
            if (rx == 0 || ry == 0)
            {
                Path.AddLine(x1, y1, x2, y2);

                if (_startPoint == PointF.Empty)
                    _startPoint = LastPoint;

                LastPoint = ToPoint(x2, y2);

                return;
            }

            if (rx < 0)
                rx = -rx;

            if (ry < 0)
                ry = -ry;

            // Converts the rotation from degrees to radians (pi / 180).
            double sinv = Math.Sin(angle * 0.017453292519944444);
            double cosv = Math.Cos(angle * 0.017453292519944444);

            // Half the chord from the end point to the start point, rotated by minus the rotation
            // angle into the ellipse's own axes.
            double X1 = ((cosv * (x1 - x2)) / 2) + ((sinv * (y1 - y2)) / 2);
            double Y1 = ((-sinv * (x1 - x2)) / 2) + ((cosv * (y1 - y2)) / 2);

            // fact equals rx²ry² times (1 − (X1/rx)² − (Y1/ry)²). It is negative when the radii
            // are too small to span the chord.
            double fact =
                (rx * rx * ry * ry) - (rx * rx * Y1 * Y1) - (ry * ry * X1 * X1);

            if (fact < 0)
            {
                // Scales both radii up just enough to reach. For example, a unit circle with a
                // half-chord of 2 gives fact = −3 and ra = sqrt(1 + 3) = 2. The radii become 2,
                // and the centre lands on the chord midpoint because fact is set to 0.
                float ra = (float)Math.Sqrt(1 - (fact / (rx * rx * ry * ry)));
                rx *= ra;
                ry *= ra;
                fact = 0;
            }
            else
                fact = (largeArcFlag == sweepFlag ? -1 : 1) *
                    Math.Sqrt(fact / ((rx * rx * Y1 * Y1) + (ry * ry * X1 * X1)));

            // The centre in the rotated frame; it is then rotated back and shifted to the chord
            // midpoint.
            double cxp = (fact * rx * Y1) / ry;
            double cyp = (-fact * ry * X1) / rx;

            double cx = ((cosv * cxp) - (sinv * cyp)) + ((x1 + x2) / 2);
            double cy = ((sinv * cxp) + (cosv * cyp)) + ((y1 + y2) / 2);

            // Start angle on the unit-scaled ellipse, measured from the positive x axis.
            double theta1 =
                CalculateAngle(
                1, 0,
                (X1 - cxp) / rx, (Y1 - cyp) / ry);


            // Sweep from the start vector to the end vector. CalculateAngle returns it in the
            // range [0, 2π).
            double deltatheta = CalculateAngle(
                (X1 - cxp) / rx, (Y1 - cyp) / ry,
                (-X1 - cxp) / rx, (-Y1 - cyp) / ry);

            // A clear sweep flag forces a negative sweep and a set flag forces a positive one, by
            // removing or adding a full turn.
            if (!sweepFlag && deltatheta > 0)
                deltatheta -= 6.28318530718;
            else if (sweepFlag && deltatheta < 0)
                deltatheta += 6.28318530718;

            // Splits the sweep into quarter-turn pieces. For example, a sweep of 3π/4 (about
            // 2.356) gives 2 segments of 3π/8 each.
            int segments = (int)Math.Ceiling(Math.Abs(deltatheta / 1.570796326795));
            double delta = deltatheta / segments;
            // t is the length of the handle along the tangent, per unit of radius. It works out to
            // (4/3) * tan(delta / 4). Example: a quarter turn gives about 0.5523.
            double t = (8.0 / 3.0) * Math.Sin(delta / 4) * Math.Sin(delta / 4) / Math.Sin(delta / 2);

            // Each pass spans theta1 to theta2. The first handle is the start tangent scaled by t,
            // and the second is the end point minus the end tangent scaled by t.
            for (int i = 0; i < segments; i++)
            {
                double cosTheta1 = Math.Cos(theta1);
                double sinTheta1 = Math.Sin(theta1);
                double theta2 = theta1 + delta;
                double cosTheta2 = Math.Cos(theta2);
                double sinTheta2 = Math.Sin(theta2);

                // Calulate segment end point
                double endpointX = cosv * rx * cosTheta2 - sinv * ry * sinTheta2 + cx;
                double endpointY = sinv * rx * cosTheta2 + cosv * ry * sinTheta2 + cy;

                // Calulate first control point
                double dx1 = t * (-cosv * rx * sinTheta1 - sinv * ry * cosTheta1);
                double dy1 = t * (-sinv * rx * sinTheta1 + cosv * ry * cosTheta1);

                // Calculate second control point
                double dxe = t * (cosv * rx * sinTheta2 + sinv * ry * cosTheta2);
                double dye = t * (sinv * rx * sinTheta2 - cosv * ry * cosTheta2);

                // Draw curve segment
                if (i == 0)
                {
                    // Add to descriptor
                    if (_startPoint == PointF.Empty)
                        _startPoint = LastPoint;

                    int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 1));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)(x1 + dx1), (float)(y1 + dy1)), 0));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)(endpointX + dxe), (float)(endpointY + dye)), 0));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)endpointX, (float)endpointY), 0));
                }

                if (i == segments - 1)
                {
                    // Add to descriptor
                    int typeIndex = PathDescriptor.Add(new PathPoint(LastPoint, 0));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)(x1 + dx1), (float)(y1 + dy1)), 0));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)(endpointX + dxe), (float)(endpointY + dye)), 0));
                    typeIndex = PathDescriptor.Add(new PathPoint(new PointF((float)endpointX, (float)endpointY), 1));
                }

                // Draws from the pen and moves the pen to the segment end. Updating x1 and y1
                // below makes the next segment's first handle relative to that new start.
                DrawCurveSegment((float)endpointX, (float)endpointY, (float)(x1 + dx1), (float)(y1 + dy1), (float)(endpointX + dxe), (float)(endpointY + dye));

                theta1 = theta2;
                x1 = (float)endpointX;
                y1 = (float)endpointY;
            }
        }

        /// <summary>
        /// Arguments arrive as end point first, then the two handles. AddBezier needs the start,
        /// both handles and the end, so the arguments are reordered.
        /// </summary>
        private void DrawCurveSegment(float x1, float y1, float xa, float ya, float xb, float yb)
        {
            Path.AddBezier(LastPoint.X, LastPoint.Y, xa, ya, xb, yb, x1, y1);
            LastPoint = ToPoint(x1, y1);
        }

        /// <summary>
        /// Counter-clockwise angle from u to v in [0, 2π), with 6.28318530718 being 2π. For
        /// example, u = (1,0) and v = (0,−1) give 0 and −π/2, so the result is 2π − π/2 = 3π/2.
        /// </summary>
        private double CalculateAngle(double ux, double uy, double vx, double vy)
        {
            double theta1 = Math.Atan2(uy, ux);
            double theta2 = Math.Atan2(vy, vx);

            if (theta2 >= theta1)
                return theta2 - theta1;

            return (6.28318530718 - (theta1 - theta2));
        }


        /// <summary>
        /// Mirrors the stored control point through the pen, giving 2·pen − control. For example,
        /// pen (10,10) and control (5,0) give (15,20).
        /// </summary>
        private PointF ReflectControlPoint()
        {
            PointF cp;
            cp = new PointF(LastPoint.X + (LastPoint.X - ControlPoint.X),
                LastPoint.Y + (LastPoint.Y - ControlPoint.Y));

            return cp;
        }

        // translates VALUES to POINTS :)
        private PointF ToPoint(string x, string y)
        {
            PointF pointf = new PointF((float)IxvoTran.Convert.ToDouble(x), (float)IxvoTran.Convert.ToDouble(y));
            return pointf;
        }
        private PointF ToPoint(float x, float y)
        {
            var pointf = new PointF(x, y);
            return pointf;
        }

        /// <summary>
        /// The setter rebuilds the point through ToPoint. Methods that write the field directly
        /// store the same value.
        /// </summary>
        public PointF LastPoint
        {
            get { return _lastPoint; }
            set { _lastPoint = ToPoint(value.X, value.Y); }
        }

        public PointF ControlPoint
        {
            get { return _controlPoint; }
            set { _controlPoint = value; }
        }

        public GraphicsPath Path
        {
            get { return _shape; }
            set { _shape = value; }
        }

        /// <summary>
        /// Replacing the list changes what CalculateShape hands to its owner.
        /// </summary>
        public ArrayList PathDescriptor
        {
            get { return _shapeDescriptor; }
            set { _shapeDescriptor = value; }
        }
    }

    /// <summary>
    /// An immutable pair of a point and a type byte. The line and Bezier commands use 1 for
    /// endpoints and 0 for control points, while the first segment of an arc marks its end point 0.
    /// </summary>
    class PathPoint
    {
        private PointF _point;
        private byte _type;

        public PathPoint(PointF point, byte type)
        {
            this._point = point;
            this._type = type;
        }

        public PointF Point
        {
            get { return _point; }
        }

        public byte Type
        {
            get { return _type; }
        }
    }
}
