using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// How a markdown document is rendered: the templates of its code blocks by their first word,
    /// and the section being rendered.
    /// </summary>
    public class MarkdownOptions
    {
        public Dictionary<string, IMarkdownTemplate> CodeTemplates { get; set; } = new Dictionary<string, IMarkdownTemplate>();
        public MarkdownSection CurrentSection { get; set; }
    }
}
