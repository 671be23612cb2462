/*
 * Renders an object's row dictionaries as a Markdown table, returning null when no object is
 * given.
 */
namespace ValmeZo;

public class TableMarkdownTemplate : DefaultMarkdownTemplate
{
    public TableMarkdownTemplate() { }

    public override string? GetMarkdown(ObjectData? obj, EngineContext engine)
    {
        if (obj == null)
            return null;
        return obj.Data.MarkdownTable();
    }
}
