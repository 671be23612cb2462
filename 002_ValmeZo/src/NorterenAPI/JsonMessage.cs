namespace ValmeZo.NorterenAPI
{
    /// <summary>
    /// The calendar service's answer to a call that returns no object (delete, token check).
    /// </summary>
    public class JsonMessage
    {
    }
}
