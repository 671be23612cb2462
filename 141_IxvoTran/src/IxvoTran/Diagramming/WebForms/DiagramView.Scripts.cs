using System.ComponentModel;

namespace IxvoTran.Diagramming.WebForms
{
	// The client-side event handlers of the view: the name of a client function (or a script)
	// the view's client calls when the event occurs. The converters hand them to the client,
	// the callback adapter replaces its default autopostback handlers with them.
	public partial class DiagramView
	{
		/// <summary>
		/// Gets or sets the client handler of the AnimatedLayoutCompleted event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string AnimatedLayoutCompletedScript
		{
			get { return GetScript("AnimatedLayoutCompletedScript"); }
			set { SetScript("AnimatedLayoutCompletedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the CellTextEdited event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string CellTextEditedScript
		{
			get { return GetScript("CellTextEditedScript"); }
			set { SetScript("CellTextEditedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the CellTextEditing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string CellTextEditingScript
		{
			get { return GetScript("CellTextEditingScript"); }
			set { SetScript("CellTextEditingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the Clicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ClickedScript
		{
			get { return GetScript("ClickedScript"); }
			set { SetScript("ClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerChildAdded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerChildAddedScript
		{
			get { return GetScript("ContainerChildAddedScript"); }
			set { SetScript("ContainerChildAddedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerChildAdding event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerChildAddingScript
		{
			get { return GetScript("ContainerChildAddingScript"); }
			set { SetScript("ContainerChildAddingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerChildRemoved event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerChildRemovedScript
		{
			get { return GetScript("ContainerChildRemovedScript"); }
			set { SetScript("ContainerChildRemovedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerChildRemoving event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerChildRemovingScript
		{
			get { return GetScript("ContainerChildRemovingScript"); }
			set { SetScript("ContainerChildRemovingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerFolded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerFoldedScript
		{
			get { return GetScript("ContainerFoldedScript"); }
			set { SetScript("ContainerFoldedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ContainerUnfolded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ContainerUnfoldedScript
		{
			get { return GetScript("ContainerUnfoldedScript"); }
			set { SetScript("ContainerUnfoldedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ControlLoaded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ControlLoadedScript
		{
			get { return GetScript("ControlLoadedScript"); }
			set { SetScript("ControlLoadedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the CreateEditControl event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string CreateEditControlScript
		{
			get { return GetScript("CreateEditControlScript"); }
			set { SetScript("CreateEditControlScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the DataLoaded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string DataLoadedScript
		{
			get { return GetScript("DataLoadedScript"); }
			set { SetScript("DataLoadedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the DeserializeTag event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string DeserializeTagScript
		{
			get { return GetScript("DeserializeTagScript"); }
			set { SetScript("DeserializeTagScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the DrawAdjustmentHandles event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string DrawAdjustmentHandlesScript
		{
			get { return GetScript("DrawAdjustmentHandlesScript"); }
			set { SetScript("DrawAdjustmentHandlesScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the EnterInplaceEdit event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string EnterInplaceEditScript
		{
			get { return GetScript("EnterInplaceEditScript"); }
			set { SetScript("EnterInplaceEditScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the HeaderResized event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string HeaderResizedScript
		{
			get { return GetScript("HeaderResizedScript"); }
			set { SetScript("HeaderResizedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the HeaderStartResizing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string HeaderStartResizingScript
		{
			get { return GetScript("HeaderStartResizingScript"); }
			set { SetScript("HeaderStartResizingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the HitTestAdjustmentHandles event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string HitTestAdjustmentHandlesScript
		{
			get { return GetScript("HitTestAdjustmentHandlesScript"); }
			set { SetScript("HitTestAdjustmentHandlesScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the HyperlinkClicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string HyperlinkClickedScript
		{
			get { return GetScript("HyperlinkClickedScript"); }
			set { SetScript("HyperlinkClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the InitializeLink event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string InitializeLinkScript
		{
			get { return GetScript("InitializeLinkScript"); }
			set { SetScript("InitializeLinkScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the InitializeNode event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string InitializeNodeScript
		{
			get { return GetScript("InitializeNodeScript"); }
			set { SetScript("InitializeNodeScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ItemAdded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ItemAddedScript
		{
			get { return GetScript("ItemAddedScript"); }
			set { SetScript("ItemAddedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the ItemRemoved event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string ItemRemovedScript
		{
			get { return GetScript("ItemRemovedScript"); }
			set { SetScript("ItemRemovedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LaneGridCellTextEdited event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LaneGridCellTextEditedScript
		{
			get { return GetScript("LaneGridCellTextEditedScript"); }
			set { SetScript("LaneGridCellTextEditedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LeaveInplaceEdit event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LeaveInplaceEditScript
		{
			get { return GetScript("LeaveInplaceEditScript"); }
			set { SetScript("LeaveInplaceEditScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkClicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkClickedScript
		{
			get { return GetScript("LinkClickedScript"); }
			set { SetScript("LinkClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkCreated event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkCreatedScript
		{
			get { return GetScript("LinkCreatedScript"); }
			set { SetScript("LinkCreatedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkCreating event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkCreatingScript
		{
			get { return GetScript("LinkCreatingScript"); }
			set { SetScript("LinkCreatingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkDeleted event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkDeletedScript
		{
			get { return GetScript("LinkDeletedScript"); }
			set { SetScript("LinkDeletedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkDeleting event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkDeletingScript
		{
			get { return GetScript("LinkDeletingScript"); }
			set { SetScript("LinkDeletingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkDeselected event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkDeselectedScript
		{
			get { return GetScript("LinkDeselectedScript"); }
			set { SetScript("LinkDeselectedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkDoubleClicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkDoubleClickedScript
		{
			get { return GetScript("LinkDoubleClickedScript"); }
			set { SetScript("LinkDoubleClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkModified event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkModifiedScript
		{
			get { return GetScript("LinkModifiedScript"); }
			set { SetScript("LinkModifiedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkModifying event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkModifyingScript
		{
			get { return GetScript("LinkModifyingScript"); }
			set { SetScript("LinkModifyingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkMouseEnter event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkMouseEnterScript
		{
			get { return GetScript("LinkMouseEnterScript"); }
			set { SetScript("LinkMouseEnterScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkPasted event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkPastedScript
		{
			get { return GetScript("LinkPastedScript"); }
			set { SetScript("LinkPastedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkSelected event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkSelectedScript
		{
			get { return GetScript("LinkSelectedScript"); }
			set { SetScript("LinkSelectedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkSelecting event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkSelectingScript
		{
			get { return GetScript("LinkSelectingScript"); }
			set { SetScript("LinkSelectingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkTextEdited event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkTextEditedScript
		{
			get { return GetScript("LinkTextEditedScript"); }
			set { SetScript("LinkTextEditedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the LinkTextEditing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string LinkTextEditingScript
		{
			get { return GetScript("LinkTextEditingScript"); }
			set { SetScript("LinkTextEditingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the MouseWheel event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string MouseWheelScript
		{
			get { return GetScript("MouseWheelScript"); }
			set { SetScript("MouseWheelScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeClicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeClickedScript
		{
			get { return GetScript("NodeClickedScript"); }
			set { SetScript("NodeClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeCreated event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeCreatedScript
		{
			get { return GetScript("NodeCreatedScript"); }
			set { SetScript("NodeCreatedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeCreating event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeCreatingScript
		{
			get { return GetScript("NodeCreatingScript"); }
			set { SetScript("NodeCreatingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeDeleted event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeDeletedScript
		{
			get { return GetScript("NodeDeletedScript"); }
			set { SetScript("NodeDeletedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeDeleting event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeDeletingScript
		{
			get { return GetScript("NodeDeletingScript"); }
			set { SetScript("NodeDeletingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeDeselected event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeDeselectedScript
		{
			get { return GetScript("NodeDeselectedScript"); }
			set { SetScript("NodeDeselectedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeDomCreated event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeDomCreatedScript
		{
			get { return GetScript("NodeDomCreatedScript"); }
			set { SetScript("NodeDomCreatedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeDoubleClicked event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeDoubleClickedScript
		{
			get { return GetScript("NodeDoubleClickedScript"); }
			set { SetScript("NodeDoubleClickedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeModified event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeModifiedScript
		{
			get { return GetScript("NodeModifiedScript"); }
			set { SetScript("NodeModifiedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeModifying event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeModifyingScript
		{
			get { return GetScript("NodeModifyingScript"); }
			set { SetScript("NodeModifyingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeMouseEnter event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeMouseEnterScript
		{
			get { return GetScript("NodeMouseEnterScript"); }
			set { SetScript("NodeMouseEnterScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodePasted event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodePastedScript
		{
			get { return GetScript("NodePastedScript"); }
			set { SetScript("NodePastedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeSelected event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeSelectedScript
		{
			get { return GetScript("NodeSelectedScript"); }
			set { SetScript("NodeSelectedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeSelecting event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeSelectingScript
		{
			get { return GetScript("NodeSelectingScript"); }
			set { SetScript("NodeSelectingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeTextEdited event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeTextEditedScript
		{
			get { return GetScript("NodeTextEditedScript"); }
			set { SetScript("NodeTextEditedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the NodeTextEditing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string NodeTextEditingScript
		{
			get { return GetScript("NodeTextEditingScript"); }
			set { SetScript("NodeTextEditingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the SelectionChanged event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string SelectionChangedScript
		{
			get { return GetScript("SelectionChangedScript"); }
			set { SetScript("SelectionChangedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the SelectionModifying event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string SelectionModifyingScript
		{
			get { return GetScript("SelectionModifyingScript"); }
			set { SetScript("SelectionModifyingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the SelectionMoving event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string SelectionMovingScript
		{
			get { return GetScript("SelectionMovingScript"); }
			set { SetScript("SelectionMovingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the SerializeTag event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string SerializeTagScript
		{
			get { return GetScript("SerializeTagScript"); }
			set { SetScript("SerializeTagScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TableColumnResized event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TableColumnResizedScript
		{
			get { return GetScript("TableColumnResizedScript"); }
			set { SetScript("TableColumnResizedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TableColumnResizing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TableColumnResizingScript
		{
			get { return GetScript("TableColumnResizingScript"); }
			set { SetScript("TableColumnResizingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TableRowResized event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TableRowResizedScript
		{
			get { return GetScript("TableRowResizedScript"); }
			set { SetScript("TableRowResizedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TableRowResizing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TableRowResizingScript
		{
			get { return GetScript("TableRowResizingScript"); }
			set { SetScript("TableRowResizingScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TreeCollapsed event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TreeCollapsedScript
		{
			get { return GetScript("TreeCollapsedScript"); }
			set { SetScript("TreeCollapsedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TreeExpanded event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TreeExpandedScript
		{
			get { return GetScript("TreeExpandedScript"); }
			set { SetScript("TreeExpandedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TreeItemTextEdited event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TreeItemTextEditedScript
		{
			get { return GetScript("TreeItemTextEditedScript"); }
			set { SetScript("TreeItemTextEditedScript", value); }
		}

		/// <summary>
		/// Gets or sets the client handler of the TreeItemTextEditing event.
		/// </summary>
		[Category("Client side events")]
		[DefaultValue("")]
		public string TreeItemTextEditingScript
		{
			get { return GetScript("TreeItemTextEditingScript"); }
			set { SetScript("TreeItemTextEditingScript", value); }
		}

		private string GetScript(string name)
		{
			return ViewState[name] as string ?? "";
		}

		private void SetScript(string name, string value)
		{
			ViewState[name] = value;
		}
	}
}
