using System;
using System.Linq;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;
using ValmeZo;
using Xunit;

public class PanelTests
{
    // BellaLin's panel view picks its view by these rules (PanelView.GetViewForPanelType): every
    // panel type gets exactly one of them, else it throws.
    [Fact]
    public void EachPanelTypeGetsOneViewByItsFamily()
    {
        foreach (var t in Enum.GetValues(typeof(PanelType)).Cast<PanelType>().Where(t => t != PanelType.Undefined))
        {
            var views = new[] { t.EsGrafico(), t.EsMapa(), t.EsTabla(), t.EsVelocimetro(), t == PanelType.DateSelector, t == PanelType.Scheduler };
            Assert.True(views.Count(v => v) == 1, t.ToString());
        }
        Assert.True(PanelType.TreeMap.EsMapa());
        Assert.True(PanelType.Bubble.EsDeDispersion() && PanelType.Bubble.EsDeEjes());
        Assert.False(PanelType.Pie.EsDeEjes() || PanelType.Pie.EsDeDispersion());
        Assert.True(PanelType.AreasStacked.SentidoRealArgumentosIntercambiados(true));
        Assert.False(PanelType.Stock.SentidoRealArgumentosIntercambiados(true));
        Assert.Equal(AngulosVelocimetro.TresCuartos, PanelType.GaugeCar.FormaVelocimetro());
        Assert.Equal(PanelType.GaugeLeft, PanelSuperType.Gauge.DefaultPanelType());
    }

    // A chart takes its series from the query's visible indicators (aggregated items) over its
    // visible dimensions: the X axis is the first dimension (the second with the arguments
    // swapped), and the chart is sorted by the first ordered column, else by its X axis.
    [Fact]
    public void ChartColumnsSplitIntoIndicatorsAndDimensions()
    {
        var sheet = new Sheet();
        var panel = sheet.NuevoPanel();
        panel.TipoPanel = PanelType.Bars;
        var columns = panel.Consulta.Columns;
        var country = columns.AddColumna(new CommonBusinessItem { Name = "Country", Definition = new ColumnExpression(null, "country") });
        var year = columns.AddColumna(new CommonBusinessItem { Name = "Year", Definition = new ColumnExpression(null, "year") });
        Assert.Equal(ValmeZo.Language.Literals.TheChartNeedsADimensionAndAnIndicator, panel.TextoAdvertencia);

        var sales = columns.AddColumna(new CommonBusinessItem { Name = "Sales", Definition = new FunctionExpression("SUM", new IExpression[] { new ColumnExpression(null, "amount") }) });
        Assert.Null(panel.TextoAdvertencia);
        Assert.Same(panel, sales.Panel());
        Assert.Equal(new[] { sales }, columns.Indicadores);
        Assert.Same(country, columns.ColumnaOrden(false));
        Assert.Same(year, columns.ColumnaPrimeraDimensionEfectiva(true));

        object hidden = null;
        columns.ColumnVisibilityChanged += (s, e) => hidden = s;
        country.Visible = false;
        Assert.Same(country, hidden);
        Assert.Same(year, columns.ColumnaPrimeraDimensionEfectiva(false));
        sales.ModoOrden = OrderMode.Desc;
        Assert.Same(sales, columns.ColumnaOrden(false));

        // The grid's column order is written back: the columns it shows take its order among the
        // places they hold, the hidden ones stay where they are.
        var month = columns.AddColumna(new CommonBusinessItem { Name = "Month" });
        columns.EnsureSameVisibleOrder(new() { month, sales, country });
        Assert.Equal(new[] { month, year, sales, country }, columns);
    }

