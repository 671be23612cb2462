namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Converts boolean values to <see cref="Windows.UI.Xaml.Visibility"/> values.
	/// </summary>
	public partial class VisibilityConverter : Windows.UI.Xaml.Data.IValueConverter
	{
	}
}
