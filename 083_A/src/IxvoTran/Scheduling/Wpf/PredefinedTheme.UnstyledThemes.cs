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
			standardTheme = new PredefinedTheme();
		}

		private static void CreateWindows2003()
		{
			windows2003Theme = new PredefinedTheme();
		}

		private static void CreateVista()
		{
			vistaTheme = new PredefinedTheme();
		}

		private static void CreateVibrant()
		{
			vibrantTheme = new PredefinedTheme();
		}

		private static void CreateNord()
		{
			nordTheme = new PredefinedTheme();
		}

		private static void CreateModernDark()
		{
			modernDarkTheme = new PredefinedTheme();
		}

		private static void CreateModernLight()
		{
			modernLightTheme = new PredefinedTheme();
		}
	}
}
