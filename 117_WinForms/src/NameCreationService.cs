/*
 * Generates and checks designer component names. CreateName joins the type name, with its first
 * letter lower-cased, to the lowest number that no sited component's name starts with. IsValidName
 * and ValidateName accept only names made entirely of letters and decimal digits; IsValidName
 * reports the result, while ValidateName throws.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

internal class NameCreationService : INameCreationService
{
	public string CreateName(System.ComponentModel.IContainer container, Type dataType)
	{
		// Only the first character is lower-cased, so a type named Label gives the prefix label
		// and MyLabel gives myLabel.
		var prefix = dataType.Name.Substring(0, 1).ToLowerInvariant() + dataType.Name.Substring(1);
		var suffix = 1;

		if (container != null)
		{
			var uniqueName = false;
			while (! uniqueName)
			{
				uniqueName = true;
				for (var i = 0; i < container.Components.Count; i++)
				{
					// This is a prefix match, not an equality test. With a component named
					// label12, label1 counts as taken, so the suffix moves to 2 and the scan
					// restarts from the first component.
					if (container.Components[i].Site.Name.StartsWith(prefix + suffix))
					{
						uniqueName = false;
						suffix++;
						break;
					}
				}
			}
		}

		return prefix + suffix;
	}

	public bool IsValidName(string name)
	{
		// An empty name passes because the loop never runs, and digits are accepted in any
		// position, including the first.
		for (var i = 0; i < name.Length; i++)
		{
			var ch = name[i];
			var category = CharUnicodeInfo.GetUnicodeCategory(ch);
			switch (category)
			{
				case UnicodeCategory.UppercaseLetter:
				case UnicodeCategory.LowercaseLetter:
				case UnicodeCategory.TitlecaseLetter:
				case UnicodeCategory.DecimalDigitNumber:
					// Ok.
					break;

				default:
					return false;
			}
		}

		return true;
	}

	public void ValidateName(string name)
	{
		for (var i = 0; i < name.Length; i++)
		{
			var ch = name[i];
			var category = CharUnicodeInfo.GetUnicodeCategory(ch);
			switch (category)
			{
				case UnicodeCategory.UppercaseLetter:
				case UnicodeCategory.LowercaseLetter:
				case UnicodeCategory.TitlecaseLetter:
				case UnicodeCategory.DecimalDigitNumber:
					// Ok.
					break;

				default:
					throw new Exception(
						StringResources.GetString(37009) + name + StringResources.GetString(37065));
			}
		}
	}
}
