using System;
using System.IO;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

public class DashboardTests
{
    // BellaLin's document: made on a catalog file, saved, and opened again as its open dialog
    // does it (Dashboard.Abrir of the file's ReportDefinition).
    [Fact]
    public void DashboardSavedOpensWithItsReportsFoldersItemsAndCatalog()
    {
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            var catalogFile = Path.Combine(dir, "sales.metadata");
            File.WriteAllText(catalogFile, new CommonCatalog { Guid = "cat-1", Name = "Sales" }.SydadexSerialize());
            var dashboard = new Dashboard(new ReadableFileLocation(catalogFile));
            Assert.Equal("cat-1", dashboard.CatalogGuid);

            var first = dashboard.NewReport();
            first.Sheets[0].NuevoPanel().Consulta.Columns.Add(new QueryColumn { Name = "Customer" });
            var folder = new ReportContainer { Name = "Monthly" };
            dashboard.AddItem(folder);
            folder.AddItem(dashboard.CreateReport());
            dashboard.InsertItem(dashboard.CreateReport(), folder);
            dashboard.AddUserBusinessItem(new UserBusinessItem { Name = "Margin" });
            dashboard.CustomActions = new() { new CustomDashboardAction { Name = "Export", Executable = "export.exe" } };

            var file = new FileLocation(Path.Combine(dir, "board.report"));
            Assert.False(dashboard.Save());
            Assert.True(dashboard.SaveAs(file));
            Assert.Equal("board", dashboard.Nombre);
            Assert.DoesNotContain("Sales", File.ReadAllText(file.Localizator));

            var opened = Dashboard.Abrir(file.ToReportDefinition());
            Assert.Equal(new[] { "Report 1", "Report 3", "Report 2" }, opened.ActualReports.Select(r => r.Name));
            Assert.Equal(dashboard.Guid, opened.Guid);
            Assert.Equal("Monthly", ((ReportContainer)opened.Reports[2]).Name);
            var sheet = opened.ActualReports.First().Sheets.Single();
            Assert.Same(opened, sheet.Dashboard);
            Assert.Equal("Customer", sheet.Paneles.Single().Consulta.Columns.Single().Name);
            Assert.Same(opened, sheet.Paneles.Single().Dashboard());
            Assert.Same(opened, opened.ActualReports.Last().Dashboard);
            Assert.Equal("Sales", opened.Catalogo.Name);
            Assert.Equal("Margin", opened.UserBusinessItems.Single().Name);
            Assert.Equal("Export", opened.CustomActions.Single().Name);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // A duplicated report comes right after its original, with its sheets, under new identifiers.
    [Fact]
    public void DuplicatedReportFollowsItsOriginalWithNewIdentifiers()
    {
        var dashboard = new Dashboard();
        var first = dashboard.NewReport();
        dashboard.NewReport();

        var copy = first.Duplicate();

        Assert.Same(copy, dashboard.Reports[1]);
        Assert.Equal(first.Name, copy.Name);
        Assert.NotEqual(first.Guid, copy.Guid);
        Assert.NotEqual(first.Sheets[0].Guid, copy.Sheets[0].Guid);
        Assert.Same(copy, copy.Sheets[0].Report);
    }
}
