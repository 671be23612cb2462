/*
 * Turns an SVG-style transform string into an ordered list of commands on an element and folds
 * that list into a WPF Matrix. ParseTransform splits the string, optionally copies the container's
 * commands first, and appends one object[] per command. Each holds a name, its parsed values and
 * whether the owning element is an SvgContainer. GetTransform later walks the list and prepends
 * each command, and ApplyTransform puts the result on the element's Path. The constructor replaces
 * the element's command list, so a new parser discards earlier commands; the TransformPen
 * overloads move a pen's thickness into its brush transform.
 */
namespace A
{
using System;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Svg;

    using System.Collections;

internal class TransformParser
{
    private IxvoTran.Svg.SvgElement element;

    public TransformParser(IxvoTran.Svg.SvgElement element)
    {
        this.element = element;
        this.element.TransformCommands = new ArrayList();
    }

    /// <summary>
    /// Prepends all transforms that are necessary for this element and its ancestors.
    /// </summary>
    public static Matrix GetTransform(SvgElement element, bool includeContainers, bool containersOnly)
    {
        Matrix result; // This transform will contain all ancestors' transforms combined in one matrix

        // Initialize transform
        result = new Matrix();

        // Prepending means the first entry is applied to points last. Container entries come
        // first, so they are applied after the element's own commands. Example: own commands
        // translate then rotate give rotation first, then translation.
        foreach (Object[] command in element.TransformCommands) {
            // includeContainers false drops entries flagged as coming from an SvgContainer, and
            // containersOnly true keeps only those; false with true therefore returns identity.
            if (!includeContainers) {
                if ((bool)command[2]) {

                    // skip transforms set by containers
                    continue;
                }
            }
            if (!containersOnly | (bool)command[2]) {
                if (command[0].ToString() == KSI.I(2866)) {
                    // Values must have the types the parse methods store: Matrix, float[2] for
                    // translate and scale, and float[1] or float[3] for rotate. Otherwise these
                    // casts throw InvalidCastException.
                    result.Prepend((System.Windows.Media.Matrix)command[1]);

                }
                else if (command[0].ToString() == KSI.I(2879)) {
                    float[] p1 = (float[])command[1];
                    result.TranslatePrepend(p1[0], p1[1]);

                }
                else if (command[0].ToString() == KSI.I(2898)) {
                    float[] s1 = (float[])command[1];
                    result.ScalePrepend(s1[0], s1[1]);

                }
                else if (command[0].ToString() == KSI.I(2909)) {
                    double xAng1 = Convert.ToDouble(command[1]);
                    // Skew angles are passed in degrees.
                    result.SkewPrepend(xAng1, 0);

                }
                else if (command[0].ToString() == KSI.I(2920)) {
                    double yAng1 = Convert.ToDouble(command[1]);
                    result.SkewPrepend(0, yAng1);

                }
                else if (command[0].ToString() == KSI.I(2686)) {
                    float[] r1 = (float[])command[1];
                    // One value rotates about the origin; otherwise the second and third values
                    // give the pivot.
                    if (r1.Length == 1) {
                        result.RotateAtPrepend(r1[0], 0, 0);
                    }
                    else {
                        result.RotateAtPrepend(r1[0], r1[1], r1[2]);
                    }

                }
            }
        }

        return result;
    }

    /// <summary>
    /// Replaces any transform already on the element's Path with the given matrix; an element
    /// without a Path is left untouched.
    /// </summary>
    public static void ApplyTransform(Matrix matrix, SvgElement element)
    {
        


        if (element.Path != null) {
            element.Path.Transform = new MatrixTransform(matrix);
        }
    }

