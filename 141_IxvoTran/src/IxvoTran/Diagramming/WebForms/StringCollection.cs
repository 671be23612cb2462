using System.Collections.ObjectModel;
using System.Web.UI;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// A list of <see cref="StringItem"/>s that a control keeps in its view state (the
	/// ShapeListBox's ShapeFilter). Written from its callers: ShapeListBox saves, loads and tracks
	/// it through <see cref="IStateManager"/> and asks whether it holds a shape id;
	/// ShapeListBoxConverter enumerates its items.
	/// </summary>
	public class StringCollection : Collection<StringItem>, IStateManager
	{
		/// <summary>
		/// Adds an item with the specified text.
		/// </summary>
		public void Add(string text)
		{
			Add(new StringItem(text));
		}

		/// <summary>
		/// Returns whether an item has the specified text.
		/// </summary>
		public bool Contains(string text)
		{
			foreach (StringItem item in this)
				if (item.Text == text)
					return true;
			return false;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return tracking; }
		}

		void IStateManager.LoadViewState(object state)
		{
			string[] texts = state as string[];
			if (texts == null)
				return;
			Clear();
			foreach (string text in texts)
				Add(text);
		}

		object IStateManager.SaveViewState()
		{
			if (Count == 0)
				return null;
			string[] texts = new string[Count];
			for (int i = 0; i < Count; i++)
				texts[i] = this[i].Text;
			return texts;
		}

		void IStateManager.TrackViewState()
		{
			tracking = true;
		}

		private bool tracking;
	}
}
