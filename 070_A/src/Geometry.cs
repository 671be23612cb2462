/*
 * Defines three geometry operators: arc, ellipse and elliptical arc. Each one can clone itself
 * into another GeometryContext, report an XML element name taken from a resource string, write a
 * one-byte kind tag to a binary stream, and replay its inherited numeric fields to a
 * GeometryVisitor.
 */
using System.IO;
using IxvoTran.Vsx;

internal class ArcOperator : GeometryOperator
{
    internal ArcOperator(GeometryContext storage)
        : base(storage)
    {
    }

    internal override GeometryStorage CloneStorage(GeometryContext storage)
    {
        ArcOperator renderer = new ArcOperator(storage);
        // The clone is bound to the passed context and takes its values from this operator.
        renderer.CopyFrom(this);

        return renderer;
    }

    internal override string XmlName()
    {
        return ResourceStrings.GetString(29311);
    }

    internal override void WriteTag(BinaryWriter writer)
    {
        // This byte tells the operator kinds apart in binary form, so it must stay distinct from
        // the ellipse tag (2) and the elliptical arc tag (3).
        writer.Write((byte)1);
    }

    internal override void Visit(GeometryVisitor visitor)
    {
        // An arc passes only the first three stored numbers.
        visitor.ArcTo(FirstNumber, SecondNumber, ThirdNumber);
    }
}

internal class EllipseOperator : GeometryOperator
{
    internal EllipseOperator(GeometryContext storage)
        : base(storage)
    {
    }

    internal override GeometryStorage CloneStorage(GeometryContext storage)
    {
        EllipseOperator renderer = new EllipseOperator(storage);
        renderer.CopyFrom(this);

        return renderer;
    }

    internal override string XmlName()
    {
        return ResourceStrings.GetString(29253);
    }

    internal override void WriteTag(BinaryWriter writer)
    {
        writer.Write((byte)2);
    }

    internal override void Visit(GeometryVisitor visitor)
    {
        // All six numbers are passed in their stored order.
        visitor.Ellipse(FirstNumber, SecondNumber, ThirdNumber, FourthNumber, FifthNumber, SixthNumber);
    }
}

internal class EllipticalArcOperator : GeometryOperator
{
    internal EllipticalArcOperator(GeometryContext storage)
        : base(storage)
    {
    }

    internal override GeometryStorage CloneStorage(GeometryContext storage)
    {
        EllipticalArcOperator renderer = new EllipticalArcOperator(storage);
        renderer.CopyFrom(this);

        return renderer;
    }

    internal override string XmlName()
    {
        return ResourceStrings.GetString(29268);
    }

    internal override void WriteTag(BinaryWriter writer)
    {
        writer.Write((byte)3);
    }

    internal override void Visit(GeometryVisitor visitor)
    {
        // Unlike the ellipse, the order is permuted: the third and fourth numbers go first, then
        // the first and second, then the fifth and sixth.
        visitor.EllipticalArcTo(ThirdNumber, FourthNumber, FirstNumber, SecondNumber, FifthNumber, SixthNumber);
    }
}
