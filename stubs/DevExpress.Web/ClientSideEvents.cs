// Stand-in for the third-party web suite (not served here): a control's client-side event
// handlers, script strings kept under their event names.
using System.Collections.Generic;

namespace DevExpress.Web
{
	public class ClientSideEvents
	{
		readonly Dictionary<string, string> handlers = new Dictionary<string, string>();

		public ClientSideEvents()
		{
		}

		/// <summary>
		/// The names of the events the handlers may be set for.
		/// </summary>
		public List<string> EventNames
		{
			get
			{
				List<string> names = new List<string>();
				AddEventNames(names);
				return names;
			}
		}

		protected virtual void AddEventNames(List<string> names)
		{
		}

		protected string GetEventHandler(string eventName)
		{
			string handler;
			return handlers.TryGetValue(eventName, out handler) ? handler : "";
		}

		protected void SetEventHandler(string eventName, string handler)
		{
			handlers[eventName] = handler ?? "";
		}
	}
}
