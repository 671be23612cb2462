/*
 * Defines two arc operators. Each clones itself onto a new DCK by copying its fields through CB,
 * writes a one-byte type tag when serialized, and passes its values to a GeometryVisitor.
 */
using System.IO;

using IxvoTran.Vsx;

namespace A {
internal class PCK : GeometryOperator {
  internal PCK(DCK K) : base (K) {}
  internal override GeometryStorage DB(DCK K) {
    PCK clone = new PCK(K);
    clone.CB(this);
    return clone;
  }
  internal override string SB() {
    return ICK.P(1214);
  }
  internal override void MB(BinaryWriter B) {
    // Tag 3 here and 1 in SCK keep the two kinds apart in written output.
    B.Write((byte)3);
  }
  internal override void NB(GeometryVisitor K) {
    K.EllipticalArcTo(
      this.A, this.B, this.X, this.Y,
      this.C, this.D
    );
  }
}

internal class SCK : GeometryOperator {
  internal SCK(DCK K) : base (K) { }
  internal override GeometryStorage DB(DCK K) {
    SCK clone = new SCK(K);
    clone.CB(this);
    return clone;
  }
  internal override string SB() {
    return ICK.P(1245);
  }
  internal override void MB(BinaryWriter B) {
    B.Write((byte)1);
  }
  internal override void NB(GeometryVisitor K) {
    K.ArcTo(X, Y, this.A);
  }
}
}
