using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Represents a brush that uses an image as texture.
	/// </summary>
	[Serializable]
	public class TextureBrush : Brush, ISerializable
	{
		private Image image;
		private WrapMode wrapMode;

		/// <summary>
		/// Shared by every TextureBrush and read only when a GDI brush is created, so a change
		/// affects brushes created afterwards.
		/// </summary>
		private static float scaleFactor = 1;

		/// <summary>
		/// Factor to resize the texture image with.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public static float ScaleFactor
		{
			get { return scaleFactor; }
			set { scaleFactor = value; }
		}

		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public TextureBrush(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a new instance using the specified image.
		/// </summary>
		public TextureBrush(Image image)
		{
			this.image = image;
			wrapMode = WrapMode.Tile;
		}

		/// <summary>
		/// Creates a new instance using the specified image and wrap mode.
		/// </summary>
		public TextureBrush(Image image, WrapMode wrapMode)
		{
			this.image = image;
			this.wrapMode = wrapMode;
		}

		internal TextureBrush(SerializationInfo info, StreamingContext context)
		{
			DeserializeData(info.GetString("TextureBrushRepresentation"));
		}

		/// <summary>
		/// Populates a SerializationInfo with the data needed to serialize this object.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("TextureBrushRepresentation", SerializeData());
		}

		/// <summary>
		/// Makes a clone of the brush.
		/// </summary>
		public override object Clone()
		{
			// The image is cloned, so the copy owns its own Image; since Equals compares images by
			// reference, a copy with an image is not equal to its source.
			return new TextureBrush(image != null ? (Image)image.Clone() : null, wrapMode);
		}

		/// <summary>
		/// Returns a value indicating whether this object is equal to a specified object.
		/// </summary>
		public override bool Equals(object obj)
		{
			TextureBrush b = obj as TextureBrush;
			if (b == null) return false;
			if (image != b.image) return false;
			if (wrapMode != b.wrapMode) return false;

			return true;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			return (image != null ? image.GetHashCode() : 0) ^ wrapMode.GetHashCode();
		}

		/// <summary>
		/// Returns a string representation of the brush.
		/// </summary>
		public override string ToString()
		{
			return "IxvoTran.Drawing.TextureBrush";
		}

		internal override string SerializeData()
		{
			StringBuilder b = new StringBuilder();
			if (image != null) b.Append(Convert.FromImage(image));
			// Format is "image;wrapMode". With no image the text starts with the separator, read
			// back as a null image; the image text must contain no ';'.
			b.Append(";");
			b.Append(Convert.FromInt32((int)wrapMode));
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			int index = 0;
			string[] args = representation.Split(';');
			// The index passes the first field in both branches, so the wrap mode always comes
			// from the second field; fewer than two fields throws.
			if (args[index].Length > 0)
				image = Convert.ToImage(args[index++]);
			else
			{
				image = null;
				index++;
			}
			wrapMode = (WrapMode)Convert.ToInt32(args[index++]);
		}

		/// <summary>
		/// Creates a brush for internal use.
		/// </summary>
		/// <remarks>
		/// Method GetBrush must be called each time before using the brush.
		/// You are responsible for disposing the brush object.
		/// </remarks>
		public override System.Drawing.Brush CreateGdiBrush(RectangleF rc)
		{
			System.Drawing.TextureBrush brush = new System.Drawing.TextureBrush(image, wrapMode);
			// Append puts the scale after any existing transform; with ScaleFactor 2 a 16-pixel
			// tile covers 32 pixels.
			brush.ScaleTransform(ScaleFactor, ScaleFactor, MatrixOrder.Append);

			return brush;
		}

		/// <summary>
		/// Creates a brush for internal use.
		/// </summary>
		public override System.Drawing.Brush CreateGdiBrush(RectangleF rc, float dx, float dy)
		{
			RectangleF srcRect = new RectangleF(0, 0, image.Width, image.Height);
			System.Drawing.TextureBrush brush = new System.Drawing.TextureBrush(image, wrapMode, srcRect);
			// The translation comes before the appended scale, so the offset is scaled too: dx 10
			// with ScaleFactor 2 moves the tiles by 20.
			brush.TranslateTransform(dx, dy);
			brush.ScaleTransform(ScaleFactor, ScaleFactor, MatrixOrder.Append);

			return brush;
		}

		/// <summary>
		/// Gets or sets the image that defines the texture of this brush.
		/// </summary>
		public Image Image { get { return image; } set { image = value; } }

		/// <summary>
		/// Gets or sets the WrapMode enumeration that indicates the wrap mode for this brush.
		/// </summary>
		public WrapMode WrapMode { get { return wrapMode; } set { wrapMode = value; } }
	}
}
