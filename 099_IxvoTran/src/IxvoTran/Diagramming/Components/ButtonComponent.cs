using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif
#if MAUI
using GdiPenAlignment = IxvoTran.Drawing.PenAlignment;
#else
using GdiPenAlignment = System.Drawing.Drawing2D.PenAlignment;
#endif

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// A component that represents a push button or a repeat button.
	/// </summary>
	public class ButtonComponent : ContentComponent
	{
		/// <summary>
		/// Initializes a new instance of the ButtonComponent class.
		/// </summary>
		public ButtonComponent()
		{
			Focusable = true;
			IsInteractive = true;

			brush = InternalUtils.LinearGradient(90, 
				0, Color.White,
				0.4, Color.LightGray,
				0.6, Color.FromArgb(222, 222, 222),
				1, Color.FromArgb(190, 190, 190));

			brushHovered = InternalUtils.LinearGradient(90, 
				0, Color.FromArgb(205, 225, 245),
				0.4, Color.LightSkyBlue,
				0.6, Color.FromArgb(79, 171, 255),
				1, Color.FromArgb(47, 213, 253));

			brushPressed = InternalUtils.LinearGradient(90,
				0, Color.FromArgb(40, 180, 30),
				0.4, Color.LimeGreen,
				0.6, Color.FromArgb(0, 150, 0),
				1, Color.FromArgb(0, 120, 0));

			pen = new IxvoTran.Drawing.Pen(Color.FromArgb(3, 59, 105), 0);
			pen.Alignment = GdiPenAlignment.Inset;

			penHovered = new IxvoTran.Drawing.Pen(Color.FromArgb(28, 84, 130), 0);
			penHovered.Alignment = GdiPenAlignment.Inset;

			penPressed = new IxvoTran.Drawing.Pen(Color.FromArgb(39, 141, 25), 0);
			penPressed.Alignment = GdiPenAlignment.Inset;
		}

		/// <summary>
		/// Field order here must match LoadFrom exactly: brushes, pens, image list, then type.
		/// </summary>
		protected override internal void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);

			// Brushes go first, then pens, so that LoadFrom reads them back in the same order.
			SaveObject(brush, writer, context);
			SaveObject(brushHovered, writer, context);
			SaveObject(brushPressed, writer, context);

			SaveObject(pen, writer, context);
			SaveObject(penHovered, writer, context);
			SaveObject(penPressed, writer, context);

			// Writes a one-byte presence flag, then the image count, then each image; LoadFrom
			// reads them back in this exact order.
			if (imageList != null)
			{
				writer.Write((byte)1);
				int count = imageList.Count;
				writer.Write(count);

				for (int i = 0; i < count; i++)
					context.SaveImage(imageList[i]);
			}
			else writer.Write((byte)0);

			writer.Write((int)type);
		}

		/// <summary>
		/// Reads fields in the same order SaveTo writes them; any change to one must be made in
		/// both.
		/// </summary>
		protected override internal void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);

			brush = LoadObject<IxvoTran.Drawing.Brush>(reader, context);
			brushHovered = LoadObject<IxvoTran.Drawing.Brush>(reader, context);
			brushPressed = LoadObject<IxvoTran.Drawing.Brush>(reader, context);

			pen = LoadObject<IxvoTran.Drawing.Pen>(reader, context);
			penHovered = LoadObject<IxvoTran.Drawing.Pen>(reader, context);
			penPressed = LoadObject<IxvoTran.Drawing.Pen>(reader, context);

			// A flag byte of 0 leaves imageList as it was, so a null list on save does not clear
			// an existing list on load.
			if (reader.ReadByte() > 0)
			{
				imageList = new List<Image>();
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
					imageList.Add(context.LoadImage());
			}

			// The type field is only read for file versions above 48; older files stop after the
			// image list and keep the type the constructor left, Normal.
			if (context.FileVersion > 48)
				type = (ButtonType)reader.ReadInt32();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteBrush(brush, "brush", xmlElement);
			context.WriteBrush(brushHovered, "brushHovered", xmlElement);
			context.WriteBrush(brushPressed, "brushPressed", xmlElement);

			context.WritePen(pen, "pen", xmlElement);
			context.WritePen(penHovered, "penHovered", xmlElement);
			context.WritePen(penPressed, "penPressed", xmlElement);

			if (imageList != null)
			{
				XmlElement images = context.AddChildElement("imageList", xmlElement);
				foreach (Image image in imageList)
					context.WriteImage(image, "img", images);
			}

			context.WriteEnum(type, "type", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			brush = context.ReadBrush("brush", xmlElement);
			brushHovered = context.ReadBrush("brushHovered", xmlElement);
			brushPressed = context.ReadBrush("brushPressed", xmlElement);

			pen = context.ReadPen("pen", xmlElement);
			penHovered = context.ReadPen("penHovered", xmlElement);
			penPressed = context.ReadPen("penPressed", xmlElement);

			// A missing imageList element leaves the current list unchanged.
			XmlElement images = xmlElement.SelectSingleNode("imageList") as XmlElement;
			if (images != null)
			{
				imageList = new List<Image>();
				foreach (XmlElement image in images.SelectNodes("img"))
					imageList.Add(context.ReadImage(image));
			}

			// A missing "type" element reads as ButtonType.Normal.
			type = (ButtonType)context.ReadEnum("type", xmlElement, ButtonType.Normal);
		}

		protected override internal void SaveToJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);

			obj.Add(JsonKeys.Brush, context.WriteBrush(brush));
			obj.Add(JsonKeys.BrushHovered, context.WriteBrush(brushHovered));
			obj.Add(JsonKeys.BrushPressed, context.WriteBrush(brushPressed));

			// Only the pen colors go into JSON, so other pen settings such as alignment are not
			// saved in this format.
			obj.Add(JsonKeys.Pen, context.WritePenColor(pen));
			obj.Add(JsonKeys.PenHovered, context.WritePenColor(penHovered));
			obj.Add(JsonKeys.PenPressed, context.WritePenColor(penPressed));

			if (imageList != null)
			{
				System.Collections.ArrayList images = new System.Collections.ArrayList();
				foreach (Image image in imageList)
					images.Add(context.WriteImage(image));

				obj.Add(JsonKeys.ImageList, new IxvoTran.Json.JsonValue(images));
			}

			obj.Add(JsonKeys.Type, context.WriteEnum(type));
		}

		protected override internal void LoadFromJson(IxvoTran.Json.JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);

			// Each key is applied only when present, so missing keys keep the values already set,
			// such as the constructor defaults.
			if (obj.GetValue(JsonKeys.Brush) != null)
				brush = context.ReadBrush(obj[JsonKeys.Brush]);

			if (obj.GetValue(JsonKeys.BrushHovered) != null)
				brushHovered = context.ReadBrush(obj[JsonKeys.BrushHovered]);

			if (obj.GetValue(JsonKeys.BrushPressed) != null)
				brushPressed = context.ReadBrush(obj[JsonKeys.BrushPressed]);

			if (obj.GetValue(JsonKeys.Pen) != null)
				pen = context.ReadPenColor(obj[JsonKeys.Pen]);

			if (obj.GetValue(JsonKeys.PenHovered) != null)
				penHovered = context.ReadPenColor(obj[JsonKeys.PenHovered]);

			if (obj.GetValue(JsonKeys.PenPressed) != null)
				penPressed = context.ReadPenColor(obj[JsonKeys.PenPressed]);

			// Images that read back as null are skipped, so the list can come back shorter than it
			// was saved and later images move to lower state slots.
			if (obj.GetValue(JsonKeys.ImageList) != null)
			{
				imageList = new List<Image>();
				foreach (IxvoTran.Json.JsonValue image in obj[JsonKeys.ImageList].ToArrayList())
				{
					Image img = context.ReadImage(image);
					if (img != null)
						imageList.Add(img);
				}
			}

			if (obj.GetValue(JsonKeys.Type) != null)
				type = (ButtonType)context.ReadEnum(obj[JsonKeys.Type]);
		}

		/// <summary>
		/// Draws the component.
		/// </summary>
		/// <param name="graphics">A Graphics object that specifies the target for drawing operations.</param>
		/// <param name="options">Specifies coordinate system and scale factor.</param>
		public override void Draw(
			IxvoTran.Drawing.IGraphics graphics,
			RenderOptions options)
		{
			// An invisible button draws nothing, not even the base content or the custom-draw
			// output.
			if (!Visible)
				return;

			RectangleF bounds = Bounds;

			Image img = GetImage();

			if (img != null)
			{
				Utilities.DrawImage(graphics, img, bounds, IxvoTran.Drawing.ImageAlign.Stretch);
			}
			else
			{
				IxvoTran.Drawing.Brush br = GetBrush();
				IxvoTran.Drawing.Pen pen = GetPen();

				// A zero or negative size skips the fill, since a gradient brush cannot be built
				// for an empty rectangle.
				if (br != null && bounds.Width > 0 && bounds.Height > 0)
				{
					using (Brush b = br.CreateGdiBrush(bounds))
						graphics.FillRectangle(b, bounds);
				}

				if (pen != null)
				{
					using (GdiPen p = pen.CreateGdiPen(graphics))
						graphics.DrawRectangle(p, bounds.X, bounds.Y, bounds.Width, bounds.Height);
				}
			}

			base.Draw(graphics, options);

			if (IsFocused)
			{
				// The focus rectangle sits two device pixels inside the bounds and uses a dash of
				// 1 pixel with a gap of 2, whatever the measure unit.
				float pixel = Constants.GetPixel(options.MeasureUnit);

				RectangleF rc = bounds;
				rc.Inflate(-2 * pixel, -2 * pixel);

				using (Pen p = Utilities.NewPen(Color.Black, 0, graphics))
				{
#if MAUI
					p.DashPattern = new double[] { pixel, 2 * pixel };
#else
					p.DashPattern = new float[] { pixel, 2 * pixel };
#endif
					graphics.DrawRectangle(p, rc.X, rc.Y, rc.Width, rc.Height);
				}
			}

			// The custom-draw handler runs after the fill, outline and focus rectangle, so it can
			// draw over them, but the disabled overlay below is painted over its output.
			OnCustomDraw(new DrawButtonEventArgs(graphics, this, state));

			// Disabled buttons drawn with brushes get a half-transparent white wash; image buttons
			// use the disabled image from GetImage instead.
			if (img == null && !IsEnabled)
			{
				using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.White)))
					graphics.FillRectangle(brush, bounds);
			}
		}

		/// <summary>
		/// Determines the desired size of the container in the diagram node.
		/// </summary>
		/// <param name="availableSize">The space available for positioning the component.</param>
		/// <param name="graphics">A Graphics object used for measurements.</param>
		/// <returns>An implementation should return size that fits the content.</returns>
		public override SizeF GetDesiredSize(SizeF availableSize, IxvoTran.Drawing.IGraphics graphics)
		{
			Image img = GetImage();
			if (img != null)
			{
				// Finds the image's natural size on screen from its own resolution; for example, a
				// 96-pixel-wide image at 96 DPI on a 144 DPI device is 144 device pixels, before
				// conversion to document units.
				RectangleF rc = RectangleF.FromLTRB(0, 0,
#if MAUI
					img.Width / img.HorizontalResolution * (float)graphics.DpiX,
#else
					img.Width / img.HorizontalResolution * graphics.DpiX,
#endif
#if MAUI
					img.Height / img.VerticalResolution * (float)graphics.DpiY);
#else
					img.Height / img.VerticalResolution * graphics.DpiY);
#endif

				RectangleF docSize = Utilities.DeviceToDoc(graphics, rc);
				float docWidth = docSize.Width;
				float docHeight = docSize.Height;

				// An explicit Width or Height overrides the measured image size; NaN means not
				// set.
				if (!float.IsNaN(Width))
					docWidth = Width;

				if (!float.IsNaN(Height))
					docHeight = Height;

				return new SizeF(docWidth, docHeight);
			}

			return base.GetDesiredSize(availableSize, graphics);
		}

		/// <inheritdoc/>
		public override void OnMouseDown(PointF point)
		{
			inInteraction = true;
			IsFocused = true;
			state = ButtonState.Pressed;
			mousePoint = point;

			// A repeat button fires once at once on press, then every 100 ms from the host timer
			// while held.
			if (type == ButtonType.Repeat)
			{
				OnClicked(EventArgs.Empty);

				// Stops any timer left from an earlier press so that only one repeat timer runs.
				StopRepeatTimer();
				repeatTimer = ParentHost.StartTimer(100, OnRepeatTimer);
			}

			Invalidate();
		}

		/// <inheritdoc/>
		public override void OnMouseMove(PointF point)
		{
			// The pointer is tracked only while pressed, so the repeat timer can check whether it
			// is still over the button.
			if (inInteraction)
				mousePoint = point;

			RectangleF rc = Bounds;
			// Bounds is moved to the origin because the hit test uses the point converted to local
			// coordinates.
			rc.X = 0;
			rc.Y = 0;

			if (rc.Contains(ToLocal(point)))
			{
				if (inInteraction)
					state = ButtonState.Pressed;
				else state = ButtonState.Hovered;
			}
			else state = ButtonState.Normal;

			Invalidate();
		}

		/// <inheritdoc/>
		public override void OnMouseUp(PointF point)
		{
			if (inInteraction)
			{
				inInteraction = false;

				RectangleF rc = Bounds;
				rc.X = 0;
				rc.Y = 0;
				bool hovered = rc.Contains(ToLocal(point));

				if (hovered)
					state = ButtonState.Hovered;
				else state = ButtonState.Normal;

				// A normal button clicks only when released over itself; a repeat button has
				// already fired during the press, so the release does not click it again.
				if (hovered && type == ButtonType.Normal)
					OnClicked(EventArgs.Empty);

				if (type == ButtonType.Repeat)
					StopRepeatTimer();

				// Clears the stored pointer so that a late timer tick does not test an old
				// position.
				this.mousePoint = PointF.Empty;

				Invalidate();
			}
		}

		/// <summary>
		/// RepeatEnded is raised only when a timer was actually running.
		/// </summary>
		private void StopRepeatTimer()
		{
			if (repeatTimer != null)
			{
				ParentHost.StopTimer(repeatTimer);
				repeatTimer = null;
				OnRepeatEnded(EventArgs.Empty);
			}
		}

        private void OnRepeatTimer(object sender, EventArgs e)
        {
            // A tick clicks only while the button is held and the last pointer position is inside
            // the button.
            if (inInteraction)
            {
				RectangleF rc = Bounds;
				rc.X = 0;
				rc.Y = 0;

				if (rc.Contains(ToLocal(mousePoint)))
                    OnClicked(EventArgs.Empty);
            }
        }

		/// <inheritdoc/>
		public override CursorHint GetCursor(PointF point)
		{
			return CursorHint.Pointer;
		}

		/// <inheritdoc/>
		public override bool OnKeyDown(Key keyCode, Key modifiers)
		{
			// The base handler always runs; only Enter is reported as handled and raises Clicked.
			base.OnKeyDown(keyCode, modifiers);

			if (keyCode == Key.Enter)
				OnClicked(EventArgs.Empty);

			return keyCode == Key.Enter;
		}

		/// <summary>
		/// Gets image state, depending on the button state.
		/// </summary>
		/// <returns>And image from ImageList collection.</returns>
		/// <remarks>Provides nice default behavoir if imageList is not completely filled with images.
		/// If no image is returned and a regular brush is present, a the button will be drawn with a brush colors.</remarks>
		protected virtual Image GetImage()
		{
			if (imageList == null || imageList.Count == 0)
				return null;
			else
			{
				// Slot 2 is the disabled image; with fewer than three images, a disabled button
				// falls back to its state image.
				if (!IsEnabled)
				{
					if (imageList.Count >= 3)
						return imageList[2];
				}

				// Slots are 0 normal, 1 pressed, 2 disabled, 3 hovered; any slot that is missing
				// falls back to slot 0.
				switch (state)
				{
					case ButtonState.Normal:
						return imageList[0];
					case ButtonState.Pressed:
						if (imageList.Count >= 2)
							return imageList[1];
						else
							return imageList[0];
					case ButtonState.Hovered:
						if (imageList.Count >= 4)
							return imageList[3];
						else
							return imageList[0];
				}

				return imageList[0];
			}
		}

		private IxvoTran.Drawing.Brush GetBrush()
		{
			switch (state)
			{
				case ButtonState.Normal:
					return brush;
				case ButtonState.Hovered:
					if (brushHovered != null)
						return brushHovered;
					else return brush;
				// The pressed brush and pen have no fallback, so setting them to null draws a
				// pressed button with no fill or no outline.
				case ButtonState.Pressed:
					return brushPressed;
			}

			// Unknown states get no fill here, while GetPen falls back to the normal pen.
			return null;
		}

		private IxvoTran.Drawing.Pen GetPen()
		{
			switch (state)
			{
				case ButtonState.Normal:
					return pen;
				case ButtonState.Hovered:
					if (penHovered != null)
						return penHovered;
					else return pen;
				case ButtonState.Pressed:
					return penPressed;
			}

			return pen;
		}

		/// <summary>
        /// Occurrs when diagram button has been clicked
        /// </summary>
		public event EventHandler Clicked;

		/// <summary>
		/// Occurs when the repeat timer has been stopped.
		/// </summary>
		/// <remarks>The repeat timer is usesd only for buttons of ButtonType.Repeat</remarks>
		public event EventHandler RepeatEnded;

		/// <summary>
		/// Occurrs when the button is about to be drawn.
		/// </summary>
		public event EventHandler<DrawButtonEventArgs> CustomDraw;

		/// <summary>
        /// Raises the Clicked event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnClicked(EventArgs e)
		{
			if (Clicked != null)
				Clicked(this, e);
		}

		/// <summary>
		/// Raises the RepeatEnded event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnRepeatEnded(EventArgs e)
		{
			if (RepeatEnded != null)
				RepeatEnded(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CustomDraw"/> event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnCustomDraw(DrawButtonEventArgs e)
		{
			if (CustomDraw != null)
				CustomDraw(this, e);
		}

		/// <summary>
		/// Gets current button state.
		/// </summary>
		protected ButtonState State
		{
			get { return state; }
		}

		/// <summary>
		/// Gets or sets the brush used to fill the button.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		/// <summary>
		/// Gets or sets the brush used to fill the hovered button.
		/// When set to null, Brush is used instead.
		/// </summary>
		public IxvoTran.Drawing.Brush BrushHovered
		{
			get { return brushHovered; }
			set { brushHovered = value; }
		}

		/// <summary>
		/// Gets or sets the brush used to fill the pressed button.
		/// </summary>
		public IxvoTran.Drawing.Brush BrushPressed
		{
			get { return brushPressed; }
			set { brushPressed = value; }
		}

		/// <summary>
		/// Gets or sets the pen used to draw the button bounding rectangle.
		/// </summary>
		public IxvoTran.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}

		/// <summary>
		/// Gets or sets the pen used to draw the button bounding rectangle in hovered state.
		/// When null Pen is used instead.
		/// </summary>
		public IxvoTran.Drawing.Pen PenHovered
		{
			get { return penHovered; }
			set { penHovered = value; }
		}

		/// <summary>
		/// Gets or sets the pen used to draw the button bounding rectangle in pressed state.
		/// </summary>
		public IxvoTran.Drawing.Pen PenPressed
		{
			get { return penPressed; }
			set { penPressed = value; }
		}

		/// <summary>
        /// Collection of four images, representing the four possible states of the Button Component.
		/// </summary>
		public List<Image> ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		/// <summary>
		/// Gets or sets button type.
		/// </summary>
        public ButtonType Type
        {
            get { return type; }
            set { type = value; }
        }

        #region Internal data

		private bool inInteraction;
		private ButtonState state = ButtonState.Normal;
		private IxvoTran.Drawing.Brush brush;
		private IxvoTran.Drawing.Brush brushHovered;
		private IxvoTran.Drawing.Brush brushPressed;
		private IxvoTran.Drawing.Pen pen;
		private IxvoTran.Drawing.Pen penHovered;
		private IxvoTran.Drawing.Pen penPressed;
		private List<Image> imageList;
		private ButtonType type;
		private object repeatTimer;
		private PointF mousePoint;

        #endregion
	}

	/// <summary>
	/// Contains event data associated with DrawButton event.
	/// </summary>
	public class DrawButtonEventArgs : DrawComponentEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawButtonEventArgs class.
		/// </summary>
		/// <param name="graphics">Specifies the drawing surface.</param>
		/// <param name="component">Draw enities component.</param>
		/// <param name="state">The component state.</param>
		public DrawButtonEventArgs(
			IxvoTran.Drawing.IGraphics graphics,
			ButtonComponent component,
			ButtonState state)
			: base(graphics, component)
		{
			this.state = state;
		}

		/// <summary>
		/// Gets the button state at which CustomDraw event was fired.
		/// </summary>
		public ButtonState State
		{
			get { return state; }
		}

		private ButtonState state;
	}
}
