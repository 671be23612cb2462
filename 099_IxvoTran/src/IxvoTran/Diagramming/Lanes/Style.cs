using System;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming.Lanes
{
	// Joined from 139_IxvoTran/src/Diagramming/Lanes/Style.cs (Silverlight copy: a background
	// brush and four border pens, virtual so that GridRangeStyle can spread them over a range),
	// with IxvoTran.Drawing brushes and pens and the persistence its WinForms callers use
	// (CellContent: the Changed event, hup/hur write and read XML, hus/hut write and read JSON,
	// and the binary IPersists form it saves as a reference).
	/// <summary>
	/// The appearance of a lane grid cell or header: its background and borders.
	/// </summary>
	public class Style : IPersists
	{
		private IxvoTran.Drawing.Brush backgroundBrush;
		private IxvoTran.Drawing.Pen leftBorderPen;
		private IxvoTran.Drawing.Pen topBorderPen;
		private IxvoTran.Drawing.Pen rightBorderPen;
		private IxvoTran.Drawing.Pen bottomBorderPen;

		/// <summary>
		/// Initializes a new style with no background and black borders.
		/// </summary>
		public Style()
		{
			leftBorderPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
			topBorderPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
			rightBorderPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
			bottomBorderPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
		}

		/// <summary>
		/// Raised when a setting of the style changes.
		/// </summary>
		public event EventHandler Changed;

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the brush the cell is filled with, or null for none.
		/// </summary>
		public virtual IxvoTran.Drawing.Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set { backgroundBrush = value; OnChanged(); }
		}

		/// <summary>
		/// Gets or sets the pen of the left border, or null for none.
		/// </summary>
		public virtual IxvoTran.Drawing.Pen LeftBorderPen
		{
			get { return leftBorderPen; }
			set { leftBorderPen = value; OnChanged(); }
		}

		/// <summary>
		/// Gets or sets the pen of the top border, or null for none.
		/// </summary>
		public virtual IxvoTran.Drawing.Pen TopBorderPen
		{
			get { return topBorderPen; }
			set { topBorderPen = value; OnChanged(); }
		}

		/// <summary>
		/// Gets or sets the pen of the right border, or null for none.
		/// </summary>
		public virtual IxvoTran.Drawing.Pen RightBorderPen
		{
			get { return rightBorderPen; }
			set { rightBorderPen = value; OnChanged(); }
		}

		/// <summary>
		/// Gets or sets the pen of the bottom border, or null for none.
		/// </summary>
		public virtual IxvoTran.Drawing.Pen BottomBorderPen
		{
			get { return bottomBorderPen; }
			set { bottomBorderPen = value; OnChanged(); }
		}

		/// <summary>
		/// Returns a copy of the style.
		/// </summary>
		internal Style Clone()
		{
			Style copy = new Style();
			copy.backgroundBrush = BackgroundBrush;
			copy.leftBorderPen = LeftBorderPen;
			copy.topBorderPen = TopBorderPen;
			copy.rightBorderPen = RightBorderPen;
			copy.bottomBorderPen = BottomBorderPen;
			return copy;
		}

		/// <summary>
		/// Fills a rectangle with the background and draws its borders.
		/// </summary>
		internal void Draw(IxvoTran.Drawing.IGraphics graphics, RectangleF rect)
		{
			IxvoTran.Drawing.Brush background = BackgroundBrush;
			if (background != null && rect.Width > 0 && rect.Height > 0)
				using (GdiBrush brush = background.CreateGdiBrush(rect))
					graphics.FillRectangle(brush, rect);
			DrawBorder(graphics, LeftBorderPen, rect.Left, rect.Top, rect.Left, rect.Bottom);
			DrawBorder(graphics, TopBorderPen, rect.Left, rect.Top, rect.Right, rect.Top);
			DrawBorder(graphics, RightBorderPen, rect.Right, rect.Top, rect.Right, rect.Bottom);
			DrawBorder(graphics, BottomBorderPen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
		}

		private static void DrawBorder(IxvoTran.Drawing.IGraphics graphics, IxvoTran.Drawing.Pen pen,
			float x1, float y1, float x2, float y2)
		{
			if (pen == null)
				return;
			using (GdiPen gdiPen = pen.CreateGdiPen(graphics))
				graphics.DrawLine(gdiPen, x1, y1, x2, y2);
		}

		/// <summary>
		/// Writes the style under an XML element.
		/// </summary>
		internal void hup(XmlElement element, XmlPersistContext context)
		{
			context.WriteBrush(backgroundBrush, "BackgroundBrush", element);
			context.WritePen(leftBorderPen, "LeftBorderPen", element);
			context.WritePen(topBorderPen, "TopBorderPen", element);
			context.WritePen(rightBorderPen, "RightBorderPen", element);
			context.WritePen(bottomBorderPen, "BottomBorderPen", element);
		}

		/// <summary>
		/// Reads what hup wrote.
		/// </summary>
		internal void hur(XmlElement element, XmlPersistContext context)
		{
			if (element == null)
				return;
			backgroundBrush = context.ReadBrush("BackgroundBrush", element);
			leftBorderPen = context.ReadPen("LeftBorderPen", element);
			topBorderPen = context.ReadPen("TopBorderPen", element);
			rightBorderPen = context.ReadPen("RightBorderPen", element);
			bottomBorderPen = context.ReadPen("BottomBorderPen", element);
			OnChanged();
		}

		/// <summary>
		/// Writes the style into a JSON object.
		/// </summary>
		internal void hus(JsonObject obj, JsonPersistContext context)
		{
			if (backgroundBrush != null)
				obj.Add("backgroundBrush", context.WriteBrush(backgroundBrush));
			if (leftBorderPen != null)
				obj.Add("leftBorderPen", context.WritePen(leftBorderPen));
			if (topBorderPen != null)
				obj.Add("topBorderPen", context.WritePen(topBorderPen));
			if (rightBorderPen != null)
				obj.Add("rightBorderPen", context.WritePen(rightBorderPen));
			if (bottomBorderPen != null)
				obj.Add("bottomBorderPen", context.WritePen(bottomBorderPen));
		}

		/// <summary>
		/// Reads what hus wrote.
		/// </summary>
		internal void hut(JsonObject obj, JsonPersistContext context)
		{
			if (obj == null)
				return;
			backgroundBrush = obj.GetValue("backgroundBrush") != null ? context.ReadBrush(obj["backgroundBrush"]) : null;
			leftBorderPen = obj.GetValue("leftBorderPen") != null ? context.ReadPen(obj["leftBorderPen"]) : null;
			topBorderPen = obj.GetValue("topBorderPen") != null ? context.ReadPen(obj["topBorderPen"]) : null;
			rightBorderPen = obj.GetValue("rightBorderPen") != null ? context.ReadPen(obj["rightBorderPen"]) : null;
			bottomBorderPen = obj.GetValue("bottomBorderPen") != null ? context.ReadPen(obj["bottomBorderPen"]) : null;
			OnChanged();
		}

		int IPersists.GetClassId()
		{
			return 48;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveBrush(backgroundBrush);
			context.SavePen(leftBorderPen);
			context.SavePen(topBorderPen);
			context.SavePen(rightBorderPen);
			context.SavePen(bottomBorderPen);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			backgroundBrush = context.LoadBrush();
			leftBorderPen = context.LoadPen();
			topBorderPen = context.LoadPen();
			rightBorderPen = context.LoadPen();
			bottomBorderPen = context.LoadPen();
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
		}
	}
}
