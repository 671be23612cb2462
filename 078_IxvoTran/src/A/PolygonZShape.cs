/*
 * Adds a Z range with one Z per point and a measure range with one measure per point to the HUQ
 * record, reading and writing them after the base fields.
 */
using System;
using System.IO;

namespace A
{
    using IxvoTran.Mapping;

    /// <summary>
    /// Represents a polygon with Z coordinates and measures.
    /// </summary>
    internal class PolygonZShape : HUQ
    {
        public double Zmin;
        public double Zmax;
        public double[] Z;

        public double Mmin;
        public double Mmax;
        public double[] M;

        public PolygonZShape(int id, BinaryReader reader)
          : base(id, reader)
        {
            Zmin = reader.ReadDouble();
            Zmax = reader.ReadDouble();
            // Both arrays are sized by the NumPoints set during the base constructor; CheckCount
            // rejects a count the remaining stream cannot hold.
            Z = BinaryArrayIO.ReadDoubles(NumPoints, reader);

            Mmin = reader.ReadDouble();
            Mmax = reader.ReadDouble();
            M = BinaryArrayIO.ReadDoubles(NumPoints, reader);
        }

        public override void SaveTo(BinaryWriter writer)
        {
            // Writing the base first, then Z before M, mirrors the constructor, so saved data
            // reads back into the same fields.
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
            get { return ShapeType.PolygonZ; }
        }
    }
}
