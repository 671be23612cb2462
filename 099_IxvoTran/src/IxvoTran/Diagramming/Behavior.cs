namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// The numbers are explicit and not contiguous, so new members must not reuse an existing
	/// value. Modify = 0 is the default.
	/// </summary>
	public enum Behavior
	{
		Modify = 0,
		DrawShapes = 1,
		DrawLinks = 2,
		LinkShapes = 3,
		LinkTables = 4,
		DrawTables = 5,
		DrawControls = 6,
		LinkControls = 7,
		DoNothing = 8,
		Custom = 9,
		DrawContainers = 10,
		LinkContainers = 11,
		Pan = 12,
		DrawTreeViews = 13,
		LinkTreeViews = 14,
		SelectOnly = 17,
		Magnify = 18,
		// The web view's behaviors (141's DiagramWebAdapter and InteractivityExtender, 163's
		// page): the client draws and links the nodes they name, then the server creates them.
		LinkedControls = 19,
		DrawSvgNodes = 20,
		LinkSvgNodes = 21,
		DrawFreeForms = 22,
		LinkFreeForms = 23,
		DrawFreeShapes = 24,
		LinkFreeShapes = 25,
		FixedLayout = 26,
		AddContainerNode = 27,
	}
}
