namespace ValmeZo
{
    /// <summary>
    /// A template that renders the data of a chart or grid action the block holds (see
    /// TemplateMatch); by default the block's content as it is.
    /// </summary>
    public class DefaultMarkdownTemplate : IMarkdownTemplate
    {
        public virtual string GetMarkdown(ObjectData obj, EngineContext engine) => obj?.Content;
    }
}
