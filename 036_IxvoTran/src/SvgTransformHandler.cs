/*
 * Turns transform text into a list of transform commands stored on an element, then folds that
 * list into one WPF Matrix that is set as the element's path transform. The constructor gives the
 * element a fresh, empty TransformCommands list. ParseTransformCommands or
 * ParseInheritedTransforms then fill that list: first the container's entries are copied in, then
 * one {name, value, isContainer} entry is added for each command found. ComputeMatrix walks the
 * list, prepending each entry and skipping container or own entries as asked.
 * ApplyTransformCommands or ApplyMatrixToPath then install the result. The private Get helpers cut
 * the argument text out of one command piece and parse it into the value type that ComputeMatrix
 * casts to.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Text;
using System.Collections;
using IxvoTran.Svg;
using Svg = IxvoTran.Svg;

/// <summary>
/// Holds one element and builds up its transform list; both parse methods append to that same list.
/// </summary>
class SvgTransformHandler
{
    /// <summary>
    /// The element whose TransformCommands list is filled by the parse methods and read by
    /// ApplyTransformCommands.
    /// </summary>
    private SvgElement activeElm;

    public SvgTransformHandler(SvgElement activeElm)
    {
        this.activeElm = activeElm;
        // Any commands already on the element are discarded here, so a handler must be created
        // before parsing, not after.
        this.activeElm.TransformCommands = new ArrayList();
    }
    #region Static Methods

    public static Matrix ComputeMatrix(SvgElement elm, bool includeContainers, bool containersOnly)
    {
        Matrix m = new Matrix() { M11 = 1, M22 = 1 };
        // Starting from identity means an empty list, or one where every entry is filtered out,
        // yields Matrix.Identity.
        m.SetIdentity();
        // Each entry is an object[] of command name, parsed value and the isContainer flag; any
        // other shape throws on the casts below. Because every step is prepended, later entries
        // act on points first: for translate(10,0) followed by scale(2), the point (1,0) scales to
        // (2,0), then moves to (12,0).
        foreach (object[] arr in elm.TransformCommands)
        {
            // container transformations are applied only if includeContainers is true,
            // the element's own ones only if containersOnly is false
            if (!((!includeContainers && (bool)arr[2]) || (containersOnly && !(bool)arr[2])))
            {
                if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_MATRIX)
                {
                    // The six-value matrix is prepended as stored, with no decomposition.
                    m.Prepend((Matrix)arr[1]);
                }
                else if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_TRANSLATE)
                {
                    float[] vals = (float[])arr[1];
                    m.TranslatePrepend(vals[0], vals[1]);
                }
                else if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_SCALE)
                {
                    float[] vals = (float[])arr[1];
                    m.ScalePrepend(vals[0], vals[1]);
                }
                else if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_SKEWX)
                {
                    // The boxed value must be exactly a float, which GetSkewX supplies, before it
                    // is widened to the double that SkewPrepend takes.
                    double skewAngle = (float)arr[1];
                    m.SkewPrepend(skewAngle, 0);
                }
                else if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_SKEWY)
                {
                    double skewAngle = (float)arr[1];
                    m.SkewPrepend(0, skewAngle);
                }
                else if (arr[0].ToString() == Svg.SvgHelper.TRANSFORM_ROTATE)
                {
                    float[] vals = (float[])arr[1];
                    // One value rotates about the origin; otherwise the values are taken as angle,
                    // centre x and centre y.
                    if (vals.Length == 1)
                    {
                        m.RotateAtPrepend(vals[0], 0, 0);
                    }
                    else
                    {
                        m.RotateAtPrepend(vals[0], vals[1], vals[2]);
                    }
                }
            }
        }
        return m;
    }

    public static void ApplyMatrixToPath(Matrix m, SvgElement elm)
    {
        // An element without a path is left untouched; an existing Path.Transform is replaced, not
        // combined.
        if (elm.Path != null)
        {
            elm.Path.Transform = new MatrixTransform(m);
        }
    }
    #endregion
    #region Non Static Methods

    public void ApplyTransformCommands()
    {
        // Both container entries and the element's own entries are included.
        Matrix m = ComputeMatrix(this.activeElm, true, false);

        if (m != Matrix.Identity)
            System.Console.WriteLine("");

        if (this.activeElm.Path != null)
        {
            // Overwrites any transform already on the path.
            this.activeElm.Path.Transform = new MatrixTransform(m);
        }
    }

    public static Pen ResolvePen(SvgElement elm, Pen pen)
    {
        // Returns the given pen unchanged; the element is not consulted.
        return pen;
    }

    public static Pen ResolvePenWithMatrix(Matrix m, Pen pen)
    {
        // Returns the given pen unchanged; the matrix is not applied to it.
        return pen;
    }

    public void ParseTransformCommands(string transformStr)
    {
        // The guard tests the element's Attributes, not transformStr.
        if (this.activeElm.Attributes != null)
        {
            StringBuilder sb = new StringBuilder(transformStr);

            // Line breaks are removed so they don't end up inside a command piece.
            sb.Replace("\n", "");
            sb.Replace("\r", "");

            // mark the transform commands
            string[] markToms = new string[] { Svg.SvgHelper.TRANSFORM_MATRIX, Svg.SvgHelper.TRANSFORM_ROTATE, Svg.SvgHelper.TRANSFORM_SCALE, Svg.SvgHelper.TRANSFORM_TRANSLATE, Svg.SvgHelper.TRANSFORM_SKEWX, Svg.SvgHelper.TRANSFORM_SKEWY };
            foreach (string str in markToms)
            {
                // Each command name is prefixed with a ':' so every command begins a fresh
                // piece after splitting.
                sb.Replace(str, ":" + str);
            }

            // For example, "translate(10,20) scale(2)" becomes ":translate(10,20) :scale(2)" and
            // splits into "translate(10,20) " and "scale(2)". The trailing space is trimmed later
            // by the Get helpers.
            string[] splittedCommands = sb.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if ((this.activeElm.Container != null) && (this.activeElm.Container.TransformCommands != null))
            {                   
                // The container's entries go ahead of the element's own. Since the commands are
                // prepended, the element's own transforms then act on points before the inherited
                // ones. Calling this method again appends the container's entries a second time.
                this.activeElm.TransformCommands.AddRange(this.activeElm.Container.TransformCommands);
            }
            foreach (string str in splittedCommands)
            {
                // The tests are independent ifs rather than else-ifs, so a piece that contains
                // several command names adds one entry for each name.
                if (str.Contains(Svg.SvgHelper.TRANSFORM_MATRIX))
                {
                    // The third value records whether the active element is an SvgContainer; this
                    // flag is what ComputeMatrix filters on. Entries copied from the container
                    // keep the flag they were stored with.
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_MATRIX, GetMatrix(str), this.activeElm is SvgContainer });                        
                }
                if (str.Contains(Svg.SvgHelper.TRANSFORM_ROTATE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_ROTATE, GetRotate(str), this.activeElm is SvgContainer });                        
                }
                if (str.Contains(Svg.SvgHelper.TRANSFORM_SCALE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_SCALE, GetScale(str), this.activeElm is SvgContainer });                        
                }
                if (str.Contains(Svg.SvgHelper.TRANSFORM_TRANSLATE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_TRANSLATE, GetTranslate(str), this.activeElm is SvgContainer });                       
                }
                if (str.Contains(Svg.SvgHelper.TRANSFORM_SKEWX))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_SKEWX, GetSkewX(str), this.activeElm is SvgContainer });                        
                }
                if (str.Contains(Svg.SvgHelper.TRANSFORM_SKEWY))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.TRANSFORM_SKEWY, GetSkewY(str), this.activeElm is SvgContainer });                        
                }
            }               
        }
    }

    public void ParseInheritedTransforms(string styleStr, bool includeParent)
    {
        if (this.activeElm.Attributes != null)
        {
            StringBuilder sb = new StringBuilder(styleStr);

            sb.Replace("\n", "");
            sb.Replace("\r", "");

            // mark the transform commands
            string[] markToms = new string[] { Svg.SvgHelper.STYLE_MATRIX, Svg.SvgHelper.STYLE_ROTATE, Svg.SvgHelper.STYLE_SCALE, Svg.SvgHelper.STYLE_TRANSLATE, Svg.SvgHelper.STYLE_SKEWX, Svg.SvgHelper.STYLE_SKEWY };
            foreach (string str in markToms)
            {
                sb.Replace(str, ":" + str);
            }

            string[] splittedCommands = sb.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            // Inheritance here is optional, and nothing is inherited when the container is the
            // root IxvoTran.Svg.Svg element.
            if (includeParent && (this.activeElm.Container != null) && !(this.activeElm.Container is IxvoTran.Svg.Svg) && (this.activeElm.Container.TransformCommands != null))
            {
                this.activeElm.TransformCommands.AddRange(this.activeElm.Container.TransformCommands);
            }
            foreach (string str in splittedCommands)
            {
                if (str.Contains(Svg.SvgHelper.STYLE_MATRIX))
                {
                    // Entries are stored under the STYLE_ names. ComputeMatrix only acts on
                    // entries whose name equals one of the TRANSFORM_ names.
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_MATRIX, GetMatrix(str), this.activeElm is SvgContainer });
                }
                if (str.Contains(Svg.SvgHelper.STYLE_ROTATE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_ROTATE, GetRotate(str), this.activeElm is SvgContainer });
                }
                if (str.Contains(Svg.SvgHelper.STYLE_SCALE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_SCALE, GetScale(str), this.activeElm is SvgContainer });
                }
                if (str.Contains(Svg.SvgHelper.STYLE_TRANSLATE))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_TRANSLATE, GetTranslate(str), this.activeElm is SvgContainer });
                }
                if (str.Contains(Svg.SvgHelper.STYLE_SKEWX))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_SKEWX, GetSkewX(str), this.activeElm is SvgContainer });
                }
                if (str.Contains(Svg.SvgHelper.STYLE_SKEWY))
                {
                    this.activeElm.TransformCommands.Add(new object[] { Svg.SvgHelper.STYLE_SKEWY, GetSkewY(str), this.activeElm is SvgContainer });
                }
            }
        }
    }

    private Matrix GetMatrix(string commandStr)
    {
        // Trimming spaces and commas removes separators left over from the split, so the fixed
        // offsets below line up.
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        // Skips the first 7 characters and the last character of the piece. A piece shorter than 8
        // characters makes Substring throw.
        string[] values = PathParser.Normalize(commandStr.Substring(7, commandStr.Length - 8)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // Fewer than six values throws. The values fill M11, M12, M21, M22, OffsetX and OffsetY,
        // in that order.
        return new Matrix(Conversions.ParseSingle(values[0]), Conversions.ParseSingle(values[1]), Conversions.ParseSingle(values[2]), Conversions.ParseSingle(values[3]), Conversions.ParseSingle(values[4]), Conversions.ParseSingle(values[5]));
    }

    private float[] GetTranslate(string commandStr)
    {
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        // The argument text sits after a 10-character prefix and before one final character.
        string[] values = PathParser.Normalize(commandStr.Substring(10, commandStr.Length - 11)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        float x = Conversions.ParseSingle(values[0]);
        float y = 0f;
        // A single value moves along x only, so translate(5) becomes 5,0.
        if (values.Length > 1)
            y = Conversions.ParseSingle(values[1]);
        return new float[] { x, y }; ;
    }

    private float[] GetScale(string commandStr)
    {
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        // For example, scale(2) yields {2, 2} and scale(2,3) yields {2, 3}.
        string[] values = PathParser.Normalize(commandStr.Substring(6, commandStr.Length - 7)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        float x = Conversions.ParseSingle(values[0]);
        float y = 0f;
        if (values.Length == 1)
            y = x;
        else
            y = Conversions.ParseSingle(values[1]);
        return new float[] { x, y };
    }

    private float[] GetRotate(string commandStr)
    {
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        string[] values = PathParser.Normalize(commandStr.Substring(7, commandStr.Length - 8)).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // The result has as many slots as values were found. ComputeMatrix reads it as either a
        // lone angle or angle, centre x and centre y.
        float[] floatVals = new float[values.Length];
        floatVals[0] = Conversions.ParseSingle(values[0]);
        // Exactly two values throws here on values[2].
        if (floatVals.Length > 1)
        {
            floatVals[1] = Conversions.ParseSingle(values[1]);
            floatVals[2] = Conversions.ParseSingle(values[2]);
        }
        return floatVals;
    }

    private float GetSkewX(string commandStr)
    {
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        // The whole argument text is parsed as one number, so any extra values make ParseSingle
        // fail.
        return Conversions.ParseSingle(PathParser.Normalize(commandStr.Substring(6, commandStr.Length - 7)));
    }

    private float GetSkewY(string commandStr)
    {
        commandStr = commandStr.Trim(new char[] { ' ', ',' });
        // Same offsets as GetSkewX: a 6-character prefix and one final character are dropped
        // before parsing.
        return Conversions.ParseSingle(PathParser.Normalize(commandStr.Substring(6, commandStr.Length - 7)));
    }
    #endregion
}
