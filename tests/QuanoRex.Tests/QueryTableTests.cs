using System.Data;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using QuanoRex;
using QuanoRex.Model;
using Sydadex.Sql;
using ValmeZo;
using Xunit;

namespace QuanoRex.Tests
{
    public class QueryTableTests
    {
        static readonly ICommonBusinessItem Customer = new CommonBusinessItem { Name = "Customer" };
        static readonly ICommonBusinessItem Amount = new CommonBusinessItem { Name = "Amount" };

        static Query NewQuery()
        {
            var query = new Query();
            query.Columns.Add(new QueryColumn { Alias = "Customer", BusinessItem = Customer });
            query.Columns.Add(new QueryColumn { Alias = "Total amount", BusinessItem = Amount, Format = new ColumnFormatWeb { ColumnFormatType = ColumnFormatType.Number, NumberDecimalDigits = 2, ShowThousandsSeparator = true } });
            return query;
        }

        static DataTable Result()
        {
            var dt = new DataTable();
            dt.Columns.Add("Customer", typeof(string));
            dt.Columns.Add("Total amount", typeof(decimal));
            dt.Rows.Add("Ann", 1250.5m);
            dt.Rows.Add("Bob", 3m);
            return dt;
        }

        static Worksheet NewSheet(out Workbook wb)
        {
            wb = new Microsoft.Office.Interop.Excel.Application().Workbooks.Add();
            return (Worksheet)wb.Sheets.First();
        }

        // A catalog over the SQLite file that the SQL makes, with one item for each named column of its sales table.
        static CommonCatalog SalesCatalog(string path, string sql, params string[] items)
        {
            var dataSource = new SqliteDataSource { ConnectionString = "Data Source=" + path };
            using (var cn = dataSource.CreateConnection())
            using (var cmd = cn.CreateCommand())
            {
                cn.Open();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
            var sales = new Table(null, "sales");
            return new CommonCatalog { Name = "Sales", DataSource = dataSource, Items = items.Select(name =>
                (IBusinessItem)new CommonBusinessItem { Name = name, Definition = new Sydadex.Sql.Lambda.ColumnExpression(sales, name.ToLowerInvariant()) }).ToArray() };
        }

        [Fact]
        public void ImportDataTable_WritesTheResultIntoAMappedTableThatALoadReadsBack()
        {
            var sheet = NewSheet(out var wb);

            var result = sheet.ImportDataTable(wb, Result(), sheet.Range["B2"], NewQuery());

            Assert.Equal(ExecutionResultType.Success, result.ResultType);
            var table = sheet.ListObjects.Cast<ListObject>().Single();
            Assert.Equal(new object[] { "Customer", "Total amount", "Ann", 1250.5, "Bob", 3.0 },
                new[] { "B2", "C2", "B3", "C3", "B4", "C4" }.Select(a => sheet.Range[a].Value));
            Assert.Equal("#,##0.00", sheet.Range["C3"].NumberFormat);
            Assert.Equal("/Root/result/Total_x0020_amount", table.ListColumns[2].XPath.Value);

            var read = new Load { SourceTableName = table.Name }.ReadDataTable(wb);
            Assert.Equal(new[] { typeof(string), typeof(decimal) }, read.Columns.Cast<DataColumn>().Select(c => c.DataType));
            Assert.Equal(new object[] { "Ann", 1250.5m, "Bob", 3m }, read.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
        }

        [Fact]
        public void SaveConfiguration_KeepsTheTablesQueryInTheWorkbooksCustomXml()
        {
            var sheet = NewSheet(out var wb);
            sheet.ImportDataTable(wb, Result(), sheet.Range["A1"], NewQuery());
            var table = sheet.ListObjects.Cast<ListObject>().Single();
            var location = new ReadableFileLocation("/catalogs/sales.cat");

            table.XmlMap.ActualizarBinding(NewQuery(), location);
            wb.ExcelConfiguration().ShowLoadsButton = true;
            wb.SaveConfiguration();

            var part = wb.CustomXMLParts.Cast<CustomXMLPart>().Single();
            var read = new QuanoRexConfiguration(part.DocumentElement, wb);
            Assert.True(read.ShowLoadsButton);
            var excelQuery = read.GetQueryOf(table.XmlMap);
            Assert.Same(table.XmlMap, excelQuery.XmlMap);
            Assert.Equal(location.Localizator, excelQuery.CatalogLocation.Localizator);
            Assert.True(table.EsSydadexConsulta());
            Assert.Equal("SELECT Customer AS Customer, Amount AS [Total amount]", table.SelectStm().SydadexSql());
        }

        [Fact]
        public void UpdateTable_RefillsTheMappedTableFromTheCatalogsDatabase()
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".db");
            var catalog = SalesCatalog(path, "CREATE TABLE sales (customer TEXT, amount REAL); INSERT INTO sales VALUES ('Ann', 10.5); INSERT INTO sales VALUES ('Cid', 7.25)", "Customer", "Amount");
            var sheet = NewSheet(out var wb);
            sheet.ImportDataTable(wb, Result(), sheet.Range["A1"], NewQuery());
            var table = sheet.ListObjects.Cast<ListObject>().Single();

            table.UpdateTable(new Query(catalog, "SELECT Customer, Amount AS [Total amount]"), new CatalogWithLocation(catalog, new ReadableFileLocation(path)), new EngineContext());

            Assert.Equal(new object[] { "Customer", "Total amount", "Ann", 10.5, "Cid", 7.25, null },
                new[] { "A1", "B1", "A2", "B2", "A3", "B3", "A4" }.Select(a => sheet.Range[a].Value));
            Assert.Equal("SELECT Customer AS Customer, Amount AS [Total amount]", wb.ExcelConfiguration().GetQueryOf(table.XmlMap).Query.UnZip());
            System.IO.File.Delete(path);
        }

