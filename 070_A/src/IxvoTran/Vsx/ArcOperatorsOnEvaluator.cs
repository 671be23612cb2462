/*
 * Defines geometry operators for arcs and a list that can act as user-value storage. Each
 * operator's ReCreate copies its points into a new instance bound to another Evaluator, and its
 * name comes from Mapper's string table. WriteOpCode writes a one-byte tag, 1 for a plain arc and
 * 3 for an elliptical one. Draw passes the stored values to a GeometryVisitor in the order that
 * call takes.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using IxvoTran.Scripting;

namespace IxvoTran.Vsx {
    /// <summary>
    /// Keeps the Evaluator it was created for alongside the list items.
    /// </summary>
    class NamedList<T> : List<T>, UserValueStorage {
        public NamedList(Evaluator evaluator) {
            this.Evaluator = evaluator;
        }

        public Evaluator Evaluator { get; private set; }
    }

    class EllipticalArcOperator : GeometryOperator {
        internal EllipticalArcOperator(Evaluator evaluator)
            : base(evaluator) {
        }
        internal override GeometryStorage ReCreate(Evaluator evaluator) {
            EllipticalArcOperator op = new EllipticalArcOperator(evaluator);
            op.SetPoints(this);
            return op;
        }
        internal override string GetGeometryOpName() {
            // 1214 is a byte offset into Mapper's table, not an item index.
            return Mapper.GetString(1214);
        }
        internal override void WriteOpCode(BinaryWriter writer) {
            writer.Write((byte)3);
        }
        internal override void Draw(GeometryVisitor visitor) {
            visitor.EllipticalArcTo(A, B, X, Y, C, D);
        }
    }

    class ArcOperator : GeometryOperator {
        internal ArcOperator(Evaluator evaluator)
            : base(evaluator) {
        }
        internal override GeometryStorage ReCreate(Evaluator evaluator) {
            ArcOperator op = new ArcOperator(evaluator);
            op.SetPoints(this);
            return op;
        }
        internal override string GetGeometryOpName() {
            return Mapper.GetString(1245);
        }
        internal override void WriteOpCode(BinaryWriter writer) {
            writer.Write((byte)1);
        }
        internal override void Draw(GeometryVisitor visitor) {
            visitor.ArcTo(X, Y, A);
        }
    }
}
