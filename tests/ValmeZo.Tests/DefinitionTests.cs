using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

public class DefinitionTests : IDisposable
{
    readonly string Dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));

    public void Dispose() => Directory.Delete(Dir, true);

    // A catalog file whose items and join hold expressions over its two tables.
    string CatalogFile()
    {
        Directory.CreateDirectory(Dir);
        var sales = new Table("dbo", "Sales") { TableAlias = "S" };
        var customers = new Table("dbo", "Customers") { TableAlias = "C" };
        var catalog = new CommonCatalog { Guid = "cat-1", Name = "Sales", Tables = new List<ITable> { sales, customers } };
        catalog.Joins = new List<IJoin> { new Join { LeftTable = sales, RightTable = customers, Condition = "S.CustomerId = C.CustomerId".ToExpression(catalog) } };
        catalog.Items = new[] { "Amount:sum(S.Amount)", "Region:C.Region" }
            .Select(d => d.Split(':')).Select(d => (IBusinessItem)new CommonBusinessItem { Name = d[0], Definition = d[1].ToExpression(catalog), Catalog = catalog }).ToList();
        var file = Path.Combine(Dir, "sales.metadata");
        File.WriteAllText(file, catalog.SydadexSerialize());
        return file;
    }

    // A dashboard on that catalog: a panel's column holding one of its items is duplicated, and
    // the dashboard saves and opens again with it, the item's definition and its table kept.
    [Fact]
    public void DashboardWithCatalogItemColumnSavesOpensAndDuplicates()
    {
        var dashboard = new Dashboard(new ReadableFileLocation(CatalogFile()));
        var panel = dashboard.NewReport().Sheets[0].NuevoPanel();
        panel.Consulta.Columns.AddColumna((ICommonBusinessItem)dashboard.Catalogo.Items.First());
        Assert.True(panel.Duplicar().Consulta.Columns.Single().EsIndicador);

        var file = new FileLocation(Path.Combine(Dir, "board.report"));
        Assert.True(dashboard.SaveAs(file));
        var item = Dashboard.Abrir(file.ToReportDefinition()).ActualReports.Single().Sheets[0].Paneles[0].Consulta.Columns.Single().BusinessItem;
        Assert.Equal("sum(S.Amount)", item.Definition.ToString());
        Assert.Equal("dbo.Sales", item.Definition.TablesUsed().Cast<Table>().Single().FullName);
    }

    // A cube on the catalog file joins the tables its items read as the catalog joins them.
    [Fact]
    public void CubeOnCatalogFileJoinsItsTables()
    {
        var cube = new Cube { SourceCatalogLocation = new FileLocation(CatalogFile()) };
        cube.CubeItems = new[] { "Region", "Amount" }.Select(i => (ICubeItem)new CubeItem { Name = i, Expression = i.ToExpression(cube.SourceCatalog) }).ToList();

        Assert.Equal("SELECT C.Region AS Region, S.Amount AS Amount FROM dbo.Customers AS C INNER JOIN dbo.Sales AS S ON S.CustomerId = C.CustomerId",
            new CubeCatalog(cube).FullJoinQuery.ToString());
    }
}
