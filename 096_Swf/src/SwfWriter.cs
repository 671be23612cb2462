using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using Tools = IxvoTran.Swf.Tools;

/// <summary>
///    Provides binary based writing for the <see cref="SwfObject"/> instances.
/// </summary>
internal class SwfWriter : BinaryWriter, System.IDisposable
{
	/// <summary>
	///    Initializes a new instance of the <see cref="SwfWriter"/> class 
	///    for the specified file.
	/// </summary>
	/// <param name="FileName">
	///    The name of the SWF file to be created.
	/// </param>
	public SwfWriter(string FileName)
		: base(File.Create(FileName))
	{
		// The char overload writes single bytes in the default encoding, giving the three
		// signature letters.
		base.Write('F');
		base.Write('W');
		base.Write('S');
		// Writes the format version byte.
		base.Write((byte)6);
		// A placeholder for the file length. Dispose seeks to offset 4 and overwrites it once the
		// final size is known.
		base.Write((uint)0);

		Write(
			Tools.Units.toTwips(Tools.Settings.size));

		// These are the frame settings that follow the frame rectangle: the frame rate value
		// followed by the frame count of 1.
		base.Write((ushort)6400);
		base.Write((ushort)1);
	}

	#region IDisposable Members

	public new void Dispose()
	{
		// The end tag code with a zero length. It must come last, before the file length is
		// patched.
		base.Write((ushort)0x40);
		base.Write((uint)0);

		// Offset 4 is where the 32-bit length placeholder sits: three signature bytes plus one
		// version byte.
		Position = 4;
		base.Write((uint)Length);

		// Close disposes the stream. The base Dispose call afterwards closes an already closed
		// writer.
		Flush();
		Close();

		base.Dispose(disposing: true);
	}

	#endregion

	#region Public Methods

	/// <summary>
	///    Writes a block of data within the SWF file.
	/// </summary>
	/// <param name="objs">
	///    An array of objects which store items and data to write.
	/// </param>
	/// <returns>The length in bytes of the written data.</returns>
	public long Write(params object[] objs)
	{
		// The count is how far the items move Position, so every byte is counted once. For
		// example, two 2-byte items return 4.
		long init = Position;

		foreach (object obj in objs)
		{
			// Null items are skipped silently and contribute nothing to the count.
			if (obj != null)
			{
				SwfContainer val = null;
				byte[] bytes = null;
				ushort word = 0;
				uint dword = 0;

				if (obj is SwfContainer)
				{
					val = obj as SwfContainer;
					// A container's bytes are counted through the Position difference below.
					Write(val);
				}
				else if (obj is byte[])
				{
					bytes = obj as byte[];
					base.Write(bytes);
				}
				else if (obj is ushort)
				{
					word = (ushort)obj;
					base.Write(word);
				}
				else if (obj is uint)
				{
					dword = (uint)obj;
					base.Write(dword);
				}
				else
				{
					try
					{
						// Any other type is sent through reflection to the BinaryWriter overload
						// matching its exact runtime type. If no such overload exists, the call
						// fails and is reported as an ArgumentException.
						typeof(BinaryWriter)
							.GetMethod(StringTable.Get(7304), new System.Type[] { obj.GetType() })
							.Invoke(this, new object[] { obj });
					}
					catch (System.Exception ex)
					{
						throw new System.ArgumentException(StringTable.Get(7310) + ex.Message);
					}
				}
			}
		}

		return Position - init;
	}

	/// <summary>
	///    Writes a specific value within the SWF file.
	/// </summary>
	/// <param name="value">
	///    The <see cref="SwfContainer"/> to write.
	/// </param>
	/// <returns>The length in bytes of the written value.</returns>
	public long Write(SwfContainer value)
	{
		// Returns the number of bytes the container itself wrote, measured from the stream
		// position.
		long ret = Position;
		value.WriteTo(this);

		return Position - ret;
	}

	/// <summary>
	///    Writes an array of <see cref="SwfContainer"/> instances within the SWF file.
	/// </summary>
	/// <param name="values">
	///    An array of <see cref="SwfContainer"/> instances to write.
	/// </param>
	/// <returns>The length in bytes of the written values.</returns>
	public long Write(SwfContainer[] values)
	{
		long ret = 0;

		foreach (SwfContainer val in values)
		{
			ret += Write(val);
		}

		return ret;
	}

	/// <summary>
	///    Writes a <see cref="RectangleF"/> value within the SWF file.
	/// </summary>
	/// <param name="rect">
	///    The <see cref="RectangleF"/> to write.
	/// </param>
	/// <returns>The length in bytes of the written rectangle value.</returns>
	public long Write(RectangleF rect)
	{
		// The rectangle is converted to its packed byte form and then written through the params
		// overload.
		return Write(Tools.Bit.toBytes(rect));
	}

	#endregion

	#region Properties

	/// <summary>
	///    Gets the length in bytes of the underlying stream or file.
	/// </summary>
	public long Length { get { return BaseStream.Length; } }

	/// <summary>
	///    Gets or sets the position within the current stream.
	/// </summary>
	public long Position
	{
		get
		{
			return BaseStream.Position;
		}

		set
		{
			BaseStream.Position = value;
		}
	}
	#endregion
}
