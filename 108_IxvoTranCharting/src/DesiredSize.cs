/// <summary>
/// Holds the desired width and height of a component.
/// </summary>
internal struct DesiredSize
{
    private double? width;
    private double? height;

    public DesiredSize(double? width, double? height)
    {
        // Clears all fields before properties are set, as a struct constructor must assign every
        // field before calling members.
        this = default(DesiredSize);
        Width = width;
        Height = height;
    }

    public double? Width
    {
        readonly get { return width; }
        set { width = value; }
    }

    public double? Height
    {
        readonly get { return height; }
        set { height = value; }
    }
}
