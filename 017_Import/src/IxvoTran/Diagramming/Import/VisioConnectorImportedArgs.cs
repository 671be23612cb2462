namespace IxvoTran.Diagramming.Import
{	
	/// <summary>
	/// Represents the method that handles events raised when a connector has been imported.
	/// </summary>
	public delegate void ConnectorImportedEventHandler(object sender, ConnectorImportedEventArgs e);

	/// <summary>
	/// Represents the method that handles events raised when a group has been imported.
	/// </summary>
	public delegate void GroupImportedEventHandler(object sender, GroupImportedArgs e);

	/// <summary>
	/// Represents the method that handles events raised when a shape has been imported.
	/// </summary>
	public delegate void ShapeImportedEventHandler(object sender, ShapeImportedEventArgs e);
}
