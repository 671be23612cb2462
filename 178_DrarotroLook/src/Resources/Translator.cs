using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Resources
{
    /// <summary>
    /// The translator of language ids. The language table the ids refer to (the host's) is not
    /// part of the program: a text is the default the caller gives, else the id itself.
    /// </summary>
    public class Translator : ITranslator
    {
        public string Translate(string languageId)
        {
            return languageId;
        }

        public string Translate(int languageId, string defaultText)
        {
            return defaultText;
        }
    }
}
