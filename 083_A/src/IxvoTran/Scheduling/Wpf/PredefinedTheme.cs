using System.Windows;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Sealed internal theme that only declares fields: twelve static preset instances and one
	/// style per visual part. Nothing here assigns them, so every field starts out null until set
	/// elsewhere.
	/// </summary>
	internal sealed partial class PredefinedTheme : CalendarTheme
	{
		/// <summary>
		/// Static, so the presets are shared by all instances rather than held per theme.
		/// </summary>
		static PredefinedTheme standardTheme;
		static PredefinedTheme windows2003Theme;
		static PredefinedTheme lilaTheme;
		static PredefinedTheme silverTheme;
		static PredefinedTheme vistaTheme;
		static PredefinedTheme lightTheme;
		static PredefinedTheme blackTheme;
		static PredefinedTheme darkTheme;
		static PredefinedTheme vibrantTheme;
		static PredefinedTheme nordTheme;
		static PredefinedTheme modernDarkTheme;
		static PredefinedTheme modernLightTheme;

		/// <summary>
		/// Style for the month view; the numbered styles below cover the other parts.
		/// </summary>
		Style month;
		Style Style01;
		Style Style02;
		Style Style03;
		Style Style04;
		Style Style05;
		Style Style06;
		Style Style07;
		Style Style08;
		Style Style09;
		Style Style10;
		Style Style11;
		Style Style12;
		Style Style13;
		Style Style14;
		Style Style15;
		Style Style16;
		Style Style17;
		Style Style18;
		Style Style19;
		Style Style20;
		Style Style21;
		Style Style22;
		Style Style23;
		Style Style24;
		Style Style25;
		Style Style26;
		Style Style27;
		Style Style28;
		Style Style29;
		Style Style30;
		Style Style31;
		Style Style32;
		Style Style33;
		Style Style34;
		Style Style35;
		Style Style36;
		Style Style37;
		Style Style38;
		Style Style39;
		Style Style40;
		Style Style41;
		Style Style42;
		Style Style43;
		Style Style44;
		Style Style45;
		Style Style46;
		Style Style47;
		Style Style48;
		Style Style49;
		Style Style50;
		Style Style51;
		Style Style52;
		Style Style53;
		Style Style54;
		Style Style55;
		Style Style56;
		Style Style57;
		Style Style58;
	}
}
