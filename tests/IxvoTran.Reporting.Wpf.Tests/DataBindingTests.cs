using System;
using System.Data;
using System.Xml.Linq;
using Xunit;

namespace IxvoTran.Reporting.Wpf.Tests
{
	/// <summary>
	/// The field lookup of report expressions: a data row, a view row, an XML element or a plain
	/// object each answer a field name through the accessor the evaluation context asks for.
	/// </summary>
	public class DataBindingTests
	{
		public class Person
		{
			public string Name { get; set; }
			public int Age { get; set; }
		}

		[Fact]
		public void EachKindOfRowAnswersItsFields()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Age", typeof(int));
			DataRow row = table.Rows.Add("Ann", 31);

			var fromRow = row.AsAccessor();
			var fromView = table.DefaultView[0].AsAccessor();
			var fromXml = XElement.Parse("<person><Name>Ann</Name><Age>31</Age></person>").AsAccessor();
			var fromObject = new Person { Name = "Ann", Age = 31 }.AsAccessor();

			foreach (var accessor in new[] { fromRow, fromView, fromXml, fromObject })
			{
				Assert.True(accessor.Contains("Name"));
				Assert.False(accessor.Contains("Salary"));
				Assert.Equal("Ann", accessor.GetValue("Name"));
				Assert.Equal(31, Convert.ToInt32(accessor.GetValue("Age")));
			}
			Assert.Null(fromObject.GetValue("Salary"));
			Assert.Null(fromXml.GetValue("Salary"));
		}
	}
}
