using System;
using System.Text;

namespace IxvoTran.Reporting.Export
{
	/// <summary>
	/// Provides data for the events raised while the HTML of a report is written: handlers append
	/// their own markup, which goes into the page unescaped.
	/// </summary>
	public class RenderHtmlEventArgs : EventArgs
	{
		public RenderHtmlEventArgs(StringBuilder html)
		{
			this.Html = html;
		}

		/// <summary>
		/// The HTML written so far.
		/// </summary>
		public StringBuilder Html { get; private set; }
	}
}
