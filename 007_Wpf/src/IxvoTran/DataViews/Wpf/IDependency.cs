namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// A dependency data item that names its activities itself, with no binding paths.
	/// </summary>
	public interface IDependency
	{
		object From { get; set; }
		object To { get; set; }
	}
}
