using IxvoTran.Reporting;
using Xunit;

public class FunctionsTests
{
	[Fact]
	public void IsNumeric_is_false_for_text_that_is_no_number()
	{
		var functions = new Functions();
		Assert.True(functions.IsNumeric("12"));
		Assert.False(functions.IsNumeric("abc"));
	}
}
