using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Where the templates a cml component renders with are.
    /// </summary>
    [SDL("COMPONENTS LOCATION", SerializationModes.SimpleValue)]
    public class ComponentsLocation
    {
    }
}
