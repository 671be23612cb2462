/*
 * Holds a string id and a WPF size, set only by the constructor and exposed read-only.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	public class DraggedShape
	{
		public DraggedShape(string id, Size size)
		{
			this.id = id;
			this.size = size;
		}

		public string Id
		{
			get {
				return id;
			}
		}

		public Size Size
		{
			get {
				return size;
			}
		}

		private string id;
		private Size size;
	}
}
