/*
 * Encodes where an object is placed, under a matrix that defaults to the graphics transform
 * current at construction time.
 */
using System.Drawing.Drawing2D;
using IxvoTran.Swf;
using IxvoTran.Swf.Tools;
internal /*not sealed for inheritance*/ class PlaceTag : SwfObject
{
    readonly SwfObject parent;
    public SwfObject Parent
    {
        get
        {
            return this.parent;
        }
    }
    public PlaceTag(SwfObject yard)
        : this(yard, Settings.Graphics.Transform, false)
    {
        
    }
    /// <summary>
    /// This runs the three-argument constructor first and then replaces its data with this
    /// encoding, so these flag bits are the ones kept.
    /// </summary>
    public PlaceTag(SwfObject yard, Matrix matrix) : this(yard, matrix, false)
    {
        this.parent = yard;
        data = matrix.IsIdentity
        ? Bit.toBytes(Bit.fromBinStr("000100"), parent.ID, parent.ID)
        : Bit.toBytes(Bit.fromBinStr("000011"), parent.ID, parent.ID, Bit.toBytes(matrix));
    }
    public PlaceTag(SwfObject yard, Matrix matrix, bool transparent) : base(SwfObjectTypeEnum.Place)
    {
        this.parent = yard;
        // An identity matrix writes no matrix at all; any other matrix is encoded together with
        // the transparent flag.
        data = matrix.IsIdentity
        ? Bit.toBytes(Bit.fromBinStr("010101"), parent.ID, parent.ID)
        : Bit.toBytes(Bit.fromBinStr("010100"), parent.ID, parent.ID, Bit.toBytes(matrix, transparent));
    }
    public override byte[] GetData()
    {
        return this.data;
    }
}
