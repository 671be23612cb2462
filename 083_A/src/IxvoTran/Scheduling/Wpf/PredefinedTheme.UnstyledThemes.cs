namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The builders of the predefined themes whose style tables stand in no part: each creates its
	/// theme without styles, so a calendar using it keeps the default values of its settings.
	/// </summary>
	internal sealed partial class PredefinedTheme
	{
		private static void CreateStandard()
		{
			Preset01 = new PredefinedTheme();
		}

		private static void CreateWindows2003()
		{
			Preset02 = new PredefinedTheme();
		}

		private static void CreateVista()
		{
			Preset05 = new PredefinedTheme();
		}

		private static void CreateVibrant()
		{
			Preset09 = new PredefinedTheme();
		}

		private static void CreateNord()
		{
			Preset10 = new PredefinedTheme();
		}

		private static void CreateModernDark()
		{
			Preset11 = new PredefinedTheme();
		}

		private static void CreateModernLight()
		{
			Preset12 = new PredefinedTheme();
		}
	}
}
