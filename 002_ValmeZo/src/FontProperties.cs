using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The fonts a dashboard or a panel sets for its views. Its callers name no font setting yet,
    /// so it holds none and is always empty: its owners store it as null.
    /// </summary>
    [SDL("FONT PROPERTIES")]
    public class FontProperties
    {
        public bool IsEmpty() => true;
    }
}
