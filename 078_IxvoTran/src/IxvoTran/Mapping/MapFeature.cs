namespace IxvoTran.Mapping
{
	/// <summary>
	/// A street map feature: a tag key with an optional tag value (null stands for any value).
	/// Two features with the same key and value are equal, so they can key the pen and brush
	/// tables.
	/// </summary>
	public class MapFeature
	{
		public MapFeature(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; private set; }

		public string Value { get; private set; }

		public override bool Equals(object obj)
		{
			MapFeature other = obj as MapFeature;
			if (other == null)
				return false;
			return other.Key == Key && other.Value == Value;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((Key == null ? 0 : Key.GetHashCode()) * 397) ^ (Value == null ? 0 : Value.GetHashCode());
			}
		}

		public override string ToString()
		{
			return Value == null ? Key : Key + "=" + Value;
		}
	}
}
