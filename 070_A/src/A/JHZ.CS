using System.IO;
using IxvoTran.Vsx;

namespace A
{
    // Make an ellipse.
    internal class JHZ : GeometryOperator
    {
        internal JHZ(YHZ shape)
            : base(shape)
        { }

        internal override GeometryStorage FA(YHZ shape)
        {
            JHZ g = new JHZ(shape);
            g.SA(this);
            return g;
        }

        internal override string RA()
        {
            return QYZ.U(263);
        }

        internal override void BA(BinaryWriter bw)
        {
            // Operator code.
            bw.Write((byte)2);
        }

        internal override void IA(GeometryVisitor v)
        {
            v.Ellipse(X, Y, A, B, C, D);
        }
    }
}
