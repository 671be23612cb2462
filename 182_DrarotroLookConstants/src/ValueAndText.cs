namespace Drarotro.Look.Constants
{
	/// <summary>
	/// Helper class for labeled values. Often used in DataSource and DropDownList values;
	/// for those cases, "Text" overrides ToString()
	/// </summary>
	public class ValueAndText<T>
	{
		/// <summary>
		/// Value has a private setter, so a pick-list entry keeps its value while Text can be
		/// relabelled.
		/// </summary>
		public T Value { get; private set; }
		public string Text { get; set; }

		public ValueAndText(T value, string text)
		{
			Value = value;
			Text = text;
		}

		public override string ToString()
		{
            return Text;
		}
	}
}
