namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// Gives the text of a language id.
    /// </summary>
    public interface ITranslator
    {
        string Translate(string languageId);
        string Translate(int languageId, string defaultText);
    }
}
