/*
 * Each mark writes the seconds elapsed since construction or the previous mark to debug output and
 * restarts the clock; disposing takes a mark, so a using block times its body.
 */
using System;
using System.Diagnostics;

namespace IxvoTran.Spreadsheet
{
	internal class TimeMark : IDisposable
	{
		private DateTime time;

		public TimeMark()
		{
			time = DateTime.Now;
		}

		public void Dispose()
		{
			Mark();
		}

		public TimeSpan Mark()
		{
			return Mark(null);
		}

		public TimeSpan Mark(string message)
		{
			TimeSpan span = DateTime.Now - time;

			string text = string.Format("-------- {0} --------", span.TotalSeconds);
			Debug.WriteLine(text);

			time = DateTime.Now;
			return span;
		}
	}
}
