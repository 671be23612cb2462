/*
 * Turns SVG transform attribute text into a list of command entries on an element and folds that
 * list into a WPF Matrix. ParseTransform splits the text into one piece per keyword. It first
 * copies the container's entries, then adds entries of the form {name, parsed values, whether the
 * element is an SvgContainer}, so outer transforms come first in the list. GetTransform walks the
 * list, optionally filtering by that container flag, and prepends each command. For
 * 'translate(10,0) scale(2)' the point (1,0) is scaled to (2,0) and then moved to (12,0), as SVG
 * composes them. ApplyTransform hands the result to the element's path.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Windows.Media;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Provides methods for parsing SvgElement transformations.
	/// </summary>
	class TransformParser
	{
		/// <summary>
		/// The element whose TransformCommands list this parser fills.
		/// </summary>
		private SvgElement svgElement;

		/// <summary>
		/// Initializes a new instance of the TransformParser class and initializes
		/// the element's list of transform commands.
		/// </summary>
		/// <param name="element">SvgElement to parse transforms for.</param>
		public TransformParser(SvgElement element)
		{
			svgElement = element;
			// Any commands already on the element are discarded, so the parser must be built
			// before parsing.
			svgElement.TransformCommands = new ArrayList();
		}

		/// <summary>
		/// With getContainerTransform false, entries flagged as container entries are left out;
		/// with getContainerOnly true, only those are used; (true, false) uses every entry. An
		/// empty list gives the identity matrix.
		/// </summary>
		public static Matrix GetTransform(SvgElement svgElement, bool getContainerTransform, bool getContainerOnly)
		{
			var m = new Matrix();

			foreach (object[] objects in svgElement.TransformCommands)
			{
				if (getContainerTransform || !(bool)objects[2])
				{
					if (!getContainerOnly || (bool)objects[2])
					{
						// Prepending makes each later entry act on points before the entries
						// already folded in.
						if (objects[0].ToString() == "matrix")
						{
							m.Prepend((Matrix)objects[1]);
						}
						else if (objects[0].ToString() == "translate")
						{
							var data = (float[])objects[1];
							m.TranslatePrepend(data[0], data[1]);
						}
						else if (objects[0].ToString() == "scale")
						{
							var data = (float[])objects[1];
							m.ScalePrepend(data[0], data[1]);
						}
						else if (objects[0].ToString() == "skewX")
						{
							// Skew entries hold a boxed float, converted to the angle in degrees
							// that SkewPrepend expects.
							var data = Convert.ToDouble(objects[1]);
							m.SkewPrepend(data, 0);
						}
						else if (objects[0].ToString() == "skewY")
						{
							var data = Convert.ToDouble(objects[1]);
							m.SkewPrepend(0, data);
						}
						else if (objects[0].ToString() == "rotate")
						{
							var data = (float[])objects[1];
							// One value rotates about the origin; otherwise the second and third
							// values are the centre.
							if (data.Length == 1)
							{
								m.RotateAtPrepend(data[0], 0, 0);
							}
							else
							{
								m.RotateAtPrepend(data[0], data[1], data[2]);
							}
						}
					}
				}
			}
			return m;
		}

		/// <summary>
		/// Replaces any transform already on the element's path; an element without a path is left
		/// alone.
		/// </summary>
		public static void ApplyTransform(Matrix m, SvgElement svgElement)
		{

			if (svgElement.Path != null) svgElement.Path.Transform = new MatrixTransform(m);

			

		}
		
		/// <summary>
		/// Uses the full transform, container entries included.
		/// </summary>
		public void ApplyTransform()
		{

			var m = GetTransform(svgElement, true, false);

			if (m != Matrix.Identity) Console.WriteLine("Not Identity");

			if (svgElement.Path != null) svgElement.Path.Transform = new MatrixTransform(m);

		}

		public static Pen ApplyPenTransform(SvgElement svgElement, Pen pen)
		{
			return pen;
		}


		public static Pen ApplyPenTransform(Matrix matrix, Pen pen)
		{
			return pen;
		}
	
		
		/// <summary>
		/// Parses an SvgElement transformation string and creates a set of transform commands.
		/// </summary>
		/// <param name="transformString">A String object with transformation string in it.</param>
		public void ParseTransform(string transformString)
		{
			// Nothing is parsed when the element has no attributes.
			if (svgElement.Attributes != null)
			{
				StringBuilder transformBuilder = new StringBuilder(transformString);

				// Line breaks are dropped so keywords split across lines still match.
				transformBuilder.Replace("\n", "");
				transformBuilder.Replace("\r", "");

				string[] transformsLow = new String[] {"matrix", "translate", "scale", "rotate", "skewX",  "skewY"};

				// A colon is put before each keyword and the text split on colons, so
				// 'translate(10,20) rotate(45)' becomes 'translate(10,20) ' and 'rotate(45)'; any
				// text before the first keyword forms a piece that matches no keyword.
				foreach (string transform in transformsLow)
				{
					transformBuilder.Replace(transform, ":" + transform);
				}

				String[] parsedCommands = transformBuilder.ToString().Split(new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);

				// The container's entries go first, so its transforms wrap this element's own;
				// they keep the container flag they were given when parsed.
				if (svgElement.Container != null && svgElement.Container.TransformCommands != null)
				{
					svgElement.TransformCommands.AddRange(svgElement.Container.TransformCommands);
				}

				// Each piece is checked against every keyword and adds one entry per keyword it
				// contains, flagged with whether this element is an SvgContainer.
				foreach (string command in parsedCommands)
				{
					if (command.Contains("matrix"))
					{
						svgElement.TransformCommands.Add(new object[]{"matrix", ParseMatrixCommand(command), svgElement is SvgContainer});
					}

					if (command.Contains("translate"))
					{
						svgElement.TransformCommands.Add(new object[]{"translate", ParseTranslateCommand(command), svgElement is SvgContainer});
					}

					if (command.Contains("scale"))
					{
						svgElement.TransformCommands.Add(new object[]{"scale", ParseScaleCommand(command), svgElement is SvgContainer});
					}

					if (command.Contains("rotate"))
					{
						svgElement.TransformCommands.Add(new object[]{"rotate", ParseRotateCommand(command), svgElement is SvgContainer});
					}

					if (command.Contains("skewX"))
					{
						svgElement.TransformCommands.Add(new object[]{"skewX", ParseSkewXCommand(command), svgElement is SvgContainer});
					}

					if (command.Contains("skewY"))
					{
						svgElement.TransformCommands.Add(new object[]{"skewY", ParseSkewYCommand(command), svgElement is SvgContainer});
					}
				}
			}
		}

		/// <summary>
		/// Works like the overload above, except that the container's entries are copied only when
		/// getContainerTransform is true and the container is not the root Svg element.
		/// </summary>
		public void ParseTransform(string transformString, bool getContainerTransform)
		{
			if (svgElement.Attributes != null)
			{
				StringBuilder transformBuilder = new StringBuilder(transformString);

				transformBuilder.Replace("\n", "");
				transformBuilder.Replace("\r", "");

				string[] transformsLow = new String[] {"matrix", "translate", "scale", "rotate", "skewX",  "skewY"};

				foreach (string transform in transformsLow)
				{
					transformBuilder.Replace(transform, ":" + transform);
				}

				String[] parsedCommands = transformBuilder.ToString().Split(new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);

				if (getContainerTransform &&
					svgElement.Container != null &&
					!(svgElement.Container is Svg) &&
					svgElement.Container.TransformCommands != null)
				{
					svgElement.TransformCommands.AddRange(svgElement.Container.TransformCommands);
				}

				foreach (string command in parsedCommands)
				{
						if (command.Contains("matrix"))
						{
							svgElement.TransformCommands.Add(new object[] { "matrix", ParseMatrixCommand(command), svgElement is SvgContainer });
						}

						if (command.Contains("translate"))
						{
							svgElement.TransformCommands.Add(new object[] { "translate", ParseTranslateCommand(command), svgElement is SvgContainer });
						}

						if (command.Contains("scale"))
						{
							svgElement.TransformCommands.Add(new object[] { "scale", ParseScaleCommand(command), svgElement is SvgContainer });
						}

						if (command.Contains("rotate"))
						{
							svgElement.TransformCommands.Add(new object[] { "rotate", ParseRotateCommand(command), svgElement is SvgContainer });
						}

						if (command.Contains("skewX"))
						{
							svgElement.TransformCommands.Add(new object[] { "skewX", ParseSkewXCommand(command), svgElement is SvgContainer });
						}

						if (command.Contains("skewY"))
						{
							svgElement.TransformCommands.Add(new object[] { "skewY", ParseSkewYCommand(command), svgElement is SvgContainer });
						}
				}
			}
		}

		private Matrix ParseMatrixCommand(string command)
		{
			// Trimming removes the separator left at the end of a piece; without it
			// 'translate(10,20) ' would be cut to '10,20)'. Substring then drops 'matrix(' and the
			// closing bracket: 'matrix(1,0,0,1,5,6)' of length 19 gives '1,0,0,1,5,6'.
			command = command.Trim(new char[] {' ', ','});
			String parameters = PathParser.Normalize(command.Substring(7, command.Length - 8));

			String[] dataParts = parameters.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

			// The six values map in SVG order a to f onto M11, M12, M21, M22, OffsetX and OffsetY,
			// and fewer than six throws. Invariant culture makes '.' the decimal separator.
			var	result = new Matrix( Convert.ToSingle(dataParts[0], CultureInfo.InvariantCulture), 
									Convert.ToSingle(dataParts[1], CultureInfo.InvariantCulture),
									Convert.ToSingle(dataParts[2], CultureInfo.InvariantCulture),	
									Convert.ToSingle(dataParts[3], CultureInfo.InvariantCulture),	
									Convert.ToSingle(dataParts[4], CultureInfo.InvariantCulture),	
									Convert.ToSingle(dataParts[5], CultureInfo.InvariantCulture));

			return result;
		}

		private float[] ParseTranslateCommand(string command)
		{
			command = command.Trim(new char[] {' ', ','});
			// 'translate(' is 10 characters, and the extra character removed is the closing
			// bracket.
			String parameters = PathParser.Normalize(command.Substring(10, command.Length - 11));

			String[] dataParts = parameters.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

			float x = Convert.ToSingle(dataParts[0], CultureInfo.InvariantCulture);
			
			float y = 0;

			// A single value moves along x only, so "translate(5)" yields (5, 0).
			if (dataParts.Length == 1)
			{
				y = 0;
			}
			else
			{
				y = Convert.ToSingle(dataParts[1], CultureInfo.InvariantCulture);
			}

			return new float[] {x, y};
		}

		private float[] ParseScaleCommand(string command)
		{
			command = command.Trim(new char[] {' ', ','});
			String parameters = PathParser.Normalize(command.Substring(6, command.Length - 7));

			String[] dataParts = parameters.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

			float x = Convert.ToSingle(dataParts[0], CultureInfo.InvariantCulture);
			
			float y = 0;

			// A single value scales uniformly, so 'scale(2)' yields (2, 2).
			if (dataParts.Length == 1)
			{
				y = x;
			}
			else
			{
				y = Convert.ToSingle(dataParts[1], CultureInfo.InvariantCulture);
			}

			return new float[] {x, y};
		}

		private float[] ParseRotateCommand(string command)
		{
			command = command.Trim(new char[] {' ', ','});
			String parameters = PathParser.Normalize(command.Substring(7, command.Length - 8));

			String[] dataParts = parameters.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

			// The array is as long as the value count: one value means an angle only, otherwise
			// angle, centre x and centre y are read.
			float[] data = new float[dataParts.Length];

			data[0] = Convert.ToSingle(dataParts[0], CultureInfo.InvariantCulture);

			if (data.Length > 1)
			{
				data[1] = Convert.ToSingle(dataParts[1], CultureInfo.InvariantCulture);
				data[2] = Convert.ToSingle(dataParts[2], CultureInfo.InvariantCulture);
			}

			return data;
		}

		private float ParseSkewXCommand(string command)
		{
			command = command.Trim(new char[] {' ', ','});
			// Takes a single angle value; 'skewX(' is 6 characters long.
			String parameters = PathParser.Normalize(command.Substring(6, command.Length - 7));

			return Convert.ToSingle(parameters, CultureInfo.InvariantCulture);
		}

		private float ParseSkewYCommand(string command)
		{
			command = command.Trim(new char[] {' ', ','});
			// Same layout as skewX, since 'skewY(' is also 6 characters.
			String parameters = PathParser.Normalize(command.Substring(6, command.Length - 7));

			return Convert.ToSingle(parameters, CultureInfo.InvariantCulture);
		}

	}
}
