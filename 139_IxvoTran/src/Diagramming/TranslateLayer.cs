using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a translate layer that manipulates diagram background.
	/// </summary>
	public class TranslateLayer : Canvas
	{
		/// <summary>
		/// Null until the owner assigns it through the internal property.
		/// </summary>
		Diagram diagram; 

		/// <summary>
		/// Gets diagram instance, assigned to current translate layer.
		/// </summary>
		internal Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}
	}
}
