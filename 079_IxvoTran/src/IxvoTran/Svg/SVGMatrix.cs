/*
 * Turns transform text into a list of transform commands stored on an SvgElement, and folds those
 * commands into System.Drawing matrices for drawing. SetAttribute parses the text and appends
 * entries to the element's TransformCommands, first copying any entries from its container, so a
 * child's list starts with its ancestors' steps. GetMatrix later replays that list into one
 * Matrix, which TransformElement applies to the element's Path and which the pen helpers apply to
 * stroke widths. Each entry is an object[] of command name, parsed value and a flag that is true
 * when the entry was added by a container.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Svg
{
    class SvgMatrix
    {
        /// <summary>
        /// The element whose TransformCommands list this instance fills and whose Path it
        /// transforms.
        /// </summary>
        SvgElement el;
        public SvgMatrix(SvgElement element)
        {
            el = element;
            // Replaces any existing list, so commands gathered before this constructor ran are
            // lost; create the instance before calling SetAttribute.
            el.TransformCommands = new System.Collections.ArrayList();
        }

        /// <summary>
        /// includeAncestors false drops entries flagged as added by a container;
        /// ignoreNonScalingItems true keeps only those flagged entries. With includeAncestors false
        /// and ignoreNonScalingItems true, nothing passes and the identity matrix is returned.
        /// </summary>
        public static Matrix GetMatrix(SvgElement element, bool includeAncestors, bool ignoreNonScalingItems)
        {
            Matrix matrix = new Matrix();

            // System.Drawing's Multiply, Translate, Scale, Shear and RotateAt prepend by default,
            // so commands are combined in list order with each later one applied to points first,
            // which keeps ancestor steps outermost.
            foreach (object[] scaleCommand in element.TransformCommands)
            {
                if (includeAncestors == false)
                    if ((bool)scaleCommand[2])
                        continue;

                if (!ignoreNonScalingItems || (bool)scaleCommand[2])
                {
                    if (scaleCommand[0].ToString() == SvgAttribute.Matrix)
                        matrix.Multiply(scaleCommand[1] as Matrix);

                    else if (scaleCommand[0].ToString() == SvgAttribute.Translate)
                    {
                        float[] translateValsCommand = (float[])scaleCommand[1];
                        matrix.Translate(translateValsCommand[0], translateValsCommand[1]);
                    }

                    else if (scaleCommand[0].ToString() == SvgAttribute.Scale)
                    {
                        float[] scaleValsCommand = (float[])scaleCommand[1];
                        matrix.Scale(scaleValsCommand[0], scaleValsCommand[1]);
                    }

                    else if (scaleCommand[0].ToString() == SvgAttribute.SkewX)
                    {
                        float angleValuesCommand = (float)scaleCommand[1];
                        // The shear factor is the tangent of the angle after SvgUtils.ToRadians,
                        // placed in the x slot so x gains a multiple of y.
                        matrix.Shear(System.Convert.ToSingle(Math.Tan(SvgUtils.ToRadians(angleValuesCommand))), 0);
                    }

                    else if (scaleCommand[0].ToString() == SvgAttribute.SkewY)
                    {
                        float angleValuesCommand = (float)scaleCommand[1];
                        matrix.Shear(0, System.Convert.ToSingle(Math.Tan(SvgUtils.ToRadians(angleValuesCommand))));
                    }

                    else if (scaleCommand[0].ToString() == SvgAttribute.Rotate)
                    {
                        float[] rotateValsCommand = (float[])scaleCommand[1];
                        // A single value rotates about the origin; otherwise values 1 and 2 give
                        // the centre point.
                        if (rotateValsCommand.Length == 1)
                            matrix.RotateAt(rotateValsCommand[0], new PointF(0, 0));

                        else
                            matrix.RotateAt(rotateValsCommand[0], new PointF(rotateValsCommand[1], rotateValsCommand[2]));
                    }
                }
            }

            return matrix;
        }

        /// <summary>
        /// Changes the element's Path in place; a null Path is left alone.
        /// </summary>
        public static void TransformElementPath(Matrix matrix, SvgElement element)
        {
            if (element.Path != null)
                element.Path.Transform(matrix);
        }

        /// <summary>
        /// Uses every command, inherited and own, so the Path ends up in the fully transformed
        /// coordinate space.
        /// </summary>
        public void TransformElement()
        {
            Matrix matrix = GetMatrix(el, true, false);
            if (el.Path != null)
                el.Path.Transform(matrix);
        }

        /// <summary>
        /// Changes and returns the same Pen. An element with no commands or a zero-width pen keeps
        /// its pen as is.
        /// </summary>
        public static Pen AdjustAntialiasedPenWidth(SvgElement element, Pen pen)
        {
            if (element.TransformCommands.Count > 0)
            {
                if (pen.Width != 0)
                {
                    //calculate approximated scaling
                    Matrix matrix = new Matrix();
                    // A non-scaling stroke keeps the identity matrix, so only the width scaling
                    // below applies.
                    if (!element.NonScalingStroke)
                        matrix = GetMatrix(element, true, false);

                    // Width is moved into the pen transform: width 6 becomes Scale(3, 3) with pen
                    // width 2, giving a stroke 6 units wide before the element transform.
                    matrix.Scale(pen.Width / 2, pen.Width / 2);

                    pen.Width = 2;
                    pen.Transform = matrix;
                }
            }

            return pen;
        }

        /// <summary>
        /// Same width handling as AdjustAntialiasedPenWidth, but the caller's matrix is scaled in
        /// place and attached to the pen, so the caller should not reuse it unchanged.
        /// </summary>
        public static Pen AdjustAntialiasedMarkerPenWidth(Matrix matrix, Pen pen)
        {
            if (pen.Width != 0)
            {
                matrix.Scale(pen.Width / 2, pen.Width / 2);
                pen.Width = 2;
                pen.Transform = matrix;
            }

            return pen;
        }

        public void SetAttribute(string transform)
        {
            if (el.Attributes != null)
            {
                
                string rawInput = transform;
                StringBuilder stBuilder = new StringBuilder(rawInput);
                // Removing closing brackets and commas before splitting leaves each piece as a
                // name followed by its arguments.
                stBuilder.Replace(")", "");
                stBuilder.Replace(",", "");
                string[] commands = { SvgAttribute.Matrix, SvgAttribute.Translate, SvgAttribute.Scale, SvgAttribute.Rotate, SvgAttribute.SkewX, SvgAttribute.SkewY };
                foreach (var command in commands)
                {
                    // Puts a marker before every command name so a list of several transforms can
                    // be split into one piece per command.
                    stBuilder.Replace(command, "|" + command);
                }
                string replaced = stBuilder.ToString();
                char[] delim = new char[] { ':' };
                string[] transformDefinitions = replaced.Split(delim, StringSplitOptions.RemoveEmptyEntries);

                // Copying the container's entries first puts inherited steps ahead of this
                // element's own ones in the list; the copied arrays keep their container flag.
                if(el.Container != null)
                    if(el.Container.TransformCommands != null)
                        el.TransformCommands.AddRange(el.Container.TransformCommands);

                // Each piece is checked against every name with Contains, so a piece holding more
                // than one name adds more than one entry.
                foreach (string trans in transformDefinitions)
                {
                    if (trans.Contains(SvgAttribute.Matrix))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Matrix, GetMatrix(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.Translate))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Translate, GetTranslate(trans), (el is SvgContainer) });
                        
                    if (trans.Contains(SvgAttribute.Scale))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Scale, GetScale(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.Rotate))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Rotate, GetRotation(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.SkewX))
                        el.TransformCommands.Add(new object[] { SvgAttribute.SkewX, GetSkewX(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.SkewY))
                        el.TransformCommands.Add(new object[] { SvgAttribute.SkewY, GetSkewY(trans), (el is SvgContainer) });
                }
            }
        }

        /// <summary>
        /// Same parsing as the single-argument overload, but inheriting container commands is
        /// optional and skipped when the container is the Svg root element.
        /// </summary>
        public void SetAttribute(string transform, bool inspectContainerProps)
        {
            if (el.Attributes != null)
            {
                string rawInput = transform;
                StringBuilder stBuilder = new StringBuilder(rawInput);
                stBuilder.Replace(")", "");
                stBuilder.Replace(",", "");
                string[] commands = { SvgAttribute.Matrix, SvgAttribute.Translate, SvgAttribute.Scale, SvgAttribute.Rotate, SvgAttribute.SkewX, SvgAttribute.SkewY };
                foreach (var command in commands)
                {
                    stBuilder.Replace(command, "|" + command);
                }
                string replaced = stBuilder.ToString();
                char[] delim = new char[] { ':' };
                string[] transformDefinitions = replaced.Split(delim, StringSplitOptions.RemoveEmptyEntries);

                // Skipping a root Svg container means its commands are never copied into its
                // children's lists.
                if(inspectContainerProps)
                    if(el.Container != null)
                        if(!(el.Container is Svg))
                            if(el.Container.TransformCommands != null)
                                el.TransformCommands.AddRange(el.Container.TransformCommands);

                foreach (string trans in transformDefinitions)
                {
                    if (trans.Contains(SvgAttribute.Matrix))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Matrix, GetMatrix(trans), (el is SvgContainer) });
                        
                    if (trans.Contains(SvgAttribute.Translate))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Translate, GetTranslate(trans), (el is SvgContainer) });
                        
                    if (trans.Contains(SvgAttribute.Scale))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Scale, GetScale(trans), (el is SvgContainer) });
                        
                    if (trans.Contains(SvgAttribute.Rotate))
                        el.TransformCommands.Add(new object[] { SvgAttribute.Rotate, GetRotation(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.SkewX))
                        el.TransformCommands.Add(new object[] { SvgAttribute.SkewX, GetSkewX(trans), (el is SvgContainer) });

                    if (trans.Contains(SvgAttribute.SkewY))
                        el.TransformCommands.Add(new object[] { SvgAttribute.SkewY, GetSkewY(trans), (el is SvgContainer) });
                }
            }   
        }

        
        /// <summary>
        /// Takes six numbers in the order expected by the System.Drawing Matrix constructor: m11,
        /// m12, m21, m22, dx, dy.
        /// </summary>
        private Matrix GetMatrix(string onlyMatrix)
        {
            var test = onlyMatrix;
            onlyMatrix = test.Trim(' ', ',');
            // Skips a seven-character prefix and the final character before the argument text is
            // passed to SvgUtils.TrimAndGetIndependedPart.
            string insideTransform = SvgUtils.TrimAndGetIndependedPart(onlyMatrix.Substring(7, (onlyMatrix.Length - 8)));
            string[] matrixParameters = insideTransform.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Convert.ToSingle parses with the current culture, so the decimal separator it
            // accepts depends on that culture.
            Matrix newMatrix = new Matrix(Convert.ToSingle(matrixParameters[0]), Convert.ToSingle(matrixParameters[1]), Convert.ToSingle(matrixParameters[2]), Convert.ToSingle(matrixParameters[3]), Convert.ToSingle(matrixParameters[4]), Convert.ToSingle(matrixParameters[5]));
            return newMatrix;
        }

        /// <summary>
        /// Returns {x, y} for translation; the substring drops a ten-character prefix and the last
        /// character.
        /// </summary>
        private float[] GetTranslate(string onlyTranslate)
        {
            var test = onlyTranslate;
            onlyTranslate = test.Trim(' ', ',');
            string insideTranslate = SvgUtils.TrimAndGetIndependedPart(onlyTranslate.Substring(10, (onlyTranslate.Length - 11)));
            string[] translateParameters = insideTranslate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            float xTranslate = Convert.ToSingle(translateParameters[0]);
            float yTranslate = 0.0f;
            // With one value the same amount is used for y, so "5" gives {5, 5}.
            if (translateParameters.Length == 1)
            {
                yTranslate = xTranslate;
            }
            else
            {
                yTranslate = Convert.ToSingle(translateParameters[1]);
            }

            float[] translateValues = new float[] {xTranslate, yTranslate};
            return translateValues;
        }

        /// <summary>
        /// Returns {x, y} scale factors after dropping a six-character prefix and the last
        /// character.
        /// </summary>
        private float[] GetScale(string onlyScale)
        {
            var test = onlyScale;
            onlyScale = test.Trim(' ', ',');
            string insideScale = SvgUtils.TrimAndGetIndependedPart(onlyScale.Substring(6, (onlyScale.Length - 7)));
            string[] scaleParameters = insideScale.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            float xScale = Convert.ToSingle(scaleParameters[0]);
            float yScale = 0.0f;
            // A single factor scales both axes evenly: "2" gives {2, 2}.
            if (scaleParameters.Length == 1)
            {
                yScale = xScale;
            }
            else
                yScale = Convert.ToSingle(scaleParameters[1]);

            float[] scaleValues = new float[] { xScale, yScale };
            return scaleValues;
        }

        /// <summary>
        /// Returns an array sized to the argument count: one angle, or an angle plus the x and y of
        /// the centre point that GetMatrix passes to RotateAt.
        /// </summary>
        private float[] GetRotation(string onlyRotate)
        {
            var test = onlyRotate;
            onlyRotate = test.Trim(' ', ',');
            string insideRotation = SvgUtils.TrimAndGetIndependedPart(onlyRotate.Substring(7, (onlyRotate.Length - 8)));
            string[] rotateParameters = insideRotation.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            float[] parameterValues = new float[rotateParameters.Length];
            parameterValues[0] = Convert.ToSingle(rotateParameters[0]);
            // Any count above one reads indexes 1 and 2, so exactly one or three arguments are
            // expected.
            if (parameterValues.Length > 1)
            {
                parameterValues[1] = Convert.ToSingle(rotateParameters[1]);
                parameterValues[2] = Convert.ToSingle(rotateParameters[2]);
            }

            return parameterValues;
        }

        /// <summary>
        /// Reads one angle after dropping a six-character prefix and the last character; GetMatrix
        /// turns it into a shear factor.
        /// </summary>
        private float GetSkewX(string onlySkewX)
        {
            var test = onlySkewX;
            onlySkewX = test.Trim(' ', ',');
            string insideSkewX = SvgUtils.TrimAndGetIndependedPart(onlySkewX.Substring(6, (onlySkewX.Length - 7)));
            float skewXValue = Convert.ToSingle(insideSkewX);
            return skewXValue;
        }

        /// <summary>
        /// Same layout as GetSkewX; the value becomes the y shear factor in GetMatrix.
        /// </summary>
        private float GetSkewY(string onlySkewY)
        {
            var test = onlySkewY;
            onlySkewY = test.Trim(' ', ',');
            string insideSkewY = SvgUtils.TrimAndGetIndependedPart(onlySkewY.Substring(6, (onlySkewY.Length - 7)));
            float skewYValue = Convert.ToSingle(insideSkewY);
            return skewYValue;
        }
    }
}
