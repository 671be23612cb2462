using System;
using System.Runtime.Serialization;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Defines a solid color brush.
	/// </summary>
	[Serializable]
	public class SolidBrush : Brush, ISerializable
	{
		private System.Drawing.Color color;
	
		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolidBrush(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a new instance from a System.Drawing.Color structure.
		/// </summary>
		public SolidBrush(System.Drawing.Color color)
		{
			this.color = color;
		}

		internal SolidBrush(SerializationInfo info, StreamingContext context)
		{
			DeserializeData(info.GetString("SolidBrushRepresentation"));
		}

		/// <summary>
		/// Populates a SerializationInfo with the data needed to serialize this object.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SolidBrushRepresentation", SerializeData());
		}

		/// <summary>
		/// Makes a clone of the brush.
		/// </summary>
		public override object Clone()
		{
			// Cloning round-trips through the text form, so the copy keeps only what SerializeData
			// writes: the colour.
			return new SolidBrush(SerializeData());
		}

		/// <summary>
		/// Returns a string representation of the brush.
		/// </summary>
		public override string ToString()
		{
			// Returns a fixed type name, not the colour; SerializeData gives the round-trip text.
			return "IxvoTran.Drawing.SolidBrush";
		}

		internal override string SerializeData()
		{
			StringBuilder b = new StringBuilder();
			// The representation is exactly the colour text; DeserializeData reads the whole
			// string back as one colour.
			b.Append(Convert.FromColor(color));
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			color = Convert.ToColor(representation);
		}

		/// <summary>
		/// Creates a brush for internal use.
		/// </summary>
		/// <remarks>
		/// Method GetBrush must be called each time before using the brush.
		/// You are responsible for disposing the brush object.
		/// </remarks>
		public override System.Drawing.Brush CreateGdiBrush(System.Drawing.RectangleF rc)
		{
			// rc is not used; every call makes a new GDI brush that the caller must dispose.
			return new System.Drawing.SolidBrush(color);
		}

		/// <summary>
		/// Gets or sets the System.Drawing.Color structure that represents the color of this SolidBrush.
		/// </summary>
		public System.Drawing.Color Color { get { return color; } set { color = value; } }
	}
}
