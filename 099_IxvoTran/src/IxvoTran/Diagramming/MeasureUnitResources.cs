using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The messages <see cref="MeasureUnit"/> throws with, looked up by key through
	/// <c>MeasureUnitResources.RM.GetString</c>. The resource file behind that call is not part of the sources,
	/// so the texts are written here from what each check rejects.
	/// </summary>
	internal static class MeasureUnitResources
	{
		private static readonly MessageTable rm = new MessageTable();

		public static MessageTable RM
		{
			get { return rm; }
		}

		internal sealed class MessageTable
		{
			private readonly Dictionary<string, string> messages = new Dictionary<string, string>
			{
				{ "NegativeScale", "The scale of a measure unit must be greater than zero." },
				{ "NegativeCoefficient", "The number of units per inch must be greater than zero." },
				{ "WrongConvert", "Values cannot be converted between these measure units." },
			};

			/// <summary>
			/// Returns the message of a key, or the key itself when no message is known.
			/// </summary>
			public string GetString(string key)
			{
				string message;
				return messages.TryGetValue(key, out message) ? message : key;
			}
		}
	}
}
