/*
 * Styles the native text box behind a DefaultItemEditor. When the element is set, it copies
 * foreground color, font family, style, weight, size and text alignment onto the control with zero
 * padding. Later changes to ForegroundColor, Font, TextAlignment and Focus update just that part.
 * Other Editor elements get only the base renderer's handling.
 */
using System.ComponentModel;

using Windows.UI;
using Windows.ApplicationModel;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

using IxvoTran.Common.Universal;

using Thickness = Windows.UI.Xaml.Thickness;
using TextAlignment = Windows.UI.Xaml.TextAlignment;


namespace IxvoTran.Scheduling.Universal
{
  public class DefaultItemEditorRenderer : EditorRenderer
  {
		private bool disposed;

		protected override void OnElementChanged(Xamarin.Forms.Platform.UWP.ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
			
			// Styling is skipped once Dispose(true) has run.
			if (!this.disposed)
			{
				DefaultItemEditor editor = this.Element as DefaultItemEditor;

				if (editor != null)
				{
					FontStyle style = FontStyle.Normal;
					// Each attribute flag is checked on its own, so Bold combined with Italic gives
					// italic style and bold weight.
					if ((editor.Font.FontAttributes & FontAttributes.Italic) != 0)
						style = FontStyle.Italic;

					var weight = FontWeights.Normal;
					if ((editor.Font.FontAttributes & FontAttributes.Bold) != 0)
						weight = FontWeights.Bold;

					// Left and Center map directly, and any other HorizontalAlignment value falls
					// back to Right.
					var alignment = editor.TextAlignment == IxvoTran.Drawing.HorizontalAlignment.Left ? TextAlignment.Left : editor.TextAlignment == IxvoTran.Drawing.HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Right;

					this.Control.Padding = new Thickness(0);
					this.Control.Foreground = editor.ForegroundColor.ToNativeBrush();
					// An empty or null family leaves the control's current font family in place.
					if (!string.IsNullOrEmpty(editor.Font.FontFamily))
						this.Control.FontFamily = new global::Windows.UI.Xaml.Media.FontFamily(editor.Font.FontFamily);
					this.Control.FontStyle = style;
					this.Control.FontWeight = weight;
					// A zero size means 9, so FontSize 0 gives 9 while 12 stays 12.
					this.Control.FontSize = editor.Font.FontSize != 0 ? editor.Font.FontSize : 9;
					this.Control.TextAlignment = alignment;
				}
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			DefaultItemEditor editor = this.Element as DefaultItemEditor;
			if (editor == null)
				return;

			// Property names are matched as literal strings, and any other name changes nothing
			// here.
			switch (e.PropertyName)
			{
				case "ForegroundColor":
					this.Control.Foreground = editor.ForegroundColor.ToNativeBrush();
					break;

				// The same font mapping as OnElementChanged; alignment and padding are not touched
				// here.
				case "Font":
					var style = FontStyle.Normal;
					if ((editor.Font.FontAttributes & FontAttributes.Italic) != 0)
						style = FontStyle.Italic;

					var weight = FontWeights.Normal;
					if ((editor.Font.FontAttributes & FontAttributes.Bold) != 0)
						weight = FontWeights.Bold;

          if (!string.IsNullOrEmpty(editor.Font.FontFamily))
					  this.Control.FontFamily = new FontFamily(editor.Font.FontFamily);
					this.Control.FontStyle = style;
					this.Control.FontWeight = weight;
					this.Control.FontSize = editor.Font.FontSize != 0 ? editor.Font.FontSize : 9;

					break;

				case "TextAlignment":
					var alignment = editor.TextAlignment == IxvoTran.Drawing.HorizontalAlignment.Left ? TextAlignment.Left : editor.TextAlignment == IxvoTran.Drawing.HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Right;
					this.Control.TextAlignment = alignment;
					break;

				// Focus is only ever given: if the editor is not focused, the control is left as
				// it is.
				case "Focus":
					if (editor.IsFocused)
            this.Control.Focus(FocusState.Programmatic);
					break;
			}
		}

    protected override void Dispose(bool disposing)
    {
      // disposed follows the argument, so only Dispose(true) marks the renderer as disposed.
      this.disposed = disposing;
      base.Dispose(disposing);
    }
	}
}
