/*
 * A sealed, partial WPF theme class derived from ApplicationTheme with six static slots typed as
 * Standard, one instance-level Style field per visual element, and a private constructor. The
 * static constructor calls six initializer methods in a fixed order the first time the type is
 * used.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf.ThemeManagement
{
	internal sealed partial class Standard : ApplicationTheme
	{
		/// <summary>
		/// Each static slot starts as null, and the private constructor means only code inside this
		/// class can create a Standard to put in one.
		/// </summary>
		static Standard themeInstance = null;
		static Standard luna = null;
		static Standard aero = null;
		static Standard chocolate = null;
		static Standard light = null;
		static Standard dark = null;

		// styles
		Style timescale;
		/// <summary>
		/// None of the Style fields have initializers, so each one is null on a new instance until
		/// it is assigned.
		/// </summary>
		Style timescaleTwo;
		Style timescaleTopTier;
		Style currentTimeBar;
		Style timeRuler;
		Style timeRuler2;
		Style timeRulerTopTier;
		Style dayHeader;
		Style dayHeaderFirsCol;
		Style dateHeader;
		Style dateHeader2;
		Style dayHeaderTopTier;
		Style dayHeaderFirsColTopTier;
		Style dateHeaderTopTier;
		Style weekDayHeader;
		Style weekReportHeader;
		Style weekDayIcon;
		Style weekDayIsCurrent;
		Style dayCornerHeader;
		Style displayPanel;
		Style displayPanel2;
		Style displayPanel3;
		Style displayPanelHeader;
		Style colLine;
		Style colLineSel;
		Style colLine2;
		Style colLineDisp;
		Style rowLine;
		Style timeMark;
		Style timeMarkFirst;
		Style timeMarkKeyStep;
		Style timeMarkHalfStep;
		Style timeMarkSmall;
		Style timeMarkSmallFirst;
		Style timeMarkSmallKeyStep;
		Style timeMarkSmallHalfStep;
		Style timeMarkIndication;
		Style rowMark;
		Style directAppView;
		Style cellMonthView;
		Style cellMonthViewFirstCol;
		Style dateHeaderMonthView;
		Style dateHeaderMonthViewFirstCol;
		Style monthViewCornerHeader;
		Style weekHeaderMonthView;
		Style dateHeaderMonthViewOtherMonth;
		Style dateHeaderMonthViewOtherMonthFirstCol;
		Style cellMonthViewOtherMonth;
		Style cellMonthViewOtherMonthFirstCol;
		Style monthViewInplaceCorner;
		Style monthViewInplaceWeekNum;
		Style monthViewInplaceWeekNumSel;
		Style monthViewInplaceDay;
		Style monthViewInplaceDayToday;
		Style monthViewInplaceDayOtherMonth;
		Style currentDayMonthView;
		Style appearanceOverlay;
		Style appearanceOverlay2;
		Style dayBreakLabel;

		/// <summary>
		/// Private, so code outside this class cannot create a Standard.
		/// </summary>
		private Standard() { }

		/// <summary>
		/// Runs once, before the first static member access or instance creation, and calls the six
		/// initializers in the order written. If any of them throws, later uses of the type fail
		/// with TypeInitializationException.
		/// </summary>
		static Standard()
		{
			ThemeConstructorImpl();
			LunaConstructorImpl();
			AeroConstructorImpl();
			ChocolateConstructorImpl();
			LightConstructorImpl();
			DarkConstructorImpl();
		}
	}
}
