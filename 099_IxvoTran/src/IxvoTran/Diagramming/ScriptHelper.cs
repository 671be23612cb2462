namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ScriptHelper.cs (Silverlight copy: the object a
	// script host calls into the diagram through), without the browser scripting attributes.
	/// <summary>
	/// Gives scripts access to the diagram's shape catalog and item factory.
	/// </summary>
	public class ScriptHelper
	{
		private Diagram diagram;

		/// <summary>
		/// Initializes the helper of a diagram.
		/// </summary>
		public ScriptHelper(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Returns the shape with the specified id.
		/// </summary>
		public Shape ShapeFromId(string shapeId)
		{
			return Shape.FromId(shapeId);
		}

		/// <summary>
		/// Gets the diagram's item factory.
		/// </summary>
		public Factory Factory
		{
			get { return diagram.Factory; }
		}
	}
}
