using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
#if !WPF && !XAMARIN
using IxvoTran.Drawing;
#endif
using IxvoTran.Scheduling;

/// <summary>
/// Converts values to and from their string representation.
/// </summary>
internal sealed class StringValueConverter
{
	/// <summary>
	/// Set once in the static constructor to the invariant culture, so every ToString here writes
	/// culture-neutral text that any locale can read back.
	/// </summary>
	private static CultureInfo inv;

	private StringValueConverter() { }

	/// <summary>
	/// Converts a string into a bool.
	/// </summary>
	public static bool ParseBool(string value)
	{
		// Never throws: null, empty or any text other than "True" or "False" (case ignored) yields
		// false.
		try
		{
			return bool.Parse(value);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Converts a boolean into a String.
	/// </summary>
	public static string BoolToString(bool value)
	{
		return value.ToString();
	}

	/// <summary>
	/// Converts a string into a decimal.
	/// </summary>
	public static decimal ParseDecimal(string value)
	{
		// The invariant culture is tried first because this class writes values that way; the
		// current culture is a fallback for text typed or saved under the local format, and
		// decimal.Zero is returned when both fail.
		try
		{
			return decimal.Parse(value, StringValueConverter.inv);
		}
		catch (Exception)
		{
			try
			{
				return decimal.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return decimal.Zero;
			}
		}
	}

	/// <summary>
	/// Converts a decimal into a string.
	/// </summary>
	public static string DecimalToString(decimal value)
	{
		return value.ToString(StringValueConverter.inv);
	}
	
	/// <summary>
	/// Converts a string into a float.
	/// </summary>
	public static float ParseFloat(string value)
	{
		// A special token is compared in lower case before parsing and maps to NaN. A null value
		// throws here before any try block is reached.
		if(value.ToLower() == StringResources.GetString(5521))
			return float.NaN;

		try
		{
			return float.Parse(value, StringValueConverter.inv);
		}
		catch (Exception)
		{
			try
			{
				return float.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				// Unparseable text becomes 0 rather than an exception, so a bad saved value loads
				// as zero.
				return 0;
			}
		}
	}

	/// <summary>
	/// Converts a float into a string.
	/// </summary>
	public static string FloatToString(float value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into a double.
	/// </summary>
	public static double ParseDouble(string value)
	{
		// As with floats, the token is checked first and a null value throws at this point.
		if(value.ToLower() == StringResources.GetString(5358))
			return double.NaN;

		try
		{
			return double.Parse(value, StringValueConverter.inv);
		}
		catch (Exception)
		{
			try
			{
				return double.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Converts a double into a string.
	/// </summary>
	public static string DoubleToString(double value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into a byte.
	/// </summary>
	public static byte ParseByte(string value)
	{
		// Unlike the float and decimal parsers there is no final default, so text that fails under
		// both cultures raises the exception from the second parse. NumberStyles.Any accepts
		// signs, separators and currency symbols.
		try
		{
			return byte.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return byte.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a byte into a string.
	/// </summary>
	public static string ByteToString(byte value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into a sbyte.
	/// </summary>
	public static sbyte ParseSByte(string value)
	{
		try
		{
			return sbyte.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return sbyte.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a sbyte into a string.
	/// </summary>
	public static string SByteToString(sbyte value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into an ushort.
	/// </summary>
	public static ushort ParseUShort(string value)
	{
		try
		{
			return ushort.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return ushort.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts an ushort into a string.
	/// </summary>
	public static string UShortToString(ushort value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into an uint.
	/// </summary>
	public static uint ParseUInt(string value)
	{
		try
		{
			return uint.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return uint.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts an uint into a string.
	/// </summary>
	public static string UIntToString(uint value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into an ulong.
	/// </summary>
	public static ulong ParseULong(string value)
	{
		
		try
		{
			return ulong.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return ulong.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts ulong into a string.
	/// </summary>
	public static string ULongToString(ulong value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into a char.
	/// </summary>
	public static char ParseFirstChar(string value)
	{
		// An empty string gives 'A' instead of throwing; a null value throws.
		if(value.Length > 0)
			return value[0];
		else 
			return 'A';
	}

	/// <summary>
	/// Converts char into a string.
	/// </summary>
	public static string CharToString(char value)
	{
		return value.ToString(StringValueConverter.inv);
	}
	
	/// <summary>
	/// Converts a string into a short.
	/// </summary>
	public static short ParseShort(string value)
	{
		try
		{
			return short.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return short.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a short into a string.
	/// </summary>
	public static string ShortToString(short value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into an int. No check for decimal separator to be made.
	/// </summary>
	public static int ParseInt(string value)
	{
		// Without NumberStyles.Any only plain integers are accepted, so "1.0" or "1,000" fails
		// under both cultures and the second exception is thrown.
		try
		{
			return int.Parse(value, StringValueConverter.inv); 
		}
		catch (Exception)
		{
			return int.Parse(value, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a string into an int, returning a default value if parsing fails.
	/// </summary>
	/// <param name="defaultValue">A number that should be return if parsing fails</param>
	public static int ParseIntOrDefault(string value, int defaultValue)
	{
		// Null and empty return the default at once, which avoids two exception round trips.
		if(string.IsNullOrEmpty(value))
			return defaultValue;

		try
		{
			return int.Parse(value, StringValueConverter.inv); 
		}
		catch (Exception)
		{
			try
			{
				return int.Parse(value, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}
	}
	
	/// <summary>
	/// Converts an int into a string.
	/// </summary>
	public static string IntToString(int value)
	{
		return value.ToString(StringValueConverter.inv);
	}
	
	/// <summary>
	/// Converts a string into a long.
	/// </summary>
	public static long ParseLong(string value)
	{
		try
		{
			return long.Parse(value, NumberStyles.Any, StringValueConverter.inv);
		}
		catch (Exception)
		{
			return long.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a long into a string.
	/// </summary>
	public static string LongToString(long value)
	{
		return value.ToString(StringValueConverter.inv);
	}

	/// <summary>
	/// Converts a string into a Color object
	/// </summary>
	public static Color ParseColor(string value)
	{
		int alpha, red, green, blue;

		// A special token stands for Color.Empty, matching the token written by ColorToString.
		if(value == StringResources.GetString(5306))
			return Color.Empty;

		try
		{
			// Known names such as "Red" are tried first; any other text falls through to the hex
			// format.
			Color cc = Color.FromName(value);

			if(cc.IsKnownColor)
				return cc;
		}
		catch (ArgumentException)
		{
		}

        //# + alpha(2 chars) + red (2 chars) + green (2chars) + blue (2 chars)
        if (value.Length != 9)
            return Color.Black;

        if (value[0] != '#')
            return Color.Black;

        try
        {
            alpha = int.Parse(value.Substring(1, 2), NumberStyles.AllowHexSpecifier);
            red = int.Parse(value.Substring(3, 2), NumberStyles.AllowHexSpecifier);
            green = int.Parse(value.Substring(5, 2), NumberStyles.AllowHexSpecifier);
            blue = int.Parse(value.Substring(7, 2), NumberStyles.AllowHexSpecifier);
        }
        catch
        {
            // Non-hex digits also give black, so a damaged value never stops loading.
            return Color.Black;
        }

        return Color.FromArgb(alpha, red, green, blue);      
	}

	/// <summary>
	/// Converts Color object in a string. The string will contain a hex representation of Argb
	/// </summary>
	public static string ColorToString(Color color)
	{
		// Empty is checked before IsNamedColor so that it keeps its own token, which ParseColor
		// maps back to Color.Empty.
		if (color.IsEmpty)
			return StringResources.GetString(5153);
		if (color.IsNamedColor)
			return color.Name;

		// An unnamed colour is written as a prefix followed by A, R, G and B, each formatted with
		// the same format string, to match the 9-character layout ParseColor expects.
		return StringResources.GetString(5974) +
				color.A.ToString(StringResources.GetString(5967)) +
				color.R.ToString(StringResources.GetString(5967)) +
				color.G.ToString(StringResources.GetString(5967)) +
				color.B.ToString(StringResources.GetString(5967));
	}

	/// <summary>
	/// Converts string in the form 12345678923456...999AB into Image
	/// </summary>
	public static Image HexToImage(string value)
	{
		int length;
		byte[] buffer;

		// Two hex characters make one byte, so an odd trailing character is ignored; for example,
		// 7 characters give 3 bytes.
		length = value.Length / 2;
		buffer = new Byte[length];

		for(int i = 0;i < length; i ++)
		{
			string hexByte = value.Substring(i * 2, 2);
			buffer[i] = byte.Parse(hexByte, NumberStyles.HexNumber);
		}
		
		// The stream stays open and is not disposed here, because System.Drawing needs the source
		// stream for the whole lifetime of an Image made from a stream.
		return Image.FromStream(new System.IO.MemoryStream(buffer));
	}

	/// <summary>
	/// Converts string in the form 12345678923456...999AB into Image
	/// </summary>
	public static Image HexToImageViaStream(string value)
	{
		return Image.FromStream(HexToStream(value));
	}

	/// <summary>
	/// Converts image into string in the form 12345678923456...999AB
	/// </summary>
	public static string ImageToHex(Image image)
	{
		MemoryStream ms = new MemoryStream();
		try
		{
			// RawFormat keeps the image's own encoding. Images with no encoder for that format
			// raise ArgumentNullException and are saved as BMP instead.
			image.Save(ms, image.RawFormat);
		}
		catch (ArgumentNullException)
		{
			image.Save(ms, ImageFormat.Bmp);
		}
		
		return StreamToHex(ms);
	}

	/// <summary>
	/// Converts a base64 string into Image
	/// </summary>
	public static Image Base64ToImage(string value)
	{
		byte[] buffer;

		buffer = System.Convert.FromBase64String(value);

		return Image.FromStream(new System.IO.MemoryStream(buffer, false));
	}

	/// <summary>
	/// Converts image into a base64 string
	/// </summary>
	public static string ImageToBase64(Image image)
	{
		MemoryStream ms = new MemoryStream();
		try
		{
			image.Save(ms, image.RawFormat);
		}
		catch (ArgumentNullException)
		{
			image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
		}

		return System.Convert.ToBase64String(ms.ToArray());
	}
	/// <summary>
	/// Converts string in the form 12345678923456...999AB into Stream
	/// </summary>
	public static Stream HexToStream(string value)
	{
		int length;
		byte[] buffer;

		length = value.Length / 2;
		buffer = new Byte[length];

		for(int i = 0;i < length; i ++)
		{
			string hexByte = value.Substring(i * 2, 2);
			buffer[i] = byte.Parse(hexByte, NumberStyles.HexNumber);
		}

		return new MemoryStream(buffer);
	}

	/// <summary>
	/// Converts MemoryStream into string in the form 12345678923456...999AB
	/// </summary>
	public static string StreamToHex(MemoryStream stream)
	{
		int length;
		byte[] buffer;
		StringBuilder sb;

		length = (int)stream.Length;		
		// ToArray copies exactly the bytes the stream holds, so the loop stops at Length.
		buffer = stream.ToArray();
		sb = new StringBuilder(2 * length + 1);

		// Each byte is written with one format string, two hex characters per byte to match
		// HexToStream; the builder is sized to twice the length.
		for (uint i = 0; i < length; i++)
		{
			sb.AppendFormat(StringValueConverter.inv, StringResources.GetString(6008), buffer[i]);	
		}    

		return sb.ToString();
	}

	/// <summary>
	/// Converts a base64 string into Stream
	/// </summary>
	public static Stream Base64ToStream(string value)
	{
		byte[] buffer;

		buffer = System.Convert.FromBase64String(value);

		return new MemoryStream(buffer, false);
	}

	/// <summary>
	/// Converts Stream into a base64 string
	/// </summary>
	public static string StreamToBase64(Stream stream)
	{
		int length;
		byte[] buffer;

		length = (int)stream.Length;		
		buffer = new byte[length];
		// The stream is rewound first so the whole content is encoded, whatever its current
		// position.
		stream.Seek(0, SeekOrigin.Begin);
		int offset = 0;
		int read;
		while (offset < length && (read = stream.Read(buffer, offset, length - offset)) > 0)
			offset += read;

		return System.Convert.ToBase64String(buffer, 0, buffer.Length);
	}

	/// <summary>
	/// Converts an Enum property into a string.
	/// </summary>
	public static string ObjectToString(object value)
	{
		return value.ToString();
	}

	/// <summary>
	/// Converts a string into an Enum object.
	/// </summary>
	public static object ParseEnum(Type enumType, string value)
	{
		// A null type or empty text returns null and does not throw.
		if(enumType == null || string.IsNullOrEmpty(value))
			return null;

		try
		{
			//First try to parse enum name
			return Enum.Parse(enumType, value, false);
		}
		catch(ArgumentException)
		{
			try
			{
				//Then try to parse old version name
				int res = StringValueConverter.ParseInt(value);

				foreach(object enumItem in Enum.GetValues(enumType))
				{
					if((int)enumItem == res)
					return Enum.Parse(enumType, Enum.GetName(enumType, res));
				}
				
			}
			catch(ArgumentException)
			{
			}
			catch(FormatException)
			{
			}

			//Then take substring starting with the first uppercase character
			int renameChangeIndex = 0;
			// Saved names that carry a lower-case prefix are matched by dropping everything before
			// the first upper-case letter; for example, "xyNone" becomes "None". With no
			// upper-case letter the whole string is kept.
			for(int i = 0; i < value.Length; i++)
			{
				if(value[i] >= 'A' && value[i] <= 'Z')
				{
					renameChangeIndex = i;
					break;
				}
			}
			string enumName;
			enumName = value.Substring(renameChangeIndex);
			if(Enum.IsDefined(enumType, enumName))
				return Enum.Parse(enumType, enumName);
			
		}
		return null;
	}

	/// <summary>
	/// Sets the invariant culture before any static method above can use it.
	/// </summary>
	static StringValueConverter()
	{
		StringValueConverter.inv = CultureInfo.InvariantCulture;
	}
}

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents the arguments passed to InstantiateItem event handler.
	/// </summary>
	public class InstantiateItemEventArgs : EventArgs
	{
		private Item item;
		private string classId;

		/// <summary>
		/// ClassId names the class to create. A handler sets Item, which stays null if no handler
		/// assigns it.
		/// </summary>
		internal InstantiateItemEventArgs(string classId)
		{
			this.classId = classId;
		}

		public string ClassId
		{
			get
			{
				return this.classId;
			}
		}
		
		public Item Item
		{
			get
			{
				return item;
			}
			set
			{
				this.item = value;
			}
		}
	}

	/// <summary>
	/// Represents the arguments passed to InstantiateResource event handler.
	/// </summary>
	public class InstantiateResourceEventArgs : EventArgs
	{
		private Resource resource;
		private string classId;

		/// <summary>
		/// A handler sets Resource from ClassId, and it stays null if none does.
		/// </summary>
		internal InstantiateResourceEventArgs(string classId)
		{
			this.classId = classId;
		}

		public string ClassId
		{
			get
			{
				return this.classId;
			}
		}

		public Resource Resource
		{
			get
			{
				return resource;
			}
			set
			{
				this.resource = value;
			}
		}
	}

#if !WPF && !XAMARIN
	/// <summary>
	/// Allows you to specify custom brushes for calendar elements.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class CustomBrushes
	{
		private IxvoTran.Drawing.Brush primaryBrush;
		private IxvoTran.Drawing.Brush secondaryBrush;

		public CustomBrushes()
		{
			primaryBrush = null;
			secondaryBrush = null;
		}

		/// <summary>
		/// Used for designer serialization: the settings are saved only when at least one brush is
		/// set.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return (primaryBrush != null || secondaryBrush != null);
		}

		internal void Reset()
		{
			this.primaryBrush = null;
			this.secondaryBrush = null;
		}

		[Category("Brushes")]
		[Description("The brush used to paint primary calendar elements.")]
		[DefaultValue(null)]
		public IxvoTran.Drawing.Brush PrimaryBrush
		{
			get
			{
				return this.primaryBrush;
			}
			set
			{
				this.primaryBrush = value;
			}
		}
		
		[Category("Brushes")]
		[Description("The brush used to paint secondary calendar elements.")]
		[DefaultValue(null)]
		public IxvoTran.Drawing.Brush SecondaryBrush
		{
			get
			{
				return this.secondaryBrush;
			}
			set
			{
				this.secondaryBrush = value;
			}
		}
	}
#endif
}

/// <summary>
/// This binder is used when serializing/deserializing scheduling objects
/// It provides a link between the old assemblyName and className 
/// and the new ones
/// </summary>
internal sealed class TypeNameBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		// An exact match on the full name is tried first, then an attempt is made to load the
		// assembly. Load failures are swallowed so that the rename mapping below can still run.
		Assembly x = FindLoadedAssembly(assemblyName);
		if(x != null) 
			return x.GetType(typeName); 
		
		//try to load the assembly
		try
		{
			x = Assembly.Load(assemblyName);
			if(x != null)
				return x.GetType(typeName, false);
		}
		catch(Exception)
		{
		}
		
		//couldn't load it
		//check whether the assemblyName has been changed
		string assemblyShortName = assemblyName.Split(new Char[]{','})[0];
		
		// Maps an old assembly short name and type name to the current ones so that data saved
		// before the rename still loads.
		if(assemblyShortName == StringResources.GetString(5630))
			assemblyShortName = StringResources.GetString(4550);

		if(typeName == StringResources.GetString(4607))
			typeName = StringResources.GetString(4506);

		return FindTypeInLoadedAssemblies(typeName, assemblyShortName);
	}
	
	public static Type FindTypeInLoadedAssemblies(string typeFullName, string assemblyName)
	{
		Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach (Assembly currAssembly in assemblies )
		{
			// Only the first assembly with that short name is searched. Null is returned if the
			// type is not there or if no assembly matches.
			if(currAssembly.GetName().Name == assemblyName )
				return currAssembly.GetType(typeFullName, false);
		}
		
		// Couldn't match
		return null;
	}

	public static Assembly FindLoadedAssembly(string assemblyFullName)
	{
		Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach (Assembly assembly in assemblies )
		{
			if(assembly.FullName == assemblyFullName)
				return assembly;
		}
		
		return null;
	}
}

/// <summary>
/// Represents the arguments passed to Item-related events.
/// </summary>
internal class ItemDeletedEventArgs : ItemEventArgs
{
	private bool isDeleted;

	public ItemDeletedEventArgs(Item item, bool itWasDeleted) : base(item)
	{
		this.isDeleted = itWasDeleted;
	}

	public bool IsDeleted
	{
		get
		{
			return isDeleted;
		}
	}
}

/// <summary>
/// Allows to generate unique names.
/// </summary>
internal sealed class IdGenerator
{
	private IdGenerator() { }

	/// <summary>
	/// Generates a globally unique string identifier of the item
	/// </summary>
	public static string NewId()
	{
		// The result is a GUID in its default hyphenated form with no prefix.
		return IdGenerator.NewIdWithPrefix("");
	}

	/// <summary>
	/// Generates a globally unique string identifier of the item,
	/// having a specified prefix (the class id).
	/// </summary>
	/// <param name="prefix"></param>
	/// <returns>
	/// The generated unique id of this item.
	/// </returns>
	public static string NewIdWithPrefix(string prefix)
	{
		// The prefix is joined directly with no separator, so the id is the class id followed by
		// the 36-character GUID.
		return prefix + Guid.NewGuid().ToString();
	}
}
