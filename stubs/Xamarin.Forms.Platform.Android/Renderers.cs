// Stand-in for Xamarin.Forms.Platform.Android's renderer bases (VisualElementRenderer,
// ViewRenderer, ImageRenderer, ButtonRenderer, EditorRenderer), ElementChangedEventArgs and the colour helpers: a renderer is an
// Android view group that holds its Xamarin.Forms element; SetElement raises OnElementChanged,
// and the element's size lays the view out.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	public class FormsViewGroup : ViewGroup
	{
		public FormsViewGroup(Context context) : base(context)
		{
		}
	}

	public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer
		where TElement : VisualElement
	{
		protected VisualElementRenderer(Context context) : base(context)
		{
		}

		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;

		AView IVisualElementRenderer.View => this;

		public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
			{
				element.PropertyChanged += OnElementPropertyChanged;
				if (element.Width > 0 && element.Height > 0)
					Layout((int)element.X, (int)element.Y, (int)(element.X + element.Width), (int)(element.Y + element.Height));
			}
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
		}

		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
		{
			ElementChanged?.Invoke(this, e);
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == VisualElement.WidthProperty.PropertyName || e.PropertyName == VisualElement.HeightProperty.PropertyName
				|| e.PropertyName == VisualElement.XProperty.PropertyName || e.PropertyName == VisualElement.YProperty.PropertyName)
				Layout((int)Element.X, (int)Element.Y, (int)(Element.X + Element.Width), (int)(Element.Y + Element.Height));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Element != null)
				SetElement(null);
			base.Dispose(disposing);
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
		where TView : View where TNativeView : AView
	{
		protected ViewRenderer(Context context) : base(context)
		{
		}

		public TNativeView Control { get; private set; }

		protected void SetNativeControl(TNativeView control)
		{
			if (Control != null)
				RemoveView(Control);
			Control = control;
			AddView(control);
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			Control?.Layout(0, 0, r - l, b - t);
		}
	}

	/// <summary>Shows an Image element's source in an ImageView, loaded through the image source
	/// handlers.</summary>
	public class ImageRenderer : ViewRenderer<Image, ImageView>
	{
		public ImageRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new ImageView(Context));
				UpdateBitmap();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Image.SourceProperty.PropertyName)
				UpdateBitmap();
		}

		async void UpdateBitmap()
		{
			var bitmap = await ImageSourceHandlers.LoadAsync(Element?.Source, Context);
			Control?.SetImageBitmap(bitmap);
		}
	}

	/// <summary>Shows a Button element's text in an Android button.</summary>
	public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
	{
		public ButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new global::Android.Widget.Button(Context));
				Control.Text = e.NewElement.Text;
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Button.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}

	/// <summary>Edits an Editor element's text in an Android edit text.</summary>
	public class EditorRenderer : ViewRenderer<Editor, EditText>
	{
		public EditorRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new EditText(Context));
				Control.Text = e.NewElement.Text;
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Editor.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color self)
		{
			if (self.IsDefault)
				return global::Android.Graphics.Color.Black;
			return new global::Android.Graphics.Color((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
		}

		public static Color ToColor(this global::Android.Graphics.Color color) =>
			Color.FromRgba(color.R, color.G, color.B, color.A);
	}
}
