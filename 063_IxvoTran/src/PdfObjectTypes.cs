using System;
using System.Collections;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Pdf;

/// <summary>
/// Defines methods and attributes common to all PDF file objects.
/// </summary>
class PdfObject : PdfSerializable, IComparable
{
    public readonly Matrix defaultTransform;
    public readonly float rotationAngle;
    public PdfObject source;
    private long mID;
    private long mCollectionID;
    private long mOffset;
    private PdfPage mPage;//Owner page
    public readonly PdfDocumentWriter document;
    public Matrix localTransform;
    public readonly PdfObjectTypeEnum ObjectType = PdfObjectTypeEnum.Object;

    /// <summary>
    /// Gets whether the object has a rotation angle.
    /// </summary>
    public bool IsRotated
    {
        // Any non-zero angle counts, including 360.
        get { return rotationAngle != 0; }
    }

    /// <summary>
    /// Retrieves the rotation angle as a positive angle.
    /// </summary>
    public float NormalizedAngle
    {
        get
        {
            if (!IsRotated)
                return 0f;
            // Non-negative angles are mirrored: 90 becomes 270 and 0 is returned earlier. Negative
            // angles use their magnitude: -90 becomes 90.
            if (!(rotationAngle < 0f))
                return (360f - rotationAngle) % 360f;
            return Math.Abs(rotationAngle);
        }
    }

    /// <summary>
    /// The unique identifier of the object.
    /// </summary>
    public long ID
    {
        get { return mID; }
    }

    /// <summary>
    /// The resource name of the object.
    /// </summary>
    public string Name
    {
        get { return string.Format(StringDecoder.aad(19601), ID); }
    }

    /// <summary>
    /// The index of the object in its collection.
    /// </summary>
    public long CollectionID
    {
        get { return mCollectionID; }
        set { mCollectionID = value; }
    }

    /// <summary>
    /// The position of the object in the output stream.
    /// </summary>
    public long Offset
    {
        get { return mOffset; }
        set { mOffset = value; }
    }

    /// <summary>
    /// The page owning the object.
    /// </summary>
    public PdfPage Page
    {
        get
        {
            // Returns null when there is no document, even if a page was assigned.
            if (document == null)
                return null;
            return mPage;
        }
        set { mPage = value; }
    }

    /// <summary>
    /// Gets whether the object belongs to a page.
    /// </summary>
    public bool IsRootItem
    {
        get { return Page != null; }
    }

    public PdfObject(PdfObjectTypeEnum type, PdfPage page)
    {
        // The page supplies the owning document, so it is required.
        if (page == null)
            throw new ArgumentNullException(StringDecoder.aad(19627), StringDecoder.aad(18906));

        ObjectType = type;
        Page = page;
        document = page.document;
        // The ID must be assigned before AddObject, because the table is keyed by ID.
        mID = GenerateId();
        document.AddObject(this);
        defaultTransform = PdfGlobals.er == null ? null : PdfGlobals.er.Clone();
        rotationAngle = PdfGlobals.RotationAngle;
    }

    public PdfObject(PdfObjectTypeEnum type, PdfDocumentWriter writer)
    {
        if (writer == null)
            throw new ArgumentNullException(StringDecoder.aad(18480), StringDecoder.aad(18535));

        ObjectType = type;
        document = writer;
        mID = GenerateId();
        document.AddObject(this);
        defaultTransform = PdfGlobals.er == null ? null : PdfGlobals.er.Clone();
        rotationAngle = PdfGlobals.RotationAngle;
    }

    private long GenerateId()
    {
        // Catalog and page root always take numbers 1 and 2 without advancing the counter; all
        // other objects draw from the counter, which starts above 10 by default.
        switch (ObjectType)
        {
            case PdfObjectTypeEnum.Catalog:
                return 1L;
            case PdfObjectTypeEnum.PagesRoot:
                return 2L;
            default:
                return document.context.NextCounter();
        }
    }

