using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents the method that will handle the AnchorPoint events.
    /// </summary>
    public delegate void AnchorPointEventHandler(object sender, AnchorPointEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Area events.
    /// </summary>
    public delegate void AreaEventHandler(object sender, AreaEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Cell events.
    /// </summary>
    public delegate void CellEventHandler(object sender, CellEventArgs e);

    /// <summary>
    /// Represents the method that will handle the CellValidation events.
    /// </summary>
    public delegate void CellValidationEventHandler(object sender, CellValidationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the ClipboardEvents events.
    /// </summary>
    public delegate void ClipboardEventHandler(object sender, ClipboardEventArgs e);

    /// <summary>
    /// Represents the method that will handle the ContainerChild events.
    /// </summary>
    public delegate void ContainerChildEventHandler(object sender, ContainerChildEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Diagram events.
    /// </summary>
    public delegate void DiagramEventHandler(object sender, DiagramEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DrawAnchorPoint events.
    /// </summary>
    public delegate void DrawAnchorPointEventHandler(object sender, DrawAnchorPointEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DrawCell events.
    /// </summary>
    public delegate void DrawCellEventHandler(object sender, DrawCellEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DrawItem events.
    /// </summary>
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DrawLink events.
    /// </summary>
    public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DrawNode events.
    /// </summary>
    public delegate void DrawNodeEventHandler(object sender, DrawNodeEventArgs e);

    /// <summary>
    /// Represents the method that will handle the EditCellText events.
    /// </summary>
    public delegate void EditCellTextEventHandler(object sender, EditCellTextEventArgs e);

    /// <summary>
    /// Represents the method that will handle the EditLinkText events.
    /// </summary>
    public delegate void EditLinkTextEventHandler(object sender, EditLinkTextEventArgs e);

    /// <summary>
    /// Represents the method that will handle the EditNodeText events.
    /// </summary>
    public delegate void EditNodeTextEventHandler(object sender, EditNodeTextEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Group events.
    /// </summary>
    public delegate void GroupEventHandler(object sender, GroupEventArgs e);

    /// <summary>
    /// Represents the method that will handle the HitTest events.
    /// </summary>
    public delegate void HitTestEventHandler(object sender, HitTestEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Item events.
    /// </summary>
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
    
    /// <summary>
    /// Represents the method that will handle the Link events.
    /// </summary>
    public delegate void LinkEventHandler(object sender, LinkEventArgs e);

    /// <summary>
    /// Represents the method that will handle the LinkValidation events.
    /// </summary>
    public delegate void LinkValidationEventHandler(object sender, LinkValidationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the InstantiateItem events.
    /// </summary>
    public delegate void InstantiateItemEventHandler(object sender, InstantiateItemEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Node events.
    /// </summary>
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    /// <summary>
    /// Represents the method that will handle the NodeValidation events.
    /// </summary>
    public delegate void NodeValidationEventHandler(object sender, NodeValidationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Repaint events.
    /// </summary>
    public delegate void RepaintEventHandler(object sender, RepaintEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Row events.
    /// </summary>
    public delegate void RowEventHandler(object sender, RowEventArgs e);

    /// <summary>
    /// Represents the method that will handle the SerializeTag events.
    /// </summary>
    public delegate void SerializeTagEventHandler(object sender, SerializeTagEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Shape events.
    /// </summary>
    public delegate void ShapeEventHandler(object sender, ShapeEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Timer events.
    /// </summary>
    public delegate void TimerEventHandler(object sender, TimerEventArgs e);

    /// <summary>
    /// Represents the method that will handle the TreeItem events.
    /// </summary>
    public delegate void TreeItemEventHandler(object sender, TreeItemEventArgs e);

    /// <summary>
    /// Represents the method that will handle the TreeItemValidation events.
    /// </summary>
    public delegate void TreeItemValidationEventHandler(object sender, TreeItemValidationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Undo events.
    /// </summary>
    public delegate void UndoEventHandler(object sender, UndoEventArgs e);

    /// <summary>
    /// Represents the method that will handle the UndoValidation events.
    /// </summary>
    public delegate void UndoValidationEventHandler(object sender, UndoValidationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the Validation events.
    /// </summary>
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

}
