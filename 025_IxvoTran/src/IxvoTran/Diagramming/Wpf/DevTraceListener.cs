using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Special trace listener for WPF Dev
	/// </summary>
	internal class DevTraceListener : ConsoleTraceListener
	{
		public DevTraceListener()
		{
		}

		private static RoutedEventArgs FindEventArgs(object[] data)
		{
			if (data == null)
				return null;

			for (int n = 0, end = data.Length; n < end; n++)
			{
				if (data[n] is RoutedEventArgs)
					return (RoutedEventArgs)data[n];
			}

			return null;
		}

		private static int FindString(object[] data, string s)
		{
			if (data == null)
				return -1;

			for (int n = 0, end = data.Length; n < end; n++)
			{
				if (s.Equals(data[n]))
					return n;
			}

			return -1;
		}

		public override void TraceEvent(TraceEventCache eventCache, string source,
			TraceEventType eventType, int id, string message)
		{
			TraceEvent(eventCache, source, eventType, id, message, null);
		}

		/// <summary>
		/// Writes one line per routed event found in the arguments; traces with no RoutedEventArgs
		/// are dropped.
		/// </summary>
		public override void TraceEvent(TraceEventCache eventCache, string source,
			TraceEventType eventType, int id, string format, params object[] args)
		{
			if (eventType == TraceEventType.Stop)
				return;

			// find the event args
			RoutedEventArgs e = FindEventArgs(args);
			if (e == null)
				return;

			// in case of query events like CanExecute do ignore it
			Type argType = e.GetType();
			// Exact type comparison, so subclasses of these argument types are not filtered.
			if (typeof(CanExecuteRoutedEventArgs) == argType)
				return;

			// ignore SizeChanged events
			if (typeof(SizeChangedEventArgs) == argType)
				return;

			// ignore FindToolTip events
			if ("FindToolTipEventArgs" == argType.Name)
				return;

			// find Handler target's type
			string handlerTargetType = e.RoutedEvent.OwnerType?.ToString() + "." + e.RoutedEvent.Name;

			// find element that triggered event
			object elemSource = e.Source;

			string routeDesc = elemSource == null ? "" : elemSource.GetType().FullName;

			// find element that initiated the event and its id
			int n = FindString(args, "Element");
			// The element id is expected in the argument right after the "Element" marker; a
			// trailing marker would index past the array.
			string source_str = (n == -1) ? "" : args[n + 1].ToString();

			WriteLine(argType.Name + " - " + handlerTargetType + " - " + 
				routeDesc + " - " + source_str + (e.Handled ? " Handled" : ""));
		}
		
	}
}
