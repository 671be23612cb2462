using System.IO;
using IxvoTran.Vsx;

namespace A
{
    // Make an elliptical arc.
    internal class IHZ : GeometryOperator
    {
        internal IHZ(YHZ shape)
            : base(shape)
        { }

        internal override GeometryStorage FA(YHZ shape)
        {
            IHZ g = new IHZ(shape);
            g.SA(this);
            return g;
        }

        internal override string RA()
        {
            return QYZ.U(278);
        }

        internal override void BA(BinaryWriter bw)
        {
            // Operator code.
            bw.Write((byte)3);
        }

        internal override void IA(GeometryVisitor v)
        {
            v.EllipticalArcTo(A, B, X, Y, C, D);
        }
    }
}
