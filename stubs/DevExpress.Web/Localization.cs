// Stand-in for the third-party web suite (not served here): the scheduler's string ids and their
// localizers. The suite's texts are its own data and aren't here: a text is its id's name.
using System.ComponentModel;

namespace DevExpress.XtraScheduler.Localization
{
	public enum SchedulerStringId
	{
	}

	public static class SchedulerLocalizer
	{
		public static string GetString(SchedulerStringId id)
		{
			return id.ToString();
		}
	}
}

namespace DevExpress.Web.ASPxScheduler.Localization
{
	public enum ASPxSchedulerStringId
	{
	}

	public static class ASPxSchedulerLocalizer
	{
		public static string GetString(ASPxSchedulerStringId id)
		{
			return id.ToString();
		}
	}
}

/// <summary>
/// A property description looked up by its key; the stand-in describes a property by the key.
/// </summary>
public class DevExpressWebASPxSchedulerLocalizedDescriptionAttribute : DescriptionAttribute
{
	public DevExpressWebASPxSchedulerLocalizedDescriptionAttribute(string key)
		: base(key)
	{
	}
}
