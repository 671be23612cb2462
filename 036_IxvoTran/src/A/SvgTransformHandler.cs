/*
 * Turns a transform attribute string into a list of steps on an SvgElement, then folds those steps
 * into one WPF Matrix that is set on the element's Path. The constructor replaces the element's
 * TransformCommands with an empty ArrayList. One of the parse methods then appends entries,
 * optionally after the container's entries, and ApplyTransformCommands or ComputeMatrix reads them
 * back. Each entry is an object[] of three items: the command key, its parsed value (a Matrix, a
 * float[] or a float), and a bool recording whether the element was an SvgContainer when it was
 * parsed. The private parsers cut each piece at fixed prefix lengths and read numbers through
 * NYV.K.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
namespace A
{
    /// <summary>
    /// Creates and parses the transformation commands
    /// </summary>
    class SvgTransformHandler
    {
        /// <summary>
        /// The element whose TransformCommands list the parse methods fill and
        /// ApplyTransformCommands reads.
        /// </summary>
        private IxvoTran.Svg.SvgElement myElement;

        public SvgTransformHandler(IxvoTran.Svg.SvgElement elem)
        {
            this.myElement = elem;
            // Any entries the element already held are dropped, so parsing must come after
            // construction. An element whose Attributes is null keeps this empty list, which
            // ComputeMatrix turns into the identity.
            this.myElement.TransformCommands = new ArrayList();
        }

        public void ApplyTransformCommands()
        {
            // Passing isDrawn true with includeContainers false keeps every entry, whatever its
            // container flag.
            System.Windows.Media.Matrix matrix = ComputeMatrix(myElement, true, false);
            // A default WPF Matrix is the identity, so this test holds when the steps do not
            // multiply out to the identity. The console message does not affect the result.
            if (matrix != System.Windows.Media.Matrix.Identity)
            {
                System.Console.WriteLine(LYV.K(3022));
            }
            // Without a Path the matrix is computed but not stored anywhere.
            if (null != myElement.Path)
            {
                myElement.Path.Transform = new MatrixTransform(matrix);
            }
        }

        /// <summary>
        /// Starts from the identity and prepends each kept entry in list order. Prepend puts the
        /// new step before those already there, so later entries act on points first. For entries
        /// [translate 10,0; scale 2,2], the point (1,0) is scaled to (2,0) and then translated to
        /// (12,0). Container entries are copied ahead of the element's own, so the element's own
        /// steps act first and the container's act after them.
        /// </summary>
        public static Matrix ComputeMatrix(IxvoTran.Svg.SvgElement element, bool isDrawn, bool includeContainers)
        {
            System.Windows.Media.Matrix matrix = new Matrix();

            foreach (object[] commands in element.TransformCommands)
            {
                // With isDrawn false, entries flagged as parsed on a container are skipped.
                if (!isDrawn && (bool)commands[2])
                {//in container
                    continue;
                }

                // With includeContainers true, only container-flagged entries are kept. If isDrawn
                // is false as well, both tests fire and every entry is skipped, so the identity is
                // returned.
                if (includeContainers && !(bool)commands[2])
                {//not in container
                    continue;
                }

                // Keys are compared as strings against the same LYV.K values the parse methods
                // stored. An entry whose key matches none of the six is ignored.
                if (commands[0].ToString() == LYV.K(2957))
                {
                    // The stored value for this key is the Matrix built by the Matrix parser.
                    matrix.Prepend((Matrix)(commands[1]));
                }

                if (commands[0].ToString() == LYV.K(2970))
                {
                    float[] vals = (float[])commands[1];
                    // vals holds x and y from Translate, with y already 0 when only one value was
                    // given.
                    matrix.TranslatePrepend(vals[0], vals[1]);
                }

                if (commands[0].ToString() == LYV.K(2989))
                {
                    float[] vals = (float[])commands[1];
                    // Scale copies a single value into both factors, so one value of 2 gives
                    // factors 2 and 2.
                    matrix.ScalePrepend(vals[0], vals[1]);
                }

                if (commands[0].ToString() == LYV.K(3000))
                {
                    // The value was boxed as a float, so it is unboxed as float before widening to
                    // double. Unboxing it straight to double would throw.
                    double t = (double)((float)commands[1]);
                    // The angle, in degrees, becomes the horizontal skew angle.
                    matrix.SkewPrepend(t, (double)0);
                }
                if (commands[0].ToString() == LYV.K(3011))
                {
                    double t = (double)((float)commands[1]);
                    // Works like the horizontal case above, but the angle becomes the vertical
                    // skew angle.
                    matrix.SkewPrepend((double)0, t);
                }

                if (commands[0].ToString() == LYV.K(2777))
                {
                    float[] vals = (float[])commands[1];
                    // A one-value entry rotates about the origin. Otherwise vals[1] and vals[2]
                    // give the centre of rotation.
                    if (vals.Length == 1)
                    {
                        matrix.RotateAtPrepend(vals[0], (double)0, (double)0);
                    }
                    else
                    {
                        matrix.RotateAtPrepend(vals[0], vals[1], vals[2]);
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// Sets the given matrix on the element's Path as a MatrixTransform and does nothing when
        /// there is no Path. Unlike ApplyTransformCommands, it does not read TransformCommands.
        /// </summary>
        public static void ApplyMatrixToPath(System.Windows.Media.Matrix matrix, IxvoTran.Svg.SvgElement element)
        {
            if (null != element.Path)
            {
                element.Path.Transform = new MatrixTransform(matrix);
            }
        }


        /// <summary>
        /// Returns the given pen unchanged and does not read the element.
        /// </summary>
        public static Pen ResolvePen(IxvoTran.Svg.SvgElement element, Pen strokePen)
        {
            return strokePen;
        }
        /// <summary>
        /// Returns the given pen unchanged and does not read the matrix.
        /// </summary>
        public static Pen ResolvePenWithMatrix(Matrix matrix, Pen strokePen)
        {
            return strokePen;
        }
        /// <summary>
        /// Appends the steps of one transform string to the element's list. When the element has a
        /// container with a non-null list, the container's steps go first. Each keyword gets a
        /// separator in front of it, and the text is split on ':' with empty pieces dropped. Each
        /// piece then goes to the parser for every key it contains. Nothing happens when the
        /// element's Attributes is null.
        /// </summary>
        public void ParseTransformCommands(string commands)
        {
            if (null != myElement.Attributes)
            {
                StringBuilder newCommands = new StringBuilder(commands);
                StringBuilder editCommands = newCommands.Replace(LYV.K(187), LYV.K(184));
                StringBuilder editCommands2 = newCommands.Replace(LYV.K(184), LYV.K(187));
                string[] allCommands = { LYV.K(2957), LYV.K(2970), LYV.K(2989), LYV.K(2777), LYV.K(3000), LYV.K(3011) }; //matrix, translate, scale, rotate, skewX, skewY

                foreach (string cmd in allCommands)
                {
                    newCommands.Replace(cmd, LYV.K(2547) + cmd); //Put separators so the split works properly
                }

                string[] cmds = newCommands.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                if (null != this.myElement.Container)
                {//copy the container transforms
                    if (null != myElement.Container.TransformCommands)
                    {
                        // Copied entries keep the flag set when they were parsed, so ComputeMatrix
                        // can still tell them apart. Adding them before the element's own steps
                        // fixes the order of the product.
                        myElement.TransformCommands.AddRange(myElement.Container.TransformCommands);
                    }
                }

                foreach (string command in cmds)
                {
                    // The checks are independent ifs, so a piece containing more than one key adds
                    // one entry per key, in this fixed order rather than in text order. The third
                    // item records whether this element is an SvgContainer.
                    if (command.Contains(LYV.K(2957))) //matrix(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2957), Matrix(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2970))) //translate(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2970), Translate(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2989))) //scale(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2989), Scale(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2777))) //rotate(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2777), Rotate(command), myElement is IxvoTran.Svg.SvgContainer });

                    if (command.Contains(LYV.K(3000))) //skewX(
                        myElement.TransformCommands.Add(new object[] { LYV.K(3000), SkewX(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(3011))) //skewY(
                        myElement.TransformCommands.Add(new object[] { LYV.K(3011), SkewY(command), myElement is IxvoTran.Svg.SvgContainer });
                }
            }
        }

        /// <summary>
        /// Same as ParseTransformCommands, but container steps are copied only on request and never
        /// from the root Svg element.
        /// </summary>
        public void ParseInheritedTransforms(string commands, bool includeContainer)
        {
            if (null != myElement.Attributes)
            {
                StringBuilder newCommands = new StringBuilder(commands);
                newCommands.Replace(LYV.K(187), LYV.K(184));
                StringBuilder editCommands2 = newCommands.Replace(LYV.K(184), LYV.K(187));
                string[] allCommands = { LYV.K(2957), LYV.K(2970), LYV.K(2989), LYV.K(2777), LYV.K(3000), LYV.K(3011) }; //matrix, translate, scale, rotate, skewX, skewY

                foreach (string cmd in allCommands)
                {
                    newCommands.Replace(cmd, LYV.K(2547) + cmd); //Put separators so the split works properly
                }

                string[] cmds = newCommands.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                if (includeContainer)
                {//copy the container transforms
                    if (null != myElement.Container)
                    {
                        // A container that is the Svg root is skipped, so its steps are not folded
                        // into the child's list.
                        if ((!(myElement.Container is IxvoTran.Svg.Svg)) && null != myElement.Container.TransformCommands)
                        {
                            myElement.TransformCommands.AddRange(myElement.Container.TransformCommands);
                        }
                    }
                }

                foreach (string command in cmds)
                {
                    if (command.Contains(LYV.K(2957))) //matrix(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2957), Matrix(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2970))) //translate(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2970), Translate(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2989))) //scale(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2989), Scale(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(2777))) //rotate(
                        myElement.TransformCommands.Add(new object[] { LYV.K(2777), Rotate(command), myElement is IxvoTran.Svg.SvgContainer });

                    if (command.Contains(LYV.K(3000))) //skewX(
                        myElement.TransformCommands.Add(new object[] { LYV.K(3000), SkewX(command), myElement is IxvoTran.Svg.SvgContainer });
                    if (command.Contains(LYV.K(3011))) //skewY(
                        myElement.TransformCommands.Add(new object[] { LYV.K(3011), SkewY(command), myElement is IxvoTran.Svg.SvgContainer });
                }
            }
        }

        /// <summary>
        /// Trims spaces and commas from both ends, then drops the first seven characters and the
        /// last one. It reads six comma-separated numbers into the Matrix constructor as M11, M12,
        /// M21, M22, OffsetX and OffsetY. For a trimmed piece of 20 characters, the numbers come
        /// from the 12 characters at indices 7 to 18.
        /// </summary>
        private Matrix Matrix(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            string[] vals = ZYV.QQ(command.Substring(7, command.Length - 8)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return new Matrix(NYV.K(vals[0]), NYV.K(vals[1]), NYV.K(vals[2]), NYV.K(vals[3]), NYV.K(vals[4]), NYV.K(vals[5]));
        }

        private float[] Translate(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            // Same cut, but with a ten-character prefix and one trailing character; one or two
            // numbers are read.
            string[] vals = ZYV.QQ(command.Substring(10, command.Length - 11)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            float x = NYV.K(vals[0]);
            float y = 0;
            // A single value is used for x, and y stays 0.
            if (vals.Length == 1)
                y = 0;
            else
                y = NYV.K(vals[1]);

            return new float[] { x, y };
        }

        private float[] Scale(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            // Same cut with a six-character prefix and one trailing character.
            string[] vals = ZYV.QQ(command.Substring(6, command.Length - 7)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            float x = NYV.K(vals[0]);
            float y = 0;
            if (vals.Length == 1)
                y = x;
            else
                y = NYV.K(vals[1]);

            return new float[] { x, y };
        }

        private float[] Rotate(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            // Same seven-character prefix and trailing-character cut as in Matrix.
            string[] vals = ZYV.QQ(command.Substring(7, command.Length - 8)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // The result keeps as many values as were read, which ComputeMatrix uses to choose between
            // rotating about the origin and rotating about a centre.
            float[] vs = new float[vals.Length];

            vs[0] = NYV.K(vals[0]);
            // With more than one value, indices 1 and 2 are read as the centre of rotation.
            if (vs.Length > 1)
            {
                vs[1] = NYV.K(vals[1]);
                vs[2] = NYV.K(vals[2]);
            }
            return vs;
        }

        private float SkewX(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            // Six-character prefix and one trailing character; the whole remainder is read as a
            // single angle.
            return NYV.K(ZYV.QQ(command.Substring(6, command.Length - 7)));
        }

        private float SkewY(string command)
        {
            command = command.Trim(new char[] { ' ', ',' });
            // Same cut as SkewX; only the key its result is stored under differs.
            return NYV.K(ZYV.QQ(command.Substring(6, command.Length - 7)));
        }
    }

    internal enum DYV
    {
        V,
        K,
        J
    }
}
