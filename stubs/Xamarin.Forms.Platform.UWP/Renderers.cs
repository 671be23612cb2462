// Stand-in for Xamarin.Forms.Platform.UWP's renderer bases (VisualElementRenderer,
// ViewRenderer, ImageRenderer), ElementChangedEventArgs and the image source handlers. A
// renderer is a XAML Panel (Windows SDK projection) that holds its Xamarin.Forms element and its
// native control; SetElement raises OnElementChanged. The handlers make XAML bitmap images.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using XImageSource = Windows.UI.Xaml.Media.ImageSource;

namespace Xamarin.Forms.Platform.UWP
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
		void SetElement(VisualElement element);
	}

	/// <summary>The native control is any object here: Win2D's controls are plain classes in
	/// their stand-in.</summary>
	public class VisualElementRenderer<TElement, TNativeElement> : Panel, IVisualElementRenderer
		where TElement : VisualElement where TNativeElement : class
	{
		public TElement Element { get; private set; }

		public TNativeElement Control { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;

		public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
		}

		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

		protected void SetNativeControl(TNativeElement control)
		{
			Control = control;
			if (control is Windows.UI.Xaml.UIElement element)
				Children.Add(element);
		}

		protected virtual void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		public void Dispose() => Dispose(true);

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && Element != null)
				SetElement(null);
		}
	}

	public class ViewRenderer<TElement, TNativeElement> : VisualElementRenderer<TElement, TNativeElement>
		where TElement : View where TNativeElement : Windows.UI.Xaml.FrameworkElement
	{
	}

	public class ImageRenderer : ViewRenderer<Image, Windows.UI.Xaml.Controls.Image>
	{
		protected override async void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			if (Control == null)
				SetNativeControl(new Windows.UI.Xaml.Controls.Image());
			UpdateNativeControl();
			var source = e.NewElement.Source;
			IImageSourceHandler handler = source is FileImageSource ? new FileImageSourceHandler()
				: source is StreamImageSource ? new StreamImageSourceHandler()
				: source is UriImageSource ? (IImageSourceHandler)new UriImageSourceHandler() : null;
			if (handler != null)
				Control.Source = await handler.LoadImageAsync(source);
		}

		protected virtual void UpdateNativeControl()
		{
		}
	}

	public interface IImageSourceHandler : IRegisterable
	{
		Task<XImageSource> LoadImageAsync(ImageSource imagesource, CancellationToken cancellationToken = default);
	}

	public sealed class FileImageSourceHandler : IImageSourceHandler
	{
		public Task<XImageSource> LoadImageAsync(ImageSource imagesource, CancellationToken cancellationToken = default) =>
			Task.FromResult<XImageSource>(imagesource is FileImageSource file && !string.IsNullOrEmpty(file.File)
				? new BitmapImage(new Uri("ms-appx:///" + file.File)) : null);
	}

	public sealed class StreamImageSourceHandler : IImageSourceHandler
	{
		public async Task<XImageSource> LoadImageAsync(ImageSource imagesource, CancellationToken cancellationToken = default)
		{
			if (!(imagesource is StreamImageSource source) || source.Stream == null)
				return null;
			using (var stream = await source.Stream(cancellationToken))
			{
				if (stream == null)
					return null;
				var image = new BitmapImage();
				await image.SetSourceAsync(stream.AsRandomAccessStream());
				return image;
			}
		}
	}

	public sealed class UriImageSourceHandler : IImageSourceHandler
	{
		public Task<XImageSource> LoadImageAsync(ImageSource imagesource, CancellationToken cancellationToken = default) =>
			Task.FromResult<XImageSource>(imagesource is UriImageSource uri && uri.Uri != null ? new BitmapImage(uri.Uri) : null);
	}
}
