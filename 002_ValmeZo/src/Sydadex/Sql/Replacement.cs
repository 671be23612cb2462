using System.Collections.Generic;

namespace Sydadex.Sql
{
    public class Replacement : IReplacement
    {
        public string Key { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// The text with each {Key} of the replacements put in place of its value.
        /// </summary>
        public static string Apply(string text, IEnumerable<IReplacement> replacements)
        {
            foreach (var r in replacements.EmptyIfNull())
                text = text.Replace("{" + r.Key + "}", r.Value);
            return text;
        }
    }
}
