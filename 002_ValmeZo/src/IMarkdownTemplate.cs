namespace ValmeZo
{
    /// <summary>
    /// Renders the data of a code block of a markdown document as markdown.
    /// </summary>
    public interface IMarkdownTemplate
    {
        string GetMarkdown(ObjectData obj, EngineContext engine);
    }
}
