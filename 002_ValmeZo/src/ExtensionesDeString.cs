using System.Linq;
using System.Text.RegularExpressions;

namespace ValmeZo
{
    public static class ExtensionesDeString
    {
        /// <summary>
        /// Whether the text matches any of the wildcard patterns ("*.rep|*.report"; * any text, ?
        /// one character), not minding case.
        /// </summary>
        public static bool MatchWildCards(this string text, string patterns) =>
            text != null && (patterns ?? string.Empty).Split('|').Any(p =>
                Regex.IsMatch(text, "^" + Regex.Escape(p).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline));

        /// <summary>
        /// The HTML of a Markdown text.
        /// </summary>
        public static string MarkDownTransform(this string markdown) =>
            Markdig.Markdown.ToHtml(markdown ?? string.Empty, Markdig.MarkdownExtensions.UseAdvancedExtensions(new Markdig.MarkdownPipelineBuilder()).Build());
    }
}
