/*
 * Extends the polyline record with a measure range and one measure per point, read and written
 * after the base fields.
 */
using System;
using System.IO;

namespace A
{
    using IxvoTran.Mapping;

    /// <summary>
    /// Represents a lineal geometry with measures;
    /// can have several parts.
    /// </summary>
    internal class PolyLineMShape : PolyLineShape
    {
        public double Mmin;
        public double Mmax;
        public double[] M;

        public PolyLineMShape(int id, BinaryReader reader)
          : base(id, reader)
        {
            // The base constructor has already read the geometry, so NumPoints is set and fixes
            // the length of M; the order Mmin, Mmax, M must match SaveTo.
            Mmin = reader.ReadDouble();
            Mmax = reader.ReadDouble();
            M = BinaryArrayIO.ReadDoubles(NumPoints, reader);
        }

        public override void SaveTo(BinaryWriter writer)
        {
            base.SaveTo(writer);

            writer.Write(Mmin);
            writer.Write(Mmax);
            BinaryArrayIO.WriteDoubles(M, writer);
        }

        public override ShapeType Type
        {
            get { return ShapeType.PolyLineM; }
        }
    }
}
