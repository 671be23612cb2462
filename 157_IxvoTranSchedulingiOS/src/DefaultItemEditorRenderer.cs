/*
 * Styles the native text view behind a DefaultItemEditor from the element's foreground color, font
 * and horizontal alignment. OnElementChanged applies all three when the element is attached, and
 * OnElementPropertyChanged reapplies only the one whose name changed. Editors of any other type
 * get just the base renderer's behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using System.ComponentModel;
using IxvoTran.Common.iOS;

namespace IxvoTran.Scheduling.iOS
{
    public class DefaultItemEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            var cb = Element as DefaultItemEditor;

            if (cb != null)
            {
                Control.TextColor = cb.ForegroundColor.ToUIColor();
                Control.Font = cb.Font.ToUIFont();

                // Left is set first and Center or Right overwrite it, so any other alignment value
                // ends up left-aligned; for Center the control goes Left, then Center.
                Control.TextAlignment = UIKit.UITextAlignment.Left;
                if (cb.TextAlignment == Drawing.HorizontalAlignment.Center)
                {
                    Control.TextAlignment = UIKit.UITextAlignment.Center;
                }

                if (cb.TextAlignment == Drawing.HorizontalAlignment.Right)
                {
                    Control.TextAlignment = UIKit.UITextAlignment.Right;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The native control is disposed only on an explicit dispose, before the base renderer
            // releases its own resources.
            if (disposing && Control != null)
            {
                Control.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var cb = Element as DefaultItemEditor;

            if (cb != null)
            {
                // Names are compared through nameof, so they follow property renames; other
                // properties get only the base handling.
                switch (e.PropertyName)
                {
                    case nameof(DefaultItemEditor.ForegroundColor):
                        Control.TextColor = cb.ForegroundColor.ToUIColor();
                        break;

                    case nameof(DefaultItemEditor.Font):
                        Control.Font = cb.Font.ToUIFont();
                        break;

                    case nameof(DefaultItemEditor.TextAlignment):
                        // Same mapping as in OnElementChanged; the two must be kept in step.
                        Control.TextAlignment = UIKit.UITextAlignment.Left;
                        if (cb.TextAlignment == Drawing.HorizontalAlignment.Center)
                        {
                            Control.TextAlignment = UIKit.UITextAlignment.Center;
                        }

                        if (cb.TextAlignment == Drawing.HorizontalAlignment.Right)
                        {
                            Control.TextAlignment = UIKit.UITextAlignment.Right;
                        }

                        break;

                }
            }
        }
    }
}
