using System.Globalization;
namespace IxvoTran.Vsx;
/// <summary>
/// Represents 2D point in the shape's coordinate system.
/// </summary>
public class Point
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Point"/> class.
	/// </summary>
	public Point()
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Point"/> class.
    /// </summary>
    /// <param name="x">The horizontal coordinate in the shape's CS.</param>
    /// <param name="y">The vertical coordinate in the shape's CS.</param>
    public Point(double x, double y)
    {
        X = x;
        Y = y;
    }
    /// <summary>
    /// Formatted with the current culture, so 1.5 prints as "1,5" under a comma-decimal locale.
    /// </summary>
    public override string ToString()
    {
        return ResourceStrings.GetString(28839) + X.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(28857) + Y.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(28861);
    }
    /// <summary>
    /// Gets or sets the horizontal coordinate in the shape's CS.
    /// </summary>
    /// <value>The horisontal coordinate.</value>
    public double X
    {
        get
        {
            return x;
        }
        
        set
        {
            x = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the vertical coordinate in the shape's CS.
    /// </summary>
    /// <value>The vertical coordinate.</value>
    public double Y
    {
        get
        {
            return y;
        }
        
        set
        {
            y = value;
        }
    }
    
    /// <summary>
    /// Both default to 0, so new Point() is the origin.
    /// </summary>
    private double x;
	private double y;
}
