/*
 * Turns a list of SVG path command strings into a GDI+ GraphicsPath, plus a list of PathSegment
 * points that runs alongside it. Parse first calls ExpandCommands. That method rewrites each
 * command's number text through a fixed series of string replacements, then splits repeated
 * coordinate groups into one command per group. Parse then sends each command letter to a drawing
 * method. Those methods share the pen position, the start of the current figure and the last
 * control point through fields, so commands must be handled in order, and relative commands add
 * their values to the pen position. Arcs are approximated by cubic Béziers, and quadratic curves
 * are raised to cubics.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using IxvoTran.Svg;
/// <summary>
/// An instance keeps its pen position, path and descriptor list between calls, so a second Parse on
/// the same instance keeps drawing into the same GraphicsPath and appending to the same list.
/// </summary>
class PathParser
{
    /// <summary>
    /// Point set by the latest move-to. ClosePath returns the pen here, and the InitialPoint
    /// property reads and writes it.
    /// </summary>
    private PointF m_curPoint;
    /// <summary>
    /// Current pen position. Every segment starts here, relative coordinates are offset from it,
    /// and each drawing method moves it to the segment's end.
    /// </summary>
    private PointF m_lastPoint;
    /// <summary>
    /// Control point kept for the smooth commands, which reflect it through m_lastPoint. Parse
    /// resets it to PointF.Empty after every command that is not a Q, T, C or S.
    /// </summary>
    private PointF m_controlPoint;

    private GraphicsPath m_path;
    /// <summary>
    /// PathSegment entries recorded next to the geometry. Parse gives this list to the SvgElement.
    /// </summary>
    private ArrayList m_pathDescriptor;

    /// <summary>
    /// Upper-case letter of the previous command. It starts as 'Z', so a smooth command at the
    /// start finds no curve to continue.
    /// </summary>
    char lastPath;

    public PathParser()
    {
        m_path = new GraphicsPath();
        m_pathDescriptor = new ArrayList();
    }

    /// <summary>
    /// Read tag path and create corresponding GraphicsPath.
    /// </summary>
    public GraphicsPath Parse(string[] pathDescription, SvgElement svgElement)
    {
        // Resetting to 'Z' stops the first smooth command of this call from treating a curve from
        // an earlier call as its predecessor.
        lastPath = 'Z';

        // ExpandCommands changes the given array in place and returns a new one with one command
        // per coordinate group. For example, one L with four numbers arrives here as two L
        // commands.
        pathDescription = ExpandCommands(pathDescription);

        for (int i = 0; i < pathDescription.Length; i++)
        {
            char pathType = pathDescription[i][0];

            // Commands that draw straight lines or arcs, and moves and closes, clear
            // m_controlPoint afterwards. Q, T, C and S leave their last control point there for a
            // following smooth command.
            switch (pathType)
            {
                case 'M':
                case 'm':
                    MoveToPathTo(pathDescription[i], char.IsUpper(pathType));
                    m_controlPoint = PointF.Empty;
                    break;
                case 'L':
                case 'l':
                    LineToPathTo(pathDescription[i], char.IsUpper(pathType));
                    m_controlPoint = PointF.Empty;
                    break;
                case 'H':
                case 'V':
                case 'h':
                case 'v':
                    HorizontalVerticalTo(pathDescription[i], char.IsUpper(pathType));
                    m_controlPoint = PointF.Empty;
                    break;
                case 'Q':
                case 'q':
                    QuadraticBleizerCurveTo(pathDescription[i], char.IsUpper(pathType));
                    break;
                case 'T':
                case 't':
                    SmoothQuadraticBleizerTo(pathDescription[i], char.IsUpper(pathType));
                    break;
                case 'C':
                case 'c':
                    CurveTo(pathDescription[i], char.IsUpper(pathType));
                    break;
                case 'S':
                case 's':
                    SmoothCurveTo(pathDescription[i], char.IsUpper(pathType));
                    break;
                case 'A':
                case 'a':
                    ArcTo(pathDescription[i], char.IsUpper(pathType));
                    m_controlPoint = PointF.Empty;
                    break;
                case 'Z':
                case 'z': // the initial point of path
                    ClosePath();
                    m_controlPoint = PointF.Empty;
                    break;
                default:
                    break;
            }

            // Stored in upper case, so the smooth commands compare only against upper-case
            // letters. A lower-case q, t, c or s before them counts as well.
            lastPath = char.ToUpper(pathType);
        }

        // Hands the element the descriptor list built by this call and by any earlier calls on
        // this instance.
        svgElement.PathDescriptor = m_pathDescriptor;
        return m_path;
    }
    /// <summary>
    /// Applies a fixed sequence of substring replacements, then rewrites every match of a regular
    /// expression until none is left.
    /// </summary>
    static internal string Normalize(string str)
    {
        // One pass of Replace can create new occurrences, so the loop repeats until the searched
        // text no longer appears.
        while (str.IndexOf(Strings.GetString(38309)) > -1)
        {
            str = str.Replace(Strings.GetString(38309), Strings.GetString(38291));
        }
        // This replacement is reversed further down, so matching text is kept out of the
        // replacements in between and restored afterwards.
        str = str.Replace(Strings.GetString(38287), Strings.GetString(38279));
        str = str.Replace(Strings.GetString(38291), Strings.GetString(38277));
        str = str.Replace(Strings.GetString(38275), Strings.GetString(38273));
        str = str.Replace(Strings.GetString(38014), Strings.GetString(38277));
        str = str.Replace(Strings.GetString(38011), Strings.GetString(38008));
        str = str.Replace(Strings.GetString(38279), Strings.GetString(38287));
        str = str.Replace(Strings.GetString(38006), "");
        str = str.Replace(Strings.GetString(38002), "");
        str = str.Replace(Strings.GetString(37998), "");

        // Regex.Replace already rewrites every match in one pass. The loop matters only when a
        // replacement forms a new match, and it stops once Regex.Match finds none.
        string toFindDots = Strings.GetString(37990);
        Match find = Regex.Match(str, toFindDots);
        while (find.Success)
        {
            str = Regex.Replace(str, toFindDots, Strings.GetString(38770));
            find = Regex.Match(str, toFindDots);
        }

        return str;
    }


    /// <summary>
    /// Clean the path to remove wrong element
    /// </summary>
    static internal string[] ExpandCommands(string[] pathDescription)
    {
        string fragment;

        // First pass: each command's argument text goes through fixed replacements and is written
        // back into the caller's array, so the input array is changed.
        for (int i = 0; i < pathDescription.Length; i++)
        {
            char firstChar = pathDescription[i][0];

            fragment = pathDescription[i].Remove(0, 1);

            fragment = fragment.Trim();

            // A command with nothing after its letter, such as Z, is left as it is.
            if (fragment != "")
            {
                while (fragment.IndexOf(Strings.GetString(38658)) > -1)
                {
                    fragment = fragment.Replace(Strings.GetString(38658), Strings.GetString(38903));
                }
                // Reversed at the later replacement, which shields this text from the replacements
                // in between.
                fragment = fragment.Replace(Strings.GetString(38886), Strings.GetString(38871));
                fragment = fragment.Replace(Strings.GetString(38903), Strings.GetString(38863));
                fragment = fragment.Replace(Strings.GetString(38861), Strings.GetString(38852));
                fragment = fragment.Replace(Strings.GetString(38839), Strings.GetString(38863));
                fragment = fragment.Replace(Strings.GetString(38836), Strings.GetString(38833));
                fragment = fragment.Replace(Strings.GetString(38871), Strings.GetString(38886));
                fragment = fragment.Replace(Strings.GetString(38831), "");
                fragment = fragment.Replace(Strings.GetString(38829), "");
                fragment = fragment.Replace(Strings.GetString(38827), "");

                string pattern = Strings.GetString(38825);
                Match match = Regex.Match(fragment, pattern);
                while (match.Success)
                {
                    fragment = Regex.Replace(fragment, pattern, Strings.GetString(38806));
                    match = Regex.Match(fragment, pattern);
                }
                // The leading comma is removed because MoveToPathTo and SmoothQuadraticBleizerTo
                // split without dropping empty entries, so a leading comma would shift x and y by
                // one slot.
                if (fragment[0] == ',')
                {
                    fragment = fragment.Remove(0, 1);
                }
                pathDescription[i] = firstChar + fragment;
            }
        }

        // Second pass: each command is split into numbers and sent on as one command per complete
        // coordinate group. A letter with no branch below is not copied to the result.
        ArrayList result = new ArrayList();

        for (int i = 0; i < pathDescription.Length; i++)
        {
            // BEGIN multiple coordinate of the same command
            char firstChar = pathDescription[i][0];
            string[] points = pathDescription[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The command letter sits at the front of the first number, so it is cut off there.
            points[0] = points[0].Remove(0, 1);

            // curve-A
            if (firstChar == 'A' || firstChar == 'a')
            {
                // Seven values per arc: rx, ry, rotation, large-arc flag, sweep flag, x, y.
                // Integer division drops values past the last full group, so 16 values give two
                // arcs and lose two. Seven or fewer values pass through unchanged.
                if (points.Length > 7)
                {
                    for (int j = 0; j < points.Length / 7; j++)
                    {
                        int z = j * 7;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 2]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 3]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 4]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 5]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 6]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // curve-C
            if (firstChar == 'C' || firstChar == 'c')
            {
                // Six values per cubic: two control points and an end point. For example, 12
                // values become two commands with the same letter, so two relative ones each
                // offset from the pen position left by the one before.
                if (points.Length > 6)
                {
                    for (int j = 0; j < points.Length / 6; j++)
                    {
                        int z = j * 6;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 2]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 3]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 4]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 5]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // smooth curve
            if (firstChar == 'S' || firstChar == 's')
            {
                // Four values: the second control point and the end point.
                if (points.Length > 4)
                {
                    for (int j = 0; j < points.Length / 4; j++)
                    {
                        int z = j * 4;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 2]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 3]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Quadratic Bleizer Curve
            if (firstChar == 'Q' || firstChar == 'q')
            {
                // Four values: the control point and the end point.
                if (points.Length > 4)
                {
                    for (int j = 0; j < points.Length / 4; j++)
                    {
                        int z = j * 4;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 2]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 3]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Smooth Quadratic Bleizer Line-to
            if (firstChar == 'T' || firstChar == 't')
            {
                // Two values, the end point. The control point comes from reflection in
                // SmoothQuadraticBleizerTo.
                if (points.Length > 2)
                {
                    for (int j = 0; j < points.Length / 2; j++)
                    {
                        int z = j * 2;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Line-to 
            if (firstChar == 'L' || firstChar == 'l')
            {
                if (points.Length > 2)
                {
                    for (int j = 0; j < points.Length / 2; j++)
                    {
                        int z = j * 2;
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);
                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Move-to
            if (firstChar == 'M' || firstChar == 'm')
            {
                // Only the first pair keeps the move letter. Later pairs get a fixed command
                // string chosen by the letter's case, so three pairs give one move followed by two
                // commands of that other kind.
                if (points.Length > 2)
                {
                    for (int j = 0; j < points.Length / 2; j++)
                    {
                        int z = j * 2;
                        StringBuilder pathFragment = new StringBuilder();

                        if (z > 0)
                        {
                            if (firstChar == 'M')
                            {
                                pathFragment.Append(Strings.GetString(38518));
                            }
                            else
                            {
                                pathFragment.Append(Strings.GetString(38502));
                            }
                        }
                        else
                        {
                            pathFragment.Append(firstChar.ToString());
                        }
                        pathFragment.Append(points[z]);
                        pathFragment.Append(Strings.GetString(38863));
                        pathFragment.Append(points[z + 1]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Horizontal 
            if (firstChar == 'H' || firstChar == 'h')
            {
                // Each H or V value is a single coordinate, so every value becomes its own
                // command.
                if (points.Length > 1)
                {
                    for (int j = 0; j < points.Length; j++)
                    {
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[j]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // Vertical 
            if (firstChar == 'V' || firstChar == 'v')
            {
                if (points.Length > 1)
                {
                    for (int j = 0; j < points.Length; j++)
                    {
                        StringBuilder pathFragment = new StringBuilder();

                        pathFragment.Append(firstChar.ToString());
                        pathFragment.Append(points[j]);

                        result.Add(pathFragment.ToString());
                    }
                }
                else
                {
                    result.Add(pathDescription[i]);
                }
            }
            // close path
            if (firstChar == 'Z' || firstChar == 'z')
            {
                // Z carries no numbers and is copied once.
                result.Add(pathDescription[i]);
            }
        }

        string[] returnValue = new string[result.Count];

        for (int i = 0; i < result.Count; i++)
        {
            returnValue[i] = ((string)result[i]);
        }

        return returnValue;
    }


    /// <summary>
    /// Adding the offset and the last point of path
    /// </summary>
    private PointF ApplyOffset(PointF off, PointF point)
    {
        return new PointF(off.X + point.X, off.Y + point.Y);
    }

    /// <summary>
    /// Synchronize path with the last point of path
    /// </summary>
    private void MoveToPathTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);

        string[] pathData = pathDescription.Split(',');
        string x = pathData[0];
        string y = pathData[1];

        PointF point = GetPointFromString(x, y);

        // An empty pen is (0,0), where offsetting changes nothing, so both branches agree there.
        // Otherwise a relative move offsets from the pen: m5,5 from (10,10) goes to (15,15).
        if (m_lastPoint.IsEmpty || isUpper)
        {
            m_lastPoint = point;
        }
        else
        {
            m_lastPoint = ApplyOffset(point, m_lastPoint);
        }

        // A new figure keeps the next segment from joining the previous figure. The first move
        // needs none because the path is still empty. A move adds no path point and no descriptor
        // entry.
        if (m_path.PointCount != 0)
        {
            m_path.StartFigure();
        }

        // Kept as the figure start that ClosePath returns to.
        m_curPoint = m_lastPoint;
    }

    /// <summary>
    /// Close path and return to initial Point of path
    /// </summary>
    private void ClosePath()
    {
        // The move-to point is used first. The first segment's start is used only when the move-to
        // point is still (0,0).
        PointF initPoint = m_curPoint.IsEmpty ? m_initialPoint : m_curPoint;

        // Two type-1 entries describe the closing edge from the pen back to the start.
        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(initPoint, 1));

        m_path.CloseFigure();
        // m_curPoint stays as it is, and the pen goes back to the start, so a relative command
        // after Z is measured from the figure's start.
        m_lastPoint = initPoint;
    }

    /// <summary>
    /// Draw a line and set the coord of the last point
    /// </summary>
    private void LineToPathTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);
        // RemoveEmptyEntries skips blanks between commas. Fewer than two numbers makes the
        // indexing below throw.
        string[] pathData = pathDescription.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string x = pathData[0];
        string y = pathData[1];

        PointF endPoint = isUpper
            ? GetPointFromString(x, y)
            : ApplyOffset(GetPointFromString(x, y), m_lastPoint);

        m_path.AddLine(m_lastPoint, endPoint);

        // m_initialPoint takes the start of the first drawn segment while it still equals
        // PointF.Empty. Every drawing method repeats this check.
        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        // A straight segment is recorded as its start and end, both type 1. The curve methods put
        // their control points in between as type 0.
        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_lastPoint = endPoint;
    }

    /// <summary>
    /// Draw a horizontal line or vertical
    /// </summary>
    private void HorizontalVerticalTo(string pathDescription, bool isUpper)
    {
        string x;
        string y;
        PointF endPoint;

        if (pathDescription[0] == 'H' || pathDescription[0] == 'h')
        {
            x = pathDescription.Remove(0, 1);
            // The pen's Y is turned back into invariant-culture text so both coordinates pass
            // through GetPointFromString. For example, H30 from (10,20) ends at (30,20).
            y = m_lastPoint.Y.ToString(CultureInfo.InvariantCulture);

            //Draw a horizontal line
            endPoint = isUpper
                ? GetPointFromString(x, y)
                : ApplyOffset(GetPointFromString(x, Strings.GetString(36912)), m_lastPoint);
        }
        else
        {
            // Same as the horizontal case with the axes swapped: V40 from (10,20) ends at (10,40).
            x = m_lastPoint.X.ToString(CultureInfo.InvariantCulture);
            y = pathDescription.Remove(0, 1);

            //Draw a vertical line
            endPoint = isUpper
                ? GetPointFromString(x, y)
                : ApplyOffset(GetPointFromString(Strings.GetString(36912), y), m_lastPoint);
        }

        m_path.AddLine(m_lastPoint, endPoint);

        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_lastPoint = endPoint;
    }

    /// <summary>
    /// Draw a quadratic bleizer curve between two point
    /// </summary>
    private void QuadraticBleizerCurveTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);
        string[] pathData = pathDescription.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string xc = pathData[0];
        string yc = pathData[1];
        // Relative control and end points are both offset from the pen at the start of the
        // command, not from each other. For example, q5,5,10,0 from (10,10) uses control (15,15)
        // and ends at (20,10).
        m_controlPoint = isUpper
            ? GetPointFromString(xc, yc)
            : ApplyOffset(GetPointFromString(xc, yc), m_lastPoint);


        string x = pathData[2];
        string y = pathData[3];

        PointF endPoint = isUpper
            ? GetPointFromString(x, y)
            : ApplyOffset(GetPointFromString(x, y), m_lastPoint);

        // A quadratic curve is drawn as the equivalent cubic, with handles two-thirds of the way
        // toward its control point.
        AddQuadraticBezier(m_lastPoint, m_controlPoint, endPoint);

        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        // The control point is type 0, between the two type-1 ends.
        m_pathDescriptor.Add(new PathSegment(m_controlPoint, 0));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_lastPoint = endPoint;
    }

    /// <summary>
    /// Draw a smooth Quadratic Bleizer Line-to
    /// 
    /// </summary>
    private void SmoothQuadraticBleizerTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);

        // Split keeps empty entries here, so this relies on ExpandCommands having stripped any
        // leading comma.
        string[] pathData = pathDescription.Split(',');
        string x = pathData[0];
        string y = pathData[1];

        PointF endPoint = isUpper
            ? GetPointFromString(x, y)
            : ApplyOffset(GetPointFromString(x, y), m_lastPoint);

        PointF controlPoint;
        // The reflected control point is reused only after a Q or T command. The reflection is
        // already absolute for both forms.
        if (lastPath == 'Q' || lastPath == 'T')
        {
            controlPoint = GetInverseOfControlPoint();
        }
        else
        {
            // With no earlier quadratic curve, the control point falls on the current point, so
            // the curve is drawn straight.
            controlPoint = m_lastPoint;
        }

        // This control point is stored in m_controlPoint, so a chain of T commands reflects the
        // control point of the segment before each one.
        AddQuadraticBezier(m_lastPoint, controlPoint, endPoint);
        m_controlPoint = controlPoint;

        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(controlPoint, 0));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_lastPoint = endPoint;
    }

    /// <summary>
    /// Draw a curve : style C
    /// </summary>
    private void CurveTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);

        string[] pathData = pathDescription.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        string c1x = pathData[0];
        string c1y = pathData[1];

        // m_controlPoint holds the first control point only until the end of this method. It is
        // replaced by the second one so a following S can reflect it.
        m_controlPoint = isUpper
            ? GetPointFromString(c1x, c1y)
            : ApplyOffset(GetPointFromString(c1x, c1y), m_lastPoint);

        string c2x = pathData[2];
        string c2y = pathData[3];

        PointF c2 = isUpper
            ? GetPointFromString(c2x, c2y)
            : ApplyOffset(GetPointFromString(c2x, c2y), m_lastPoint);

        string endx = pathData[4];
        string endy = pathData[5];

        PointF endPoint = isUpper
            ? GetPointFromString(endx, endy)
            : ApplyOffset(GetPointFromString(endx, endy), m_lastPoint);

        m_path.AddBezier(m_lastPoint, m_controlPoint, c2, endPoint);

        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(m_controlPoint, 0));
        m_pathDescriptor.Add(new PathSegment(c2, 0));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_controlPoint = c2; // Save the coordinate of the second tangential 
        m_lastPoint = endPoint;   // Change the last point
    }

    /// <summary>
    /// Draw a smooth curve : style S
    /// </summary>
    private void SmoothCurveTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);

        string[] pathData = pathDescription.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // The values are the second control point, then the end point. Reading the end first
        // changes nothing, since both offset from the same pen position.
        string endx = pathData[2];
        string endy = pathData[3];

        PointF endPoint = isUpper
            ? GetPointFromString(endx, endy)
            : ApplyOffset(GetPointFromString(endx, endy), m_lastPoint);

        string c2x = pathData[0];
        string c2y = pathData[1];

        PointF c2 = isUpper
            ? GetPointFromString(c2x, c2y)
            : ApplyOffset(GetPointFromString(c2x, c2y), m_lastPoint);

        // The first control point mirrors the previous curve's second one
        PointF c1;
        if (lastPath == 'S' || lastPath == 'C')
        {
            c1 = GetInverseOfControlPoint();
        }
        else
        {
            // Without a preceding C or S, the first control point is the pen position. A Q or T
            // before an S counts as no curve.
            c1 = m_lastPoint;
        }

        m_path.AddBezier(m_lastPoint, c1, c2, endPoint);

        if (m_initialPoint == PointF.Empty)
        {
            m_initialPoint = m_lastPoint;
        }

        m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
        m_pathDescriptor.Add(new PathSegment(c1, 0));
        m_pathDescriptor.Add(new PathSegment(c2, 0));
        m_pathDescriptor.Add(new PathSegment(endPoint, 1));

        m_controlPoint = c2;
        m_lastPoint = endPoint;
    }

    /// <summary>
    /// Draw an arc
    /// </summary>
    private void ArcTo(string pathDescription, bool isUpper)
    {
        pathDescription = pathDescription.Remove(0, 1);
        string[] pathData = pathDescription.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // An arc with fewer than seven values is skipped: nothing is drawn and the pen stays put.
        if (pathData.Length < 7) return;

        float rx = IxvoTran.Convert.ToSingle(pathData[0]);          // rx
        float ry = IxvoTran.Convert.ToSingle(pathData[1]);          // ry
        float endX = IxvoTran.Convert.ToSingle(pathData[5]);        // x
        float endY = IxvoTran.Convert.ToSingle(pathData[6]);        // y

        // Only the end point is relative. Radii, rotation and flags are used as given.
        if (!isUpper)
        {
            PointF pt = ApplyOffset(GetPointFromString(endX, endY), m_lastPoint);
            endX = pt.X;
            endY = pt.Y;
        }

        float rotationAngle = IxvoTran.Convert.ToSingle(pathData[2]);
        // Each flag is true only when its text equals one fixed string. Any other text reads as
        // false.
        bool largeArcFlag = pathData[3] == Strings.GetString(36876);
        bool sweepFlag = pathData[4] == Strings.GetString(36876);

        // curX and curY follow the pen from one Bézier piece to the next.
        float curX = m_lastPoint.X;
        float curY = m_lastPoint.Y;

        // Degenerate to a line if curX==endX and curY==endY, 
        // as per section 5.6, step 1 of http://www.w3.org/TR/2003/REC-SVG11-20030114/implnote.html#ArcImplementationNotes
        if ((curX == endX) && (curY == endY))
        {
            // A line from the current point to the new point
            m_path.AddLine(curX, curY, endX, endY);
            if (m_initialPoint == PointF.Empty)
            {
                m_initialPoint = m_lastPoint;
            }
            // This branch records no PathSegment entries and leaves the pen in place, since the
            // end already equals it.
            return;
        }

        // Degenerate to a line if rx=0 or ry=0
        // as per section 5.6, step 2 of http://www.w3.org/TR/2003/REC-SVG11-20030114/implnote.html#ArcImplementationNotes
        if ((rx == 0.0) || (ry == 0.0))
        { // A line from the current point to the new point
            m_path.AddLine(curX, curY, endX, endY);
            if (m_initialPoint == PointF.Empty)
            {
                m_initialPoint = m_lastPoint;
            }
            m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
            m_pathDescriptor.Add(new PathSegment(new PointF(endX, endY), 1));
            // The pen moves to the end of the line.
            m_lastPoint = new PointF(endX, endY);
            return;
        }

        // Make sure radii are valid
        if (rx < 0.0)
        {
            // A negative radius is treated as its absolute value.
            rx = -rx;
        }

        if (ry < 0.0)
        {
            ry = -ry;
        }

        // As per section 5.6, step 3 of http://www.w3.org/TR/2003/REC-SVG11-20030114/implnote.html#ArcImplementationNotes
        double x1Unit, y1Unit;
        double x1p, y1p;
        double rxry, rxy1, ryx1, radicand, sign, sqrt_sum;
        double cxp, cyp;
        double cx, cy;
        double startAngleRad, sweepAngleRad;
        int segments;
        double thetaRad;
        double angle, factor;
        double ax, ay, x3, y3, bx, by;
        double cosStart, sinStart, cosEnd, sinEnd;

        // Section 5.6, step 1.
        x1Unit = (curX - endX) / 2;
        // Half the vector from end to start, rotated by minus the ellipse rotation into the
        // ellipse's own axes. For example, (0,0) to (10,0) with rotation 0 gives x1p=-5, y1p=0.
        y1Unit = (curY - endY) / 2;
        // Rotation is given in degrees and multiplied by π/180.
        thetaRad = rotationAngle * 0.017453292519944444;
        x1p = Math.Cos(thetaRad) * x1Unit + Math.Sin(thetaRad) * y1Unit;
        y1p = -Math.Sin(thetaRad) * x1Unit + Math.Cos(thetaRad) * y1Unit;

        // Section 5.6 step 2.
        rxry = rx * rx * ry * ry;
        rxy1 = rx * rx * y1p * y1p;
        ryx1 = ry * ry * x1p * x1p;

        // This equals rx²ry²(1 − Λ) with Λ = x1p²/rx² + y1p²/ry², so it is negative when the radii
        // are too small to reach both end points.
        radicand = rxry - rxy1 - ryx1;

        if (radicand < 0)
        {
            // Since radicand/rxry = 1 − Λ, this factor is √Λ, which grows both radii until the
            // ellipse just fits, with the center at the chord's midpoint. In the example with
            // rx=ry=1: radicand = 1 − 0 − 25 = −24, the correction is 5, so rx=ry=5 and the center
            // is (5,0).
            float correction = (float)Math.Sqrt(1 - (radicand / rxry));
            rx *= correction;
            ry *= correction;
            sqrt_sum = 0; // Section 5.6 step 3.
        }
        else
        {
            // Of the two possible centers, the sign picks one: it is negative when the large-arc
            // and sweep flags are equal.
            sign = (largeArcFlag == sweepFlag) ? -1 : 1;
            // Section 5.6 step 3.
            sqrt_sum = sign * Math.Sqrt(radicand / (rxy1 + ryx1));
        }

        // Center in the ellipse's own axes. The next lines rotate it back and add the chord
        // midpoint.
        cxp = sqrt_sum * rx * y1p / ry;
        cyp = -sqrt_sum * ry * x1p / rx;

        // Section 5.6 step 4.
        cx = Math.Cos(thetaRad) * cxp - Math.Sin(thetaRad) * cyp + (curX + endX) / 2;
        cy = Math.Sin(thetaRad) * cxp + Math.Cos(thetaRad) * cyp + (curY + endY) / 2;

        // Section 6.5 step 5, 6
        startAngleRad = AngleBetweenVectors(1, 0, (x1p - cxp) / rx, (y1p - cyp) / ry);

        // The start angle is measured from the x axis to the start point on the scaled unit
        // circle. The sweep is measured from the start point to the end point, counterclockwise,
        // in [0, 2π).
        sweepAngleRad = AngleBetweenVectors((x1p - cxp) / rx, (y1p - cyp) / ry, (-x1p - cxp) / rx, (-y1p - cyp) / ry);

        // With the sweep flag clear, a positive sweep becomes negative by subtracting 2π.
        if (!sweepFlag && sweepAngleRad > 0)
            sweepAngleRad -= 6.28318530718;
        else if (sweepFlag && sweepAngleRad < 0)
            sweepAngleRad += 6.28318530718;

        // Break the angles into segments as 90 degrees or less
        segments = (int)Math.Ceiling(Math.Abs(sweepAngleRad / 1.570796326795));
        // Each piece spans at most 90 degrees: a sweep of 3π/2 gives three pieces of π/2. The
        // factor computed next equals (4/3)·tan(angle/4), about 0.5523 for a quarter turn.
        angle = sweepAngleRad / segments;

        // Length factor of the bezier control points for each segment
        factor = 8.0 / 3.0 * Math.Sin(angle / 4) * Math.Sin(angle / 4) / (Math.Sin(angle / 2));

        // render the arc using beziers
        for (int cntSeg = 0; cntSeg < segments; ++cntSeg)
        {
            cosStart = Math.Cos(startAngleRad);
            sinStart = Math.Sin(startAngleRad);

            double endAngle = startAngleRad + angle;
            cosEnd = Math.Cos(endAngle);
            sinEnd = Math.Sin(endAngle);

            // End of this piece on the rotated, shifted ellipse.
            x3 = (Math.Cos(thetaRad) * rx * cosEnd) - (Math.Sin(thetaRad) * ry * sinEnd) + cx;
            y3 = (Math.Sin(thetaRad) * rx * cosEnd) + (Math.Cos(thetaRad) * ry * sinEnd) + cy;

            // ax, ay and bx, by are the tangents at the piece's start and end, scaled by factor.
            // The control points are the start plus a and the end plus b.
            ax = factor * (-Math.Cos(thetaRad) * rx * sinStart - Math.Sin(thetaRad) * ry * cosStart);
            ay = factor * (-Math.Sin(thetaRad) * rx * sinStart + Math.Cos(thetaRad) * ry * cosStart);

            bx = factor * (Math.Cos(thetaRad) * rx * sinEnd + Math.Sin(thetaRad) * ry * cosEnd);
            by = factor * (Math.Sin(thetaRad) * rx * sinEnd - Math.Cos(thetaRad) * ry * cosEnd);

            // Adding another bezier curve for the arc
            if (cntSeg == 0)
            {
                if (m_initialPoint == PointF.Empty)
                {
                    m_initialPoint = m_lastPoint;
                }

                // The first piece writes the arc's start as type 1 and its control points and end
                // as type 0. The last piece writes another group ending in a type-1 point, so a
                // single-piece arc adds eight entries.
                m_pathDescriptor.Add(new PathSegment(m_lastPoint, 1));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)(curX + ax), (float)(curY + ay)), 0));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)(x3 + bx), (float)(y3 + by)), 0));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)x3, (float)y3), 0));
            }

            if (cntSeg == segments - 1)
            {
                m_pathDescriptor.Add(new PathSegment(m_lastPoint, 0));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)(curX + ax), (float)(curY + ay)), 0));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)(x3 + bx), (float)(y3 + by)), 0));
                m_pathDescriptor.Add(new PathSegment(new PointF((float)x3, (float)y3), 1));
            }

            // AddArc draws from m_lastPoint and moves it to (x3, y3), so it matches curX and curY
            // for the next piece. After the loop the pen sits at the computed end of the last
            // piece, not at the parsed end point.
            AddArc((float)x3, (float)y3, (float)(curX + ax), (float)(curY + ay), (float)(x3 + bx), (float)(y3 + by));

            startAngleRad = endAngle;
            curX = (float)x3;
            curY = (float)y3;
        }
    }

    /// <summary>
    /// Add bezier curve for an arc
    /// </summary>
    private void AddArc(float eX, float eY, float c1x, float c1y, float c2x, float c2y)
    {
        // Draws one cubic from the pen to (eX, eY) and makes that point the new pen position.
        m_path.AddBezier(m_lastPoint.X, m_lastPoint.Y, c1x, c1y, c2x, c2y, eX, eY);
        m_lastPoint = GetPointFromString(eX, eY);
    }

    private void AddQuadraticBezier(PointF start, PointF control, PointF end)
    {
        // Example: start (0,0), control (3,3), end (6,0) gives cubic handles (2,2) and (4,2).
        m_path.AddBezier(start,
            new PointF(start.X + 2f / 3f * (control.X - start.X), start.Y + 2f / 3f * (control.Y - start.Y)),
            new PointF(end.X + 2f / 3f * (control.X - end.X), end.Y + 2f / 3f * (control.Y - end.Y)),
            end);
    }

    /// <summary>
    /// Returns the counterclockwise angle from u to v in [0, 2π). For example, u=(1,0), v=(0,-1):
    /// start 0, end −π/2, so the result is 2π − π/2 = 3π/2.
    /// </summary>
    private double AngleBetweenVectors(double ux, double uy, double vx, double vy)
    {
        double start, end;

        start = Math.Atan2(uy, ux);
        end = Math.Atan2(vy, vx);

        if (end >= start)
            return end - start;
        else
            return 6.28318530718 - (start - end);
    }

    /// <summary>
    /// Compute the inverse of the control point for the bleizer curve 
    /// </summary>
    private PointF GetInverseOfControlPoint()
    {
        // Reflects m_controlPoint through the pen position. For example, pen (10,10) and control
        // (8,6) give (12,14).
        return new PointF(m_lastPoint.X + (m_lastPoint.X - m_controlPoint.X),
            m_lastPoint.Y + (m_lastPoint.Y - m_controlPoint.Y));
    }


    // Accessors 

    #region Accessors

    public PointF LastPoint
    {
        get
        {
            return m_lastPoint;
        }
        set
        {
            // Stores a new PointF built from the given coordinates.
            m_lastPoint = GetPointFromString(value.X, value.Y);
        }
    }
    /// <summary>
    /// Reads and writes the move-to point in m_curPoint, not m_initialPoint.
    /// </summary>
    public PointF InitialPoint
    {
        get
        {
            return m_curPoint;
        }
        set
        {
            m_curPoint = GetPointFromString(value.X, value.Y);
        }
    }

    /// <summary>
    /// Setting this before Parse makes the parser draw into the given GraphicsPath.
    /// </summary>
    public GraphicsPath Path
    {
        get
        {
            return m_path;
        }
        set
        {
            m_path = value;
        }
    }

    /// <summary>
    /// A value set here is reflected by a smooth command only if a matching curve came earlier in
    /// the same Parse call, since Parse resets lastPath.
    /// </summary>
    public PointF ControlPoint
    {
        get
        {
            return m_controlPoint;
        }
        set
        {
            m_controlPoint = value;
        }
    }

    /// <summary>
    /// Setting this before Parse makes the drawing methods append to the given list, which Parse
    /// then hands to the element.
    /// </summary>
    public ArrayList PathDescriptor
    {
        get
        {
            return m_pathDescriptor;
        }
        set
        {
            m_pathDescriptor = value;
        }
    }

    #endregion

    // Convert

    #region Convert
    private PointF GetPointFromString(string x, string y)
    {
        return new PointF(
            (float)IxvoTran.Convert.ToDouble(x),
            (float)IxvoTran.Convert.ToDouble(y));
    }

    private PointF GetPointFromString(float x, float y)
    {
        return new PointF((float)x, (float)y);
    }
    #endregion
    /// <summary>
    /// Start of the first drawn segment. ClosePath uses it only when no move-to point other than
    /// (0,0) has been set. PointF.Empty, that is (0,0), marks it as unset.
    /// </summary>
    PointF m_initialPoint = Point.Empty;
}
