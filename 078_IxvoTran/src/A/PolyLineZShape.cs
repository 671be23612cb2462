/*
 * Extends the polyline record with a Z range and per-point Z values, then a measure range and
 * per-point measures, all following the base fields in the stream.
 */
using System;
using System.IO;

namespace A
{
    using IxvoTran.Mapping;

    /// <summary>
    /// Represents a lineal geometry with 3D coordinates;
    /// can have several parts.
    /// </summary>
    internal class PolyLineZShape : PolyLineShape
    {
        public double Zmin;
        public double Zmax;
        public double[] Z;

        public double Mmin;
        public double Mmax;
        public double[] M;

        public PolyLineZShape(int id, BinaryReader reader)
          : base(id, reader)
        {
            // NumPoints comes from the base constructor, which runs first; Z must be read before
            // M, matching the order SaveTo writes them.
            Zmin = reader.ReadDouble();
            Zmax = reader.ReadDouble();
            Z = BinaryArrayIO.ReadDoubles(NumPoints, reader);

            Mmin = reader.ReadDouble();
            Mmax = reader.ReadDouble();
            M = BinaryArrayIO.ReadDoubles(NumPoints, reader);
        }

        public override void SaveTo(BinaryWriter writer)
        {
            // The base fields go first, so reading the saved data back finds them where the base
            // constructor expects.
            base.SaveTo(writer);

            writer.Write(Zmin);
            writer.Write(Zmax);
            BinaryArrayIO.WriteDoubles(Z, writer);

            writer.Write(Mmin);
            writer.Write(Mmax);
            BinaryArrayIO.WriteDoubles(M, writer);
        }

        public override ShapeType Type
        {
            get { return ShapeType.PolyLineZ; }
        }
    }
}
