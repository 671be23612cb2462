/// <exclude/>
namespace A {
/// <summary>
/// Each property calls StringTable.Get on every access instead of storing the value. Because Get
/// interns its result, repeated reads return the same string instance.
/// </summary>
internal static class ContentTypes {
	public static string Rels {
		get { return StringTable.Get (702); }
	}

	public static string Xml {
		get { return StringTable.Get (815); }
	}

	public static string Png {
		get { return StringTable.Get (846); }
	}

	public static string Styles {
		get { return StringTable.Get (865); }
	}

	public static string Workbook {
		get { return StringTable.Get (1007); }
	}

	public static string Worksheet {
		get { return StringTable.Get (1157); }
	}

	public static string SharedStrings {
		get { return StringTable.Get (1305); }
	}

	public static string CoreProperties {
		get { return StringTable.Get (1461); }
	}

	public static string ExtendedProperties {
		get { return StringTable.Get (1578); }
	}

	public static string Drawing {
		get { return StringTable.Get (1718); }
	}
}
}
