namespace BellaLin.View
{
    /// <summary>
    /// A place on the map read from a result row; a value missing from the row stays null.
    /// </summary>
    public class Coordinate
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
