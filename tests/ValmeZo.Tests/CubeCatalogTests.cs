using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

public class CubeCatalogTests
{
    static (CommonCatalog catalog, Table sales, Table customers) Catalog(bool withCustomers)
    {
        var sales = new Table("dbo", "Sales") { TableAlias = "S" };
        var customers = new Table("dbo", "Customers") { TableAlias = "C" };
        var catalog = new CommonCatalog { Name = "Sales", Tables = new List<ITable> { sales }, Joins = new List<IJoin>() };
        var items = new List<IBusinessItem>
        {
            new CommonBusinessItem { Name = "Amount", Definition = "sum(S.Amount)".ToExpression(catalog), Catalog = catalog },
            new CommonBusinessItem { Name = "Product Name", Definition = "S.[Product Name]".ToExpression(catalog), Catalog = catalog }
        };
        if (withCustomers)
        {
            catalog.Tables.Add(customers);
            catalog.Joins.Add(new Join { LeftTable = sales, RightTable = customers, Condition = "S.CustomerId = C.CustomerId".ToExpression(catalog) });
            items.Add(new CommonBusinessItem { Name = "Region", Definition = "C.Region".ToExpression(catalog), Catalog = catalog });
        }
        catalog.Items = items;
        return (catalog, sales, customers);
    }

    static Cube Cube(CommonCatalog catalog, params string[] items) => new Cube
    {
        SourceCatalog = catalog,
        CubeItems = items.Select(i => (ICubeItem)new CubeItem { Name = i, Expression = i.EncorchetaSiToca().ToExpression(catalog) }).ToList()
    };

    [Fact]
    public void OneTableCubeQualifiesItemsByItsAliasAndSumsMeasures()
    {
        var (catalog, _, _) = Catalog(false);
        var cubeCatalog = new CubeCatalog(Cube(catalog, "Product Name", "Amount"));

        Assert.Equal("SELECT S.[Product Name] AS [Product Name], S.Amount AS Amount FROM dbo.Sales AS S", cubeCatalog.FullJoinQuery.ToString());
        Assert.Equal("S", cubeCatalog.Tables.Single().TableAlias);
        var defs = cubeCatalog.Items.ToDictionary(i => i.Name, i => i.Definition.ToString());
        Assert.Equal("S.[Product Name]", defs["Product Name"]);
        Assert.Equal("sum(S.Amount)", defs["Amount"]);
        Assert.False(string.IsNullOrEmpty(cubeCatalog.Guid));
    }

    [Fact]
    public void JoinedCubeKeepsMeasureExpressionsAndQualifiesDimensionsByTheirTable()
    {
        var (catalog, _, _) = Catalog(true);
        var cube = Cube(catalog, "Region", "Amount");
        var cubeCatalog = new CubeCatalog(cube);

        Assert.Equal("SELECT C.Region AS Region, S.Amount AS Amount FROM dbo.Customers AS C INNER JOIN dbo.Sales AS S ON S.CustomerId = C.CustomerId",
            cubeCatalog.FullJoinQuery.ToString());
        Assert.Equal(new[] { "C", "S" }, cubeCatalog.Tables.Select(t => t.TableAlias));
        var defs = cubeCatalog.Items.ToDictionary(i => i.Name, i => i.Definition.ToString());
        Assert.Equal("C.Region", defs["Region"]);
        Assert.Equal("sum(S.Amount)", defs["Amount"]);
        Assert.All(cubeCatalog.Items, i => Assert.Same(cubeCatalog, ((CubeBusinessItem)i).Catalog));
    }

    // A dashboard made on a cube (the new-dashboard dialog's cube choice) queries the cube's
    // catalog, and reloading its catalog builds it from the cube again.
    [Fact]
    public void DashboardOnACubeQueriesTheCubesCatalog()
    {
        var (catalog, _, _) = Catalog(false);
        var dashboard = new Dashboard(Cube(catalog, "Product Name", "Amount"));
        var first = Assert.IsType<CubeCatalog>(dashboard.Catalogo);
        Assert.Equal(new[] { "Product Name", "Amount" }, first.Items.Select(i => i.Name));
        dashboard.ReloadCatalog();
        Assert.NotSame(first, dashboard.Catalogo);
        Assert.Equal(first.FullJoinQuery.ToString(), ((CubeCatalog)dashboard.Catalogo).FullJoinQuery.ToString());
    }
}