    /// <summary>
    /// Computes the full inherited and own transform. A non-identity result also writes KSI.I(2931)
    /// to the console, and the Path gets the matrix even when it is identity.
    /// </summary>
    public void ApplyTransform()
    {
        Matrix matrix;

        matrix = TransformParser.GetTransform(this.element, true,false);
        if (matrix != System.Windows.Media.Matrix.Identity) {
            Console.WriteLine(KSI.I(2931));

        }
        
            if (this.element.Path != null) {
                this.element.Path.Transform = new MatrixTransform(matrix);
            }
        
        
    }
    /// <summary>
    /// Acts only when the element has transform commands and the pen is not zero thick. The brush
    /// transform becomes the element transform, or identity for NonScalingStroke, with a prepended
    /// scale of half the old thickness, and thickness becomes 2. Example: thickness 6 gives a scale
    /// of 3. A frozen pen throws InvalidOperationException.
    /// </summary>
    public static System.Windows.Media.Pen TransformPen(SvgElement element, System.Windows.Media.Pen pen)
    {
        if (element.TransformCommands.Count > 0) {
            if (pen.Thickness != 0) {
                Matrix matrix = new Matrix();
                if (!element.NonScalingStroke) {
                    matrix = TransformParser.GetTransform(element, true, false);
                }
                matrix.ScalePrepend(pen.Thickness / 2, pen.Thickness / 2);
                pen.Thickness = 2;
                pen.Brush.Transform = new MatrixTransform(matrix);
            }
        }
        return pen;
    }

    /// <summary>
    /// Same change driven by a given matrix; the matrix arrives as a value copy, so the caller's
    /// matrix keeps its value.
    /// </summary>
    public static System.Windows.Media.Pen TransformPen(System.Windows.Media.Matrix matrix, System.Windows.Media.Pen pen) {
        if (pen.Thickness != 0) {
            
            matrix.ScalePrepend(pen.Thickness / 2, pen.Thickness / 2);
            pen.Thickness = 2;
            pen.Brush.Transform = new MatrixTransform(matrix);
        }
        return pen;
    }