    // A panel's run is logged: its request, and the error when it fails (what the panel's "view
    // SQL" and "view error" commands show); each run is kept in the panel's history.
    [Fact]
    public void EachRunOfAPanelIsLoggedWithItsError()
    {
        var panel = new Sheet().NuevoPanel();
        panel.Consulta.Catalog = new CommonCatalog { Name = "Sales" };
        panel.Consulta.Columns.AddColumna(new CommonBusinessItem { Name = "Country", Definition = new ColumnExpression(null, "country") });

        panel.ExcuteAsync().Wait();
        Assert.Equal(PanelState.UpdatedWithErrors, panel.Estado);
        Assert.NotNull(panel.UltimoLog.Exception);
        Assert.Equal(panel.Consulta.SydadexSqlSinGuids(), panel.UltimoLog.SydadexSqlExecutionRequest.SydadexSql);
        panel.ExcuteAsync().Wait();
        Assert.Equal(2, panel.SydadexSqlRequests.Count);
        Assert.Same(panel.SydadexSqlRequests[1], panel.UltimoLog.SydadexSqlExecutionRequest);
    }

    // A dashboard set to its own connection (the Custom mode of its properties panel) runs its
    // panels' queries there, not on the catalog's data source.
    [Fact]
    public void APanelOfADashboardInCustomModeRunsOnItsOwnConnection()
    {
        var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");
        var custom = new SqliteDataSource { ConnectionString = "Data Source=" + path };
        using (var cn = custom.CreateConnection())
        using (var cmd = cn.CreateCommand())
        {
            cn.Open();
            cmd.CommandText = "CREATE TABLE sales (country TEXT); INSERT INTO sales VALUES ('Spain')";
            cmd.ExecuteNonQuery();
        }
        var item = new CommonBusinessItem { Name = "Country", Definition = new ColumnExpression(new Table(null, "sales"), "country") };
        var dashboard = new Dashboard { Catalogo = new CommonCatalog { Name = "Sales", Items = new IBusinessItem[] { item } }, ConnectionMode = ConnectionMode.Custom, CustomConnection = custom };
        var panel = dashboard.NewReport().Sheets[0].NuevoPanel();
        panel.Consulta.Columns.AddColumna(item);

        panel.ExcuteAsync().Wait();
        Assert.Equal(PanelState.Updated, panel.Estado);
        Assert.Equal("Spain", panel.DataTable.Rows[0][0]);
        Assert.Same(custom, panel.UltimoLog.SydadexSqlExecutionRequest.DataSource);
        System.IO.File.Delete(path);
    }

    // Running a report first asks for the catalog parameters its queries read (@Name in their
    // items' definitions or filters), and only for those.
    [Fact]
    public void ReportAsksOnlyForTheParametersItsQueriesRead()
    {
        var dashboard = new Dashboard { Catalogo = new CommonCatalog { Name = "Sales", Parameters = new[] { new Parameter { Name = "Year" }, new Parameter { Name = "Country" }, new Parameter { Name = "Y" } } } };
        var report = dashboard.NewReport();
        var panel = report.Sheets[0].NuevoPanel();
        panel.Consulta.Columns.AddColumna(new CommonBusinessItem { Name = "Sales", Definition = "sum(amount) - @year + '@Country'".ToExpression() });
        Assert.Equal(new[] { "Year" }, report.ParametersUsed.Select(p => p.Name));
    }

    // A value picked in a panel's menu filters the report, or only the panel's sheet: a filter of
    // the column is replaced where it stands (the report or that sheet), the other stays.
    [Fact]
    public void ValueFilterInASheetLeavesTheReportsFilterOfTheColumn()
    {
        var country = new Query().Columns.AddColumna(new CommonBusinessItem { Name = "Country", Definition = new ColumnExpression(null, "country") });
        var filters = new MultiPredicate();
        filters.FilterColumn(country, "Spain", OperatorType.Igual);
        filters.FilterColumnInSheet(country, "France", OperatorType.Distinto, "sheet 1");
        filters.FilterColumnInSheet(country, "Italy", OperatorType.Igual, "sheet 1");
        var predicates = filters.Predicados.OfType<Predicate>().ToList();
        Assert.Equal(new object[] { "Spain", "Italy" }, predicates.Select(p => p.Values.Single()));
        Assert.Equal(new string[] { null, "sheet 1" }, predicates.Select(p => p.SheetGuid));
        filters.FilterColumn(country, "Portugal", OperatorType.Distinto);
        Assert.Equal(new object[] { "Italy", "Portugal" }, filters.Predicados.OfType<Predicate>().Select(p => p.Values.Single()));
        Assert.True(filters.Predicados.OfType<Predicate>().Last().Exclude);
    }
}
