using IxvoTran.Diagramming.Wpf.Lanes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
namespace IxvoTran.Diagramming.Wpf;

public abstract partial class DiagramBase : FrameworkElement, global::System.Windows.Documents.IDocumentPaginatorSource
{
    #region Events

    #region Property Changed Category

    /// <summary>
    /// Raised when a new default shape is set.
    /// </summary>
    [Category("Property Changed"), Description("Raised when a new default shape is set.")]
    public event EventHandler DefaultShapeChanged
    {
        // Every event in this class uses explicit add and remove accessors that combine into a
        // private delegate field. Raising code reads those fields directly, which is why
        // HasQueryAutoHandlesItemHandlers can inspect another diagram's field. The accessors take
        // no lock, so subscribing from several threads at once is not synchronized here.
        add { defaultShapeChangedHandler += value; }
        remove { defaultShapeChangedHandler -= value; }
    }

    #endregion Property Changed Category

    #region Serialization Category

    /// <summary>
    /// Lets you load the attributes of controls hosted inside ControlNodes.
    /// </summary>
    [Category("Serialization"), Description("Lets you load the attributes of controls hosted inside ControlNodes.")]
    public event EventHandler<ControlNodeEventArgs> DeserializeControl
    {
        // Subscribers are called while hosted controls are being loaded, so a handler can restore
        // the control state it saved itself.
        add { deserializeControlHandler += value; }
        remove { deserializeControlHandler -= value; }
    }

    /// <summary>
    /// Raised when the tag of a diagram object is being deserialized in
    /// a XML file.
    /// </summary>
    [Category("Serialization"), Description("Raised when the tag of a diagram object is being deserialized in a XML file.")]
    public event EventHandler<SerializeTagEventArgs> DeserializeTag
    {
        // Subscribers receive the tag data read from XML and are the ones who turn it back into an
        // object.
        add { deserializeTagHandler += value; }
        remove { deserializeTagHandler -= value; }
    }

    /// <summary>
    /// Raised when the <b>Tag</b> of a diagram item must be deserialized from Json.
    /// </summary>
    [Category("Serialization"), Description("Raised when the Tag of a diagram item must be deserialized from Json.")]
    public event EventHandler<JsonSerializeTagEventArgs> JsonDeserializeTag
    {
        // This is the Json counterpart of DeserializeTag, and a host loading both formats needs to
        // handle both events.
        add { jsonDeserializeTagHandler += value; }
        remove { jsonDeserializeTagHandler -= value; }
    }

    #endregion Serialization Category

    #region Links Category

    /// <summary>
    /// Raised when the end point of a link is moved to a different anchor
    /// point.
    /// </summary>
    [Category("Links"), Description("Raised when the end point of a link is moved to a different anchor point.")]
    public event EventHandler<AnchorPointEventArgs> DestinationAnchorChanged
    {
        add { destinationAnchorChangedHandler += value; }
        remove { destinationAnchorChangedHandler -= value; }
    }

    #endregion Links Category

    #region Property Changed Category

    /// <summary>
    /// Raised when the value of the Dirty flag changes.
    /// </summary>
    [Category("Property Changed"), Description("Raised when the value of the Dirty flag changes.")]
    public event EventHandler DirtyChanged
    {
        add { dirtyChangedHandler += value; }
        remove { dirtyChangedHandler -= value; }
    }

    #endregion Property Changed Category

    #region Mouse Category

    /// <summary>
    /// Raised when a user double-clicks an unoccupied area inside the Diagram.
    /// </summary>
    [Category("Mouse"), Description("Raised when a user double-clicks an unoccupied area inside the Diagram.")]
    public event EventHandler<DiagramEventArgs> DoubleClicked
    {
        add { doubleClickedHandler += value; }
        remove { doubleClickedHandler -= value; }
    }

    #endregion Mouse Category

    #region Custom Drawing Category

    /// <summary>
    /// Raised when custom-drawn selection handles must be 
    /// painted.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when custom-drawn selection handles must be painted.")]
    public event EventHandler<DrawItemEventArgs> DrawAdjustmentHandles
    {
        // Subscribers paint the handles themselves. Hit-testing of those handles is kept apart, in
        // HitTestAdjustmentHandles, so custom drawing should stay consistent with custom
        // hit-testing.
        add { drawAdjustmentHandlesHandler += value; }
        remove { drawAdjustmentHandlesHandler -= value; }
    }

    /// <summary>
    /// Raised when a custom-drawn anchor-point mark must be
    /// painted.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when a custom-drawn anchor-point mark must be painted.")]
    public event EventHandler<DrawAnchorPointEventArgs> DrawAnchorPoint
    {
        add { drawAnchorPointHandler += value; }
        remove { drawAnchorPointHandler -= value; }
    }

    /// <summary>
    /// Raised to let you custom draw the diagram background.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised to let you custom draw the diagram background.")]
    public event EventHandler<DiagramEventArgs> DrawBackground
    {
        add { drawBackgroundHandler += value; }
        remove { drawBackgroundHandler -= value; }
    }

    /// <summary>
    /// Raised to let you custom draw the diagram foreground.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised to let you custom draw the diagram foreground.")]
    public event EventHandler<DiagramEventArgs> DrawForeground
    {
        add { drawForegroundHandler += value; }
        remove { drawForegroundHandler -= value; }
    }