    /// <summary>
    /// Does nothing when the element has no Attributes. Entries are appended to the list the
    /// constructor created, so a second call on one parser adds every command again.
    /// </summary>
    public void ParseTransform(String value)
    {
        if (this.element.Attributes != null) {

            System.Text.StringBuilder malformationCheck = new System.Text.StringBuilder(value);
            // StringBuilder.Replace works in place and returns the same builder, so x1, x2 and
            // malformationCheck are one object holding the cleaned string.
            System.Text.StringBuilder x1 = malformationCheck.Replace(KSI.I(187), string.Empty);
            System.Text.StringBuilder x2 = malformationCheck.Replace(KSI.I(184), string.Empty);

            string[] transformations = { KSI.I(2866), KSI.I(2879), KSI.I(2898), KSI.I(2686), KSI.I(2909), KSI.I(2920) };
            foreach (string transf  in transformations) {
                // KSI.I(2456) is put in front of every command name, after which the string is
                // split on ':' with empty pieces removed.
                malformationCheck.Replace(transf, KSI.I(2456) + transf);
            }

            string[] commands = malformationCheck.ToString().Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
            // The container's entries are copied first and keep their own flags, so GetTransform
            // applies them after this element's commands.
            if (this.element.Container != null && this.element.Container.TransformCommands != null) {


                this.element.TransformCommands.AddRange(this.element.Container.TransformCommands);

            }
            // Each piece is tested against every name with Contains, so a piece containing two
            // names adds two entries, in the order of these checks.
            foreach (string command in commands) {

                if (command.Contains(KSI.I(2866))) {
                    // The third item records whether this element is an SvgContainer; GetTransform
                    // filters on it.
                    this.element.TransformCommands.Add(new object[] { KSI.I(2866), ParseMatrix(command), (this.element is SvgContainer) });

                }
                if (command.Contains(KSI.I(2879))) {
                    this.element.TransformCommands.Add(new object[] { KSI.I(2879), ParseTranslate(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2898))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2898), ParseScale(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2686))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2686), ParseRotate(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2909))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2909), ParseSkewX(command), (this.element is SvgContainer) });

                }
                if (command.Contains(KSI.I(2920))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2920), ParseSkewY(command), (this.element is SvgContainer) });

                }
            }
        }

    }

    /// <summary>
    /// Same parsing, but container entries are copied only when inherit is true and the container
    /// exists, is not an Svg and has a list.
    /// </summary>
    public void ParseTransform(string value, bool inherit)
    {

        if (this.element.Attributes != null) {
            System.Text.StringBuilder malformationCheck = new System.Text.StringBuilder(value);
            System.Text.StringBuilder x1 = malformationCheck.Replace(KSI.I(187), string.Empty);
            System.Text.StringBuilder x2 = malformationCheck.Replace(KSI.I(184), string.Empty);
            string[] transformations = { KSI.I(2866), KSI.I(2879), KSI.I(2898), KSI.I(2686), KSI.I(2909), KSI.I(2920) };
            foreach (string transf  in transformations) {
                malformationCheck.Replace(transf, KSI.I(2456) + transf);
            }

            string[] commands = malformationCheck.ToString().Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);

            if (inherit) {
                if (this.element.Container != null) {
                    if (!(this.element.Container is Svg)) {
                        if (this.element.Container.TransformCommands != null) {

                            this.element.TransformCommands.AddRange(this.element.Container.TransformCommands);
                        }
                    }
                }
            }
            foreach (string command in commands) {

                if (command.Contains(KSI.I(2866))) {
                    this.element.TransformCommands.Add(new object[] { KSI.I(2866), ParseMatrix(command), (this.element is SvgContainer) });

                }
                if (command.Contains(KSI.I(2879))) {
                    this.element.TransformCommands.Add(new object[] { KSI.I(2879), ParseTranslate(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2898))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2898), ParseScale(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2686))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2686), ParseRotate(command), (this.element is SvgContainer) });

                }

                if (command.Contains(KSI.I(2909))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2909), ParseSkewX(command), (this.element is SvgContainer) });

                }
                if (command.Contains(KSI.I(2920))) {

                    this.element.TransformCommands.Add(new object[] { KSI.I(2920), ParseSkewY(command), (this.element is SvgContainer) });

                }
            }


        }
    }

    /// <summary>
    /// Trims spaces and commas, drops the first seven characters and the last one, passes the rest
    /// through PFI.J and splits on commas. Fewer than six values throw IndexOutOfRangeException,
    /// and a string shorter than eight characters makes Substring throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private System.Windows.Media.Matrix ParseMatrix(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        String[] v1 = PFI.J(command.Substring(7, command.Length - 8)).Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        return new Matrix(LFI.I(v1[0]), LFI.I(v1[1]), LFI.I(v1[2]), LFI.I(v1[3]), LFI.I(v1[4]), LFI.I(v1[5]));
    }

    /// <summary>
    /// Cuts ten leading characters and the last one. A single value is used for both axes, so one
    /// value 5 gives {5, 5}.
    /// </summary>
    private float[] ParseTranslate(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        String[] v1 = PFI.J(command.Substring(10, command.Length - 11)).Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        x = LFI.I(v1[0]);
        if (v1.Length == 1) { //node has no y1
            y = x;
        }
        else {
            y = LFI.I(v1[1]);
        }
        return new float[] { x, y };
    }

    /// <summary>
    /// Cuts six leading characters and the last one; as with translate, one value sets both axes.
    /// </summary>
    private float[] ParseScale(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        String[] v1 = PFI.J(command.Substring(6, command.Length - 7)).Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        x = LFI.I(v1[0]);
        if (v1.Length == 1) { //node has no y1
            y = x;
        }
        else {
            y = LFI.I(v1[1]);
        }
        return new float[] { x, y };
    }

    /// <summary>
    /// Returns one value or three. Two values throw IndexOutOfRangeException when the third is
    /// read, and slots past the third stay 0.
    /// </summary>
    private float[] ParseRotate(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        String[] v1 = PFI.J(command.Substring(7, command.Length - 8)).Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
        float[] param = new float[v1.Length];
        param[0] = LFI.I(v1[0]);
        if (param.Length > 1) {
            param[1] = LFI.I(v1[1]);
            param[2] = LFI.I(v1[2]);
        }
        return param;
    }

    /// <summary>
    /// Both skews cut six leading characters and the last one and return a single value.
    /// </summary>
    private float ParseSkewX(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        return LFI.I(PFI.J(command.Substring(6, command.Length - 7)));
    }
    private float ParseSkewY(String command)
    {
        command = command.Trim(new char[]{' ', ','});
        return LFI.I(PFI.J(command.Substring(6, command.Length - 7)));
    }

}
}