    /// <summary>
    /// Returns the content of the object.
    /// </summary>
    public virtual byte[] GetContent()
    {
        byte[] content = null;
        switch (ObjectType)
        {
            case PdfObjectTypeEnum.Catalog:
                content = PdfHelper.rw(new object[] { string.Format(document.context, StringDecoder.aad(18566), document) });
                break;
            case PdfObjectTypeEnum.PagesRoot:
                content = PdfHelper.rw(new object[] { string.Format(document.context, StringDecoder.aad(18574), document.pages) });
                break;
        }
        return content;
    }

    /// <summary>
    /// Writes the object to the specified writer and records its offset.
    /// </summary>
    public void WriteTo(PdfWriter writer)
    {
        byte[] bytes = null;
        // The offset is recorded before writing so cross-reference entries point to the start of
        // this object.
        mOffset = writer.Position;
        bytes = PdfHelper.rw(new object[] {
            string.Format(document.context, StringDecoder.aad(18577), this),
            GetContent(),
            string.Format(document.context, StringDecoder.aad(18590), this) });
        if (bytes != null)
            writer.WriteBytes(bytes);
    }

    /// <inheritdoc/>
    public int CompareTo(object obj)
    {
        if (!(obj is PdfObject))
            throw new ArgumentException(StringDecoder.aad(18599));

        // The difference is narrowed to int, so IDs far enough apart could overflow and reverse
        // the order.
        return (int)(mID - (obj as PdfObject).ID);
    }
}

/// <summary>
/// A PDF object collection class that implements <c>CollectionBase</c> and provides several methods specific to PDF file streamer.
/// </summary>
class PdfObjectList : System.Collections.CollectionBase
{
    private PdfPage mOwner;

    private IComparer mComparer = new PdfObjectComparer();

    /// <summary>
    /// Initializes a newly created instance of the that implements <c>CollectionBase</c>.
    /// </summary>
    public PdfObjectList(PdfPage owner)
    {
        // The owner must have a document, because removals and replacements update its object
        // table.
        mOwner = owner;
    }

