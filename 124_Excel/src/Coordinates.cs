/// <summary>
/// Plain mutable pair of integer X and Y values.
/// </summary>
internal struct Coordinates
{
    public int X;
    public int Y;
}
