namespace IxvoTran.Charting
{
	/// <summary>
	/// Use this delegate to calculate data values of a Function series
	/// based on the x value.
	/// </summary>
	public delegate float CalculateFunctionDelegate(
		float xValue,
		FunctionArgs e);
}
