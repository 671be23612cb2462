// Stand-in for Xamarin.Forms.Platform.iOS' renderer bases (VisualElementRenderer, ViewRenderer,
// ImageRenderer, ButtonRenderer, EditorRenderer), ElementChangedEventArgs and the image source handlers: a renderer is a UIView
// that holds its Xamarin.Forms element; SetElement raises OnElementChanged and the element's
// bounds give the view's frame. A file image is read from disk, a stream image from its stream,
// a URI image only from a file: URI (no network here).
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Xamarin.Forms.Platform.iOS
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
		UIView NativeView { get; }
		void SetElement(VisualElement element);
		SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint);
	}

	public class VisualElementRenderer<TElement> : UIView, IVisualElementRenderer where TElement : VisualElement
	{
		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;

		public UIView NativeView => this;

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
				Frame = new CGRect(element.X, element.Y, Math.Max(0, element.Width), Math.Max(0, element.Height));
			}
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
		}

		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

		public virtual SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint) =>
			new SizeRequest(new Size(Math.Min(widthConstraint, Frame.Width), Math.Min(heightConstraint, Frame.Height)));

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Element != null && (e.PropertyName == VisualElement.WidthProperty.PropertyName || e.PropertyName == VisualElement.HeightProperty.PropertyName
				|| e.PropertyName == VisualElement.XProperty.PropertyName || e.PropertyName == VisualElement.YProperty.PropertyName))
				Frame = new CGRect(Element.X, Element.Y, Math.Max(0, Element.Width), Math.Max(0, Element.Height));
		}
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : UIView
	{
		public TNativeView Control { get; private set; }

		protected void SetNativeControl(TNativeView uiview)
		{
			Control = uiview;
			AddSubview(uiview);
		}
	}

	public class ViewRenderer : ViewRenderer<View, UIView>
	{
	}

	/// <summary>Shows a Button element's text as the title of a UIButton.</summary>
	public class ButtonRenderer : ViewRenderer<Button, UIButton>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new UIButton());
				Control.SetTitle(e.NewElement.Text, UIControlState.Normal);
			}
			base.OnElementChanged(e);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Button.TextProperty.PropertyName)
				Control.SetTitle(Element.Text, UIControlState.Normal);
		}
	}

	/// <summary>Edits an Editor element's text in a UITextView.</summary>
	public class EditorRenderer : ViewRenderer<Editor, UITextView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new UITextView());
				Control.Text = e.NewElement.Text;
			}
			base.OnElementChanged(e);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Editor.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}

	public class ImageRenderer : ViewRenderer<Image, UIImageView>
	{
		protected override async void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			if (e.NewElement != null)
			{
				if (Control == null)
					SetNativeControl(new UIImageView());
				Control.Image = await ImageSourceHandlers.LoadAsync(e.NewElement.Source);
			}
			base.OnElementChanged(e);
		}

		public override void Draw(CGRect rect) => Control?.Draw(rect);
	}

	public interface IImageSourceHandler : IRegisterable
	{
		Task<UIImage> LoadImageAsync(ImageSource imagesource, CancellationToken cancelationToken = default, float scale = 1);
	}

	public sealed class FileImageSourceHandler : IImageSourceHandler
	{
		public Task<UIImage> LoadImageAsync(ImageSource imagesource, CancellationToken cancelationToken = default, float scale = 1) =>
			Task.FromResult(imagesource is FileImageSource file ? UIImage.FromFile(file.File) : null);
	}

	public sealed class StreamImagesourceHandler : IImageSourceHandler
	{
		public async Task<UIImage> LoadImageAsync(ImageSource imagesource, CancellationToken cancelationToken = default, float scale = 1)
		{
			if (!(imagesource is StreamImageSource source) || source.Stream == null)
				return null;
			using (var stream = await source.Stream(cancelationToken).ConfigureAwait(false))
				return stream == null ? null : UIImage.LoadFromData(NSData.FromStream(stream));
		}
	}

	public sealed class ImageLoaderSourceHandler : IImageSourceHandler
	{
		public Task<UIImage> LoadImageAsync(ImageSource imagesource, CancellationToken cancelationToken = default, float scale = 1) =>
			Task.FromResult(imagesource is UriImageSource uri && uri.Uri != null && uri.Uri.IsFile ? UIImage.FromFile(uri.Uri.LocalPath) : null);
	}

	static class ImageSourceHandlers
	{
		public static Task<UIImage> LoadAsync(ImageSource source)
		{
			IImageSourceHandler handler = source is FileImageSource ? new FileImageSourceHandler()
				: source is StreamImageSource ? new StreamImagesourceHandler()
				: source is UriImageSource ? (IImageSourceHandler)new ImageLoaderSourceHandler() : null;
			return handler == null ? Task.FromResult<UIImage>(null) : handler.LoadImageAsync(source);
		}
	}
}
