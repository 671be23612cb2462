using System;
using IxvoTran.Scripting;
using Xunit;

public class ScriptingTests
{
	public class Customer { public string Name { get; set; } }
	public class Order { public double Price { get; set; } public int Qty { get; set; } public Customer Customer { get; set; } }
	public class Row { public double Price { get; set; } public object this[int i] { get { return i; } } public object this[string s] { get { return s; } } }

	static object Eval(string source, bool normalize = true)
	{
		var order = new Order { Price = 10, Qty = 3, Customer = new Customer { Name = "Ann" } };
		return Compiler.Compile(source, normalize).Evaluate(new EvaluationContext(order));
	}

	[Fact]
	public void Evaluates_literals_operators_properties_and_calls()
	{
		Assert.Equal(7.0, Eval("1 + 2 * 3"));
		Assert.Equal(1.5, Eval("3 / 2"));
		Assert.Equal("abc", Eval("\"ab\" + \"c\""));
		Assert.Equal(30.0, Eval("Price * Qty"));
		Assert.Equal("Ann", Eval("Customer.Name"));
		Assert.Equal(4.0, Eval("Max(2, Sqrt(16))"));
		Assert.Equal("yes", Eval("IIf(\"true\", \"yes\", \"no\")"));
		Assert.Equal(3.0, Eval("Max (2, 3)"));
	}

	[Fact]
	public void Reports_a_character_no_token_takes()
	{
		var ex = Assert.Throws<Exception>(() => Compiler.Compile("1 + $"));
		Assert.Contains("'$' at position 5", ex.Message);
	}

	[Fact]
	public void Keeps_text_around_bracketed_expressions()
	{
		Assert.Equal("Total: 30 for Ann!", Eval("Total: [Price * Qty] for [Customer.Name]!", false));
		Assert.Equal("Hello world", Eval("Hello world", false));
	}

	[Fact]
	public void Unfinished_or_blank_input_gives_no_value()
	{
		Assert.Null(Eval("Total: [Price * Qty", false));
		Assert.Null(Eval("   "));
	}

	[Fact]
	public void Operators_bind_and_associate_by_the_grammar()
	{
		Assert.Equal(9.0, Eval("(1 + 2) * 3"));
		Assert.Equal(3.0, Eval("10 - 4 - 3"));
		Assert.Equal(-6.0, Eval("2 * -3"));
		Assert.Equal(true, Eval("Price > 5 && Qty < 2 || 1 <> 2"));
		Assert.Equal(false, Eval("!(Price >= 5)"));
		Assert.Equal(8.0, Eval("x = 4; x * 2"));
		Assert.Equal("10.00", Eval("Price @ \"0.00\""));
	}

	[Fact]
	public void Circumflex_is_power_only_when_asked()
	{
		var code = Compiler.Compile("2^10", new CompileOptions { InterpretCircumflexAsPower = true });
		Assert.Equal(1024.0, code.Evaluate(new EvaluationContext(null)));
	}

	[Fact]
	public void Other_functions_go_to_DispatchFunctionCall()
	{
		var context = new EvaluationContext(null);
		context.DispatchFunctionCall += (s, e) => { if (e.Name == "Twice") e.Result = 2 * (double)e.Arguments[0]; };
		Assert.Equal(14.0, Compiler.Compile("Twice(7)").Evaluate(context));
		var ex = Assert.Throws<Exception>(() => Compiler.Compile("Nope(1)").Evaluate(context));
		Assert.Contains("Nope", ex.Message);
	}

	[Fact]
	public void Reads_a_property_of_a_target_with_overloaded_indexers()
	{
		// both indexers are properties named Item
		Assert.Equal(10.0, Compiler.Compile("Price * 1").Evaluate(new EvaluationContext(new Row { Price = 10 })));
	}
}
