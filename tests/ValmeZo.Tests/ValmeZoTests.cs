using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

public class ValmeZoTests
{
    [Fact]
    public void ProjectDefinitionRoundTripsThroughSdl()
    {
        var project = new ProjectBase
        {
            Environments = new List<IEnvironment>
            {
                new EntornoBase
                {
                    Name = "Test",
                    BackgroundColor = new NamedColor("#102030"),
                    Datasource = new DatasourceSqlServer { Server = "db", DatabaseName = "Dw" },
                    Replacements = new List<IReplacement> { new Replacement { Key = "Source", Value = "Sales" } }
                }
            }
        };
        var text = project.SydadexSerialize();
        Assert.Contains("\"SYDADEX ETL PROJECT\"", text);

        var back = text.SydadexDeserialize<IProject>();
        var env = Assert.IsType<EntornoBase>(Assert.Single(back.Environments));
        Assert.Equal("Test", env.Name);
        Assert.Equal("#102030", env.BackgroundColor.Name);
        var ds = Assert.IsType<DatasourceSqlServer>(env.Datasource);
        Assert.Contains("Initial Catalog=Dw", ds.GetConnectionString());
        Assert.Equal("Sales", Assert.Single(env.Replacements).Value);
    }

    [Fact]
    public void MessageAddsFinalPointAndReportsException()
    {
        var ex = new InvalidOperationException("inner");
        ex.Data["File"] = "a.sql";
        var msg = new Message("It failed", ex);

        Assert.Equal(MessageType.Error, msg.MessageType);
        Assert.True(msg.MostrarNo);
        Assert.StartsWith("It failed\r\n\r\ninner", msg.Text);
        var full = msg.FullMessage();
        Assert.Contains("System.InvalidOperationException" + Environment.NewLine + new string('-', "System.InvalidOperationException".Length), full);
        Assert.Contains("File: a.sql", full);
        Assert.Contains(Statics.OperatingSystem.SystemInfo, full);
        Assert.Equal("Done.", new Message("Done", MessageType.Info).Text);
    }

    [Fact]
    public void MemorizersForgetWhenTheirSeedChanges()
    {
        var m = new Memorizer<int>();
        int calls = 0;
        Assert.Equal(1, m.GetOrAdd("a", () => ++calls));
        Assert.Equal(1, m.GetOrAdd("a", () => ++calls));
        Assert.Equal(2, m.GetOrAdd("b", () => ++calls));
        Assert.Equal(2, m.GetOrAdd(null, () => ++calls) - 1);

        var seed = new StringGuid();
        var sm = new SeedMemorizer<string>(seed) { Value = "x" };
        Assert.True(sm.IsValid);
        seed.Change();
        Assert.False(sm.IsValid);
    }

    [Fact]
    public void ObjectDataIdPrefersObjectIdThenSqlThenContent()
    {
        Assert.Equal("grid", new ObjectData { ObjectId = "grid", SydadexSql = "SELECT 1" }.Id);
        Assert.Equal("item" + "SELECT 1".MD5().Left(5), new ObjectData { SydadexSql = "SELECT 1", Content = "c" }.Id);
        Assert.Equal("item" + "c".MD5().Left(5), new ObjectData { Content = "c" }.Id);
        Assert.Equal("xx", new ObjectData().Id);
    }

    class EchoTemplate : IMarkdownTemplate
    {
        public string GetMarkdown(ObjectData obj, EngineContext engine) => "[" + obj.Content + "]";
    }

    [Fact]
    public void TemplateMatchRendersBlocksByTheirFirstWord()
    {
        var regex = new Regex(@"```(\w*)\n([\s\S]*?)```()");
        var engine = new EngineContext { MarkdownOptions = new MarkdownOptions() };
        engine.MarkdownOptions.CodeTemplates["echo"] = new EchoTemplate();
        engine.MarkdownOptions.CodeTemplates["table"] = new TableMarkdownTemplate();

        Assert.Equal("[line 1\r\nline 2]", TemplateMatch.Transform(regex.Match("```\necho\nline 1\nline 2\n```"), engine).Replace(Environment.NewLine, "\r\n"));
        Assert.Equal("```\nnone\nx\n```", TemplateMatch.Transform(regex.Match("```\nnone\nx\n```"), engine));
        // A grid needs the context's connection: without one the block becomes an error message.
        var error = TemplateMatch.Transform(regex.Match("```\ntable\n{\"SDL\":\"GRID\",\"Query\":\"SELECT 1\"}\n```"), engine);
        Assert.StartsWith("<error type=\"SydadexException\">", error);
    }

    [Fact]
    public void QueryColumnStringFormatFollowsItsOwnFormatElseItsItems()
    {
        var number = new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Number, NumberDecimalDigits = 2, ShowThousandsSeparator = true };
        var column = new QueryColumn { BusinessItem = new CommonBusinessItem { Name = "Amount", Format = number } };
        Assert.Equal("1,234.50", 1234.5.ToString(column.StringFormat, System.Globalization.CultureInfo.InvariantCulture));
        column.Format = new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Currency, NumberDecimalDigits = 1, CurrencySymbol = "€" };
        Assert.Equal("1234.5 €", 1234.5.ToString(column.StringFormat, System.Globalization.CultureInfo.InvariantCulture));
        column.Format = new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Text };
        Assert.Null(column.StringFormat);
    }
}