    /// <summary>
    /// Sorts the objects in the entire PdfObjectList using given comparer.
    /// </summary>
    public void Sort()
    {
        if (mComparer == null)
            throw new ArgumentNullException(StringDecoder.aad(18893), "Comparer must be initialized before the sort operation");
        InnerList.Sort(mComparer);
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    public PdfObject this[int index]
    {
        get { return (PdfObject)(List[index]); }
        set { List[index] = value; }
    }

    /// <summary>
    /// Adds a <c>PdfObject</c> with the specified value to the with at the end of the <c>PdfObjectList</c>.
    /// </summary>
    /// <param name="value">The object to add.</param>
    /// <returns>The index at which the value has been added.</returns>
    public int Add(PdfObject value)
    {
        return List.Add(value);
    }

    /// <summary>
    /// Searches this <c>PdfObjectList</c>for the specified value and returns
    /// the zero-based index of the first occurrence within the entire <c>PdfObjectList</c>.
    /// </summary>
    /// <param name="value">The object to locate in the PdfObjectList. 
    /// The value can not be null.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of value within 
    /// the entire PdfObjectList, if found; otherwise, -1.
    /// </returns>
    public int IndexOf(PdfObject value)
    {
        return List.IndexOf(value);
    }

    /// <summary>
    /// Inserts a <c>PdfObject</c> value to the <c>PdfObjectList</c>.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which value should be inserted.
    /// </param>
    /// <param name="value">
    /// The object to insert. The value can not be null.
    /// </param>
    public void Insert(int index, PdfObject value)
    {
        List.Insert(index, value);
    }

    /// <summary>
    /// Removes the first occurrence of a a specific <c>PdfObject</c>
    /// from the PdfObjectList.
    /// </summary>
    /// <param name="value">The Object to remove from the PdfObjectList. Can not be null..</param>
    public void Remove(PdfObject value)
    {
        List.Remove(value);
    }

    /// <summary>
    /// Determines whether an element is in this instance of a <c>PdfObjectList</c> derived type.
    /// </summary>
    /// <param name="value">The object to locate in the this PdfObjectList. The value can not be null.</param>
    /// <returns>True, if the object value has been found. Otherwise returns false.</returns>
    public bool Contains(PdfObject value)
    {
        return List.Contains(value);
    }

    /// <inheritdoc/>
    protected override void OnInsert(int index, object PdfValue)
    {
        // The index is stored only when inserted; later inserts or removals shift positions
        // without updating CollectionID.
        if (PdfValue is PdfObject)
            (PdfValue as PdfObject).CollectionID = index;
    }

    /// <inheritdoc/>
    protected override void OnRemove(int index, object PdfValue)
    {
        // Removing from the list also removes the object from the document table.
        mOwner.document.objects.RemoveObject(PdfValue as PdfObject);
    }

    /// <inheritdoc/>
    protected override void OnSet(int index, object oldPdfValue, object newPdfValue)
    {
        if (newPdfValue is PdfObject)
            (newPdfValue as PdfObject).CollectionID = index;

        // The old object leaves the table and the replacement is stored under its own ID.
        mOwner.document.objects.RemoveObject(oldPdfValue as PdfObject);
        if (newPdfValue is PdfObject)
            mOwner.document.objects.AddObject(newPdfValue as PdfObject);
    }

    /// <inheritdoc/>
    protected override void OnValidate(object PdfValue)
    {
    }
}

/// <summary>
/// Implements <c>DictionaryBase</c> and provides specific to PDF file streaming methods.
/// </summary>
class PdfObjectTable : System.Collections.DictionaryBase
{
    /// <summary>
    /// Adds a <c>PdfObject</c> with the specified value to this <c>PdfObjectTable</c>.
    /// </summary>
    /// <param name="value">The object to add.</param>
    public void AddObject(PdfObject value)
    {
        // An object with the same ID replaces the existing entry instead of throwing.
        if (Dictionary.Contains(value.ID))
            Dictionary[value.ID] = value;
        else
            Dictionary.Add(value.ID, value);
    }

    /// <summary>
    /// Removes the entry with the specified key from the <see cref="PdfObjectTable"/> instance.
    /// </summary>
    /// <param name="value">The object to remove.</param>
    public void RemoveObject(PdfObject value)
    {
        if (Dictionary.Contains(value.ID))
            Dictionary.Remove(value.ID);
    }

    /// <summary>
    /// Gets or sets the <c>PdfObject</c> that to this <c>PdfObjectTable</c> has the specified ID
    /// </summary>
    /// <param name="ID">The ID of the <c>PdfObject</c> to get or set.</param>
    public PdfObject this[long ID]
    {
        get { return Dictionary.Contains(ID) ? Dictionary[ID] as PdfObject : null; }
        // Setting an unknown ID is ignored and adds nothing.
        set { if (Dictionary.Contains(ID)) Dictionary[ID] = value; }
    }
}

/// <summary>
/// Raw Pdf object not handled by the streamer for some reasons.
/// </summary>
class OperatorObject : PdfObject
{
    private string mOperator;

    /// <summary>
    /// Initializes a newly created instance of the <c>OperatorObject</c> class to a specified PDF operator and page.
    /// </summary>
    /// <param name="Op">PDF operator in string form.</param>
    /// <param name="page">Page this object will belong to.</param>
    public OperatorObject(string Op, PdfPage page)
        : base(PdfObjectTypeEnum.Operator, page)
    {
        mOperator = Op;
    }
    /// <inheritdoc/>
    public override byte[] GetContent()
    {
        return PdfHelper.ry(PdfHelper.rw(new object[] { mOperator }));
    }
}
