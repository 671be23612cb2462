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
    // Its sheet's panel layout comes back with it.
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
            first.Sheets[0].NuevoPanel().Consulta.Columns.Add(new QueryColumn { Alias = "Customer" });
            var second = first.Sheets[0].NuevoPanel();
            first.Sheets[0].Layout = new Layout
            {
                Orientation = LayoutOrientation.Vertical,
                Items = new() { new Layout { Orientation = LayoutOrientation.Terminal, DataPanel = second, ItemHeight = "2*" },
                                new Layout { Orientation = LayoutOrientation.Terminal, DataPanel = first.Sheets[0].Paneles[0] } }
            };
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
            Assert.Equal("Customer", sheet.Paneles[0].Consulta.Columns.Single().Alias);
            Assert.Same(opened, sheet.Paneles[0].Dashboard());
            // The sheet's layout comes back holding the opened sheet's own panels, in their places.
            var leaves = sheet.Layout.Items.Cast<Layout>().ToList();
            Assert.Equal(LayoutOrientation.Vertical, sheet.Layout.Orientation);
            Assert.Same(sheet.Paneles[1], leaves[0].DataPanel);
            Assert.Same(sheet.Paneles[0], leaves[1].DataPanel);
            Assert.Equal("2*", leaves[0].ItemHeight);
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

    // A protected document is written encrypted; it opens with the password the user gives
    // (through ReportDefinition.AskReportPasswordEvent), and stays protected.
    [Fact]
    public void ProtectedDashboardOpensOnlyWithItsPassword()
    {
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string given = null;
        Action<ReportDefinition, AskPasswordEventArgs> ask = (def, e) => e.Password = given;
        try
        {
            var catalogFile = Path.Combine(dir, "sales.metadata");
            File.WriteAllText(catalogFile, new CommonCatalog { Guid = "cat-1", Name = "Sales" }.SydadexSerialize());
            var file = new FileLocation(Path.Combine(dir, "board.report"));
            var dashboard = new Dashboard(new ReadableFileLocation(catalogFile)) { EncryptionPassword = "s3cret" };
            dashboard.NewReport().Name = "Quarterly";
            Assert.True(dashboard.SaveAs(file));
            Assert.DoesNotContain("Quarterly", File.ReadAllText(file.Localizator));

            // Nobody asked (a document opened from the file explorer), then a wrong password.
            Assert.Throws<BadPasswordException>(() => Dashboard.Abrir(file.ToReportDefinition()));
            ReportDefinition.AskReportPasswordEvent += ask;
            given = "wrong";
            Assert.Throws<BadPasswordException>(() => Dashboard.Abrir(file.ToReportDefinition()));

            given = "s3cret";
            var opened = Dashboard.Abrir(file.ToReportDefinition());
            Assert.Equal("Quarterly", opened.ActualReports.Single().Name);
            Assert.Equal("s3cret", opened.EncryptionPassword);
        }
        finally
        {
            ReportDefinition.AskReportPasswordEvent -= ask;
            Directory.Delete(dir, true);
        }
    }

    // A document whose catalog is gone fails to open, unless a handler of
    // Dashboard.ImposibleAccederCatalogo takes the error: it then opens without its catalog.
    [Fact]
    public void DashboardWhoseCatalogIsGoneOpensOnlyWhenTheErrorIsHandled()
    {
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        DashboardCatalogErrorEventArgs raised = null;
        Action<DashboardCatalogErrorEventArgs> handler = e => { raised = e; e.Handled = true; };
        try
        {
            var catalogFile = Path.Combine(dir, "sales.metadata");
            File.WriteAllText(catalogFile, new CommonCatalog { Guid = "cat-1", Name = "Sales" }.SydadexSerialize());
            var file = new FileLocation(Path.Combine(dir, "board.report"));
            new Dashboard(new ReadableFileLocation(catalogFile)).SaveAs(file);
            File.Delete(catalogFile);

            Assert.ThrowsAny<Exception>(() => Dashboard.Abrir(file.ToReportDefinition()));
            Dashboard.ImposibleAccederCatalogo += handler;
            var opened = Dashboard.Abrir(file.ToReportDefinition());
            Assert.Same(opened, raised.Dashboard);
            Assert.Null(opened.Catalogo);
            Assert.Equal("cat-1", opened.CatalogGuid);
        }
        finally
        {
            Dashboard.ImposibleAccederCatalogo -= handler;
            Directory.Delete(dir, true);
        }
    }

    // The main window's close: an unchanged dashboard closes; a changed one asks to save it, and
    // stays open when the user cancels, closes once saved when they answer yes.
    [Fact]
    public void ClosingAsksToSaveOnlyAChangedDashboard()
    {
        var dir = Path.Combine(Path.GetTempPath(), "sydadex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var asked = 0;
        var answer = QuestionResult.Cancel;
        UserInteraction.Handler = m => { asked++; return answer; };
        try
        {
            var catalogFile = Path.Combine(dir, "sales.metadata");
            File.WriteAllText(catalogFile, new CommonCatalog { Guid = "cat-1", Name = "Sales" }.SydadexSerialize());
            var file = new FileLocation(Path.Combine(dir, "board.report"));
            new Dashboard(new ReadableFileLocation(catalogFile)).SaveAs(file);

            var opened = Dashboard.Abrir(file.ToReportDefinition());
            Assert.True(opened.PermisoParaCerrar());
            Assert.Equal(0, asked);

            opened.NewReport();
            Assert.False(opened.PermisoParaCerrar());
            answer = QuestionResult.Yes;
            Assert.True(opened.PermisoParaCerrar());
            Assert.Equal(2, asked);
            Assert.Single(Dashboard.Abrir(file.ToReportDefinition()).ActualReports);
            Assert.True(opened.PermisoParaCerrar());
            Assert.Equal(2, asked);
        }
        finally
        {
            UserInteraction.Handler = null;
            Directory.Delete(dir, true);
        }
    }
}
