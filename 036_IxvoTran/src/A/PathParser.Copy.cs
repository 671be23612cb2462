/*
 * Builds a WPF PathGeometry from an array of SVG-style path commands, each a letter followed by
 * comma-separated numbers, and hands a list of PathDecriptorData to the SvgElement. Parse first
 * runs Normalize, which splits commands carrying several coordinate sets into one command per set,
 * then sends each command to a handler chosen by its letter. The handlers share the current point,
 * the figure start, the last control point and the open figure, so a relative command resolves
 * against the state left by the command before it. A move or a close adds the open figure to the
 * geometry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Svg;

namespace A
{
    /// <summary>
    /// Turns split path commands into a PathGeometry, keeping the current point, the figure start
    /// and the last control point between commands. It also fills a descriptor list of PathDecriptorData entries:
    /// type 1 for on-curve points and type 0 for control points.
    /// </summary>
    internal class PathParser
    {
        /// <summary>
        /// Start of the current figure, where Z draws back to. It stays NaN until a move or the
        /// first drawing command sets it.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Current point, to which relative coordinates are added. The constructor leaves it at
        /// (0,0), so a leading relative command resolves against the origin.
        /// </summary>
        private Point lastPoint;
        /// <summary>
        /// Last control point of the previous quadratic or cubic segment, which T and S reflect;
        /// NaN means there is none.
        /// </summary>
        private Point controlPoint;
        /// <summary>
        /// Figure receiving segments. It is null until the first move or drawing command, and it
        /// joins path only on a move, a close or at the end of Parse.
        /// </summary>
        private PathFigure figure;
        private PathGeometry path;
        /// <summary>
        /// Handlers append to this in command order, and Parse hands this same list to the element.
        /// </summary>
        private ArrayList descriptor;

        public PathParser()
        {
            // NaN marks "no start point yet". GeometryHelper.IsNaNPoint tests for it, so the first drawing command can
            // take the current point as the figure start.
            startPoint = new Point(Double.NaN, Double.NaN);
            ControlPoint = new Point(Double.NaN, Double.NaN);
            Path = new PathGeometry();
            PathDescriptor = new ArrayList();
        }

        public PathGeometry Parse(string[] commands, SvgElement element)
        {
            // Normalize overwrites entries of the passed array and returns a new array with one
            // coordinate set per command. Any letter it doesn't recognise is dropped there.
            commands = Normalize(commands);
            for (int index = 0; index < commands.Length; index++)
            {
                // Each entry must be non-empty. Its first character picks the handler, and the
                // letter's case selects absolute (upper) or relative (lower).
                char command = commands[index][0];
                switch (command)
                {
                    case 'm':
                    case 'M':
                        MoveTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'l':
                    case 'L':
                        LineTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'H':
                    case 'h':
                    case 'V':
                    case 'v':
                        AxisLineTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'q':
                    case 'Q':
                        QuadraticTo(commands[index], Char.IsUpper(command));
                        break;
                    case 't':
                    case 'T':
                        // T reflects the previous control point only right after a Q or T;
                        // otherwise the control point is cleared, so SmoothQuadraticTo uses the
                        // current point. The check runs on the normalized array, so a split run of
                        // T pairs stays chained.
                        if (index == 0 || "qQtT".IndexOf(commands[index - 1][0]) < 0) ControlPoint = new Point(Double.NaN, Double.NaN);
                        SmoothQuadraticTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'c':
                    case 'C':
                        CubicTo(commands[index], Char.IsUpper(command));
                        break;
                    case 's':
                    case 'S':
                        // Same rule for S: the stored control point is kept for reflection only
                        // after a C or S.
                        if (index == 0 || "cCsS".IndexOf(commands[index - 1][0]) < 0) ControlPoint = new Point(Double.NaN, Double.NaN);
                        SmoothCubicTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'a':
                    case 'A':
                        ArcTo(commands[index], Char.IsUpper(command));
                        break;
                    case 'z':
                    case 'Z':
                        ClosePath();
                        break;
                }
            }
            // The element receives the same list object, not a copy.
            element.PathDescriptor = PathDescriptor;
            // Adds the last open figure unless a move or close already made it the last figure;
            // the check compares the figure object itself.
            if (Path.Figures.Count > 0)
            {
                if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
                {
                    Path.Figures.Add(Figure);
                }
            }

            // Runs when Path is still empty, for example after a single M followed by L, because
            // the first figure is only added on a later move, a close or here. With no drawing
            // commands, Figure is null and the geometry stays empty.
            if (Path.Figures.Count == 0 && Figure != null)
            {
                Path.Figures.Add(Figure);
            }

            return Path;
        }

        internal static String Normalize(String data)
        {
            // Keeps replacing until the pattern no longer occurs, so matches formed by an earlier
            // pass are rewritten too. All table strings come from PZX.I by byte offset.
            for (; data.IndexOf(PZX.I(446)) > -1; data = data.Replace(PZX.I(446), PZX.I(1))) { }
            // Paired with the reverse Replace at the end of the method: the four replacements in
            // between run while these occurrences are in their replaced form.
            data = data.Replace(PZX.I(451), PZX.I(456));
            data = data.Replace(PZX.I(1), PZX.I(459));
            data = data.Replace(PZX.I(462), PZX.I(465));
            data = data.Replace(PZX.I(470), PZX.I(459));
            data = data.Replace(PZX.I(475), PZX.I(480));
            data = data.Replace(PZX.I(456), PZX.I(451));
            // The last three steps delete their looked-up strings outright.
            data = data.Replace(PZX.I(483), "");
            data = data.Replace(PZX.I(486), "");
            data = data.Replace(PZX.I(489), "");
            return data;
        }

        internal static String[] Normalize(String[] commands)
        {
            String arguments;
            int index;
            char command;
            // The first pass rewrites entries of the caller's array in place. It splits off the
            // letter, trims the arguments, applies the same replacements as the string overload
            // and drops a leading comma. Entries with no arguments, such as Z, stay as they are.
            for (index = 0; index < commands.Length; index++)
            {
                command = commands[index][0];
                arguments = commands[index].Remove(0, 1);
                arguments = arguments.Trim();
                if (arguments != "")
                {
                    for (; arguments.IndexOf(PZX.I(446)) > -1; arguments = arguments.Replace(PZX.I(446), PZX.I(1))) { }
                    arguments = arguments.Replace(PZX.I(1), PZX.I(459));
                    arguments = arguments.Replace(PZX.I(462), PZX.I(465));
                    arguments = arguments.Replace(PZX.I(470), PZX.I(459));
                    arguments = arguments.Replace(PZX.I(475), PZX.I(480));
                    // Without this, "L,10,20" would split into "L", "10" and "20", and the
                    // letter-only field would become an extra empty value once the letter is
                    // stripped.
                    if (arguments[0] == ',')
                    {
                        arguments = arguments.Remove(0, 1);
                    }
                    commands[index] = command.ToString() + arguments;
                }
            }
            List<String> result = new List<String>();
            int commandIndex;
            char type;
            String[] values;
            int arcIndex, arcOffset;
            StringBuilder arcBuilder;
            int cubicIndex, cubicOffset;
            StringBuilder cubicBuilder;
            int quadIndex, quadOffset;
            StringBuilder quadBuilder;
            int lineIndex, lineOffset;
            StringBuilder lineBuilder;
            int moveIndex, moveOffset;
            StringBuilder moveBuilder;
            int axisIndex;
            StringBuilder axisBuilder;
            String[] output;
            int outputIndex;
            // The second pass splits each command into groups of the size its letter takes: 7
            // values for A, 6 for C, 4 for S and Q, 2 for T, L and M, and 1 for H and V. Z passes
            // through, and any other letter is dropped.
            for (commandIndex = 0; commandIndex < commands.Length; commandIndex++)
            {
                type = commands[commandIndex][0];
                // The letter stays on the first field, and the next line strips it; a bare Z
                // leaves one empty field.
                values = commands[commandIndex].Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                values[0] = values[0].Remove(0, 1);
                if (type == 'A' || type == 'a')
                {
                    // A command is split only when it holds more than one group; exactly one group
                    // keeps the entry unchanged. Values past the last full group are lost to
                    // integer division, so 9 arc values make one command and the last 2 vanish.
                    if (values.Length > 7)
                    {
                        for (arcIndex = 0; arcIndex < values.Length / 7; arcIndex++)
                        {
                            arcOffset = arcIndex * 7;
                            // Each group is rebuilt as the letter followed by its values, joined
                            // with the looked-up separator PZX.I(459).
                            arcBuilder = new StringBuilder().Append(type.ToString()).Append(values[arcOffset]).Append(PZX.I(459)).Append(values[arcOffset + 1]).Append(PZX.I(459)).Append(values[arcOffset + 2]).Append(PZX.I(459)).Append(values[arcOffset + 3]).Append(PZX.I(459)).Append(values[arcOffset + 4]).Append(PZX.I(459)).Append(values[arcOffset + 5]).Append(PZX.I(459)).Append(values[arcOffset + 6]);
                            result.Add(arcBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'C' || type == 'c')
                {
                    if (values.Length > 6)
                    {
                        for (cubicIndex = 0; cubicIndex < values.Length / 6; cubicIndex++)
                        {
                            cubicOffset = cubicIndex * 6;
                            cubicBuilder = new StringBuilder().Append(type.ToString()).Append(values[cubicOffset]).Append(PZX.I(459)).Append(values[cubicOffset + 1]).Append(PZX.I(459)).Append(values[cubicOffset + 2]).Append(PZX.I(459)).Append(values[cubicOffset + 3]).Append(PZX.I(459)).Append(values[cubicOffset + 4]).Append(PZX.I(459)).Append(values[cubicOffset + 5]);
                            result.Add(cubicBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'S' || type == 's' || type == 'Q' || type == 'q')
                {
                    if (values.Length > 4)
                    {
                        for (quadIndex = 0; quadIndex < values.Length / 4; quadIndex++)
                        {
                            quadOffset = quadIndex * 4;
                            quadBuilder = new StringBuilder().Append(type.ToString()).Append(values[quadOffset]).Append(PZX.I(459)).Append(values[quadOffset + 1]).Append(PZX.I(459)).Append(values[quadOffset + 2]).Append(PZX.I(459)).Append(values[quadOffset + 3]);
                            result.Add(quadBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'T' || type == 't' || type == 'L' || type == 'l')
                {
                    // Example: "L10,20,30,40" yields two L commands, one for 10 and 20 and one for
                    // 30 and 40.
                    if (values.Length > 2)
                    {
                        for (lineIndex = 0; lineIndex < values.Length / 2; lineIndex++)
                        {
                            lineOffset = lineIndex * 2;
                            lineBuilder = new StringBuilder().Append(type.ToString()).Append(values[lineOffset]).Append(PZX.I(459)).Append(values[lineOffset + 1]);
                            result.Add(lineBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'M' || type == 'm')
                {
                    if (values.Length > 2)
                    {
                        for (moveIndex = 0; moveIndex < values.Length / 2; moveIndex++)
                        {
                            moveOffset = moveIndex * 2;
                            moveBuilder = new StringBuilder();
                            // Only the first pair keeps the move letter. Later pairs take a
                            // looked-up prefix, chosen by the letter's case, in its place.
                            if (moveOffset > 0)
                            {
                                if (type == 'M')
                                {
                                    moveBuilder.Append(PZX.I(492));
                                }
                                else
                                {
                                    moveBuilder.Append(PZX.I(495));
                                }
                            }
                            else
                            {
                                moveBuilder.Append(type.ToString());
                            }
                            moveBuilder.Append(values[moveOffset]).Append(PZX.I(459)).Append(values[moveOffset + 1]);
                            result.Add(moveBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'H' || type == 'h' || type == 'V' || type == 'v')
                {
                    // Each H or V value becomes its own command, so "H1,2,3" yields three.
                    if (values.Length > 1)
                    {
                        for (axisIndex = 0; axisIndex < values.Length; axisIndex++)
                        {
                            axisBuilder = new StringBuilder().Append(type.ToString()).Append(values[axisIndex]);
                            result.Add(axisBuilder.ToString());
                        }
                    }
                    else
                    {
                        result.Add(commands[commandIndex]);
                    }
                }
                if (type == 'Z' || type == 'z')
                {
                    result.Add(commands[commandIndex]);
                }
            }
            output = new String[result.Count];
            for (outputIndex = 0; outputIndex < result.Count; outputIndex++)
            {
                output[outputIndex] = result[outputIndex];
            }
            return output;
        }

        /// <summary>
        /// Adds offset to point coordinate by coordinate; handlers pass LastPoint as the offset to
        /// resolve relative coordinates.
        /// </summary>
        private Point Offset(Point point, Point offset)
        {
            return CreatePoint(point.X + offset.X, point.Y + offset.Y);
        }

        private void MoveTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            // Reads the first two comma-separated fields as x and y.
            Point point = CreatePoint(data.Split(new Char[] { ',' })[0], data.Split(new Char[] { ',' })[1]);
            // Absolute moves, and any move while the current point is NaN, take the point as it
            // is; relative moves add it to the current point.
            if (GeometryHelper.IsNaNPoint(LastPoint) || absolute)
            {
                LastPoint = point;
            }
            else
            {
                LastPoint = Offset(point, LastPoint);
            }
            // Before a new figure starts, the open one is added to the geometry unless it is
            // already the last figure there, as it is after a Z.
            if (Path.Figures.Count > 0)
            {
                if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
                {
                    Path.Figures.Add(Figure);
                }
            }
            if (Path.Figures.Count == 0 && Figure != null)
            {
                Path.Figures.Add(Figure);
            }
            // The new figure starts at the move point, and so does startPoint, which Z returns to.
            // A move adds no descriptor entries.
            Figure = new PathFigure();
            startPoint = LastPoint;
            Figure.StartPoint = LastPoint;
        }

        private void ClosePath()
        {
            // Records the closing edge as two on-curve points: the current point and the figure
            // start.
            descriptor.Add(new PathDecriptorData(LastPoint, 1));
            descriptor.Add(new PathDecriptorData(startPoint, 1));
            // A line back is added only when the current point is not already at the start.
            if (LastPoint != startPoint)
            {
                Figure.Segments.Add(new LineSegment(startPoint, true));
            }
            // The figure is added to the geometry here. The same figure object stays open, so
            // drawing commands after Z without a move keep appending to it.
            if (Path.Figures.Count > 0)
            {
                if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
                {
                    Path.Figures.Add(Figure);
                }
            }
            if (Path.Figures.Count == 0)
            {
                Path.Figures.Add(Figure);
            }
            // Moving the current point to the figure start makes later relative commands resolve
            // from there.
            LastPoint = startPoint;
        }

        private void LineTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String[] values;
            String x, y;
            Point target;
            values = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            x = values[0];
            y = values[1];
            // Relative targets are offset from the current point: current (10,10) with "l5,-5"
            // gives (15,5).
            target = absolute ? CreatePoint(x, y) : Offset(CreatePoint(x, y), LastPoint);
            // A drawing command with no open figure starts one at the current point; every drawing
            // handler repeats this lazy setup.
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            Figure.Segments.Add(new LineSegment(target, true));
            // If no move set startPoint, it takes this segment's start, so Z has a target.
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            // Records the segment's start and end as on-curve points, then advances the current
            // point.
            descriptor.Add(new PathDecriptorData(lastPoint, 1));
            descriptor.Add(new PathDecriptorData(target, 1));
            LastPoint = target;
        }

        private void AxisLineTo(String data, Boolean absolute)
        {
            String x, y;
            Point target;
            // H keeps the current y and V keeps the current x. Absolute forms format that
            // coordinate with the invariant culture and read it back through CreatePoint. Relative
            // forms pair the given value with the looked-up string PZX.I(498) for the other
            // coordinate before Offset adds the current point. Example: current (10,20) with "H30"
            // gives (30,20).
            if (data[0] == 'H' || data[0] == 'h')
            {
                x = data.Remove(0, 1);
                y = LastPoint.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
                target = absolute ? CreatePoint(x, y) : Offset(CreatePoint(x, PZX.I(498)), LastPoint);
            }
            else
            {
                x = LastPoint.X.ToString(System.Globalization.CultureInfo.InvariantCulture);
                y = data.Remove(0, 1);
                target = absolute ? CreatePoint(x, y) : Offset(CreatePoint(PZX.I(498), y), LastPoint);
            }
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            Figure.Segments.Add(new LineSegment(target, true));
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            descriptor.Add(new PathDecriptorData(LastPoint, 1));
            descriptor.Add(new PathDecriptorData(target, 1));
            LastPoint = target;
        }

        private void QuadraticTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String[] values;
            String controlX, controlY, endX, endY;
            Point target;
            values = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            controlX = values[0];
            controlY = values[1];
            // The control point and end point are both relative to the segment start, not chained:
            // current (10,10) with "q5,0,10,10" gives control (15,10) and end (20,20).
            ControlPoint = absolute ? CreatePoint(controlX, controlY) : Offset(CreatePoint(controlX, controlY), LastPoint);
            endX = values[2];
            endY = values[3];
            target = absolute ? CreatePoint(endX, endY) : Offset(CreatePoint(endX, endY), LastPoint);
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            // The control point stays in ControlPoint, so a following T can reflect it.
            Figure.Segments.Add(new QuadraticBezierSegment(controlPoint, target, true));
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            descriptor.Add(new PathDecriptorData(LastPoint, 1));
            descriptor.Add(new PathDecriptorData(ControlPoint, 0));
            descriptor.Add(new PathDecriptorData(target, 1));
            LastPoint = target;
        }

        private void SmoothQuadraticTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String x, y;
            Point target, control;
            x = data.Split(new Char[] { ',' })[0];
            y = data.Split(new Char[] { ',' })[1];
            target = absolute ? CreatePoint(x, y) : Offset(CreatePoint(x, y), LastPoint);
            // With no earlier control point, the control point is the current point. Otherwise the
            // previous one is mirrored through the current point.
            control = GeometryHelper.IsNaNPoint(ControlPoint) ? LastPoint : ReflectControlPoint();
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            Figure.Segments.Add(new QuadraticBezierSegment(control, target, true));
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            descriptor.Add(new PathDecriptorData(LastPoint, 1));
            descriptor.Add(new PathDecriptorData(control, 0));
            descriptor.Add(new PathDecriptorData(target, 1));
            // Storing the control point actually used lets a chain of T commands keep reflecting.
            // Example: current (10,10) after control (5,0) reflects to (15,20).
            ControlPoint = control;
            LastPoint = target;
        }

        private void CubicTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String[] values;
            String firstX, firstY, secondX, secondY;
            Point secondControl;
            String endX, endY;
            Point target;
            values = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            firstX = values[0];
            firstY = values[1];
            // The first control point goes through ControlPoint. All three points of a relative C
            // are offset from the same segment start.
            if (!absolute)
            {
                ControlPoint = Offset(CreatePoint(firstX, firstY), LastPoint);
            }
            else
            {
                ControlPoint = CreatePoint(firstX, firstY);
            }
            secondX = values[2];
            secondY = values[3];
            secondControl = absolute ? CreatePoint(secondX, secondY) : Offset(CreatePoint(secondX, secondY), LastPoint);
            endX = values[4];
            endY = values[5];
            target = absolute ? CreatePoint(endX, endY) : Offset(CreatePoint(endX, endY), LastPoint);
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            // Here controlPoint is the first control point stored just above.
            Figure.Segments.Add(new BezierSegment(controlPoint, secondControl, target, true));
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            descriptor.Add(new PathDecriptorData(lastPoint, 1));
            descriptor.Add(new PathDecriptorData(ControlPoint, 0));
            descriptor.Add(new PathDecriptorData(secondControl, 0));
            descriptor.Add(new PathDecriptorData(target, 1));
            // After the segment, ControlPoint becomes the second control point, which is the one a
            // following S reflects.
            ControlPoint = secondControl;
            LastPoint = target;
        }

        private void SmoothCubicTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String[] values;
            String endX, endY;
            Point target;
            String secondX, secondY;
            Point secondControl, firstControl;
            values = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The fields are the second control point, then the end point. The first control point
            // isn't given; it is derived below.
            endX = values[2];
            endY = values[3];
            target = absolute ? CreatePoint(endX, endY) : Offset(CreatePoint(endX, endY), LastPoint);
            secondX = values[0];
            secondY = values[1];
            secondControl = absolute ? CreatePoint(secondX, secondY) : Offset(CreatePoint(secondX, secondY), LastPoint);
            // The first control point mirrors the previous second control point through the
            // current point, or equals the current point when Parse cleared it. Example: current
            // (20,20) with previous second control (15,10) gives (25,30).
            firstControl = GeometryHelper.IsNaNPoint(ControlPoint) ? LastPoint : ReflectControlPoint();
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            Figure.Segments.Add(new BezierSegment(firstControl, secondControl, target, true));
            if (GeometryHelper.IsNaNPoint(startPoint))
            {
                startPoint = LastPoint;
            }
            descriptor.Add(new PathDecriptorData(lastPoint, 1));
            descriptor.Add(new PathDecriptorData(firstControl, 0));
            descriptor.Add(new PathDecriptorData(secondControl, 0));
            descriptor.Add(new PathDecriptorData(target, 1));
            ControlPoint = secondControl;
            LastPoint = target;
        }

        private void ArcTo(String data, Boolean absolute)
        {
            data = data.Remove(0, 1);
            String[] values;
            Double radiusX, radiusY, endX, endY;
            Point end;
            Double rotation;
            Boolean largeArc, sweep;
            Double currentX, currentY, sin, cos, x1, y1, coefficient, radicand, scale, cx1, cy1, centerX, centerY, theta, delta;
            Int32 segmentCount;
            Double segmentAngle, factor;
            Int32 segment;
            Double cosTheta, sinTheta, nextTheta, cosNext, sinNext, pointX, pointY, firstDx, firstDy, secondDx, secondDy;
            values = data.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Fewer than seven fields draw nothing and leave all state unchanged.
            if (values.Length < 7)
            {
                return;
            }
            radiusX = ZZX.I(values[0]);
            radiusY = ZZX.I(values[1]);
            endX = ZZX.I(values[5]);
            endY = ZZX.I(values[6]);
            if (!absolute)
            {
                end = Offset(CreatePoint(endX, endY), LastPoint);
                endX = end.X;
                endY = end.Y;
            }
            rotation = ZZX.I(values[2]);
            // Each flag is set only when its field equals the looked-up string PZX.I(501).
            largeArc = values[3] == PZX.I(501);
            sweep = values[4] == PZX.I(501);
            currentX = LastPoint.X;
            currentY = LastPoint.Y;
            // An arc that ends at the current point becomes a zero-length line. It adds no
            // descriptor entries, and the current point stays where it is.
            if (currentX == endX && currentY == endY)
            {
                if (Figure == null)
                {
                    Figure = new PathFigure();
                    Figure.StartPoint = LastPoint;
                }
                Figure.Segments.Add(new LineSegment(new Point(endX, endY), true));
                if (GeometryHelper.IsNaNPoint(startPoint))
                {
                    startPoint = LastPoint;
                }
                return;
            }
            // A zero radius turns the arc into a straight line to the end point. Descriptor
            // entries and the current point are updated as in LineTo.
            if (radiusX == 0 || radiusY == 0)
            {
                if (Figure == null)
                {
                    Figure = new PathFigure();
                    Figure.StartPoint = LastPoint;
                }
                Figure.Segments.Add(new LineSegment(new Point(endX, endY), true));
                if (GeometryHelper.IsNaNPoint(startPoint))
                {
                    startPoint = LastPoint;
                }
                descriptor.Add(new PathDecriptorData(LastPoint, 1));
                descriptor.Add(new PathDecriptorData(new Point(endX, endY), 1));
                LastPoint = CreatePoint(endX, endY);
                return;
            }
            // Only the magnitude of each radius matters, so negative values are flipped.
            if (radiusX < 0) radiusX = -radiusX;
            if (radiusY < 0) radiusY = -radiusY;
            // Converts degrees to radians. x1 and y1 then hold half the start-to-end vector,
            // rotated into the ellipse's own axes.
            sin = Math.Sin(rotation * 0.017453292519944444);
            cos = Math.Cos(rotation * 0.017453292519944444);
            x1 = cos * (currentX - endX) / 2 + sin * (currentY - endY) / 2;
            y1 = -sin * (currentX - endX) / 2 + cos * (currentY - endY) / 2;
            radicand = radiusX * radiusX * radiusY * radiusY - radiusX * radiusX * y1 * y1 - radiusY * radiusY * x1 * x1;
            // A negative radicand means the radii are too small to reach the end point. They are
            // scaled by the square root of x1²/rx² + y1²/ry², which equals 1 - radicand/(rx²ry²),
            // and the center sits at the midpoint. Example: rx = ry = 1 from (0,0) to (4,0) gives
            // x1 = -2, radicand -3, scale 2, radii 2 and center (2,0).
            if (radicand < 0)
            {
                scale = Math.Sqrt(1 - radicand / (radiusX * radiusX * radiusY * radiusY));
                radiusX *= scale;
                radiusY *= scale;
                coefficient = 0;
            }
            else
            {
                // Two centers fit the ellipse, and the sign picks one: it is negative when
                // largeArc equals sweep.
                coefficient = (largeArc == sweep ? -1 : 1) * Math.Sqrt(radicand / (radiusX * radiusX * y1 * y1 + radiusY * radiusY * x1 * x1));
            }
            cx1 = coefficient * radiusX * y1 / radiusY;
            cy1 = -coefficient * radiusY * x1 / radiusX;
            // Rotates the center back out of the ellipse frame and shifts it by the midpoint of
            // start and end.
            centerX = cos * cx1 - sin * cy1 + (currentX + endX) / 2;
            centerY = sin * cx1 + cos * cy1 + (currentY + endY) / 2;
            // theta is the start angle on the unit-scaled ellipse, and delta is the swept angle.
            // Both come from AngleBetween, which returns 0 to 2π.
            theta = AngleBetween(1, 0, (x1 - cx1) / radiusX, (y1 - cy1) / radiusY);
            delta = AngleBetween((x1 - cx1) / radiusX, (y1 - cy1) / radiusY, (-x1 - cx1) / radiusX, (-y1 - cy1) / radiusY);
            // Sets the sign of the sweep from the flag: negative when sweep is false, positive
            // when it is true.
            if (!sweep && delta > 0)
            {
                delta -= 6.28318530718;
            }
            else if (sweep && delta < 0)
            {
                delta += 6.28318530718;
            }
            // Splits the arc into pieces of at most 90 degrees; a sweep of π gives 2 pieces of
            // π/2.
            segmentCount = (Int32)Math.Ceiling(Math.Abs(delta / 1.570796326795));
            segmentAngle = delta / segmentCount;
            // Handle length per unit radius for a cubic that follows an arc of the segment angle
            // a: 8/3·sin²(a/4)/sin(a/2), which equals 4/3·tan(a/4). For a = π/2 it is about 0.552.
            // A negative angle makes it negative, which flips both handles to match the reversed
            // direction.
            factor = 2.6666666666666665 * Math.Sin(segmentAngle / 4) * Math.Sin(segmentAngle / 4) / Math.Sin(segmentAngle / 2);
            for (segment = 0; segment < segmentCount; segment++)
            {
                cosTheta = Math.Cos(theta);
                sinTheta = Math.Sin(theta);
                nextTheta = theta + segmentAngle;
                cosNext = Math.Cos(nextTheta);
                sinNext = Math.Sin(nextTheta);
                // End point of this piece on the rotated ellipse, at nextTheta.
                pointX = cos * radiusX * cosNext - sin * radiusY * sinNext + centerX;
                pointY = sin * radiusX * cosNext + cos * radiusY * sinNext + centerY;
                // The first handle is the ellipse tangent at theta times factor, added to the
                // piece start. The second handle is the tangent at nextTheta times -factor, added
                // to the piece end.
                firstDx = factor * (-cos * radiusX * sinTheta - sin * radiusY * cosTheta);
                firstDy = factor * (-sin * radiusX * sinTheta + cos * radiusY * cosTheta);
                secondDx = factor * (cos * radiusX * sinNext + sin * radiusY * cosNext);
                secondDy = factor * (sin * radiusX * sinNext - cos * radiusY * cosNext);
                // The first piece records its start, both handles and its end. The last piece
                // records the same set with its end as type 1. A one-piece arc passes through both
                // blocks.
                if (segment == 0)
                {
                    if (GeometryHelper.IsNaNPoint(startPoint))
                    {
                        startPoint = LastPoint;
                    }
                    descriptor.Add(new PathDecriptorData(LastPoint, 1));
                    descriptor.Add(new PathDecriptorData(new Point(currentX + firstDx, currentY + firstDy), 0));
                    descriptor.Add(new PathDecriptorData(new Point(pointX + secondDx, pointY + secondDy), 0));
                    descriptor.Add(new PathDecriptorData(new Point(pointX, pointY), 0));
                }
                if (segment == segmentCount - 1)
                {
                    // LastPoint is still this piece's start here, because AddBezier moves it only
                    // afterwards.
                    descriptor.Add(new PathDecriptorData(LastPoint, 0));
                    descriptor.Add(new PathDecriptorData(new Point(currentX + firstDx, currentY + firstDy), 0));
                    descriptor.Add(new PathDecriptorData(new Point(pointX + secondDx, pointY + secondDy), 0));
                    descriptor.Add(new PathDecriptorData(new Point(pointX, pointY), 1));
                }
                // Appends the cubic and advances LastPoint, which the next piece and the command
                // after the arc start from.
                AddBezier(pointX, pointY, currentX + firstDx, currentY + firstDy, pointX + secondDx, pointY + secondDy);
                theta = nextTheta;
                currentX = pointX;
                currentY = pointY;
            }
        }

        /// <summary>
        /// The end point comes first in the arguments, then the two controls. The segment ends at
        /// (endX, endY), which becomes the current point.
        /// </summary>
        private void AddBezier(Double endX, Double endY, Double firstX, Double firstY, Double secondX, Double secondY)
        {
            if (Figure == null)
            {
                Figure = new PathFigure();
                Figure.StartPoint = LastPoint;
            }
            Figure.Segments.Add(new BezierSegment(new Point(firstX, firstY),
                new Point(secondX, secondY), new Point(endX, endY), true));
            LastPoint = CreatePoint(endX, endY);
        }

        /// <summary>
        /// Returns the angle turned from u to v in the direction of increasing atan2, mapped to
        /// 0..2π. Example: u = (1,0) and v = (0,-1) give 0 and -π/2, so the result is 2π - π/2 =
        /// 3π/2.
        /// </summary>
        private Double AngleBetween(Double ux, Double uy, Double vx, Double vy)
        {
            Double first = Math.Atan2(uy, ux);
            Double second = Math.Atan2(vy, vx);
            return second >= first ? second - first : 6.28318530718 - (first - second);
        }


        /// <summary>
        /// Mirrors ControlPoint through the current point, which gives 2·LastPoint - ControlPoint.
        /// </summary>
        private Point ReflectControlPoint()
        {
            Point reflected;
            reflected = new Point(LastPoint.X + (LastPoint.X - ControlPoint.X),
            LastPoint.Y + (LastPoint.Y - ControlPoint.Y));
            return reflected;
        }

        private Point CreatePoint(String x, String y)
        {
            Point point = new Point(ZZX.J(x), ZZX.J(y));
            return point;
        }

        private Point CreatePoint(Double x, Double y)
        {
            Point point = new Point(x, y);
            return point;
        }

        public Point LastPoint
        {
            get { return lastPoint; }
            set { lastPoint = CreatePoint(value.X, value.Y); }
        }

        public Point ControlPoint
        {
            get { return controlPoint; }
            set { controlPoint = value; }
        }

        public PathGeometry Path
        {
            get { return path; }
            set { path = value; }
        }

        public PathFigure Figure
        {
            get { return figure; }
            set { figure = value; }
        }

        public ArrayList PathDescriptor
        {
            get { return descriptor; }
            set { descriptor = value; }
        }
    }
}
