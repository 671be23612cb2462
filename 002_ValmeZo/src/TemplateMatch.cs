/*
 * Turns one regex match of a code block into Markdown by choosing a template from its first word.
 * Default templates get data built from a deserialized chart, grid or query action, with a
 * section-aware id. Other templates receive the remaining text as raw content.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Sydadex.Sql;

namespace ValmeZo;

public class TemplateMatch
{
    public Match Match { get => _Match; set => _Match = value; } private Match _Match;

    public string FirstWord { get => _FirstWord; set => _FirstWord = value; } string _FirstWord;

    public string Content { get => _Content; set => _Content = value; } string _Content;

    public TemplateMatch(Match match)
    {
        Match = match;

        // Group 2 is preferred; group 3 is the fallback when group 2 is empty after trimming.
        var texto = match.Groups[2].Value.TrimAllWhitespace();
        if (texto.IsNullOrEmpty())
            texto = match.Groups[3].Value.TrimAllWhitespace();

        var lineas = texto.Lineas();

        // The first space-separated word of the first line selects the template; the following
        // lines become Content.
        FirstWord = texto.Lineas().First().Split(' ').First();
        this.Content = lineas.Skip(1).JoinLines();
    }

    public string? GetMarkdown(EngineContext engine)
    {
        var ret = MarkdownTemplate(engine);

        // Without a matching template the original matched text is returned unchanged.
        if (ret == null)
            return Match.Value;

        ObjectData? obj;

        if (ret is DefaultMarkdownTemplate)
            obj = GetObjectData(engine); 
        else
            obj = new ObjectData() { Content = Content };

        return ret.GetMarkdown(obj!, engine);

    }

    public ObjectData? GetObjectData(EngineContext engine)
    {
        // A query action is wrapped in a GridAction so both produce grid data; unknown actions
        // yield null.
        var ret = Content.SydadexDeserialize<EngineAction>();
        ObjectData? rt;

        if (ret is ChartAction)
            rt = ((ChartAction)ret).Cast<ChartAction>()!.GetChart(engine);
        else
         if (ret is GridAction)
            rt = ((GridAction)ret).Cast<GridAction>()!.GetGrid(engine);
        else
        if(ret is ExecuteQueryAction)
            rt = (new GridAction() { Query = ((ExecuteQueryAction)ret).Cast<ExecuteQueryAction>()!.Statement }).Cast<GridAction>()!.GetGrid(engine);
        else
            return null;

        var id = this.Match.ObjectId();

        // Section number defaults to 1; other sections suffix the id, e.g. section 3 gives
        // "{id}_3", keeping ids distinct across sections.
        var num = (engine.MarkdownOptions?.CurrentSection?.SectionNumber).IfIsNull(1.ToString());
        if (num.ToDouble() != 1)
            id = $"{id}_{num}";

        rt!.ObjectId = id;

        return rt;
    }

    IMarkdownTemplate? MarkdownTemplate(EngineContext engine) => engine?.MarkdownOptions?.CodeTemplates?.GetIfExists(FirstWord);

    /// <summary>
    /// Any failure is rendered as an XML error message in place of the block rather than
    /// propagated.
    /// </summary>
    public static string Transform(Match match, EngineContext engine)
    {
        try
        {
            var templateMatch = new TemplateMatch(match);
            return templateMatch.GetMarkdown(engine)!;
        }
        catch (Exception ex)
        {
            return ex.XElementMessage().ToXml();
        }
    }
}
