/*
 * Converts a list of SVG-style path command strings into a WPF PathGeometry. Parse first runs the
 * array overload of Normalize, which rewrites each command's arguments and splits commands
 * carrying several coordinate sets into one entry per set. It then sends each command, by its
 * letter, to a handler. Handlers read comma-separated numbers, resolve lowercase commands against
 * LastPoint, append segments to the current Figure and record points in PathDescriptor, which
 * Parse finally hands to the element. The shared state (LastPoint, ControlPoint, startPoint,
 * InitialPoint, Figure, Path) is not reset by Parse, so one instance carries it across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Text;

namespace A {
    class PathParser {
		/// <summary>
		/// startPoint and ControlPoint begin as EmptyPoint, LastPoint as the default (0,0), and
		/// Figure as null until a move or the first drawing command creates one.
		/// </summary>
		public PathParser() {
			startPoint = EmptyPoint; Path = new PathGeometry();
			PathDescriptor = new ArrayList();
		}

		/// <summary>
		/// Every entry must be non-empty and start with its command letter, because Normalize and
		/// this loop both read character 0. Letters outside the switch are skipped. After the loop
		/// the still-open Figure is added unless it is already the last figure in Path, and the
		/// element receives the parser's own list rather than a copy. Input that never creates a
		/// figure yields an empty geometry.
		/// </summary>
		public PathGeometry Parse(string[] commands, IxvoTran.Svg.SvgElement element) {
			commands = PathParser.Normalize(commands);
			for (int i = 0; i < commands.Length; i++) {
				char command = commands[i][0];
				switch(command) {
				// Commands that leave no Bézier control point set ControlPoint back to EmptyPoint,
				// the value it holds before any curve.
				case 'M': case 'm': this.MoveTo(commands[i], Char.IsUpper(command)); this.ControlPoint = PathParser.EmptyPoint;
					break;
				case 'L': case 'l': this.LineTo(commands[i], Char.IsUpper(command)); this.ControlPoint = PathParser.EmptyPoint;
					break;
				case 'H': case 'V': case 'h': case 'v': this.HorizontalVerticalLineTo(commands[i], Char.IsUpper(command)); this.ControlPoint = PathParser.EmptyPoint;
					break;
				case 'Q': case 'q': this.QuadraticTo(commands[i], Char.IsUpper(command));
					break;
				// A T that does not follow Q, q, T or t clears ControlPoint first, so a control
				// point left by a cubic command is not carried into the quadratic.
				case 'T': case 't': if (i == 0 || "QqTt".IndexOf(commands[i - 1][0]) < 0) this.ControlPoint = PathParser.EmptyPoint; this.SmoothQuadraticTo(commands[i], Char.IsUpper(command));
					break;
				case 'C': case 'c': this.CubicTo(commands[i], Char.IsUpper(command));
					break;
				// Likewise an S not preceded by C, c, S or s clears ControlPoint, so the control
				// point stored by a quadratic command is not reused.
				case 'S': case 's': if (i == 0 || "CcSs".IndexOf(commands[i - 1][0]) < 0) this.ControlPoint = PathParser.EmptyPoint; this.SmoothCubicTo(commands[i], Char.IsUpper(command));
					break;
				case 'A': case 'a': this.ArcTo(commands[i], Char.IsUpper(command)); this.ControlPoint = PathParser.EmptyPoint;
					break;
				case 'Z': case 'z': this.ClosePath(); this.ControlPoint = PathParser.EmptyPoint;
					break;
				}
			} element.PathDescriptor = this.PathDescriptor;
			if (Path.Figures.Count > 0 ) {
				if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
					Path.Figures.Add(Figure);
			} if (Path.Figures.Count == 0 && Figure != null) Path.Figures.Add(Figure);
			return Path;
		}
		/// <summary>
		/// Applies the same sequence of LYV.K replacements that the array overload applies per
		/// command, but to one whole string. It then reapplies the regex replacement until its
		/// pattern stops matching, because one Regex.Replace pass can leave new matches in its
		/// output.
		/// </summary>
		internal static string Normalize(string value) {
			while (value.IndexOf(LYV.K(144)) > -1) { value = value.Replace(LYV.K(144), LYV.K(149)); }
			value = value.Replace(LYV.K(152), LYV.K(157));
			value = value.Replace(LYV.K(149), LYV.K(160));
			value = value.Replace(LYV.K(163), LYV.K(166));
			value = value.Replace(LYV.K(171), LYV.K(160));
			value = value.Replace(LYV.K(176), LYV.K(181));
			value = value.Replace(LYV.K(157), LYV.K(152));
			value = value.Replace(LYV.K(184), LYV.K(185)); value = value.Replace(LYV.K(187), LYV.K(188)); value = value.Replace(LYV.K(190), LYV.K(191));
			string pattern = LYV.K(193);
			Match match = Regex.Match(value, pattern);
			while (match.Success) {
				value = Regex.Replace(value, pattern, LYV.K(230));
				match = Regex.Match(value, pattern);
			} return value;
		}
		/// <summary>
		/// Works in two passes. The first rewrites each command's argument text in place, changing
		/// the caller's array; entries with no arguments, such as Z, are left alone. The second
		/// splits each entry on commas. For commands carrying more values than one segment needs,
		/// it emits one entry per segment, so handlers receive one segment's values per entry.
		/// </summary>
		internal static string[] Normalize(string[] commands) {
			string arguments;
			List<string> result;
			string[] output;
			int index, n;
			char command;
			string pattern;
			Match match;
			for (index = 0; index < commands.Length; index++) {
				command = commands[index][0]; arguments = commands[index].Remove(0, 1);
				arguments = arguments.Trim();
				if (arguments != "") {
					while (arguments.IndexOf(LYV.K(144)) > -1) { arguments = arguments.Replace(LYV.K(144), LYV.K(149)); }
					arguments = arguments.Replace(LYV.K(152), LYV.K(157));
					arguments = arguments.Replace(LYV.K(149), LYV.K(160));
					arguments = arguments.Replace(LYV.K(163), LYV.K(166));
					arguments = arguments.Replace(LYV.K(171), LYV.K(160));
					arguments = arguments.Replace(LYV.K(176), LYV.K(181));
					arguments = arguments.Replace(LYV.K(157), LYV.K(152));
					arguments = arguments.Replace(LYV.K(184), LYV.K(185)); arguments = arguments.Replace(LYV.K(187), LYV.K(188)); arguments = arguments.Replace(LYV.K(190), LYV.K(191));
					pattern = LYV.K(193);
					match = Regex.Match(arguments, pattern);
					while (match.Success) {
						arguments = Regex.Replace(arguments, pattern, LYV.K(230));
						match = Regex.Match(arguments, pattern);
					}
					// A leading comma is dropped so the command letter stays attached to the first
					// number; otherwise the comma split below would yield a bare letter and
					// parts[0] would become empty.
					if (arguments[0] == ',') { arguments = arguments.Remove(0, 1); }
					commands[index] = command.ToString() + arguments;
				}
			} result = new List<string>();
			for (index = 0; index < commands.Length; index++) {
				command = commands[index][0];
				// parts[0] holds the letter fused with the first value, as "L10" from "L10,20", so
				// removing one character leaves "10".
				string[] parts = commands[index].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				parts[0] = parts[0].Remove(0, 1);
				// Arcs take seven values per segment. With more than seven, parts.Length / 7
				// entries are built, each keeping the original letter. Integer division drops a
				// trailing incomplete set: 15 values give two arcs and the last value is ignored.
				// Seven or fewer values pass through unchanged, and ArcTo itself draws nothing for
				// fewer than seven.
				if (command == 'A' || command == 'a') {
					if (parts.Length > 7) {
						for (n = 0; n < parts.Length / 7; n++) {
							int offset = n * 7;
							StringBuilder builder = new StringBuilder();
							builder.Append(command.ToString());
							builder.Append(parts[offset]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 1]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 2]);
							builder.Append(LYV.K(160)); builder.Append(parts[offset + 3]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 4]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 5]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 6]);
							result.Add(builder.ToString());
						}
					} else {
						result.Add(commands[index]);
					}
				} if (command == 'C' || command == 'c') {
					if (parts.Length > 6) {
						for (n = 0; n < parts.Length / 6; n++) {
							int offset = n * 6;
							StringBuilder builder = new StringBuilder();
							builder.Append(command.ToString());
							builder.Append(parts[offset]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 1]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 2]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 3]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 4]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 5]);
							result.Add(builder.ToString());
						}
					} else {
						result.Add(commands[index]);
					}
				} if (command == 'S' || command == 's' || command == 'Q' || command == 'q') {
					if (parts.Length > 4) {
						for (n = 0; n < parts.Length / 4; n++) {
							int offset = n * 4;
							StringBuilder builder = new StringBuilder();
							builder.Append(command.ToString());
							builder.Append(parts[offset]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 1]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 2]);
							builder.Append(LYV.K(160)); builder.Append(parts[offset + 3]);
							result.Add(builder.ToString());
						}
					} else {
						result.Add(commands[index]);
					}
				} if (command == 'T' || command == 't' || command == 'L' || command == 'l') {
					if (parts.Length > 2) {
						for (n = 0; n < parts.Length / 2; n++) {
							int offset = n * 2;
							StringBuilder builder = new StringBuilder();
							builder.Append(command.ToString());
							builder.Append(parts[offset]);
							builder.Append(LYV.K(160));
							builder.Append(parts[offset + 1]);
							result.Add(builder.ToString());
						}
					} else {
						result.Add(commands[index]);
					}
				} if (command == 'M' || command == 'm') {

				if (parts.Length > 2) {
					for (n = 0; n < parts.Length / 2; n++) {
						int offset = n * 2;
						StringBuilder builder = new StringBuilder();
						if (offset > 0) {
							if (command == 'M')
								builder.Append(LYV.K(249));
							else builder.Append(LYV.K(252)); } else { builder.Append(command.ToString()); }
						builder.Append(parts[offset]);
						builder.Append(LYV.K(160));
						builder.Append(parts[offset + 1]);
						result.Add(builder.ToString());
					}
				} else {
					result.Add(commands[index]);
				}

				} if (command == 'H' || command == 'h' || command == 'V' || command == 'v') {
					if (parts.Length > 1) {
						for (n = 0; n < parts.Length; n++) {
							StringBuilder builder = new StringBuilder();
							builder.Append(command.ToString());
							builder.Append(parts[n]);
							result.Add(builder.ToString());
						}
					} else {
						result.Add(commands[index]);
					}
				} if (command == 'Z' || command == 'z') {
					result.Add(commands[index]);
				}
			} output = new string[result.Count];
			int k = 0;
			while (k < result.Count) {
				output[k] = result[k];
				k++;
			} return output;
		}
		/// <summary>
		/// Vector sum used to turn a relative coordinate into an absolute one by offsetting it from
		/// LastPoint.
		/// </summary>
		private Point Add(Point point, Point offset) {
			return CreatePoint(point.X + offset.X, point.Y + offset.Y);
		}
		/// <summary>
		/// Reads the first two comma-separated fields as x and y. The point replaces LastPoint when
		/// the command is absolute or WYV.V(LastPoint) holds; otherwise it is offset from it, so
		/// m10,5 at (20,20) moves to (30,25). The previous figure is committed to Path before a new
		/// one starts at this point, and startPoint and InitialPoint both record it for ClosePath.
		/// </summary>
		private void MoveTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string x = data.Split(new char[] { ',' })[0];
			string y = data.Split(new char[] { ',' })[1];
			Point point = CreatePoint(x, y);
			if (WYV.V(LastPoint) | isAbsolute) {
				LastPoint = point;
			} else {
				LastPoint = this.Add(point, LastPoint);
			} if (Path.Figures.Count > 0) { if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
					Path.Figures.Add(Figure); } if (Path.Figures.Count == 0 && Figure != null)
				Path.Figures.Add(Figure);
			Figure = new PathFigure();
			this.startPoint = LastPoint;
			Figure.StartPoint = LastPoint;
			InitialPoint = LastPoint;
		}
		/// <summary>
		/// Records the current and closing points as on-path nodes, then closes the figure with an
		/// explicit line back to startPoint; the line is skipped when the pen is already there, and
		/// PathFigure.IsClosed is not set. The figure is added to Path unless it is already last.
		/// LastPoint moves to InitialPoint, or to startPoint when no move has set InitialPoint.
		/// </summary>
		private void ClosePath() {
			Point closingPoint = InitialPoint.HasValue ? InitialPoint.Value : this.startPoint;
			PathDescriptor.Add(new PathNode(LastPoint, 1));
			PathDescriptor.Add(new PathNode(closingPoint, 1));
			if (LastPoint != startPoint) {
				Figure.Segments.Add(new LineSegment(startPoint, true));
			} if (Path.Figures.Count > 0) { if (!Path.Figures[Path.Figures.Count - 1].Equals(Figure))
					Path.Figures.Add(Figure); } if (Path.Figures.Count == 0)
				Path.Figures.Add(Figure);
			LastPoint = closingPoint;
		}
		/// <summary>
		/// The end is absolute or offset from LastPoint, so l5,-3 at (10,10) ends at (15,7). With
		/// no preceding move a figure is opened at the current point. When WYV.V(startPoint) holds,
		/// startPoint takes that point so a later Z has a target. Both ends are recorded with tag
		/// 1.
		/// </summary>
		private void LineTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string[] values = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string x = values[0];
			string y = values[1];
			Point end = isAbsolute ? CreatePoint(x, y) : this.Add(CreatePoint(x, y), LastPoint);
			if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new LineSegment(end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(lastPoint, 1));
			PathDescriptor.Add(new PathNode(end, 1));
			LastPoint = end;
		}
		/// <summary>
		/// Fills the missing coordinate from LastPoint: H30 at (10,20) ends at (30,20). The copied
		/// coordinate is formatted with the invariant culture, so its text does not depend on the
		/// current culture. Relative forms pair the given value with LYV.K(255) and offset the
		/// result from LastPoint.
		/// </summary>
		private void HorizontalVerticalLineTo(string data, bool isAbsolute) {
			string x, y;
			Point end, current;
			double coordinate;
			if (data[0] == 'H' || data[0] == 'h') {
				x = data.Remove(0, 1);
				current = this.LastPoint;
				coordinate = current.Y;
				y = coordinate.ToString(CultureInfo.InvariantCulture);
				end = isAbsolute ? CreatePoint(x, y) : this.Add(CreatePoint(x, LYV.K(255)), LastPoint);
			} else {
				current = this.LastPoint;
				coordinate = current.X;
				x = coordinate.ToString(CultureInfo.InvariantCulture);
				y = data.Remove(0, 1);
				end = isAbsolute ? CreatePoint(x, y) : this.Add(CreatePoint(LYV.K(255), y), LastPoint);
			} if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new LineSegment(end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(LastPoint, 1));
			PathDescriptor.Add(new PathNode(end, 1));
			LastPoint = end;
		}
		/// <summary>
		/// Reads the control point, then the end. In the relative form both are offset from the
		/// same LastPoint, not from each other. ControlPoint keeps the control so a following T can
		/// reflect it. Descriptor order is start (1), control (0), end (1).
		/// </summary>
		private void QuadraticTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string[] values = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string controlX = values[0];
			string controlY = values[1];
			ControlPoint = isAbsolute ? CreatePoint(controlX, controlY) : this.Add(CreatePoint(controlX, controlY), LastPoint);
			string endX = values[2];
			string endY = values[3];
			Point end = isAbsolute ? CreatePoint(endX, endY) : this.Add(CreatePoint(endX, endY), LastPoint);
			if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new QuadraticBezierSegment(controlPoint, end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(LastPoint, 1));
			PathDescriptor.Add(new PathNode(ControlPoint, 0));
			PathDescriptor.Add(new PathNode(end, 1));
			LastPoint = end;
		}
		/// <summary>
		/// The control point is ControlPoint mirrored through LastPoint, or LastPoint itself per
		/// the check below. It is stored back into ControlPoint so a chain of T commands keeps
		/// reflecting the previous curve's control.
		/// </summary>
		private void SmoothQuadraticTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string x = data.Split(new char[] { ',' })[0];
			string y = data.Split(new char[] { ',' })[1];
			Point end = isAbsolute ? CreatePoint(x, y) : this.Add(CreatePoint(x, y), LastPoint);
			Point control;
			// With no earlier quadratic control point, the current point is used as the control point.
			if (WYV.V(ControlPoint)) {
				control = LastPoint;
			} else {
				control = ReflectedControlPoint();
			} if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new QuadraticBezierSegment(control, end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(LastPoint, 1));
			PathDescriptor.Add(new PathNode(control, 0));
			PathDescriptor.Add(new PathNode(end, 1));
			ControlPoint = control;
			LastPoint = end;
		}
		/// <summary>
		/// Six values give the first control, second control and end, each offset from the same
		/// LastPoint when relative. The second control is left in ControlPoint as the point a
		/// following S mirrors. Descriptor entries are start (1), both controls (0) and end (1).
		/// </summary>
		private void CubicTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string[] values = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string firstX = values[0];
			string firstY = values[1];
			ControlPoint = isAbsolute ? CreatePoint(firstX, firstY) : this.Add(CreatePoint(firstX, firstY), LastPoint);
			string secondX = values[2];
			string secondY = values[3];
			Point secondControl = isAbsolute ? CreatePoint(secondX, secondY) : this.Add(CreatePoint(secondX, secondY), LastPoint);
			string endX = values[4];
			string endY = values[5];
			Point end = isAbsolute ? CreatePoint(endX, endY) : this.Add(CreatePoint(endX, endY), LastPoint);
			if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new BezierSegment(controlPoint, secondControl, end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(lastPoint, 1));
			PathDescriptor.Add(new PathNode(ControlPoint, 0));
			PathDescriptor.Add(new PathNode(secondControl, 0));
			PathDescriptor.Add(new PathNode(end, 1));
			ControlPoint = secondControl;
			LastPoint = end;
		}
		/// <summary>
		/// In S the first value pair is the second control and the second pair is the end. The
		/// first control is ControlPoint mirrored through LastPoint, or LastPoint itself when
		/// WYV.V(ControlPoint) holds.
		/// </summary>
		private void SmoothCubicTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string[] values = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			string endX = values[2];
			string endY = values[3];
			Point end = isAbsolute ? CreatePoint(endX, endY) : this.Add(CreatePoint(endX, endY), LastPoint);
			string secondX = values[0];
			string secondY = values[1];
			Point secondControl = isAbsolute ? CreatePoint(secondX, secondY) : this.Add(CreatePoint(secondX, secondY), LastPoint);
			Point firstControl;
			if (WYV.V(ControlPoint)) {
				firstControl = LastPoint;
			} else {
				firstControl = ReflectedControlPoint();
			} if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new BezierSegment(firstControl, secondControl, end, true));
			if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
			PathDescriptor.Add(new PathNode(lastPoint, 1));
			PathDescriptor.Add(new PathNode(firstControl, 0));
			PathDescriptor.Add(new PathNode(secondControl, 0));
			PathDescriptor.Add(new PathNode(end, 1));
			ControlPoint = secondControl;
			LastPoint = end;
		}
		/// <summary>
		/// Converts an SVG endpoint arc (radii, rotation, large-arc and sweep flags, end point) to
		/// center form and draws it through AddBezier as cubic Béziers, each spanning at most a
		/// quarter turn. A flag counts as set only when its text equals LYV.K(258).
		/// </summary>
		private void ArcTo(string data, bool isAbsolute) {
			data = data.Remove(0, 1);
			string[] values = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			// With fewer than seven values the path and LastPoint are left untouched.
			if (values.Length < 7)
				return;
			double radiusX = NYV.K(values[0]);
			double radiusY = NYV.K(values[1]);
			double endX = NYV.K(values[5]);
			double endY = NYV.K(values[6]);
			if (!isAbsolute) {
				Point end = Add(CreatePoint(endX, endY), LastPoint);
				endX = end.X;
				endY = end.Y;
			}
			double rotation = NYV.K(values[2]);
			bool largeArc = values[3] == LYV.K(258);
			bool sweep = values[4] == LYV.K(258);
			double startX = LastPoint.X;
			double startY = LastPoint.Y;
			// An arc whose start and end are the same is drawn as a line to that point; LastPoint
			// is not updated on this path, where the pen is already at the end.
			if (startX == endX && startY == endY) {
				if (Figure == null) {
					Figure = new PathFigure(); Figure.StartPoint = LastPoint;
				} Figure.Segments.Add(new LineSegment(new Point(endX, endY), true));
				if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
				return;
			} if (radiusX == 0 || radiusY == 0) {
				if (Figure == null) {
					Figure = new PathFigure(); Figure.StartPoint = LastPoint;
				} Figure.Segments.Add(new LineSegment(new Point(endX, endY), true));
				if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
				LastPoint = CreatePoint(endX, endY);
				return;
			} if (radiusX < 0)
				radiusX = -radiusX;
			if (radiusY < 0)
				radiusY = -radiusY;
			// 0.017453292519944444 is pi/180, turning the rotation from degrees to radians.
			double sin = System.Math.Sin(rotation * 0.017453292519944444);
			double cos = System.Math.Cos(rotation * 0.017453292519944444);
			// (x1, y1) is half the vector from end to start, rotated into the ellipse's own axes;
			// the center is solved for in this frame.
			double x1 = cos * (startX - endX) / 2 + sin * (startY - endY) / 2;
			double y1 = -sin * (startX - endX) / 2 + cos * (startY - endY) / 2;
			double radicand = radiusX * radiusX * radiusY * radiusY - radiusX * radiusX * y1 * y1 - radiusY * radiusY * x1 * x1;
			double factor;
			// A negative radicand means the radii are too small for the ellipse to pass through
			// both points.
			if (radicand < 0) {
				// scale equals sqrt(x1²/rx² + y1²/ry²), which just lets the ellipse reach both
				// points, with its center at the chord midpoint (factor 0). Example: radii 1,
				// start (0,0), end (4,0), no rotation: x1 = -2, y1 = 0, radicand = -3 and scale =
				// 2. The radii become 2 and the center (2,0).
				double scale = System.Math.Sqrt(1 - radicand / (radiusX * radiusX * radiusY * radiusY));
				radiusX *= scale;
				radiusY *= scale;
				factor = 0;
			} else {
				// Of the two possible centers, the sign picks the one matching the flags: negative
				// when large-arc and sweep agree.
				factor = (largeArc == sweep ? -1 : 1) * System.Math.Sqrt(radicand / (radiusX * radiusX * y1 * y1 + radiusY * radiusY * x1 * x1));
			}
			double centerX1 = factor * radiusX * y1 / radiusY;
			double centerY1 = -factor * radiusY * x1 / radiusX;
			// Rotates the center back out of the ellipse frame and shifts it to the chord
			// midpoint.
			double centerX = cos * centerX1 - sin * centerY1 + (startX + endX) / 2;
			double centerY = sin * centerX1 + cos * centerY1 + (startY + endY) / 2;
			// theta is the start angle on the unit circle; delta is the angle swept from the start
			// to the mirrored point (-x1, -y1), which is the end in this frame.
			double theta = AngleBetween(1, 0, (x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY);
			double delta = AngleBetween((x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY, (-x1 - centerX1) / radiusX, (-y1 - centerY1) / radiusY);
			// AngleBetween returns a value in [0, 2π), so with sweep off delta becomes the
			// equivalent negative sweep.
			if (!sweep && delta > 0)
				delta -= 6.28318530718;
			else if (sweep && delta < 0)
				delta += 6.28318530718;
			// Pieces of at most pi/2 each: a delta of 3.0 radians gives ceil(1.91) = 2 pieces of
			// 1.5 radians.
			int segments = (int)System.Math.Ceiling(System.Math.Abs(delta / 1.570796326795));
			double step = delta / segments;
			// alpha equals 4/3·tan(step/4), the control-arm length used to approximate an arc
			// piece with a cubic; for a quarter turn it is about 0.5523.
			double alpha = 2.6666666666666665 * System.Math.Sin(step / 4) * System.Math.Sin(step / 4) / System.Math.Sin(step / 2);
			for (int s = 0; s < segments; s++) {
				double cosTheta = System.Math.Cos(theta);
				double sinTheta = System.Math.Sin(theta);
				double nextTheta = theta + step;
				double cosNext = System.Math.Cos(theta + step);
				double sinNext = System.Math.Sin(nextTheta);
				// (pointX, pointY) is the ellipse point at nextTheta. The derivative vectors at
				// both ends, scaled by alpha, place the two control points along the tangents.
				double pointX = cos * radiusX * cosNext - sin * radiusY * sinNext + centerX;
				double pointY = sin * radiusX * cosNext + cos * radiusY * sinNext + centerY;
				double startDX = alpha * (-cos * radiusX * sinTheta - sin * radiusY * cosTheta);
				double startDY = alpha * (-sin * radiusX * sinTheta + cos * radiusY * cosTheta);
				double endDX = alpha * (cos * radiusX * sinNext + sin * radiusY * cosNext);
				double endDY = alpha * (sin * radiusX * sinNext - cos * radiusY * cosNext);
				// Descriptor entries are written for the first piece and for the last piece; with
				// one piece both blocks run for it.
				if (s == 0) {
					if (WYV.V(this.startPoint)) { this.startPoint = LastPoint; }
					PathDescriptor.Add(new PathNode(LastPoint, 1));
					PathDescriptor.Add(new PathNode(new Point(startX + startDX, startY + startDY), 0));
					PathDescriptor.Add(new PathNode(new Point(pointX + endDX, pointY + endDY), 0));
					PathDescriptor.Add(new PathNode(new Point(pointX, pointY), 0));
				} if (s == segments - 1) {
					PathDescriptor.Add(new PathNode(LastPoint, 0));
					PathDescriptor.Add(new PathNode(new Point(startX + startDX, startY + startDY), 0));
					PathDescriptor.Add(new PathNode(new Point(pointX + endDX, pointY + endDY), 0));
					PathDescriptor.Add(new PathNode(new Point(pointX, pointY), 1));
				} AddBezier(pointX, pointY, startX + startDX, startY + startDY, pointX + endDX, pointY + endDY);
				// Advances the angle and moves the start to this piece's end, which AddBezier has
				// also stored in LastPoint.
				theta = nextTheta; startX = pointX; startY = pointY;
			}
		}
		/// <summary>
		/// Takes the end first, then both controls. Opens a figure at LastPoint if none exists, and
		/// advances LastPoint so the next piece or command continues from the end.
		/// </summary>
		private void AddBezier(double endX, double endY, double control1X, double control1Y, double control2X, double control2Y) {
			if (Figure == null) {
				Figure = new PathFigure(); Figure.StartPoint = LastPoint;
			} Figure.Segments.Add(new BezierSegment(new Point(control1X, control1Y), new Point(control2X, control2Y), new Point(endX, endY), true));
			LastPoint = CreatePoint(endX, endY);
		}
		/// <summary>
		/// Angle from the first vector to the second, normalized to [0, 2π): from (1,0) to (0,-1)
		/// the atan2 angles are 0 and -π/2, giving 2π - π/2 = 3π/2.
		/// </summary>
		private double AngleBetween(double x1, double y1, double x2, double y2) {
			double first = System.Math.Atan2(y1, x1);
			double second = System.Math.Atan2(y2, x2);
			if (second >= first) {
				return second - first;
			} else {
				return 6.28318530718 - (first - second);
			}
		}
		/// <summary>
		/// Mirrors ControlPoint through LastPoint: control (6,8) and current point (10,10) give
		/// (14,12).
		/// </summary>
		private Point ReflectedControlPoint() {
			return new Point(LastPoint.X + (LastPoint.X - ControlPoint.X), LastPoint.Y + (LastPoint.Y - ControlPoint.Y));
		}
		private Point CreatePoint(string x, string y) {
			return new Point(NYV.W(x), NYV.W(y));
		}
		private Point CreatePoint(double x, double y) {
			return new Point(x, y);
		}
		public Point LastPoint { get { return lastPoint; } set { lastPoint = this.CreatePoint(value.X, value.Y); } }
		public Point ControlPoint { get { return controlPoint; } set { controlPoint = value; } }
		/// <summary>
		/// Null until the first move; ClosePath then falls back to startPoint.
		/// </summary>
		public Point? InitialPoint { get { return initialPoint; } set { initialPoint = value.HasValue ? this.CreatePoint(value.Value.X, value.Value.Y) : (Point?)null; } }
		public PathGeometry Path { get { return path; } set { path = value; } }
		public PathFigure Figure { get { return figure; } set { figure = value; } }
		public ArrayList PathDescriptor { get { return descriptor; } set { descriptor = value; } }
		/// <summary>
		/// EmptyPoint has NaN coordinates; startPoint and controlPoint begin with it.
		/// </summary>
		static Point EmptyPoint = new Point(double.NaN, double.NaN);
		Point startPoint;
		Point lastPoint;
		Point? initialPoint;
		Point controlPoint = EmptyPoint;
		PathGeometry path;
		PathFigure figure;
		ArrayList descriptor;
	}
}
