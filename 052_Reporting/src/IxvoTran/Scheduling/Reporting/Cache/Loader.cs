using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using IxvoTran.Pdf;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Reporting.Cache;

internal sealed class ErrorMessages
{
	public const string BelowLowBoundKey = "ExBelowLowBound";

	public const string AboveHighBoundKey = "ExAboveHighBound";

	public const string OutOfRangeKey = "ExOutOfRange";

	public const string NullArgumentKey = "ExNullArgument";

	public const string ArrayLengthKey = "ExArrayLength";

	public const string BadTypeKey = "ExBadType";

	private static ErrorMessages instance;

	private ErrorMessages()
	{
	}

	private static ErrorMessages GetInstance()
	{
		if (ErrorMessages.instance == null)
		{
			lock (typeof(ErrorMessages))
			{
				if (ErrorMessages.instance == null)
				{
					ErrorMessages.instance = new ErrorMessages();
				}
			}
		}
		return ErrorMessages.instance;
	}

	public static string GetMessage(string key)
	{
		return FormatMessageWithCulture(null, key);
	}

	public static string ResolveMessage(CultureInfo culture, string key)
	{
		if (ErrorMessages.GetInstance() == null)
		{
			return null;
		}
		if (key == StringLookup.GetString(29895))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(30406), culture ?? Resources.Culture);
		}
		if (key == StringLookup.GetString(30349))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(30459), culture ?? Resources.Culture);
		}
		if (key == StringLookup.GetString(30370))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(29116), culture ?? Resources.Culture);
		}
		if (key == StringLookup.GetString(30541))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(29222), culture ?? Resources.Culture);
		}
		if (key == StringLookup.GetString(30464))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(29378), culture ?? Resources.Culture);
		}
		if (key == StringLookup.GetString(30509))
		{
			return Resources.ResourceManager.GetString(StringLookup.GetString(29397), culture ?? Resources.Culture);
		}
		return "";
	}

	public static string FormatMessage(string key, params object[] args)
	{
		return FormatMessageWithCulture(null, key, args);
	}

	public static string FormatMessageWithCulture(CultureInfo culture, string key, params object[] args)
	{
		string message = ResolveMessage(culture, key);
		if (args != null && args.Length != 0)
		{
			return string.Format(message, args);
		}
		return message;
	}
}
internal class ItemResourceContext
{
	private Item item;

	private Resource resource;

	private List<Pair<object, string>> values;

	public Item Item => item;

	public Resource Resource => resource;

	public List<Pair<object, string>> Values => values;

	public ItemResourceContext(Item item)
		: this(item, (Resource)null)
	{
	}

	public ItemResourceContext(Item item, Resource resource)
	{
		this.item = item;
		this.resource = resource;
		values = new List<Pair<object, string>>();
	}
}
namespace IxvoTran.Scheduling.Reporting.Cache
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager(StringLookup.GetString(29924), typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string ExAboveHighBound => ResourceManager.GetString(StringLookup.GetString(30406), resourceCulture);

		internal static string ExArrayLength => ResourceManager.GetString(StringLookup.GetString(30459), resourceCulture);

		internal static string ExBadType => ResourceManager.GetString(StringLookup.GetString(29116), resourceCulture);

		internal static string ExBelowLowBound => ResourceManager.GetString(StringLookup.GetString(29222), resourceCulture);

		internal static string ExNullArgument => ResourceManager.GetString(StringLookup.GetString(29378), resourceCulture);

		internal static string ExOutOfRange => ResourceManager.GetString(StringLookup.GetString(29397), resourceCulture);

		internal Resources()
		{
		}
	}
}
internal sealed class StringLookup
{
	private sealed class EmbeddedStringTable
	{
		private static readonly StringDecoder decoder;

		public static readonly EmbeddedStringTable Instance;

		private Dictionary<int, string> strings;

		static EmbeddedStringTable()
		{
			decoder = StringLookup.DecodeString;
			Instance = new EmbeddedStringTable();
		}

		private EmbeddedStringTable()
		{
			Stream stream = ab.nc(Assembly.GetExecutingAssembly().GetManifestResourceStream(decoder(0)));
			long length = stream.Length;
			BinaryReader binaryReader = new BinaryReader(stream);
			strings = new Dictionary<int, string>();
			while (stream.Position < length)
			{
				strings.Add(((int)stream.Position + 27) ^ 29774, binaryReader.ReadString());
			}
		}

		public string Lookup(int key)
		{
			return strings[key];
		}
	}

	private delegate string StringDecoder(int key);

	public static string GetString(int id)
	{
		return EmbeddedStringTable.Instance.Lookup(id);
	}

	public static string DecodeString(int key)
	{
		char[] array = "2*\u0006.".ToCharArray();
		int num = array.Length;
		while (--num >= 0)
		{
			array[num] = (char)(array[num] ^ 126 ^ key);
		}
		return new string(array);
	}
}
