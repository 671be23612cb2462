/*
 * Small static helpers used by the layout and diagram code: Rect offset and containment tests,
 * dictionary and point-list shortcuts, XElement extensions with DOM-style names over LINQ to XML,
 * reflection accessors with fixed binding flags, and factories for cursors, images and
 * rounded-rectangle geometries. None of them keeps any state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace IxvoTran.Layout
{
    internal static class Interop
    {
        /// <summary>
        /// Rect is a value type, so the caller's rectangle is unchanged; e.g. (10,20,30,40) offset
        /// by (5,-5) returns (15,15,30,40).
        /// </summary>
        public static Rect OffsetRect(Rect source, double x, double y)
        {
            source.X += x;
            source.Y += y;
            return source;
        }

        /// <summary>
        /// True only when all four corners of rc2 lie in rc1; Rect.Contains(Point) includes the
        /// edges, so an equal rectangle counts as contained.
        /// </summary>
        public static bool Contains(this Rect rc1, Rect rc2)
            => rc1.Contains(IxvoTran.Diagramming.Utilities.BottomLeft(rc2)) && 
                rc1.Contains(IxvoTran.Diagramming.Utilities.BottomRight(rc2)) &&
                rc1.Contains(IxvoTran.Diagramming.Utilities.TopLeft(rc2)) &&
                rc1.Contains(IxvoTran.Diagramming.Utilities.TopRight(rc2));

        public static bool Contains<T, S>(this IDictionary<T, S> dictionary, T key)
            => dictionary.ContainsKey(key);

        /// <summary>
        /// Indexes directly, so an empty list throws ArgumentOutOfRangeException instead of
        /// returning a default value.
        /// </summary>
        internal static Point First(this List<Point> list)
            => list[0];

        internal static Point Last(this List<Point> list)
            => list[list.Count - 1];
    }
}

namespace IxvoTran
{
    internal static class InteropExtensions
    {
        /// <summary>
        /// The name converts to an XName with no namespace, so only unqualified elements match; the
        /// first direct child wins, and null means none was found.
        /// </summary>
        public static System.Xml.Linq.XElement SelectSingleNode(
            this System.Xml.Linq.XContainer element, string name)
            => element.Element(name);

        /// <summary>
        /// Yields every direct child with that name, lazily and in document order.
        /// </summary>
        public static IEnumerable<System.Xml.Linq.XElement> SelectNodes(
            this System.Xml.Linq.XContainer element, string name)
            // as XmlNodeList
            => element.Elements(name);

        /// <summary>
        /// Adds or replaces the attribute; passing null removes it.
        /// </summary>
        public static void SetAttribute(
            this System.Xml.Linq.XElement element, string attributeName, string value)
            => element.SetAttributeValue(attributeName, value);

        public static bool HasAttribute(
            this System.Xml.Linq.XElement element, string attributeName)
            => element.Attribute(attributeName) != null;

        /// <summary>
        /// Returns null when the attribute is absent, so a missing attribute can be told apart from
        /// an empty value.
        /// </summary>
        public static string GetAttribute(
            this System.Xml.Linq.XElement element, string attributeName)
        {
            System.Xml.Linq.XAttribute attribute
                = element.Attribute(attributeName);
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>
        /// relativeTo is ignored; the raw wheel delta is returned.
        /// </summary>
        public static double GetDelta(
            this System.Windows.Input.MouseWheelEventArgs e, System.Windows.UIElement relativeTo)
            => e.Delta;

        /// <summary>
        /// Reads a public instance property, using the invariant culture and passing no index
        /// arguments.
        /// </summary>
        public static object GetValue(
            this System.Reflection.PropertyInfo propertyInfo, object obj)
            => propertyInfo.GetValue(obj,
                System.Reflection.BindingFlags.GetProperty |
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance,
                null, null, System.Globalization.CultureInfo.InvariantCulture);

        public static void SetValue(
            this System.Reflection.PropertyInfo propertyInfo, object obj, object value)
            => propertyInfo.SetValue(obj, value,
                System.Reflection.BindingFlags.SetProperty |
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance,
                null, null, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns public static fields, including those declared on base types through
        /// FlattenHierarchy.
        /// </summary>
        public static IEnumerable<System.Reflection.FieldInfo> GetAllFields(
            this Type declaringType)
            => declaringType.GetFields(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.FlattenHierarchy);

        /// <summary>
        /// Returns the same field set as GetAllFields, typed as MemberInfo so that GetValue below
        /// can read each entry.
        /// </summary>
        public static IEnumerable<System.Reflection.MemberInfo> GetDPIdentifiers(
            this Type declaringType)
            => declaringType.GetFields(
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.FlattenHierarchy);

        /// <summary>
        /// Fields are read directly and properties through the invariant-culture reader above; any
        /// other member kind yields null.
        /// </summary>
        public static object GetValue(
            this System.Reflection.MemberInfo member, object targetObject)
        {
            if (member is System.Reflection.FieldInfo)
                return ((System.Reflection.FieldInfo)member).GetValue(targetObject);
            if (member is System.Reflection.PropertyInfo)
                return GetValue((System.Reflection.PropertyInfo)member, targetObject);
            return null;
        }

        public static Type GetBaseType(this Type type)
            => type.BaseType;
    }

    internal static class Interop
    {
        public static System.Windows.Input.Cursor GetDefaultCursor()
            => System.Windows.Input.Cursors.Arrow;

        /// <summary>
        /// The disallow cursor is the Wait cursor, and the move cursor below is the same Arrow
        /// cursor as the default.
        /// </summary>
        public static System.Windows.Input.Cursor GetDisallowCursor()
            => System.Windows.Input.Cursors.Wait;

        public static System.Windows.Input.Cursor GetMoveCursor()
            => System.Windows.Input.Cursors.Arrow;

        public static System.Windows.Input.Cursor GetVerticalResizeCursor()
            => System.Windows.Input.Cursors.SizeNS;

        public static System.Windows.Input.Cursor GetHorizontalResizeCursor()
            => System.Windows.Input.Cursors.SizeWE;

        public static System.Windows.Input.Cursor GetHandCursor()
            => System.Windows.Input.Cursors.Hand;

        /// <summary>
        /// The stream is read-only over the given bytes and is closed once LoadImage returns, so
        /// the image must not need the stream afterwards.
        /// </summary>
        public static System.Windows.Media.ImageSource ImageFromData(
            byte[] data)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream(data, false);
            var source = IxvoTran.Diagramming.Utilities.LoadImage(stream);
            stream.Close();
            return source;
        }

        public static System.Windows.Media.RectangleGeometry CreateRectGeometry(
            System.Windows.Rect bounds, double radiusX, double radiusY)
        => new System.Windows.Media.RectangleGeometry()
        {
            Rect = bounds,
            RadiusX = radiusX,
            RadiusY = radiusY
        };

        /// <summary>
        /// Copies the rectangle and corner radii only; no other property of the source geometry
        /// carries over.
        /// </summary>
        public static System.Windows.Media.RectangleGeometry CloneRectGeometry(
            System.Windows.Media.RectangleGeometry geometry)
        => new System.Windows.Media.RectangleGeometry()
        {
            Rect = geometry.Rect,
            RadiusX = geometry.RadiusX,
            RadiusY = geometry.RadiusY,
        };
    }
}
