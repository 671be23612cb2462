namespace IxvoTran.Diagramming;

using System;


/// <summary>
/// Provides data for custom tag serialization in Json.
/// </summary>
/// <remarks>
/// <para>When the <b>Diagram</b> class needs to save a tag to the Json document,
/// it fires the <see cref="Diagram.JsonSerializeTag">JsonSerializeTag</see> event.
/// The program logic serializes the tag to a <b>JsonObject</b> and sets this
/// object to <see cref="Representation"/>. The <see cref="Diagram"/> saves the
/// representation to the output document. Similarly, when a tag is being loaded
/// from a Json file, <b>Diagram</b> fires the <see cref="Diagram.JsonDeserializeTag">JsonDeserializeTag</see>
/// event. The event handler deserializes the tag from the representation. </para>
/// </remarks>
public class JsonSerializeTagEventArgs : EventArgs
{
    private object tagObject;
    private object tag;
    private Json.JsonObject tagRepresentation;
    private JsonPersistContext context;
    private bool handled;
    private string propertyName;

    /// <summary>
    /// The arguments object is shared by serialization and deserialization: on save, Tag holds the
    /// value and Representation is filled in by the handler; on load, Representation holds the data
    /// and the handler supplies Tag.
    /// </summary>
    internal JsonSerializeTagEventArgs(object parentObject, object tag, string tagProperty, Json.JsonObject tagRepr, JsonPersistContext context)
    {
        // The owner is kept apart from the tag so that one handler can choose a strategy per owner
        // type.
        this.tagObject = parentObject;
        this.tag = tag;
        this.tagRepresentation = tagRepr;
        this.context = context;
        // PropertyName is the name the tag is written under, which lets one handler tell several
        // tag properties of the same owner apart.
        this.propertyName = tagProperty;
        // Starts unhandled, so unless a handler sets Handled to true the diagram is free to apply
        // its default processing.
        this.handled = false;
    }

    /// <summary>
    /// Gets the diagram item whose tag needs to be serialized or deserialized.
    /// </summary>
    /// <value>A diagram node, link, table or the diagram object itself.</value>
    /// <remarks>
    /// <para>You can identify the owner object of the tag container so that you can 
    /// provide an appropriate strategy for serialization or deserialization. </para>
    /// </remarks>
    public object Object
    {
        get
        {
            return tagObject;
        }
    }

    /// <summary>
    /// Gets or sets the tag of the diagram item being processed.
    /// </summary>
    /// <value>An instance of an arbitrary class or <b>null</b>. The default value is
    /// <b>null</b>.</value>
    /// <remarks>
    /// <para>The <b>Tag</b> property is set when the event is fired for tag deserialization.
    /// Your code needs to set a new tag object when it was not possible to deserialize from
    /// a representation. </para>
    /// </remarks>
    public object Tag
    {
        get { return tag; }
        set { tag = value; }
    }
    
    /// <summary>
    /// Gets or sets a Json representation of the tag being processed.
    /// </summary>
    /// <value>A Json object, that captures the values of all serializable properties of the tag.</value>
    /// <remarks>
    /// <para>The <b>Representation</b> property is accessed when the event is fired for tag serialization.
    /// Your code needs to serialize the tag to a <b>JsonObject</b> and set this property. </para>
    /// </remarks>
    public Json.JsonObject Representation
    {
        get { return tagRepresentation; }
        set { tagRepresentation = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the event has been handled and no default
    /// action should be performed.
    /// </summary>
    /// <value>True if the event has been handled; othewise false. The default value is
    /// <b>false</b>.</value>
    public bool Handled
    {
        get { return handled; }
        set { handled = value; }
    }

    /// <summary>
    /// Gets the save options for the diagram.
    /// </summary>
    /// <value>An instance of a class inherited from <b>JsonPersistContext</b>.</value>
    public JsonPersistContext Context
    {
        get { return context; }
    }
    
    /// <summary>
    /// Gets the name of the property the tag is about to be serialized as.
    /// </summary>
    /// <value>A string.</value>
    public string PropertyName
    {
        get { return propertyName; }
    }
}
