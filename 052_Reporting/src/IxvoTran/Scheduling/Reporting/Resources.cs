using System;
using System.Globalization;
#if !SILVERLIGHT
#endif
#if WPF
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Ink;
#elif SILVERLIGHT
using System.Windows.Controls;
using System.Windows.Ink;
#endif

#pragma warning disable 1591

namespace IxvoTran.Scheduling.Reporting
{
	sealed class Resources
	{
		public const string ExBelowLowBound = "ExBelowLowBound";
		public const string ExAboveHighBound = "ExAboveHighBound";
		public const string ExOutOfRange = "ExOutOfRange";
		public const string ExNullArgument = "ExNullArgument";
		public const string ExArrayLength = "ExArrayLength";
		public const string ExBadType = "ExBadType";

		static Resources instance;
		Resources()
		{
		}

		static Resources GetInstance()
		{
			Resources resources = instance;
			if (null == resources)
			{
				lock (typeof(Resources))
				{
					if (null == instance)
						instance = new Resources();
					resources = instance;
				}
			}
			return resources;
		}

		public static string GetString(string name)
		{
			return FormatCultureString(null, name, new object[0]);
		}

		public static string GetString(System.Globalization.CultureInfo culture, string name)
		{
			global::IxvoTran.Scheduling.Reporting.Resources resources = GetInstance();
			if (null == resources)
				return null;

			if (name == m.js(32897)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExAboveHighBound;
			if (name == m.js(33245)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExArrayLength;
			if (name == m.js(33065)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExBadType;
			if (name == m.js(33364)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExBelowLowBound;
			if (name == m.js(33970)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExNullArgument;
			if (name == m.js(33965)) return IxvoTran.Scheduling.Reporting.Cache.Resources.ExOutOfRange;

			return "";
		}

		public static string FormatString(string name, params object[] args)
		{
			return FormatCultureString(null, name, args);
		}

		public static string FormatCultureString(System.Globalization.CultureInfo culture, string name, params object[] args)
		{
			string s = GetString(culture, name);
			if (null == args || 0 == args.Length)
				return s;
			return global::System.String.Format(s, args);
		}
	}
}
#pragma warning restore 1591
