using IxvoTran.UI.Wpf;

/// <summary>
/// The cultures whose layouts the generic platform knows, and the names of the embedded key
/// label bundles: IxvoTran.Keyboard.Wpf.Layouts.keyboard_&lt;culture&gt;.txt, one line per key,
/// "virtual key code:labels" with the lower, shift (a space for none), caps lock and optional
/// AltGr label.
/// </summary>
internal partial class GenericKeyboardPlatform
{
	const string CultureNameDefault = "en-US";
	const string CultureNameEnglishUnitedStates = "en-US";
	const string CultureNameEnglishUnitedKingdom = "en-GB";
	const string CultureNameUkrainianUkraine = "uk-UA";
	const string CultureNameGreekGreece = "el-GR";
	const string CultureNameGermanGermany = "de-DE";
	const string CultureNameDanishDenmark = "da-DK";
	const string CultureNameFrenchFrance = "fr-FR";
	const string CultureNameFinnishFinland = "fi-FI";
	const string CultureNameDutchNetherlands = "nl-NL";
	const string CultureNameNorwegianNorway = "nb-NO";
	const string CultureNameSwedishSweden = "sv-SE";
	const string CultureNameSpanishSpain = "es-ES";
	const string CultureNamePortuguesePortugal = "pt-PT";
	const string CultureNamePolishPoland = "pl-PL";
	const string CultureNameItalianItaly = "it-IT";
	const string CultureNameBulgarianBulgaria = "bg-BG";
	const string CultureNameRomanianRomania = "ro-RO";
	const string CultureNameTurkishTurkiye = "tr-TR";
	const string CultureNameVietnameseVietnam = "vi-VN";
	const string CultureNameCzechCzechRepublic = "cs-CZ";
	const string CultureNameHungarianHungary = "hu-HU";

	const string StringsResourcesFileName = "IxvoTran.Keyboard.Wpf.Layouts.";
	const string StringsPrefixKeyboardAssembly = "keyboard_";
	const string StringsKeyboardAssembly = ".txt";

	/// <summary>
	/// Tells the keyboard that shows the keys to restyle its modifier keys after one of them was
	/// toggled.
	/// </summary>
	private void UpdateModifierStyles()
	{
		OnRequestUpdateKeys();
	}
}
