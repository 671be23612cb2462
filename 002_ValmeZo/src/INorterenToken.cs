using Sydadex.Sql;
namespace ValmeZo
{
    /// <summary>
    /// Represents a user data inside sydadex applications.
    /// </summary>    
    [SDL("NORTEREN TOKEN",SerializationModes.SimpleValue)]
    public interface INorterenToken
    {
        /// <summary>
        /// Serialized as a simple value under the "NORTEREN TOKEN" tag.
        /// </summary>
        string Token { get; set; }
    }
}
