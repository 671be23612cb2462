namespace IxvoTran.Scheduling.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using System.Web.UI;
	using IxvoTran.Common.WebForms;
	using IxvoTran.Licensing;

	/// <summary>
	/// Rendering: the view's renderer writes the control's contents (only the timetable view has
	/// one in this assembly), the script descriptors go to the ScriptManager, and an unlicensed
	/// control carries the trial notice.
	/// </summary>
	public partial class Calendar
	{
		private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1);

		// The renderer of the current view; GetScriptDescriptors asks it for the view's options.
		private Converters.TimetableRendererBase scheduleEngine;

		/// <summary>
		/// Creates the renderer of the current view, or null for a view without one.
		/// </summary>
		internal Converters.TimetableRendererBase CreateRenderer()
		{
			if (CurrentView == CalendarView.Timetable)
				return new Converters.TimetableRenderer(this);
			return null;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			scheduleEngine = CreateRenderer();
			if (!DesignMode && _sm != null && scheduleEngine != null)
				_sm.RegisterScriptDescriptors(this);
			base.Render(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (scheduleEngine == null)
				scheduleEngine = CreateRenderer();
			if (scheduleEngine != null)
				scheduleEngine.Render(writer);
		}

		IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
		{
			// The client script goes with the stylesheets that OnPreRender links.
			yield return new ScriptReference(Page.ClientScript.GetWebResourceUrl(GetType(),
				"IxvoTran.Scheduling.WebForms.Resources.Scheduling.js"));
		}

		/// <summary>
		/// Adds the client script library that the IxvoTran WebForms controls share to the page.
		/// </summary>
		private void InjectWebExtensions()
		{
			new ClientManager().AddScriptsToPage(Page);
		}

		private string getCallbackReferenceString()
		{
			return Page.ClientScript.GetPostBackEventReference(this, "");
		}

		private string GetDayHeaderOptions()
		{
			return scheduleEngine != null ? scheduleEngine.GetHeaderOptions() : null;
		}

		internal bool IsLicensed
		{
			get
			{
				ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)Assembly.GetExecutingAssembly().
					GetCustomAttributes(typeof(ReleaseDateAttribute), false)[0];
				return LicenseManager.CheckLicense(releaseDate.ToDateTime(), "IxvoTran.Scheduling.WebForms") == KeyValidity.Valid;
			}
		}

		internal void RenderTrialNotice(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-trial-notice");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.WriteEncodedText("IxvoTran Scheduling for WebForms - trial version");
			writer.RenderEndTag();
		}

		/// <summary>
		/// A date as the client script takes it: milliseconds since 1 January 1970.
		/// </summary>
		internal static double Format(DateTime date)
		{
			return (date - unixEpoch).TotalMilliseconds;
		}

		internal string FormatDate(DateTime date)
		{
			return Format(date).ToString(CultureInfo.InvariantCulture);
		}

		private object jsFromDateTime(DateTime date)
		{
			return Format(date);
		}

		/// <summary>
		/// A date the client script sends as seconds since 1 January 1970.
		/// </summary>
		private static DateTime ConvertFromUnixTimestamp(double seconds)
		{
			return unixEpoch.AddSeconds(seconds);
		}
	}
}
