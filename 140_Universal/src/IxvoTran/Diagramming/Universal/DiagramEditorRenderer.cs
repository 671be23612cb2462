/*
 * Gives the native UWP text box keyboard focus when a focused DiagramEditor reports a change to
 * one property, whose name comes from the string resources.
 */
using System.Text;
using IxvoTran.Diagramming.Universal;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

namespace IxvoTran.Diagramming.Universal
{
	public class DiagramEditorRenderer : Xamarin.Forms.Platform.UWP.EditorRenderer
	{
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Other editor elements this renderer handles get only the base behavior.
			if (!(this.Element is DiagramEditor))
				return;

			if (e.PropertyName == global::StringResources.GetString(33879) &&
				this.Element.IsFocused)
			{
				this.Control.Focus(Windows.UI.Xaml.FocusState.Programmatic);
			}
		}
	}
}
