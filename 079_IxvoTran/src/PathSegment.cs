/*
 * Pairs a point with a one-byte type; PathParser records segment end points as type 1 and most
 * control points as type 0.
 */
using System;
using System.Drawing;


class PathSegment
{
    private PointF m_point;
    private byte m_type;

    public PathSegment(PointF point, byte type)
    {
        m_point = point;
        m_type = type;
    }

    public PointF Point
    {
        get
        {
            return m_point;
        }
    }

    public byte Type
    {
        get
        {
            return m_type;
        }
    }
}
