namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The tool tip of a bar: its name, start and end.
	/// </summary>
	public class SchedulePopupContent : StackPanel
	{
		internal SchedulePopupContent(string name, DateTime start, DateTime end)
		{
			Children.Add(new TextBlock { Text = name, FontWeight = FontWeights.Bold });
			Children.Add(new TextBlock { Text = start.ToString("g") });
			Children.Add(new TextBlock { Text = end.ToString("g") });
		}
	}
}
