using System.Collections.Generic;
using System.Data;
using System.Linq;
using DorsaVel;
using DorsaVel.Reports;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;
using ValmeZo;
using Xunit;

// The view models of a panel's columns (PanelViewModel.ColumnsViewModels, ChartView), the tree of a
// grid shown as a hierarchy (DataGridView) and the sheet's binding copy (SheetView).
public class ViewDataTests
{
    [Fact]
    public void ColumnViewModelsFollowTheirColumnsUntilUnlinked()
    {
        var columns = new QueryColumnCollection(new[] { new QueryColumn { Alias = "Product" }, new QueryColumn { Alias = "Amount" } });
        var viewModels = columns.ViewModels();
        Assert.Same(viewModels, columns.ViewModels());
        Assert.Equal(columns, viewModels.Select(vm => vm.Column));

        var first = viewModels[0];
        int typeChanges = 0;
        viewModels.ColumnTypeChanged += (s, e) => typeChanges++;
        columns.Add(new QueryColumn { Alias = "Year" });
        columns.RemoveAt(1);
        Assert.Equal(new[] { "Product", "Year" }, viewModels.Select(vm => vm.Alias));
        Assert.Same(first, viewModels[0]);
        Assert.Equal(2, typeChanges);

        columns.DesVincular();
        columns.Add(new QueryColumn { Alias = "Month" });
        Assert.Equal(2, viewModels.Count);
        Assert.NotSame(viewModels, columns.ViewModels());
        Assert.Equal(3, columns.ViewModels().Count);
    }

    // A column's view model answers its column's query (what moving a column, the cell menu's
    // filters and the column properties dialog work on) and its place in it.
    [Fact]
    public void AColumnViewModelsQueryIsItsColumns()
    {
        var query = new Query();
        query.Columns.Add(new QueryColumn { Alias = "Product" });
        query.Columns.Add(new QueryColumn { Alias = "Amount" });
        var amount = query.Columns.ViewModels()[1];
        Assert.Same(query, amount.Query());
        Assert.Equal(1, amount.VisibleIndexCalculated);
    }

    [Fact]
    public void ASheetBoundTwoWayTakesEachEditAtOnceAndShowsItsOwnChanges()
    {
        var sheet = new Sheet { Nombre = "Sales" };
        dynamic bound = new TwoWayViewModelClon<Sheet>(sheet, new object());
        bound.Nombre = "Costs";
        Assert.Equal("Costs", sheet.Nombre);
        sheet.Nombre = "Margins";
        Assert.Equal("Margins", (string)bound.Nombre);
    }

    [Fact]
    public void AHierarchyGroupsTheRowsByLevelAndTotalsTheNumbers()
    {
        var table = new DataTable();
        table.Columns.Add("Region");
        table.Columns.Add("City");
        table.Columns.Add("Amount", typeof(decimal));
        var north = table.Rows.Add("North", "Oslo", 10m);
        table.Rows.Add("North", "Bergen", 5m);
        table.Rows.Add("North", "Oslo", 1m);
        var south = table.Rows.Add("South", "Rome", 7m);
        var region = new QueryColumn { Alias = "Region" };
        var amount = new QueryColumn { Alias = "Amount" };

        var hierarchy = new Hierarchy(table, new List<QueryColumn> { region, new QueryColumn { Alias = "City" } });
        Assert.Equal(new[] { "North", "South" }, hierarchy.Select(i => i.Name));
        var northItem = hierarchy[0];
        Assert.Equal(new[] { "Oslo", "Bergen" }, northItem.Items.Select(i => i.Name));
        Assert.Equal(16d, northItem.EvaluateTotal(amount));
        Assert.Equal(11d, northItem.Items[0].EvaluateTotal(amount));
        Assert.Null(northItem.EvaluateTotal(region));
        Assert.True(northItem.SelectsRow(north));
        Assert.False(northItem.SelectsRow(south));

        // A selected row selects the items of the last level that hold it.
        var affected = hierarchy.GetAffectedItemsBy(new[] { north, south }).ToList();
        Assert.Equal(new[] { "Oslo", "Rome" }, affected.Select(i => i.Name));
    }

    [Fact]
    public void AGridColumnTotalsWithTheAggregateOfItsExpression()
    {
        QueryColumnViewModel Column(IExpression definition) => new QueryColumnViewModel(new QueryColumn { BusinessItem = new CommonBusinessItem { Name = "x", Definition = definition } });
        Assert.Equal(AggregationTypes.Avg, Column(new ParenthesisExpression(new FunctionExpression("AVG", new IExpression[0]))).ActualAggregationFunction);
        Assert.Equal(AggregationTypes.Count, Column(new FunctionExpression("CountDistinct", new IExpression[0])).ActualAggregationFunction);
        Assert.Equal(AggregationTypes.None, Column(new FunctionExpression("upper", new IExpression[0])).ActualAggregationFunction);
    }
}
