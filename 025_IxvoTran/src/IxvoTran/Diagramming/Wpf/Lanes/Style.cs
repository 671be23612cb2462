using System;
using System.Text;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Contains the pens and brushes used when drawing an object.
	/// </summary>
	public class Style
	{ 
		/// <summary>
		/// Backing delegate for Changed. It stays null until a handler is added.
		/// </summary>
		private EventHandler changed;

		private Brush backgroundBrush;
		private Pen leftBorderPen;
		private Pen topBorderPen;
		private Pen rightBorderPen;
		private Pen bottomBorderPen;

		/// <summary>
		/// Assigns the default values to all pens and brushes.
		/// </summary>
		public Style()
		{
			// The defaults are a white background and a black border on all four sides.
			backgroundBrush = Brushes.White;
			// All four borders share this one Pen instance, so an edit to that Pen object reaches
			// every border. Setting one border property replaces only that field.
			Pen pen = Diagram.GetPen(Brushes.Black);
			leftBorderPen = pen;
			topBorderPen = pen;
			rightBorderPen = pen;
			bottomBorderPen = pen;
		}

		/// <summary>
		/// Serializes the Lane.Style object into an <b>XmlElement</b>.
		/// </summary>
		/// <param name="myel">The System.Xml.XmlElement that receives the serialized Style object.</param>
		/// <param name="context">XmlPersistContext object.</param>
		internal void SaveToXml(System.Xml.XmlElement myel, XmlPersistContext context)
		{
			// Unlike SaveToJson, this writes all five values without null checks.
			context.WriteBrush(backgroundBrush, ResourceStrings.GetString(2304), myel);
			context.WritePen(leftBorderPen, ResourceStrings.GetString(2336), myel);
			context.WritePen(topBorderPen, ResourceStrings.GetString(2396), myel);
			context.WritePen(rightBorderPen, ResourceStrings.GetString(2383), myel);
			context.WritePen(bottomBorderPen, ResourceStrings.GetString(2415), myel);
		}

		/// <summary>
		/// Deserializes a Lane.Style object from an <b>XmlElement</b>.
		/// </summary>
		/// <param name="myel">Serialized Lane.Style object.</param>
		/// <param name="context">An XmlPersistContext object.</param>
		internal void LoadFromXml(System.Xml.XmlElement myel, XmlPersistContext context)
		{
			// All five fields are overwritten directly, so loading from XML raises no Changed.
			backgroundBrush = context.ReadBrush(ResourceStrings.GetString(2460), myel);
			leftBorderPen = context.ReadPen(ResourceStrings.GetString(5946), myel);
			topBorderPen = context.ReadPen(ResourceStrings.GetString(5932), myel);
			rightBorderPen = context.ReadPen(ResourceStrings.GetString(6027), myel);
			bottomBorderPen = context.ReadPen(ResourceStrings.GetString(6099), myel);
		}

		/// <summary>
		/// Stores the object's properties in the specified JsonObject.
		/// </summary>
		/// <param name="obj">The container for the stored properties.</param>
		/// <param name="context">The persistence context.</param>
		internal void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add(ResourceStrings.GetString(6083), context.WriteBrush(BackgroundBrush));

			// A null pen writes nothing, not even a thickness. The color entry is what marks a
			// border as present.
			if (LeftBorderPen != null)
			{
				obj.Add(ResourceStrings.GetString(6126), 
					context.WriteBrushColor(LeftBorderPen.Brush));

				obj.Add(ResourceStrings.GetString(5144), 
					context.StrokeThicknessToPixel(LeftBorderPen.Thickness));

				if(!(LeftBorderPen.Brush is SolidColorBrush))
				obj.Add(ResourceStrings.GetString(5132), 
					context.WriteBrush(LeftBorderPen.Brush));

				// Solid dashes are left out to keep the output short, because loading falls back
				// to the Pen default.
				if (LeftBorderPen.DashStyle != DashStyles.Solid)
					obj.Add(ResourceStrings.GetString(7724),
						context.WriteDashStyle(LeftBorderPen.DashStyle));
			}

			if (TopBorderPen != null)
			{
				obj.Add(ResourceStrings.GetString(7673), context.WriteBrushColor(TopBorderPen.Brush));
				obj.Add(ResourceStrings.GetString(7652), context.StrokeThicknessToPixel(TopBorderPen.Thickness));

				if (!(TopBorderPen.Brush is SolidColorBrush))
					obj.Add(ResourceStrings.GetString(8729), context.WriteBrush(TopBorderPen.Brush));

				if (TopBorderPen.DashStyle != DashStyles.Solid)
					obj.Add(ResourceStrings.GetString(8761),
						context.WriteDashStyle(TopBorderPen.DashStyle));
			}

			if (RightBorderPen != null)
			{
				obj.Add(ResourceStrings.GetString(8795), 
					context.WriteBrushColor(RightBorderPen.Brush));
				
				obj.Add(ResourceStrings.GetString(8818), 
					context.StrokeThicknessToPixel(RightBorderPen.Thickness));
				
				if (!(RightBorderPen.Brush is SolidColorBrush))
					obj.Add(ResourceStrings.GetString(8832), 
						context.WriteBrush(RightBorderPen.Brush));

				if (RightBorderPen.DashStyle != DashStyles.Solid)
					obj.Add(ResourceStrings.GetString(8895),
						context.WriteDashStyle(RightBorderPen.DashStyle));
			}

			if (BottomBorderPen != null)
			{
				obj.Add(ResourceStrings.GetString(8914), context.WriteBrushColor(BottomBorderPen.Brush));
				obj.Add(ResourceStrings.GetString(8898), context.StrokeThicknessToPixel(BottomBorderPen.Thickness));
				
				if (!(BottomBorderPen.Brush is SolidColorBrush))
					obj.Add(ResourceStrings.GetString(8914), context.WriteBrush(BottomBorderPen.Brush));

				if (BottomBorderPen.DashStyle != DashStyles.Solid)
					obj.Add(ResourceStrings.GetString(8948),
						context.WriteDashStyle(BottomBorderPen.DashStyle));
			}
		}

		/// <summary>
		/// Deserializes a Lane.Style object from a JsonObject.
		/// </summary>
		/// <param name="obj">Serialized Lane.Style object.</param>
		/// <param name="context">The persistence context.</param>
		internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			// A missing background entry keeps the current brush. A missing border entry clears
			// that border.
			if (obj.GetValue(ResourceStrings.GetString(8975)) != null)
				BackgroundBrush = context.ReadBrush(obj[ResourceStrings.GetString(8975)]);

			if (obj.GetValue(ResourceStrings.GetString(9003)) != null)
			{
				// Pens are assigned to the fields directly, so reading borders from JSON never
				// raises Changed. The background goes through its property and raises Changed only
				// when the brush reference differs.
				leftBorderPen = new Pen();
				// The color entry gives the pen a solid brush first. A full brush entry, read
				// further down, replaces it. SaveToJson writes that entry only when the brush is
				// not a SolidColorBrush.
				LeftBorderPen.Brush = context.ReadBrushColor(obj[ResourceStrings.GetString(9003)]);

				// When the thickness or dash entry is absent, the new Pen keeps its own default.
				// SaveToJson leaves out the dash entry for DashStyles.Solid.
				if (obj.GetValue(ResourceStrings.GetString(9337)) != null)
					leftBorderPen.Thickness = context.StrokeThicknessFromPixel(
						obj[ResourceStrings.GetString(9337)]);

				if (obj.GetValue(ResourceStrings.GetString(10884)) != null)
					leftBorderPen.Brush = context.ReadBrush(
						obj[ResourceStrings.GetString(10884)]);

				if (obj.GetValue(ResourceStrings.GetString(10932)) != null)
					leftBorderPen.DashStyle = context.ReadDashStyle(
						obj[ResourceStrings.GetString(10932)]);
			}
			else leftBorderPen = null;

			if (obj.GetValue(ResourceStrings.GetString(10920)) != null)
			{
				topBorderPen = new Pen();

				topBorderPen.Brush = 
					context.ReadBrushColor(obj[ResourceStrings.GetString(10920)]);

				if (obj.GetValue(ResourceStrings.GetString(10971)) != null)
					topBorderPen.Thickness = context.StrokeThicknessFromPixel(
						obj[ResourceStrings.GetString(10971)]);
				
				if (obj.GetValue(ResourceStrings.GetString(11002)) != null)
					topBorderPen.Brush = 
						context.ReadBrush(obj[ResourceStrings.GetString(11002)]);

				if (obj.GetValue(ResourceStrings.GetString(10987)) != null)
					topBorderPen.DashStyle = context.ReadDashStyle(
						obj[ResourceStrings.GetString(10987)]);
			}
			else topBorderPen = null;

			if (obj.GetValue(ResourceStrings.GetString(11032)) != null)
			{
				rightBorderPen = new Pen();

				rightBorderPen.Brush = 
					context.ReadBrushColor(obj[ResourceStrings.GetString(11032)]);

				if (obj.GetValue(ResourceStrings.GetString(11017)) != null)
					rightBorderPen.Thickness = context.StrokeThicknessFromPixel(
						obj[ResourceStrings.GetString(11017)]);
				
				if (obj.GetValue(ResourceStrings.GetString(11068)) != null)
					rightBorderPen.Brush = 
						context.ReadBrush(obj[ResourceStrings.GetString(11068)]);

				if (obj.GetValue(ResourceStrings.GetString(11091)) != null)
					rightBorderPen.DashStyle = context.ReadDashStyle(
						obj[ResourceStrings.GetString(11091)]);
			}

			else rightBorderPen = null;

			if (obj.GetValue(ResourceStrings.GetString(11078)) != null)
			{
				bottomBorderPen = new Pen();

				bottomBorderPen.Brush = 
					context.ReadBrushColor(obj[ResourceStrings.GetString(11078)]);

				if (obj.GetValue(ResourceStrings.GetString(11126)) != null)
					bottomBorderPen.Thickness = context.StrokeThicknessFromPixel(
						obj[ResourceStrings.GetString(11126)]);
				
				if (obj.GetValue(ResourceStrings.GetString(11112)) != null)
					bottomBorderPen.Brush = 
						context.ReadBrush(obj[ResourceStrings.GetString(11112)]);

				if (obj.GetValue(ResourceStrings.GetString(11166)) != null)
					bottomBorderPen.DashStyle = context.ReadDashStyle(
						obj[ResourceStrings.GetString(11166)]);
			}
			else bottomBorderPen = null;
		}

		/// <summary>
		/// Notifies subscribers when a property is set.
		/// </summary>
		/// <param name="e">Event data.</param>
		private void OnChanged(EventArgs e)
		{
			// With no subscribers, a setter only stores the value.
			if (changed != null)
				changed(this, e);
		}

		/// <summary>
		/// Gets or sets the brush that serves to paint the background of the shape.
		/// </summary>
		public virtual Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set
			{
				// This is a reference comparison. Assigning the same instance raises nothing, and
				// edits made inside an existing brush or pen never raise Changed.
				if (backgroundBrush == value)
					return;

				backgroundBrush = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the pen that serves to draw the left border of the shape.
		/// </summary>
		public virtual Pen LeftBorderPen
		{
			get { return leftBorderPen; }
			set
			{
				if (leftBorderPen == value)
					return;

				leftBorderPen = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the pen that serves to paint the top border of the shape.
		/// </summary>
		public virtual Pen TopBorderPen
		{
			get { return topBorderPen; }
			set
			{
				if (topBorderPen == value)
					return;

				topBorderPen = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the pen that serves to paint the right border of the shape.
		/// </summary>
		public virtual Pen RightBorderPen
		{
			get { return rightBorderPen; }
			set
			{
				if (rightBorderPen == value)
					return;

				rightBorderPen = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the pen that serves to paint the bottom border of the shape.
		/// </summary>
		public virtual Pen BottomBorderPen
		{
			get { return bottomBorderPen; }
			set
			{
				if (bottomBorderPen == value)
					return;

				bottomBorderPen = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Subscribe to this event to be notified when something changes in the object.
		/// </summary>
		internal event EventHandler Changed
		{
			add { changed += value; }
			remove { changed -= value; }
		}
	}
}
