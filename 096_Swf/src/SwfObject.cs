using System;

using IxvoTran.Swf;

using Tools = IxvoTran.Swf.Tools;

/// <summary>
///    Provides the base class for the tagged objects written within the SWF.
/// </summary>
internal class SwfObject : SwfContainer, IComparable
{
	/// <summary>
	/// The id comes from the movie settings when the object is created and never changes
	/// afterwards. It is the second sort key.
	/// </summary>
	private readonly ushort id;
	private readonly SwfObjectTypeEnum type;
	private readonly ushort tag;
	protected byte[] data;
	private SwfMovie currentSettings;

	/// <summary>
	///    Gets the tag that identifies the <see cref="SwfObject"/> within the SWF. 
	/// </summary>
	public ushort Tag { get { return tag; } }

	/// <summary>
	///    Gets the type of the <see cref="SwfObject"/>.
	/// </summary>
	public SwfObjectTypeEnum Type { get { return type; } }

	/// <summary>
	///    Gets the identifier for the <see cref="SwfObject"/> instance within the SWF.
	/// </summary>
	public ushort ID { get { return id; } }

	/// <summary>
	///    Initializes a new instance of the <see cref="SwfObject"/> class with the specified
	///    type.
	/// </summary>
	/// <param name="ty">
	///    One of the enumeration values that specified the type of the object.
	/// </param>
	public SwfObject(SwfObjectTypeEnum ty)
		: this(ty, Tools.Settings.current)
	{

	}

	/// <summary>
	///    Initializes a new instance of the <see cref="SwfObject"/> class with the specified
	///    type and <see cref="SwfMovie"/>.
	/// </summary>
	/// <param name="ty">
	///    One of the enumeration values that specified the type of the object.
	/// </param>
	/// <param name="sets">
	///    A <see cref="SwfMovie"/> object that specifies settings unit upon which 
	///    processing of the <see cref="SwfObject"/> instance will be performed.
	/// </param>
	public SwfObject(SwfObjectTypeEnum ty, SwfMovie sets)
		: base()
	{
		type = ty;
		currentSettings = sets;

		// The id is allocated before the tag is computed, so every object is registered with its
		// movie as soon as it is created.
		id = currentSettings.AllocateId(this);
		tag = Tools.Units.toTag(type);
	}

	#region Output

	/// <summary>
	///    Outputs the <see cref="SwfObject"/> within the SWF file.
	/// </summary>
	/// <param name="writer">
	///    The <see cref="SwfWriter"/> into which the instance should be written.
	/// </param>
	public void WriteTo(SwfWriter writer)
	{
		// get the data for the object
		byte[] data = GetData();

		// create the mask for the tag and size precedingthe objects of the SWF
		ushort code = (ushort)((Tag << 6) | 0x3f);

		// write the tag and the  data size
		writer.Write(code);
		// A null data array is written as a length of zero. The stored length is always the full
		// 32-bit field, even for short data.
		writer.Write((uint)(data == null ? 0 : data.Length));

		// write the object data
		writer.Write(data);
	}

	#endregion

	#region IComparable Members

	/// <summary>
	/// Objects sort ascending by Type and then by ID. Both values fit in a ushort or a small enum,
	/// so the subtraction cannot overflow an int. For example, ids 3 and 10 of the same type give
	/// -7.
	/// </summary>
	public int CompareTo(object obj)
	{
		int i = 0;
		int j = 0;

		// Comparing with a non-SwfObject, including null, throws instead of returning an order.
		if (!(obj is SwfObject))
		{
			throw new ArgumentException(StringTable.Get(7277));
		}

		i = (int)Type;
		j = (int)(obj as SwfObject).Type;

		return i != j ? i - j : (int)id - (int)(obj as SwfObject).ID;
	}

	#endregion

	/// <summary>
	/// Returns the buffer as it stands, so the result may be null when no subclass has filled it.
	/// </summary>
	public virtual byte[] GetData()
	{
		return data;
	}
}