    /// <summary>
    /// Raised when a custom-drawn table cell must be painted.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when a custom-drawn table cell must be painted.")]
    public event EventHandler<DrawCellEventArgs> DrawCell
    {
        add { drawCellHandler += value; }
        remove { drawCellHandler -= value; }
    }

    /// <summary>
    /// Raised when a grid lane's header must be custom drawn.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when a grid lane's header must be custom drawn.")]
    public event EventHandler<DrawHeaderEventArgs> DrawLaneHeader
    {
        add { drawLaneHeaderHandler += value; }
        remove { drawLaneHeaderHandler -= value; }
    }

    /// <summary>
    /// Raised when a custom-drawn link must be painted.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when a custom-drawn link must be painted.")]
    public event EventHandler<DrawLinkEventArgs> DrawLink
    {
        add { drawLinkHandler += value; }
        remove { drawLinkHandler -= value; }
    }

    /// <summary>
    /// Raised when a custom-drawn node must be painted.
    /// </summary>
    [Category("Custom Drawing"), Description("Raised when a custom-drawn node must be painted.")]
    public event EventHandler<DrawNodeEventArgs> DrawNode
    {
        add { drawNodeHandler += value; }
        remove { drawNodeHandler -= value; }
    }

    #endregion Custom Drawing Category

    #region Miscellaneous Category

    /// <summary>
    /// Raised when the diagram ends loading data from 
    /// a file.
    /// </summary>
    [Category("Miscellaneous"), Description("Raised when the diagram ends loading data from a file.")]
    public event EventHandler EndLoad
    {
        add { endLoadHandler += value; }
        remove { endLoadHandler -= value; }
    }

    #endregion Miscellaneous Category

    #region In-place Edit Category

    /// <summary>
    /// Raised when the in-place edit TextBox is displayed.
    /// </summary>
    [Category("In-place Edit"), Description("Raised when the in-place edit TextBox is displayed.")]
    public event EventHandler<InPlaceEditEventArgs> EnterInplaceEditMode
    {
        add { enterInplaceEditModeHandler += value; }
        remove { enterInplaceEditModeHandler -= value; }
    }

    #endregion In-place Edit Category

    #region Miscellaneous Category

    /// <summary>
    /// Raised when ExpandButtonAction is set to RaiseEvents
    /// and a user clicks the the +/- button.
    /// </summary>
    [Category("Miscellaneous"), Description("Raised when ExpandButtonAction is set to RaiseEvents and a user clicks the the +/- button.")]
    public event EventHandler<NodeEventArgs> ExpandButtonClicked
    {
        add { expandButtonClickedHandler += value; }
        remove { expandButtonClickedHandler -= value; }
    }

    /// <summary>
    /// Raised when a group is destroyed.
    /// </summary>
    [Category("Miscellaneous"), Description("Raised when a group is destroyed.")]
    public event EventHandler<GroupEventArgs> GroupDestroyed
    {
        add { groupDestroyedHandler += value; }
        remove { groupDestroyedHandler -= value; }
    }

    /// <summary>
    /// Lets you implement custom hit-testing of selection handles.
    /// </summary>
    [Category("Miscellaneous"), Description("Lets you implement custom hit-testing of selection handles.")]
    public event EventHandler<HitTestEventArgs> HitTestAdjustmentHandles
    {
        // Pairs with DrawAdjustmentHandles: when the handles are drawn by the host, this lets the
        // host decide which handle a point falls on.
        add { hitTestAdjustmentHandlesHandler += value; }
        remove { hitTestAdjustmentHandlesHandler -= value; }
    }

    /// <summary>
    /// Allows the application to override AutoHandlesItem.
    /// </summary>
    [Category("Miscellaneous"), Description("Allows the application to override AutoHandlesItem.")]
    public event EventHandler<HitTestEventArgs> QueryAutoHandlesItem
    {
        // Unlike the other events, this one can also be answered by subscribers on the peer
        // diagram, as HasQueryAutoHandlesItemHandlers shows.
        add { queryAutoHandlesItemHandler += value; }
        remove { queryAutoHandlesItemHandler -= value; }
    }

    /// <summary>
    /// Reports whether anyone answers the QueryAutoHandlesItem query, counting subscribers on the
    /// linked peer diagram as well as on this one. The peer is checked first, so a true result does
    /// not mean this diagram has its own subscriber; code that raises the event must not assume the
    /// local handler field is non-null just because this returns true.
    /// </summary>
    internal bool HasQueryAutoHandlesItemHandlers()
    {
        // The null-conditional covers the usual case of no peer being linked; with no peer this
        // line falls through and only the local subscribers decide the result.
        if (peerDiagram?.queryAutoHandlesItemHandler != null) return true;
        // A multicast delegate field stays null until the first handler is added and returns to
        // null once the last one is removed, so a null test is enough to tell whether any
        // subscriber remains.
        return queryAutoHandlesItemHandler != null;
    }

    #endregion Miscellaneous Category

    #region Other
    /// <summary>
    /// Carries no category or description attributes, so property designers that group events by
    /// category will not list it under a named category.
    /// </summary>
    public event EventHandler RequestCancelDrag
    {
        add { requestCancelDragHandler += value; }
        remove { requestCancelDragHandler -= value; }
    }
    #endregion Other
    #endregion Events
}
