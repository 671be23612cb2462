namespace IxvoTran.Diagramming;

using System.ComponentModel;
using System.Runtime.CompilerServices;


/// <summary>
/// Represents a layer in a diagram.
/// </summary>
/// <remarks>
/// <para>
/// Use the members of this class to specify if a layer is visible
/// or locked and to set its title. You may also control the depth
/// of a layer by changing its zindex property.
/// </para>
/// </remarks>
public class Layer : INotifyPropertyChanged
{
    private PropertyChangedEventHandler propertyChangedEvent;
    /// <summary>
    /// Occurs when the value of the Layer class property is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            // Lock-free subscription: the delegate is rebuilt from the current value and published
            // only if no other thread replaced it meanwhile; otherwise the loop retries with the
            // newer value.
            PropertyChangedEventHandler handler = propertyChangedEvent;
            PropertyChangedEventHandler assumed;
            do
            {
                assumed = handler;
                PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(assumed, value);
                // CompareExchange returns the value it found, so a mismatch with the value assumed
                // means a concurrent add or remove won the race.
                handler = System.Threading.Interlocked.CompareExchange(ref propertyChangedEvent, newHandler, assumed);
            }
            while (handler != assumed);

        }

        remove
        {
            // Same retry scheme as add, so a concurrent add and remove never drop each other's
            // change.
            PropertyChangedEventHandler handler = propertyChangedEvent;
            PropertyChangedEventHandler assumed;
            do
            {
                assumed = handler;
                PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(assumed, value);
                handler = System.Threading.Interlocked.CompareExchange(ref propertyChangedEvent, newHandler, assumed);
            }
            while (handler != assumed);
        }
    }

    private int zindex;
    /// <summary>
    /// Gets or sets the zindex value of the layer. 
    /// </summary>
    /// <value>An integer corresponding to the current zindex value of the layer.</value>
    /// <remarks>
    /// <para>All layers have a zindex value which determines their drawing order.</para>
    /// </remarks>
    public int ZIndex
    {
        get { return zindex; }
        set 
        {
            // Equal assignments are ignored, so no z-order rebuild and no change notification
            // happen.
            if (zindex != value)
            {
                zindex = value;
                // A layer not yet added to a diagram only stores the value; the ordering takes
                // effect once it has an owner.
                if (diagram != null)
                    diagram.InvalidateZOrder();
                OnPropertyChanged(new PropertyChangedEventArgs(StringDecoder.Lookup(43929)));
            }
        }
    }

    private bool visible = true;

    /// <summary>
    /// Gets or sets a value specifying if a layer is visible.
    /// </summary>
    /// <value>
    /// <b>True</b> if the layer is visible, otherwise <b>false</b>.
    /// The default value is <b>true</b>.
    /// </value>
    public bool Visible
    {
        get { return visible; }
        set 
        {
            if (visible != value)
            {
                visible = value;
                if (diagram != null)
                {
                    // Internal state is refreshed before the layer-collection event is raised, so
                    // listeners observe the new visibility; the repaint comes last.
                    diagram.UpdateInternalState();
                    // The event carries the layer's current index in the owner's collection.
                    diagram.OnLayerCollectionChanged(new LayerEventArgs(this, diagram.Layers.IndexOf(this)));
                    diagram.Invalidate();
                }
                OnPropertyChanged(new PropertyChangedEventArgs(StringDecoder.Lookup(43892)));
            }
        }            
    }

    private bool locked = false;

    /// <summary>
    /// Gets or sets a value specifying if a layer is locked.
    /// </summary>
    /// <value>
    /// <b>True</b> if the layer is locked, otherwise <b>false</b>.
    /// The default value is <b>false</b>.
    /// </value>
    public bool Locked
    {
        get { return locked; }
        set 
        {
            if (locked != value)
            {
                locked = value;
                // Locking affects interaction only, so the diagram refreshes its state but is not
                // repainted here.
                if (diagram != null)
                    diagram.UpdateInternalState();
                OnPropertyChanged(new PropertyChangedEventArgs(StringDecoder.Lookup(43851)));
            }
        }
    }
    
    private string title = "";
    /// <summary>
    /// Gets or sets the title of a layer.
    /// </summary>
    /// <value>
    /// The title of the layer, can be any string value.
    /// </value>
    public string Title
    {
        get { return title; }
        set 
        {
            if (title != value)
            {
                title = value;
                if (diagram != null)
                    diagram.UpdateInternalState();
                OnPropertyChanged(new PropertyChangedEventArgs(StringDecoder.Lookup(43819)));
            }
        }
    }
    private Diagram diagram;
    /// <summary>
    /// Gets or sets the diagram owning the current layer.
    /// </summary>
    /// <value>
    /// The <b>Diagram</b> instance owning the layer.
    /// </value>
    /// <remarks>
    /// <b>Diagram</b> property should not be set by the user it is set automatically when the
    /// layer is added to the diagram.
    /// </remarks>
    internal Diagram Diagram
    {
        get { return diagram; }
        set 
        {
            diagram = value;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <b>Layer</b> class.
    /// </summary>       
    public Layer()
        : base()
    {
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="e">
    /// An instance of the <b>PropertyChangedEventArgs</b> class containing the event data.
    /// </param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // The field is read twice; a handler removed from another thread between the check and the
        // call can leave it null.
        if (propertyChangedEvent != null)
            propertyChangedEvent(this, e);
    }

    /// <summary>
    /// Attribute names for saving and loading are looked up separately, so both sides must resolve
    /// to the same names or a saved layer will not load back.
    /// </summary>
    internal void SaveToXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
    {
        context.WriteInt(zindex, StringDecoder.Lookup(43418), xmlElement);
        context.WriteBool(visible, StringDecoder.Lookup(44656), xmlElement);
        context.WriteBool(locked, StringDecoder.Lookup(44648), xmlElement);
        context.WriteString(title, StringDecoder.Lookup(44643), xmlElement);
    }

    internal void LoadFromXml(System.Xml.XmlElement xmlElement, XmlPersistContext context)
    {
        // Loading assigns the fields directly, bypassing the setters, so no notifications, z-order
        // invalidation or state refresh happen here; the caller has to update the diagram.
        zindex = context.ReadInt(StringDecoder.Lookup(44645), xmlElement);
        visible = context.ReadBool(StringDecoder.Lookup(44313), xmlElement);
        locked = context.ReadBool(StringDecoder.Lookup(45807), xmlElement);
        title = context.ReadString(StringDecoder.Lookup(45798), xmlElement);
    }

    /// <summary>
    /// The binary layout is zindex (Int32), visible, locked, then a length-prefixed title;
    /// LoadFromBinary reads in exactly this order, and reordering either method breaks existing
    /// files.
    /// </summary>
    internal void SaveToBinary(System.IO.BinaryWriter writer, PersistContext context)
    {
        writer.Write(zindex);
        writer.Write(visible);
        writer.Write(locked);
        // BinaryWriter.Write(string) throws on null, so a null Title is written as an empty string.
        writer.Write(title ?? "");
    }

    internal void LoadFromBinary(System.IO.BinaryReader reader, PersistContext context)
    {
        zindex = reader.ReadInt32();
        visible = reader.ReadBoolean();
        locked = reader.ReadBoolean();
        title = reader.ReadString();
    }
}
