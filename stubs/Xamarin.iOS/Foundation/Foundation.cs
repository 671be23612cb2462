// Stand-in for Foundation: NSObject, NSString (with UIKit's measuring and drawing of strings in
// plain metrics: a glyph 0.6 of the font size wide, a line the font's line height), NSData,
// NSSet, the notification centre and the Export attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreGraphics;
using UIKit;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class NSObject : IDisposable
	{
		public void Dispose() => Dispose(true);
		protected virtual void Dispose(bool disposing) { }

		static int lastHandle;

		/// <summary>The native object's handle: a number of its own for each object.</summary>
		public IntPtr Handle { get; } = new IntPtr(System.Threading.Interlocked.Increment(ref lastHandle));
	}

	[Flags]
	public enum NSStringDrawingOptions { UsesLineFragmentOrigin = 1, UsesFontLeading = 2, DisableScreenFontSubstitution = 4, UsesDeviceMetrics = 8, OneShot = 16, TruncatesLastVisibleLine = 32 }

	public class NSStringDrawingContext : NSObject
	{
	}

	public class NSString : NSObject
	{
		readonly string value;

		public NSString(string value) { this.value = value ?? ""; }

		public override string ToString() => value;

		public static implicit operator string(NSString s) => s?.value;

		/// <summary>The text's lines: broken at newlines and, past the width, at spaces (a word
		/// wider than the width is cut).</summary>
		internal static List<string> Lines(string text, double width, double fontSize)
		{
			double glyph = 0.6 * fontSize;
			var lines = new List<string>();
			foreach (var paragraph in text.Split('\n'))
			{
				var line = "";
				foreach (var word in paragraph.Split(' '))
				{
					var candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && candidate.Length * glyph > width)
					{
						lines.Add(line);
						line = word;
					}
					else
						line = candidate;
					while (line.Length > 1 && line.Length * glyph > width)
					{
						int fit = Math.Max(1, (int)(width / glyph));
						lines.Add(line.Substring(0, fit));
						line = line.Substring(fit);
					}
				}
				lines.Add(line);
			}
			return lines;
		}

		public CGRect GetBoundingRect(CGSize size, NSStringDrawingOptions options, UIStringAttributes attributes, NSStringDrawingContext context)
		{
			var font = attributes?.Font ?? UIFont.SystemFontOfSize(12);
			var lines = Lines(value, size.Width, font.PointSize);
			return new CGRect(0, 0, lines.Max(l => l.Length) * 0.6 * font.PointSize, lines.Count * (double)font.LineHeight);
		}

		public CGSize StringSize(UIFont font) => GetBoundingRect(new CGSize(double.MaxValue, double.MaxValue), 0, new UIStringAttributes { Font = font }, null).Size;

		/// <summary>Draws the text in a box of the current UIGraphics context, line by line, aligned
		/// by the paragraph style.</summary>
		public void DrawString(CGRect rect, UIStringAttributes attributes)
		{
			var context = UIGraphics.GetCurrentContext();
			if (context == null)
				return;
			var font = attributes?.Font ?? UIFont.SystemFontOfSize(12);
			var alignment = attributes?.ParagraphStyle?.Alignment ?? UITextAlignment.Left;
			var lines = Lines(value, rect.Width, font.PointSize);
			for (int i = 0; i < lines.Count; i++)
			{
				double width = lines[i].Length * 0.6 * font.PointSize;
				double x = alignment == UITextAlignment.Center ? rect.X + (rect.Width - width) / 2 : alignment == UITextAlignment.Right ? rect.Right - width : rect.X;
				context.RecordText(lines[i], new CGRect(x, rect.Y + i * font.LineHeight, width, font.LineHeight), attributes?.ForegroundColor?.CGColor);
			}
		}

		public void DrawString(CGPoint point, UIStringAttributes attributes) =>
			DrawString(new CGRect(point, new CGSize(double.MaxValue / 4, double.MaxValue / 4)), attributes);
	}

	public class NSData : NSObject
	{
		readonly byte[] bytes;

		NSData(byte[] bytes) { this.bytes = bytes; }

		public nuint Length => (nuint)bytes.Length;

		public static NSData FromArray(byte[] buffer) => new NSData((byte[])buffer.Clone());

		public static NSData FromStream(Stream stream)
		{
			var copy = new MemoryStream();
			stream.CopyTo(copy);
			return new NSData(copy.ToArray());
		}

		public byte[] ToArray() => (byte[])bytes.Clone();

		public Stream AsStream() => new MemoryStream(bytes, false);
	}

	public class NSSet : NSObject
	{
		readonly object[] objects;

		public NSSet(params NSObject[] objs) { objects = objs.Distinct().ToArray(); }

		public nuint Count => (nuint)objects.Length;

		public NSObject AnyObject => objects.Length > 0 ? (NSObject)objects[0] : null;

		public T[] ToArray<T>() where T : NSObject => objects.OfType<T>().ToArray();
	}

	public class NSNotification : NSObject
	{
		public NSNotification(NSString name) { Name = name; }
		public NSString Name { get; }
	}

	public class NSNotificationCenter : NSObject
	{
		readonly List<(string name, Action<NSNotification> handler)> observers = new List<(string, Action<NSNotification>)>();

		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

		public NSObject AddObserver(NSString aName, Action<NSNotification> notify)
		{
			observers.Add((aName, notify));
			return new NSObject();
		}

		public void PostNotificationName(string name, NSObject obj)
		{
			foreach (var o in observers.Where(o => o.name == name).ToList())
				o.handler(new NSNotification(new NSString(name)));
		}
	}
}

namespace WebKit
{
	/// <summary>WebKit: nothing of it is called.</summary>
	internal static class Namespace
	{
	}
}
