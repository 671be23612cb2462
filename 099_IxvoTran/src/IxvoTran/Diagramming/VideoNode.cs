using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A node that stands for a video: it keeps the video's location and, since GDI+ has no video
	/// player, draws a frame with a play sign and the location's file name. Written from its
	/// callers (Fluent/VideoNodeExtensions, Diagram's class registry).
	/// </summary>
	public class VideoNode : DiagramNode
	{
		private string videoLocation = "";

		/// <summary>
		/// Initializes a new video node that is not yet part of a diagram.
		/// </summary>
		public VideoNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new video node for the specified diagram.
		/// </summary>
		public VideoNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Gets or sets the file or address of the video.
		/// </summary>
		public string VideoLocation
		{
			get { return videoLocation; }
			set { videoLocation = value ?? ""; Repaint(); }
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (options.EnableInterior)
			{
				IxvoTran.Drawing.Brush fill = EffectiveBrush;
				if (fill != null)
					using (GdiBrush brush = fill.CreateGdiBrush(bounds))
						graphics.FillRectangle(brush, bounds);
			}

			float size = System.Math.Min(bounds.Width, bounds.Height) / 3;
			if (size > 0)
			{
				PointF c = new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
				PointF[] play =
				{
					new PointF(c.X - size / 2, c.Y - size / 2),
					new PointF(c.X + size / 2, c.Y),
					new PointF(c.X - size / 2, c.Y + size / 2)
				};
				using (GdiBrush brush = EffectiveTextBrush.CreateGdiBrush(bounds))
				{
					graphics.FillPolygon(brush, play);
					if (videoLocation.Length > 0 && options.EnableText)
					{
						RectangleF textRect = new RectangleF(bounds.X, c.Y + size / 2, bounds.Width,
							System.Math.Max(0, bounds.Bottom - c.Y - size / 2));
						StringFormat format = new StringFormat();
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;
						format.Trimming = StringTrimming.EllipsisCharacter;
						graphics.DrawString(Path.GetFileName(videoLocation), EffectiveFont, brush, textRect, format);
					}
				}
			}

			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			DrawBoundsShadow(graphics, options);
		}

		internal override int GetClassId()
		{
			return 21;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(videoLocation);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			videoLocation = reader.ReadString();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(videoLocation, "VideoLocation", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			videoLocation = context.ReadString("VideoLocation", xmlElement) ?? "";
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("videoLocation", videoLocation);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("videoLocation") != null)
				videoLocation = (string)obj["videoLocation"];
		}
	}
}
