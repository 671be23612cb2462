using System;
using System.IO;
using System.Linq;
using Sydadex.Etl;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

public class ProjectTests : IDisposable
{
    readonly DirectoryInfo Dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "etl-" + Guid.NewGuid().ToString("N")));

    public void Dispose() { if (Dir.Exists) Dir.Delete(true); }

    Proyecto DefaultProject()
    {
        EtlResources.ExtractDefaultProjectTo(Dir);
        return Proyecto.Open(Dir);
    }

    [Fact]
    public void DefaultProjectLoadsItsEnvironmentsFilesAndObjects()
    {
        var p = DefaultProject();

        var env = Assert.Single(p.Environments);
        Assert.Equal("Development", env.Name);
        Assert.IsType<DatasourceSqlServer>(env.Datasource);
        Assert.Equal(new[] { "dbo", "staging" }, p.Schemas.Select(s => s.SchemaName));
        Assert.Equal(new[] { "Load.sql", "Model.sql" }, p.Schemas.First().SydadexFiles.Select(f => f.File.Name));

        var dim = Assert.IsType<Tabla>(p.Buscar("dbo.DimCustomer"));
        Assert.False(dim.IsAutocreatedTable);
        Assert.Equal("Table", dim.GetInstructionType());
        Assert.Equal("Fact table", ((Tabla)p.Buscar("FactSales")).GetInstructionType());
        Assert.Equal(Images16.SydadexFactTable_button, p.Buscar("FactSales").Icon);
        Assert.IsType<Vista>(p.Buscar("dbo.SalesByCity"));
        Assert.Null(p.Buscar("dbo.Missing"));
    }

    [Fact]
    public void SelectListsTheSourcesTheProjectDoesNotCreate()
    {
        var p = DefaultProject();
        File.WriteAllText(Path.Combine(Dir.FullName, "dbo", "Report.sql"),
            "SELECT c.City, o.Total FROM dbo.DimCustomer c INNER JOIN sales.Orders o ON o.CustomerId = c.CustomerId LEFT JOIN sales.Orders o2 ON 1 = 0");
        p = Proyecto.Open(Dir);

        var select = p.Elementos.OfType<SentenciaSelect>().Single();
        Assert.Equal(new[] { "sales.Orders" }, select.Origenes());
        Assert.True(select.ContieneReferenciaA("dbo.dimcustomer"));
        Assert.False(select.ContieneReferenciaA("dbo.FactSales"));
    }

    [Fact]
    public void TablesKnowTheCatalogsThatUseThem()
    {
        var p = DefaultProject();
        File.WriteAllText(Path.Combine(Dir.FullName, "Sales.metadata"),
            "{\"SDL\":\"CATALOG\",\"Name\":\"Sales\",\"Tables\":[{\"SDL\":\"TABLE\",\"Schema\":\"dbo\",\"Name\":\"FactSales\"}]}");

        Assert.Equal("Sales", ((Tabla)p.Buscar("dbo.FactSales")).CatalogsWithReference.Single().Name);
        Assert.Equal(0, ((Tabla)p.Buscar("dbo.DimCustomer")).CatalogsWithReferenceCount);
    }

    [Fact]
    public void ResourcesHoldTheSampleJobScriptsAndOptions()
    {
        var job = EtlResources.SampleJob.SydadexDeserialize<EngineAction>();
        Assert.Equal("EXEC dbo.Load", Assert.IsType<ExecuteQueryAction>(job).Statement);
        Assert.Equal(InstructionType.CreateTable, SqlScript.Parse(EtlResources.DefaultInit).Single().Type);
        Assert.Equal(InstructionType.Insert, SqlScript.Parse(EtlResources.DefaultLoad).Single().Type);
        var options = EtlResources.DefaultEtlOptions;
        Assert.Equal("getdate()", options.CurrentDateExpression.ToString());
        Assert.NotSame(options, EtlResources.DefaultEtlOptions);
    }

    [Fact]
    public void RunningTheProjectStopsAtTheSqlServerConnection()
    {
        var p = DefaultProject();
        // The environment's database is SQL Server, which doesn't run here.
        Assert.ThrowsAny<Exception>(() => p.Execute(p.Environments.Single()));
    }
}
