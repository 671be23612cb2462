namespace App.Pdf
{
    /// <summary>
    /// The values the catalog format writes for a single-page document (Null) and for one of
    /// several pages (One).
    /// </summary>
    internal enum StreamStr
    {
        Null,
        One
    }
}
