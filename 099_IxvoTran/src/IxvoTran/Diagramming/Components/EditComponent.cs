using System;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// A component that shows a text the user can edit with the keyboard while it has the focus:
	/// typed characters go in at the caret, Back and Delete remove characters, Left, Right, Home
	/// and End move the caret. The text is laid out and drawn by TextLayout. Written from its
	/// callers (TextEventArgs, which reports its changes) and TextLayout and TextHelper, which
	/// serve it.
	/// </summary>
	public class EditComponent : ComponentBase
	{
		private string text = "";
		private Font font;
		private Color textColor = Color.Black;
		private TextWrapping textWrapping = TextWrapping.Word;
		private int caret;

		/// <summary>
		/// Initializes a new, empty edit component.
		/// </summary>
		public EditComponent()
		{
			Focusable = true;
			IsInteractive = true;
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { SetText(value ?? "", false); }
		}

		/// <summary>
		/// Gets or sets the font of the text; null takes the default GDI+ font.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets where lines break.
		/// </summary>
		public TextWrapping TextWrapping
		{
			get { return textWrapping; }
			set { textWrapping = value; InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the position of the caret in the text.
		/// </summary>
		public int CaretIndex
		{
			get { return caret; }
			set { caret = Math.Max(0, Math.Min(value, text.Length)); Invalidate(); }
		}

		/// <summary>
		/// Raised before the text changes by editing; a handler can change NewText.
		/// </summary>
		public event EventHandler<TextEventArgs> TextChanging;

		/// <summary>
		/// Raised after the text changed.
		/// </summary>
		public event EventHandler<TextEventArgs> TextChanged;

		private void SetText(string newText, bool byUser)
		{
			if (newText == text)
				return;
			TextEventArgs e = new TextEventArgs(this, text, newText);
			if (byUser && TextChanging != null)
				TextChanging(this, e);
			string oldText = text;
			text = e.NewText ?? "";
			caret = Math.Min(caret, text.Length);
			InvalidateLayout();
			if (TextChanged != null)
				TextChanged(this, new TextEventArgs(this, oldText, text));
		}

		private Font GetFont()
		{
			return font ?? SystemFonts.DefaultFont;
		}

		private TextLayout CreateLayout(IGraphics graphics)
		{
			TextLayout layout = new TextLayout(graphics, GetFont());
			layout.TextWrapping = textWrapping;
			layout.Text = text;
			return layout;
		}

		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			SizeF size = SizeF.Empty;
			if (graphics != null)
				size = graphics.MeasureString(text.Length > 0 ? text : " ", GetFont(),
					availableSize.Width > 0 ? availableSize : new SizeF(float.MaxValue, float.MaxValue));
			if (!float.IsNaN(Width))
				size.Width = Width;
			if (!float.IsNaN(Height))
				size.Height = Height;
			return size;
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (!Visible)
				return;
			RectangleF bounds = Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			var state = graphics.Save();
			graphics.IntersectClip(bounds);
			TextLayout layout = CreateLayout(graphics);
			layout.Draw(graphics, GetFont(), textColor, bounds, false, 0, 0, Color.Empty, IsFocused, 0);
			graphics.Restore(state);
		}

		public override void OnMouseDown(PointF point)
		{
			IsFocused = true;
			caret = text.Length;
			Invalidate();
		}

		public override CursorHint GetCursor(PointF point)
		{
			return CursorHint.DontChange;
		}

		public override bool OnKeyDown(Key keyCode, Key modifiers)
		{
			bool word = (modifiers & Key.Control) != 0;
			switch (keyCode)
			{
				case Key.Back:
					if (caret > 0)
					{
						int from = word ? TextHelper.GetPreviousWord(text, caret) : caret - 1;
						int oldCaret = caret;
						caret = from;
						SetText(text.Remove(from, oldCaret - from), true);
					}
					return true;
				case Key.Delete:
					if (caret < text.Length)
					{
						int to = word ? TextHelper.GetNextWord(text, caret) : caret + 1;
						SetText(text.Remove(caret, to - caret), true);
					}
					return true;
				case Key.Left:
					CaretIndex = word ? TextHelper.GetPreviousWord(text, caret) : caret - 1;
					return true;
				case Key.Right:
					CaretIndex = word ? TextHelper.GetNextWord(text, caret) : caret + 1;
					return true;
				case Key.Home:
					CaretIndex = 0;
					return true;
				case Key.End:
					CaretIndex = text.Length;
					return true;
			}
			return false;
		}

		public override void OnKeyPress(char keyChar)
		{
			if (char.IsControl(keyChar) && keyChar != '\r')
				return;
			string insert = keyChar == '\r' ? Environment.NewLine : keyChar.ToString();
			int at = caret;
			caret += insert.Length;
			SetText(text.Insert(at, insert), true);
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(text);
			writer.Write(font != null);
			if (font != null)
				context.SaveFont(font);
			context.SaveColor(textColor);
			writer.Write((int)textWrapping);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			text = reader.ReadString();
			font = reader.ReadBoolean() ? context.LoadFont() : null;
			textColor = context.LoadColor();
			textWrapping = (TextWrapping)reader.ReadInt32();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(text, "Text", xmlElement);
			if (font != null)
				context.WriteFont(font, "Font", xmlElement);
			context.WriteColor(textColor, "TextColor", xmlElement);
			context.WriteEnum(textWrapping, "TextWrapping", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			text = context.ReadString("Text", xmlElement) ?? "";
			font = context.ReadFont("Font", xmlElement);
			textColor = context.ReadColor("TextColor", xmlElement);
			textWrapping = (TextWrapping)context.ReadEnum("TextWrapping", xmlElement, TextWrapping.Word);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("text", text);
			obj.Add("textWrapping", (int)textWrapping);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("text") != null)
				text = (string)obj["text"];
			if (obj.GetValue("textWrapping") != null)
				textWrapping = (TextWrapping)(int)obj["textWrapping"];
		}
	}
}
