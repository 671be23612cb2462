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
    }
}
