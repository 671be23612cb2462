// Stand-in for UIKit: the screen (768 x 1024 points), UIGraphics' context stack and image
// contexts (each a recording CGContext), fonts (a line 1.2 of the size high), colours, images
// (their size read from PNG data), views holding their frame, touches and gesture recognizers,
// buttons and text views holding their title or text and its colour, font and alignment.
using System;
using System.Collections.Generic;
using System.IO;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public class UIScreen : NSObject
	{
		public static UIScreen MainScreen { get; } = new UIScreen();
		public CGRect Bounds { get; set; } = new CGRect(0, 0, 768, 1024);
		public nfloat Scale { get; set; } = 1;
	}

	public static class UIGraphics
	{
		static readonly Stack<CGContext> contexts = new Stack<CGContext>();

		public static CGContext GetCurrentContext() => contexts.Count > 0 ? contexts.Peek() : null;
		public static void PushContext(CGContext ctx) => contexts.Push(ctx);
		public static void PopContext() { if (contexts.Count > 0) contexts.Pop(); }
		public static void BeginImageContext(CGSize size) => contexts.Push(new CGContext(size.Width, size.Height));
		public static void EndImageContext() => PopContext();

		/// <summary>An image the size of the current image context.</summary>
		public static UIImage GetImageFromCurrentImageContext()
		{
			var ctx = GetCurrentContext();
			return ctx == null ? null : new UIImage(new CGImage((int)ctx.Width, (int)ctx.Height));
		}
	}

	[Flags]
	public enum UIFontDescriptorSymbolicTraits : uint { Italic = 1, Bold = 2 }

	public class UIFontDescriptor : NSObject
	{
		UIFontDescriptor(string name, nfloat size, UIFontDescriptorSymbolicTraits traits)
		{
			Name = name; PointSize = size; SymbolicTraits = traits;
		}

		public string Name { get; }
		public nfloat PointSize { get; }
		public UIFontDescriptorSymbolicTraits SymbolicTraits { get; }

		public static UIFontDescriptor FromName(string fontName, nfloat size) => new UIFontDescriptor(fontName, size, 0);
		public UIFontDescriptor CreateWithTraits(UIFontDescriptorSymbolicTraits symbolicTraits) => new UIFontDescriptor(Name, PointSize, symbolicTraits);
	}

	public class UIFont : NSObject
	{
		UIFont(string familyName, nfloat size, UIFontDescriptorSymbolicTraits traits)
		{
			FamilyName = familyName; PointSize = size; Traits = traits;
		}

		public static string[] FamilyNames { get; } = { "Arial", "Courier", "Courier New", "Georgia", "Helvetica", "Helvetica Neue", "Times New Roman", "Verdana" };

		public string FamilyName { get; }
		public nfloat PointSize { get; }
		public UIFontDescriptorSymbolicTraits Traits { get; }
		public nfloat LineHeight => (nfloat)(1.2 * PointSize);
		public nfloat Ascender => PointSize;
		public nfloat Descender => (nfloat)(-0.2 * PointSize);

		public static UIFont FromDescriptor(UIFontDescriptor descriptor, nfloat pointSize) =>
			new UIFont(descriptor.Name, pointSize > 0 ? pointSize : descriptor.PointSize, descriptor.SymbolicTraits);

		public static UIFont FromName(string name, nfloat size) => Array.IndexOf(FamilyNames, name) < 0 ? null : new UIFont(name, size, 0);

		public static UIFont SystemFontOfSize(nfloat size) => new UIFont("Helvetica", size, 0);
	}

	public class UIColor : NSObject
	{
		public UIColor(CGColor color) { CGColor = color; }
		public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) : this(new CGColor(red, green, blue, alpha)) { }
		public CGColor CGColor { get; }
		public static UIColor Clear => new UIColor(0, 0, 0, 0);
		public static UIColor Black => new UIColor(0, 0, 0, 1);
	}

	public enum UITextAlignment { Left, Center, Right, Justified, Natural }

	public enum UILineBreakMode { WordWrap, CharacterWrap, Clip, HeadTruncation, TailTruncation, MiddleTruncation }

	public class NSMutableParagraphStyle : NSObject
	{
		public UITextAlignment Alignment { get; set; }
		public UILineBreakMode LineBreakMode { get; set; }
	}

	public class UIStringAttributes
	{
		public UIFont Font { get; set; }
		public UIColor ForegroundColor { get; set; }
		public NSMutableParagraphStyle ParagraphStyle { get; set; }
	}

	public class UIImage : NSObject
	{
		public UIImage(CGImage image) { CGImage = image; }

		public CGImage CGImage { get; }
		public CGSize Size => new CGSize(CGImage.Width, CGImage.Height);

		/// <summary>An image from PNG data (its size from the header); null for other data.</summary>
		public static UIImage LoadFromData(NSData data)
		{
			var b = data.ToArray();
			if (b.Length < 24 || b[0] != 137 || b[1] != 80 || b[2] != 78 || b[3] != 71)
				return null;
			return new UIImage(new CGImage((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]));
		}

		public static UIImage FromFile(string filename) => File.Exists(filename) ? LoadFromData(NSData.FromArray(File.ReadAllBytes(filename))) : null;

		/// <summary>The PNG signature and header naming the image's size (the stand-in context
		/// doesn't rasterise, so there are no pixels to write).</summary>
		public NSData AsPNG()
		{
			var s = new MemoryStream();
			void Int(int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
			s.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Int(13);
			s.Write(new byte[] { 73, 72, 68, 82 }, 0, 4);
			Int(CGImage.Width);
			Int(CGImage.Height);
			return NSData.FromArray(s.ToArray());
		}
	}

	public class UIEvent : NSObject
	{
	}

	public class UITouch : NSObject
	{
		readonly CGPoint location;

		public UITouch(UIView view, CGPoint location)
		{
			View = view;
			this.location = location;
		}

		public UIView View { get; }

		/// <summary>The touch point in the given view's coordinates.</summary>
		public CGPoint LocationInView(UIView view)
		{
			double dx = 0, dy = 0;
			for (var v = View; v != null && v != view; v = v.Superview)
			{
				dx += v.Frame.X; dy += v.Frame.Y;
			}
			return new CGPoint(location.X + dx, location.Y + dy);
		}
	}

	public enum UIGestureRecognizerState { Possible, Began, Changed, Ended, Cancelled, Failed }

	public class UIGestureRecognizer : NSObject
	{
		public bool Enabled { get; set; } = true;
		public UIGestureRecognizerState State { get; set; }
		public UIView View { get; internal set; }

		public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
		public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
		public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
		public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }
	}

	public class UILongPressGestureRecognizer : UIGestureRecognizer
	{
		readonly Action<UILongPressGestureRecognizer> action;

		public UILongPressGestureRecognizer(Action<UILongPressGestureRecognizer> action) { this.action = action; }

		public nuint NumberOfTouchesRequired { get; set; } = 1;

		/// <summary>Where the touch lies, in the given view's coordinates.</summary>
		public CGPoint Location { get; set; }

		/// <summary>The touches held: none once the press has ended, been cancelled or failed.</summary>
		public nint NumberOfTouches { get; private set; }

		/// <summary>As UIKit, an index past the touches held raises a range exception.</summary>
		public CGPoint LocationOfTouch(nint touchIndex, UIView inView)
		{
			if (touchIndex < 0 || touchIndex >= NumberOfTouches)
				throw new IndexOutOfRangeException("NSRangeException: touch index " + touchIndex + " beyond " + NumberOfTouches + " touches");
			return LocationInView(inView);
		}

		public CGPoint LocationInView(UIView view) => new UITouch(View, Location).LocationInView(view);

		/// <summary>Moves the recognizer to a state and calls its action, as a held touch does.</summary>
		public void Recognize(UIGestureRecognizerState state)
		{
			State = state;
			NumberOfTouches = state == UIGestureRecognizerState.Began || state == UIGestureRecognizerState.Changed ? (nint)1 : 0;
			if (Enabled)
				action?.Invoke(this);
		}
	}

	public static class UIKeyboard
	{
		public static NSString DidShowNotification { get; } = new NSString("UIKeyboardDidShowNotification");
		public static NSString WillHideNotification { get; } = new NSString("UIKeyboardWillHideNotification");
	}

	public class UIView : NSObject
	{
		readonly List<UIView> subviews = new List<UIView>();
		readonly List<UIGestureRecognizer> recognizers = new List<UIGestureRecognizer>();

		public CGRect Frame { get; set; }
		public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);
		public UIView Superview { get; private set; }
		public UIView[] Subviews => subviews.ToArray();
		public bool UserInteractionEnabled { get; set; }
		public bool MultipleTouchEnabled { get; set; }
		public UIGestureRecognizer[] GestureRecognizers => recognizers.ToArray();
		/// <summary>The parts of the view marked for redrawing since the last draw.</summary>
		public List<CGRect> NeedsDisplay { get; } = new List<CGRect>();

		public void AddSubview(UIView view)
		{
			subviews.Add(view);
			view.Superview = this;
		}

		public void AddGestureRecognizer(UIGestureRecognizer recognizer)
		{
			recognizers.Add(recognizer);
			recognizer.View = this;
		}

		public void RemoveGestureRecognizer(UIGestureRecognizer recognizer)
		{
			recognizers.Remove(recognizer);
			recognizer.View = null;
		}

		public void SetNeedsDisplay() => NeedsDisplay.Add(Bounds);
		public void SetNeedsDisplayInRect(CGRect rect) => NeedsDisplay.Add(rect);

		/// <summary>Draws the view into a context that it makes current, as UIKit does before
		/// calling Draw.</summary>
		public void DrawInContext(CGContext context)
		{
			UIGraphics.PushContext(context);
			try
			{
				NeedsDisplay.Clear();
				Draw(Bounds);
			}
			finally
			{
				UIGraphics.PopContext();
			}
		}

		public virtual void Draw(CGRect rect) { }
		public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
		public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
		public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
		public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }
		public virtual CGSize SizeThatFits(CGSize size) => Frame.Size;
	}

	public class UIImageView : UIView
	{
		public UIImageView() { }
		public UIImage Image { get; set; }

		public override void Draw(CGRect rect)
		{
			if (Image != null)
				UIGraphics.GetCurrentContext()?.DrawImage(Bounds, Image.CGImage);
		}
	}

	public class UIButton : UIView
	{
		public string Title { get; private set; }

		public void SetTitle(string title, UIControlState forState) => Title = title;
	}

	public enum UIControlState { Normal = 0 }

	public class UITextView : UIView
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public UITextAlignment TextAlignment { get; set; } = UITextAlignment.Natural;
	}
}
