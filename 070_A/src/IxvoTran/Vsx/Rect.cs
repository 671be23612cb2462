using System.Globalization;
namespace IxvoTran.Vsx;
/// <summary>
/// Represents a rectangle in the shape's coordinate system.
/// </summary>
public class Rect
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Rect"/> class.
	/// </summary>
	public Rect()
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Rect"/> class.
    /// </summary>
    /// <param name="x">The horizontal coordinate of the rectangle's top-left corner in the shape's CS.</param>
    /// <param name="y">The vertical coordinate of the rectangle's top-left corner in the shape's CS.</param>
    /// <param name="width">The width in the shape's CS.</param>
    /// <param name="height">The height in the shape's CS.</param>
    public Rect(double x, double y, double width, double height)
    {
        // Stored as given. A negative width or height is kept, and the corner is not normalized.
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }
    /// <summary>
    /// Formatted with the current culture, so decimal separators depend on the locale.
    /// </summary>
    public override string ToString()
    {
        return ResourceStrings.GetString(29112) + X.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(29071) + Y.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(29059) + Width.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(29083) + Height.ToString(CultureInfo.CurrentCulture) + ResourceStrings.GetString(30300);
    }
    /// <summary>
    /// Gets or sets the horizontal coordinate of the rectangle's top-left corner in the shape's CS.
    /// </summary>
    /// <value>The horizontal coordinate.</value>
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
    /// Gets or sets the vertical coordinate of the rectangle's top-left corner in the shape's CS.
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
    /// Gets or sets the width of the rectangle in the shape's CS.
    /// </summary>
    /// <value>The width.</value>
    public double Width
    {
        get
        {
            return width;
        }
        
        set
        {
            width = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the height of the rectangle in the shape's CS.
    /// </summary>
    /// <value>The height.</value>
    public double Height
    {
        get
        {
            return height;
        }
        
        set
        {
            height = value;
        }
    }
    
    /// <summary>
    /// All default to 0, so new Rect() is an empty rectangle at the origin.
    /// </summary>
    private double x;
	private double y;
	private double width;
	private double height;
}
