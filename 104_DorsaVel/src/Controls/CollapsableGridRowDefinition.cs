/*
 * A grid row whose IsVisible flag collapses it to Auto height and restores its previous height
 * when it is shown again.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Controls
{

	public class CollapsableGridRowDefinition : RowDefinition
	{

		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(CollapsableGridRowDefinition), new FrameworkPropertyMetadata(true, (a0, a1) => OnIsVisibleChanged((CollapsableGridRowDefinition) a0, a1)));
		private GridLength LastHeight;

		public bool IsVisible
		{
			get => Conversions.ToBoolean(GetValue(IsVisibleProperty));
			set => SetValue(IsVisibleProperty, value);
		}

		private static void OnIsVisibleChanged(CollapsableGridRowDefinition cgcd, DependencyPropertyChangedEventArgs e)
		{
			// The height is saved only on a true-to-false change. Example: hiding a 60-pixel row
			// stores 60 and sets Auto; showing it again sets 60 back.
			if (Conversions.ToBoolean(Operators.AndObject(e.OldValue, Conversions.ToBoolean(Operators.NotObject(e.NewValue)))))
			{
				cgcd.LastHeight = cgcd.Height;
			}

			cgcd.Height = Conversions.ToBoolean(e.NewValue) ? cgcd.LastHeight : GridLength.Auto;
		}
    }

}
