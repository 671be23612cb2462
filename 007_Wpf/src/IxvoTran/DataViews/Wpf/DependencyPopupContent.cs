namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The tool tip of a dependency arrow: the kind of link and the two activities it joins.
	/// </summary>
	public class DependencyPopupContent : StackPanel
	{
		internal DependencyPopupContent(IDependencyViewModel dependency, DependencyType type)
		{
			Children.Add(new TextBlock { Text = type.ToString(), FontWeight = FontWeights.Bold });
			Children.Add(new TextBlock { Text = dependency.From.ActivityName + " \u2192 " + dependency.To.ActivityName });
		}
	}
}
