/*
 * Builds a plain box element that fills the space its parent gives it. The box has a background
 * fill, a one-unit black border and a wrapping text caption that reads "ControlNode". All of it is
 * set up once in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Browser;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Layout;
using System.Runtime.CompilerServices;
using System.Security;


namespace IxvoTran.Diagramming
{
	// A filled rectangle with a thin black border and a centered caption.
	public class FilledRectangle : Grid
	{
		
        /// <summary>
        /// The grid stretches in both directions and paints the fill itself. The border it holds
        /// stretches too, so the outline traces the grid's edge.
        /// </summary>
        public FilledRectangle()
        {
			HorizontalAlignment = HorizontalAlignment.Stretch;
			VerticalAlignment = VerticalAlignment.Stretch;
			Background = Brushes.DefaultFill;

			// The caption is centred on both axes. TextAlignment centres each line across the
			// border, and VerticalAlignment places the block in the middle of the border's height.
			Children.Add(
				new Border {
					BorderThickness = new Thickness(1d),
					BorderBrush = Brushes.Black,					
					HorizontalAlignment = HorizontalAlignment.Stretch,
					VerticalAlignment = VerticalAlignment.Stretch,
					Child = new TextBlock { 
						Text="ControlNode", 
						TextWrapping = TextWrapping.Wrap, 
						TextAlignment = TextAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center }
				});
        }


    }
}
