/*
 * Turns SVG-style transform text into an ordered list of commands stored on an SvgElement, then
 * folds that list into a WPF Matrix for the element's path or for a pen. A parser instance wraps
 * one element, and building it clears that element's command list. ParseTransform then appends any
 * inherited container commands, followed by the element's own commands. Each command is an object
 * array of name, parsed argument and a flag that is true when the element is an SvgContainer.
 * GetMatrix reads this shared list back, optionally filtering on the flag, and ApplyTransform or
 * TransformPen put the resulting matrix to use.
 */
using System;
using System.Collections;
using System.Windows.Media;
using System.Text;

namespace A
{
    internal class TransformParser
    {
        /// <summary>
        /// The one element that the instance methods read and fill; ParseTransform appends to its
        /// TransformCommands and ApplyTransform writes to its Path.
        /// </summary>
        private IxvoTran.Svg.SvgElement element;

        public TransformParser(IxvoTran.Svg.SvgElement element)
        {
            this.element = element;
            // Replacing the list drops any commands the element already had, so a parser must be
            // built before parsing, and a second parser on the same element wipes it again.
            this.element.TransformCommands = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each command is prepended in list order, so the last command in the list is applied to
        /// points first. Because inherited container commands come before the element's own, the
        /// element's own transforms act first and the parent's act after them. The first flag skips
        /// commands marked as container commands; the second keeps only those.
        /// </summary>
        public static Matrix GetMatrix(IxvoTran.Svg.SvgElement element, bool includeContainerCommands, bool containerCommandsOnly)
        {
            Matrix matrix = new Matrix();
            foreach (Object[] command in element.TransformCommands)
            {

                if (!includeContainerCommands)
                {
                    // Index 2 holds the boxed bool set at parse time: true when the parsing
                    // element was an SvgContainer.
                    if ((bool)command[2])
                        continue;
                }
                if (!containerCommandsOnly || (bool)command[2])
                {
                    if (command[0].ToString() == "matrix")
                    {
                        matrix.Prepend((Matrix)command[1]);
                    }
                    else if (command[0].ToString() == "translate")
                    {
                        float[] translation = (float[])command[1];
                        matrix.TranslatePrepend(translation[0], translation[1]);
                    }
                    else if (command[0].ToString() == "scale")
                    {
                        float[] scale = (float[])command[1];
                        matrix.ScalePrepend((double)scale[0], (double)scale[1]);

                    }
                    else if (command[0].ToString() == "skewX")
                    {
                        // The argument was stored as a boxed float, so it must be unboxed as float
                        // before widening; unboxing straight to double would throw.
                        double skewXAngle = (float)command[1];
                        // Math.Tan of the IWC.J result is passed as the X skew with zero Y skew;
                        // skewY below mirrors this with the axes swapped.
                        matrix.SkewPrepend(Convert.ToSingle(Math.Tan(IWC.J(skewXAngle))), 0);

                    }
                    else if (command[0].ToString() == "skewY")
                    {
                        double skewYAngle = (float)command[1];
                        matrix.SkewPrepend(0, Convert.ToSingle(Math.Tan(IWC.J(skewYAngle))));

                    }
                    else if (command[0].ToString() == "rotate")
                    {
                        float[] rotation = (float[])command[1];

                        // One value means an angle about the origin; otherwise the values are
                        // angle, centre x and centre y.
                        if (rotation.Length == 1)
                        {
                            matrix.RotateAtPrepend(rotation[0], 0, 0);
                        }
                        else
                        {
                            matrix.RotateAtPrepend(rotation[0], rotation[1], rotation[2]);
                        }
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// Unlike the instance overload, this takes a ready matrix and sets the path's transform
        /// only when the element has a path.
        /// </summary>
        public static void ApplyTransform(Matrix matrix, IxvoTran.Svg.SvgElement element)
        {
            if (element.Path != null)
            {
                element.Path.Transform = new MatrixTransform(matrix);
            }
        }

        public void ApplyTransform()
        {
            // Includes both the element's own commands and the inherited container commands.
            Matrix matrix = GetMatrix(element, true, false);

            if (matrix != Matrix.Identity)
            {
                Console.WriteLine("Found transform.");
            }

            if (element.Path != null)
            {
                element.Path.Transform = new MatrixTransform(matrix);
            }
        }

        /// <summary>
        /// Changes the pen in place and returns the same pen. Nothing happens when the element has
        /// no commands or the pen has zero thickness. With NonScalingStroke the element's
        /// transforms are left out and only the thickness scaling below is used.
        /// </summary>
        public static Pen TransformPen(IxvoTran.Svg.SvgElement element, Pen pen)
        {
            if (element.TransformCommands.Count > 0)
            {
                if (pen.Thickness != 0)
                {
                    Matrix matrix = new Matrix();
                    if (!element.NonScalingStroke)
                    {
                        matrix = TransformParser.GetMatrix(element, true,false);
                    }
                    // Half the original thickness moves into the matrix and the thickness is set
                    // to 2. For example, thickness 6 becomes a 3x scale and thickness 2, so 2
                    // times 3 gives back 6.
                    matrix.ScalePrepend(pen.Thickness / 2, pen.Thickness / 2);
                    pen.Thickness = 2;

                    pen.Brush.Transform = new MatrixTransform(matrix);
                }
            }

            return pen;
        }

        public static Pen TransformPen(Matrix matrix, Pen pen)
        {
            if (pen.Thickness != 0)
            {
                // Matrix is a struct, so the caller's copy is unchanged. Scale appends the scaling
                // after the matrix, whereas the element overload prepends it.
                matrix.Scale(pen.Thickness / 2, pen.Thickness / 2);
                pen.Thickness = 2;

                pen.Brush.Transform = new MatrixTransform(matrix);
            }

            return pen;
        }

        /// <summary>
        /// Does nothing when the element has no Attributes. Calling it again on the same parser
        /// appends a second set of commands, because the list is cleared only in the constructor.
        /// </summary>
        public void ParseTransform(string value)
        {
            if (this.element.Attributes != null)
            {
                string text = value;
                System.Text.StringBuilder builder = new StringBuilder(text);
                // Spaces and commas are removed before the keywords are marked, so the text passed
                // on to ZUC.V in the Parse helpers holds no commas.
                builder.Replace(" ", "");
                builder.Replace(",", "");
                foreach (string name in new string[] { "matrix", "translate", "scale", "rotate", "skewX", "skewY"})
                {
                    // Each keyword gets a one-character "§" prefix. The Parse helpers rely on
                    // this: their Substring offsets equal the keyword length plus one.
                    builder.Replace(name, "§" + name);
                }
                string normalized = builder.ToString();

                string[] parts;

                //split by ":"
                parts = normalized.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                if (this.element.Container != null)
                {
                    if (this.element.Container.TransformCommands != null)
                    {
                        //add the parent transforms in this case
                        this.element.TransformCommands.AddRange(this.element.Container.TransformCommands);
                    }
                }

                // Every part is tested against every keyword on its own, so a part containing
                // several keywords adds one command per keyword found, in the fixed order matrix,
                // translate, scale, rotate, skewX, skewY.
                foreach (string part in parts)
                {
                    if (part.Contains("matrix"))
                    {
                        this.element.TransformCommands.Add(new object[] { "matrix", ParseMatrix(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("translate"))
                    {
                        this.element.TransformCommands.Add(new object[] { "translate", ParseTranslate(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("scale"))
                    {
                        this.element.TransformCommands.Add(new object[] { "scale", ParseScale(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("rotate"))
                    {
                        this.element.TransformCommands.Add(new object[] { "rotate", ParseRotate(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("skewX"))
                    {
                        this.element.TransformCommands.Add(new object[] { "skewX", ParseSkewX(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("skewY"))
                    {
                        this.element.TransformCommands.Add(new object[] { "skewY", ParseSkewY(part), this.element is IxvoTran.Svg.SvgContainer });
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, except that inheriting is optional and is skipped when the
        /// container is an IxvoTran.Svg.Svg.
        /// </summary>
        public void ParseTransform(string value, bool inheritContainerTransforms)
        {
            if (this.element.Attributes != null)
            {
                string text = value;
                System.Text.StringBuilder builder = new StringBuilder(text);
                builder.Replace(" ", "");
                builder.Replace(",", "");
                foreach (string name in new string[] { "matrix", "translate", "scale", "rotate", "skewX", "skewY" })
                {
                    builder.Replace(name, "§" + name);
                }
                string normalized = builder.ToString();

                string[] parts;

                //split by ":"
                parts = normalized.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                if (inheritContainerTransforms)
                {
                    if (this.element.Container != null)
                    {
                        if (!(this.element.Container is IxvoTran.Svg.Svg))
                        {
                            if (this.element.Container.TransformCommands != null)
                            {
                                //add the parent transforms in this case
                                this.element.TransformCommands.AddRange(this.element.Container.TransformCommands);
                            }
                        }
                    }
                }

                foreach (string part in parts)
                {
                    if (part.Contains("matrix"))
                    {
                        this.element.TransformCommands.Add(new object[] { "matrix", ParseMatrix(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("translate"))
                    {
                        this.element.TransformCommands.Add(new object[] { "translate", ParseTranslate(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("scale"))
                    {
                        this.element.TransformCommands.Add(new object[] { "scale", ParseScale(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("rotate"))
                    {
                        this.element.TransformCommands.Add(new object[] { "rotate", ParseRotate(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("skewX"))
                    {
                        this.element.TransformCommands.Add(new object[] { "skewX", ParseSkewX(part), this.element is IxvoTran.Svg.SvgContainer });
                    }

                    if (part.Contains("skewY"))
                    {
                        this.element.TransformCommands.Add(new object[] { "skewY", ParseSkewY(part), this.element is IxvoTran.Svg.SvgContainer });
                    }
                }
            }
        }

        private Matrix ParseMatrix(string part)
        {
            part = part.Trim(new char[]{' ', ','});
            // Skips the first seven characters, which are "§matrix", and drops the last character.
            // A part shorter than eight characters makes Substring throw.
            string text = ZUC.V(part.Substring(7,part.Length - 8));
            string[] values = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Needs at least six values; fewer throw IndexOutOfRangeException, and any extra
            // values are ignored.
            Matrix result = new Matrix(
                NWC.K(values[0]),
                NWC.K(values[1]),
                NWC.K(values[2]),
                NWC.K(values[3]),
                NWC.K(values[4]),
                NWC.K(values[5]));
            return result;
        }

        private float[] ParseTranslate(string part)
        {
            part = part.Trim(new char[] { ' ', ',' });
            // Offset 10 matches "§translate".
            string text = ZUC.V(part.Substring(10,part.Length - 11));
            string[] values = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            float x = NWC.K(values[0]);
            float y = 0;
            // A single value is used for both axes, so a value of 5 gives {5, 5}.
            if (values.Length == 1)
            {
                y = x;
            }
            else
            {
                y = NWC.K(values[1]);
            }

            float[] result = new float[] { x, y };
            return result;
        }

        private float[] ParseScale(string part)
        {
            part = part.Trim(new char[] { ' ', ',' });
            // Offset 6 matches "§scale". As with translate, one value scales both axes uniformly,
            // so a value of 2 gives {2, 2}.
            string text = ZUC.V(part.Substring(6,part.Length - 7));
            string[] values = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            float x = NWC.K(values[0]);
            float y = 0;
            if (values.Length == 1)
            {
                y = x;
            }
            else
            {
                y = NWC.K(values[1]);
            }

            float[] result = new float[] { x, y };
            return result;
        }

        private float[] ParseRotate(string part)
        {
            part = part.Trim(new char[] { ' ', ',' });
            string text = ZUC.V(part.Substring(7,part.Length - 8));
            string[] values = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // The array length follows the value count. With more than one value, indexes 1 and 2
            // are both read, so exactly two values throw, and a fourth slot would stay 0 and be
            // ignored by GetMatrix.
            float[] result = new float[values.Length];
            result[0] = NWC.K(values[0]);
            if (result.Length > 1)
            {
                result[1] = NWC.K(values[1]);
                result[2] = NWC.K(values[2]);
            }

            return result;
        }

        private float ParseSkewX(string part)
        {
            part = part.Trim(new char[] { ' ', ',' });
            // All remaining text is converted to one float, and it is boxed as a float in the
            // command array, which GetMatrix relies on when unboxing.
            string text = ZUC.V(part.Substring(6,part.Length - 7));
            float angle = NWC.K(text);
            return angle;
        }

        private float ParseSkewY(string part)
        {
            part = part.Trim(new char[] { ' ', ',' });
            // Offset 6 matches "§skewY"; the parsing is otherwise the same as ParseSkewX.
            string text = ZUC.V(part.Substring(6,part.Length - 7));
            float angle = NWC.K(text);
            return angle;
        }
    }
    /// <summary>
    /// The explicit values fix each member's integer value, so casts to and from int keep their
    /// meaning if the members are reordered.
    /// </summary>
    internal enum StylePropertyKind { First = 0, Second = 1, Third = 2 }
}
