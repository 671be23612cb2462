// Stand-in for Xamarin.Forms.Platform.UWP's EditorRenderer: an editor's text in a XAML TextBox of
// the projection.
using System.ComponentModel;
using Windows.UI.Xaml.Controls;

namespace Xamarin.Forms.Platform.UWP
{
	public class EditorRenderer : ViewRenderer<Editor, TextBox>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new TextBox());
				Control.Text = e.NewElement.Text ?? "";
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Editor.TextProperty.PropertyName)
				Control.Text = Element.Text ?? "";
		}
	}
}
