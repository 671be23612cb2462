/*
 * Extension methods that write WPF points, colors and dash styles as binary data and read them
 * back. Each Read method consumes exactly the bytes its matching Write method produces, so values
 * must be read in the same order they were written.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;

internal static class BinaryExtensions
{
	#region Point read/write

	/// <summary>
	/// Reads two 8-byte doubles, X first, which is the order WritePoint writes them.
	/// </summary>
	public static Point ReadPoint(this BinaryReader reader)
	{
		double x = reader.ReadDouble();
		double y = reader.ReadDouble();
		return new Point(x, y);
	}
	public static void WritePoint(this BinaryWriter writer, Point value)
	{
		writer.Write(value.X);
		writer.Write(value.Y);
	}

	#endregion Point read/write

	#region Color read/write
	/// <summary>
	/// Consumes four bytes in alpha, red, green, blue order, matching WriteColor.
	/// </summary>
	public static Color ReadColor(this BinaryReader reader)
	{
		byte alpha = reader.ReadByte();
		byte red = reader.ReadByte();
		byte green = reader.ReadByte();
		byte blue = reader.ReadByte();
		return Color.FromArgb(alpha, red, green, blue);
	}
	public static void WriteColor(this BinaryWriter writer, Color value)
	{
		writer.Write(value.A);
		writer.Write(value.R);
		writer.Write(value.G);
		writer.Write(value.B);
	}
	#endregion Color read/write

	#region DashStyle read/write

	/// <summary>
	/// Any unknown code comes back as Solid, including the 0 that WriteDashStyle writes for a
	/// custom style. A custom dash pattern is therefore read back as solid.
	/// </summary>
	public static DashStyle ReadDashStyle(this BinaryReader reader)
	{
		byte type = reader.ReadByte();
		switch (type)
		{
			case 1: 
				return DashStyles.Solid;
			case 2: 
				return DashStyles.Dot;
			case 3: 
				return DashStyles.Dash;
			case 4: 
				return DashStyles.DashDot;
			case 5: 
				return DashStyles.DashDotDot;
			default: 
				return DashStyles.Solid;
		}
	}

	public static void WriteDashStyle(this BinaryWriter writer, DashStyle value)
	{
		// The == comparisons check against the shared DashStyles instances. A separately built
		// DashStyle with the same dashes falls through to code 0.
		if (value == DashStyles.Solid)
			writer.Write((byte)1);
		else if (value == DashStyles.Dot)
			writer.Write((byte)2);
		else if (value == DashStyles.Dash)
			writer.Write((byte)3);
		else if (value == DashStyles.DashDot)
			writer.Write((byte)4);
		else if (value == DashStyles.DashDotDot)
			writer.Write((byte)5);
		else
			writer.Write((byte)0);
	}
	#endregion DashStyle read/write
}
