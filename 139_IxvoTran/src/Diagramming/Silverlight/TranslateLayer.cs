using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a canvas that applies translation of a given diagram.
	/// </summary>
	public class TranslateLayer : Canvas
	{
		/// <summary>
		/// Set internally by the diagram; the parameterless constructor leaves it null.
		/// </summary>
		private Diagram diagram;

		/// <summary>
		/// Creates a new instance of the TranslateLayer class.
		/// </summary>
		public TranslateLayer()
		{
		}

		internal Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}
	}
}
