using System.IO;
using IxvoTran.Vsx;

namespace A
{
    // Draw an arc to a point.
    internal class BHZ : GeometryOperator
    {
        internal BHZ(YHZ shape)
            : base(shape)
        { }

        internal override GeometryStorage FA (YHZ shape)
        {
            BHZ g = new BHZ(shape);
            g.SA(this);
            return g;
        }

        internal override string RA()
        {
            return QYZ.U(230);
        }

        internal override void BA(BinaryWriter bw)
        {
            // Operator code.
            bw.Write((byte)1);
        }

        internal override void IA(GeometryVisitor v)
        {
            v.ArcTo(X, Y, A);
        }
    }
}
