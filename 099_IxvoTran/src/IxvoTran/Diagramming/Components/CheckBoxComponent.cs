/*
 * Adds a checked state to a button component, with its own set of images for the checked state.
 * The checked state and optional image list are saved and restored in binary, XML and JSON form,
 * each after the base data. Drawing and image selection both read the checked state: with no
 * images, a checked box gets a black check mark polygon. Clicking toggles the state before the
 * base click handling runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;
using IxvoTran.Json;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Represents a Windows-like CheckBox
	/// </summary>
	public class CheckBoxComponent : ButtonComponent
	{
		/// <summary>
		/// Images used while checked, indexed as 0 normal, 1 pressed, 2 disabled and 3 hovered;
		/// null means the base images apply.
		/// </summary>
		List<Image> checkedImageList;

		bool isChecked;

		/// <summary>
		/// Constructs a CheckBoxComponent
		/// </summary>
		public CheckBoxComponent()
			: base()
		{
			isChecked = false;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);

			// Binary layout after the base data is the checked flag, then a marker byte, then the
			// image count only when the marker is 1; LoadFrom reads them in this same order.
			writer.Write(isChecked);
			if (checkedImageList != null)
			{
				writer.Write((byte)1);
				writer.Write(checkedImageList.Count);
				for (int i = 0; i < checkedImageList.Count; ++i)
				{
					context.SaveImage(checkedImageList[i]);
				}
			}
			else
				writer.Write((byte)0);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);

			isChecked = reader.ReadBoolean();

			// When the marker is 0, the existing checkedImageList is kept, not cleared.
			if (reader.ReadByte() > 0)
			{
				checkedImageList = new List<Image>();
				int count = reader.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					checkedImageList.Add(context.LoadImage());
				}
			}
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteBool(this.isChecked, StringDecoder.Lookup(9284), xmlElement);
			if (this.checkedImageList != null)
			{
				// One child element holds an entry per image, in list order, so the indexes
				// survive a round trip.
				XmlElement arrayElement = context.AddChildElement(StringDecoder.Lookup(9256), xmlElement);
				foreach (Image image in this.checkedImageList)
				{
					context.WriteImage(image, StringDecoder.Lookup(9242), arrayElement);
				}
			}
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			this.isChecked = context.ReadBool(StringDecoder.Lookup(9244), xmlElement);
			XmlElement arrayElement = xmlElement.SelectSingleNode(StringDecoder.Lookup(9226)) as XmlElement;
			if (arrayElement != null)
			{
				this.checkedImageList = new List<Image>();
				foreach (XmlElement node in arrayElement.SelectNodes(StringDecoder.Lookup(9220)))
				{
					this.checkedImageList.Add(context.ReadImage(node));
				}
			}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add(StringDecoder.Lookup(9680), this.isChecked);
			if (this.checkedImageList != null)
			{
				// Each image is stored as whatever context.WriteImage returns, collected into one
				// JSON array.
				ArrayList images = new ArrayList();
				foreach (Image image in this.checkedImageList)
				{
					images.Add(context.WriteImage(image));
				}
				obj.Add(StringDecoder.Lookup(9667), new JsonValue(images));
			}
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue(StringDecoder.Lookup(10474)) != null)
			{
				this.isChecked = (bool)obj[StringDecoder.Lookup(10474)];
			}
			if (obj.GetValue(StringDecoder.Lookup(10459)) != null)
			{
				// Images are appended to any list already present, and images that ReadImage
				// returns as null are skipped, so indexes can shift.
				if (this.checkedImageList == null)
					this.checkedImageList = new List<Image>();
				foreach (JsonValue name in obj[StringDecoder.Lookup(10459)].ToArrayList())
				{
					Image image = context.ReadImage(name);
					if (image != null)
					{
						this.checkedImageList.Add(image);
					}
				}
			}
		}

		/// <summary>
		/// Renders the component by using the specified IGraphics interface
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (!Visible)
				return;

			base.Draw(graphics, options);

			// The base has already drawn an image in these cases, so no check mark is drawn over
			// it.
			if ((isChecked && checkedImageList != null) || ImageList != null)
				return;

			if (isChecked)
			{
				RectangleF bounds = Bounds;

				bounds.X += Padding.Left;
				bounds.Y += Padding.Top;
				bounds.Width -= Padding.Left + Padding.Right;
				bounds.Height -= Padding.Top + Padding.Bottom;

				// The mark is kept square and centred in the longer side; for a 100 by 60 padded
				// area, X moves right by 20 and the width becomes 60.
				if (bounds.Width > bounds.Height)
				{
					bounds.X += (bounds.Width - bounds.Height) / 2;
					bounds.Width = bounds.Height;
				}
				else
				{
					bounds.Y += (bounds.Height - bounds.Width) / 2;
					bounds.Height = bounds.Width;
				}

				// Check mark corners as fractions of the square, scaled below to real coordinates;
				// the last point repeats the first to close the outline.
				PointF[] shape = new PointF[] {
				new PointF(0,		3.0f/7),
				new PointF(2.0f/7,	5.0f/7),
				new PointF(1,		0),
				new PointF(1,		2.0f/7),
				new PointF(2.0f/7,	1),
				new PointF(0,		5.0f/7),
				new PointF(0,		3.0f/7)};

				for (int i = 0; i < shape.Length; ++i)
				{
					shape[i].X = bounds.Left + shape[i].X * bounds.Width;
					shape[i].Y = bounds.Top + shape[i].Y * bounds.Height;
				}

				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddPolygon(shape);
					graphics.FillPath(Brushes.Black, path);
				}
			}
		}

		protected override Image GetImage()
		{
			if (IsChecked)
			{
				if (checkedImageList != null && checkedImageList.Count > 0)
				{
					// The disabled image takes priority over every button state, but only when at
					// least three images exist.
					if (!IsEnabled && checkedImageList.Count >= 3)
						return checkedImageList[2];
					// Pressed and hovered fall back to the first image when the list is too short
					// to hold their own entry.
					switch (State)
					{
						case ButtonState.Normal:
							return checkedImageList[0];

						case ButtonState.Pressed:
							if (checkedImageList.Count >= 2)
								return checkedImageList[1];
							return checkedImageList[0];

						case ButtonState.Hovered:
							if (checkedImageList.Count >= 4)
								return checkedImageList[3];
							return checkedImageList[0];

						default:
							return checkedImageList[0];
					}
				}
			}

			return base.GetImage();
		}

		protected override void OnClicked(EventArgs e)
		{
			// The state is toggled before base.OnClicked, so click handlers already see the new
			// value.
			IsChecked = !IsChecked;
			base.OnClicked(e);
		}

		public List<Image> CheckedImageList
		{
			get { return checkedImageList; }
			set
			{
				// The comparison is by reference, so assigning the same list after changing its
				// contents does not call Invalidate.
				if (checkedImageList == value)
					return;

				checkedImageList = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the checkbox is checked
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				// Setting the current value again returns early, so no redraw is triggered.
				if (isChecked == value)
					return;

				isChecked = value;
				Invalidate();
			}
		}
	}
}
