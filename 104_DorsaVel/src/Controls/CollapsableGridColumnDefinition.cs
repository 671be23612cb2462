/*
 * A grid column whose IsVisible flag collapses it to Auto width and restores its previous width
 * when it is shown again.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{

	public class CollapsableGridColumnDefinition : ColumnDefinition
	{

		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(CollapsableGridColumnDefinition), new FrameworkPropertyMetadata(true, (a0, a1) => OnIsVisibleChanged((CollapsableGridColumnDefinition) a0, a1)));
		private GridLength LastWidth;

		public bool IsVisible
		{
			get => Conversions.ToBoolean(GetValue(IsVisibleProperty));
			set => SetValue(IsVisibleProperty, value);
		}

		private static void OnIsVisibleChanged(CollapsableGridColumnDefinition cgcd, DependencyPropertyChangedEventArgs e)
		{
			// The width is saved only on a true-to-false change. Example: hiding a 200-pixel
			// column stores 200 and sets Auto; showing it again sets 200 back.
			if (Conversions.ToBoolean(Operators.AndObject(e.OldValue, Conversions.ToBoolean(Operators.NotObject(e.NewValue)))))
			{
				cgcd.LastWidth = cgcd.Width;
			}

			cgcd.Width = Conversions.ToBoolean(e.NewValue) ? cgcd.LastWidth : GridLength.Auto;
		}
	}

}
