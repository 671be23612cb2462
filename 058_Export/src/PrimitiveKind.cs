using System;

/// <summary>
/// The kind of a recorded <see cref="DrawingPrimitive"/>. MeasureGraphics picks one emitter per
/// kind by the kind's value (paths, paths, text, images), and PrimitiveComparer orders the
/// recorded primitives by it. The constructors of DrawingPrimitive name the kinds after the
/// drawing call that recorded them, the exporting side after what is emitted: both names stand
/// for the same value.
/// </summary>
internal enum PrimitiveKind {
    /// <summary>An outlined path (DrawPath and the other Draw* calls).</summary>
    Line = 0,
    /// <summary>A filled path (FillPath and the other Fill* calls).</summary>
    FillPath = 1,
    /// <summary>A text run (DrawString).</summary>
    DrawString = 2,
    /// <summary>An image (DrawImage).</summary>
    DrawImage = 3,

    Outline = Line,
    Fill = FillPath,
    Text = DrawString,
    Image = DrawImage
}