        [Fact]
        public void UpdateTable_WithoutAnEngineRefillsTheTable()
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".db");
            var catalog = SalesCatalog(path, "CREATE TABLE sales (customer TEXT, amount REAL); INSERT INTO sales VALUES ('Cid', 7.25)", "Customer", "Amount");
            var sheet = NewSheet(out var wb);
            sheet.ImportDataTable(wb, Result(), sheet.Range["A1"], NewQuery());
            var table = sheet.ListObjects.Cast<ListObject>().Single();

            table.UpdateTable(new Query(catalog, "SELECT Customer, Amount AS [Total amount]"), new CatalogWithLocation(catalog, new ReadableFileLocation(path)));

            Assert.Equal("Cid", sheet.Range["A2"].Value);
            System.IO.File.Delete(path);
        }

        [Fact]
        public void UpdateTable_AppendsANewQueryColumnBesideACustomColumnAndSavesToTheTablesWorkbook()
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".db");
            var catalog = SalesCatalog(path, "CREATE TABLE sales (customer TEXT, amount REAL, region TEXT); INSERT INTO sales VALUES ('Ann', 10.5, 'North')", "Customer", "Amount", "Region");
            var sheet = NewSheet(out var wb);
            sheet.ImportDataTable(wb, Result(), sheet.Range["A1"], NewQuery());
            var table = sheet.ListObjects.Cast<ListObject>().Single();
            table.ListColumns.Add().Name = "Note";
            var other = wb.Application.Workbooks.Add();

            table.UpdateTable(new Query(catalog, "SELECT Customer, Amount AS [Total amount], Region"), new CatalogWithLocation(catalog, new ReadableFileLocation(path)), new EngineContext());

            Assert.Equal(new object[] { "Customer", "Total amount", "Note", "Region" }, table.ListColumns.Cast<ListColumn>().Select(c => c.Name));
            Assert.Equal("North", sheet.Range["D2"].Value);
            Assert.Single(wb.CustomXMLParts.Cast<CustomXMLPart>());
            Assert.Empty(other.CustomXMLParts.Cast<CustomXMLPart>());
            System.IO.File.Delete(path);
        }
    }
}
