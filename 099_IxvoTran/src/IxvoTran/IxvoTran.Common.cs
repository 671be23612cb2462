/*
 * Collects shared helpers in three groups: custom attributes that carry an access level, a
 * category, a description or an XML element name; extension methods that map desktop-style XML,
 * pointer, stream, focus and reflection calls onto Windows Runtime and TypeInfo calls; and an
 * Interop class that hands out cursors and builds images and rectangle geometries. The extension
 * methods forward to platform APIs and keep no state of their own. Where the reflection helpers
 * collect members, they walk the base-type chain themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

static class AssemblyAttributes
{
  public static readonly DateTime ReleaseDate = new DateTime(2020, 3, 5);
}

namespace IxvoTran
{
  /// <summary>
  /// May be placed on any target, and Type can still be changed after construction through its
  /// setter.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  sealed class AccessAttribute : Attribute
  {
    AccessType access;

    /// <summary>
    /// With no argument the attribute means AccessType.Private.
    /// </summary>
    public AccessAttribute()
    {
      access = AccessType.Private;
    }

    public AccessAttribute(AccessType type)
    {
      access = type;
    }

    public AccessType Type
    {
      get { return access; }
      set { access = value; }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  class CategoryAttribute : Attribute
  {
    private string category;

    public CategoryAttribute(string category)
    {
      this.category = category;
    }

    public string Category
    {
      get { return category; }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  class DescriptionAttribute : Attribute
  {
    private string description;

    public DescriptionAttribute(string description)
    {
      this.description = description;
    }

    public string Description
    {
      get { return description; }
    }
  }
}


namespace IxvoTran
{
  static class InteropExtensions
  {
    /// <summary>
    /// The string converts implicitly to an XName, so this call binds to the instance method
    /// XContainer.Element and not back to this extension.
    /// </summary>
    public static System.Xml.Linq.XElement Element(this System.Xml.Linq.XContainer c, string name)
    {
      return c.Element(name);
    }

    public static IEnumerable<System.Xml.Linq.XElement> Elements(this System.Xml.Linq.XContainer c, string name)
    {
      return c.Elements(name);
    }

    public static void SetAttributeValue(this System.Xml.Linq.XElement e, string name, string value)
    {
      e.SetAttributeValue(name, value);
    }

    /// <summary>
    /// True when an attribute of that name exists, even if its value is empty.
    /// </summary>
    public static bool HasAttribute(this System.Xml.Linq.XElement e, string name)
    {
      return e.Attribute(name) != null;
    }

    /// <summary>
    /// Returns the attribute's text, or null when it is absent, so callers can tell a missing
    /// attribute from an empty one.
    /// </summary>
    public static string Attribute(this System.Xml.Linq.XElement e, string name)
    {
      var a = e.Attribute(name);
      if (a != null)
        return a.Value;

      return null;
    }

    /// <summary>
    /// The position is relative to o and is read from the pointer's current point.
    /// </summary>
    public static Windows.Foundation.Point GetPosition(this Windows.UI.Xaml.Input.PointerRoutedEventArgs e, Windows.UI.Xaml.UIElement o)
    {
      return e.GetCurrentPoint(o).Position;
    }

    public static Windows.Foundation.Point TransformPoint(this Windows.UI.Xaml.Media.GeneralTransform t, Windows.Foundation.Point p)
    {
      return t.TransformPoint(p);
    }

    /// <summary>
    /// Returns a copy made by ToArray, trimmed to the stream's length, rather than the stream's
    /// internal buffer.
    /// </summary>
    public static byte[] GetBuffer(this System.IO.MemoryStream stream)
    {
      return stream.ToArray();
    }

    /// <summary>
    /// Focus is always requested as keyboard focus.
    /// </summary>
    public static void Focus(this Windows.UI.Xaml.Controls.Control c)
    {
      c.Focus(Windows.UI.Xaml.FocusState.Keyboard);
    }
    /// <summary>
    /// Scans only the constructors declared on the type. It keeps public ones whose parameter count
    /// and each parameter type match paramTypes exactly and in order, and returns the first match
    /// or null. For example, an empty array finds the public parameterless constructor, and a
    /// derived argument type does not match a base parameter type because the types are compared
    /// with !=.
    /// </summary>
    public static ConstructorInfo GetConstructor(this Type s, Type[] paramTypes)
    {
      return ((IntrospectionExtensions.GetTypeInfo(s)).DeclaredConstructors).Where(p =>
        {
          if (p.IsPublic)
          {
            if ((p.GetParameters().Count() == paramTypes.Length))
            {
              int i;

              // i reaches paramTypes.Length only when no parameter type breaks the loop.
              for (i = 0; i < paramTypes.Length; i++)
              {
                if ((p.GetParameters()[i].ParameterType != paramTypes[i]))
                {
                  break;
                }
              }

              if ((i == paramTypes.Length))
              {
                return true;
              }
            }
          }

          return false;
        }).Select(v => v).FirstOrDefault();
    }

    public static PropertyInfo GetProperty(this Type s, string name)
    {
      return (IntrospectionExtensions.GetTypeInfo(s)).GetDeclaredProperty(name);
    }

    /// <summary>
    /// Gathers the runtime fields of the type and of each base type up to the root, then keeps only
    /// the public static ones.
    /// </summary>
    public static IEnumerable<System.Reflection.FieldInfo> GetFields(this Type type)
    {
      List<FieldInfo> result = new List<FieldInfo>(type.GetRuntimeFields());

      Type current = type;
      while ((current = (IntrospectionExtensions.GetTypeInfo(current)).BaseType) != null)
        result.AddRange(current.GetRuntimeFields());

      return result.Where(f => f.IsPublic && f.IsStatic);
    }

    /// <summary>
    /// Collects public static fields, plus readable properties with a public static getter whose
    /// names end in "Property". It does this first for the type and then for each base type in
    /// turn, into one list.
    /// </summary>
    public static IEnumerable<MemberInfo> GetMembers(this Type type)
    {
      List<MemberInfo> result = new List<MemberInfo>(type.GetRuntimeFields().Where(f => f.IsStatic).Where(f => f.IsPublic && f.IsStatic));
      result.AddRange(type.GetRuntimeProperties().Where(p => p.Name.EndsWith("Property")).Where(p => p.CanRead && p.GetMethod.IsPublic && p.GetMethod.IsStatic));

      List<MemberInfo> result2;

      Type current = type;
      while ((current = (IntrospectionExtensions.GetTypeInfo(current)).BaseType) != null)
      {
        result2 = result;
        result2.AddRange(current.GetRuntimeFields().Where(f => (f.IsPublic && f.IsStatic)));

        result.AddRange(current.GetRuntimeProperties().Where(p => p.Name.EndsWith("Property")).Where(p => (p.CanRead && p.GetMethod.IsPublic && p.GetMethod.IsStatic)));
      }

      return result;
    }

    /// <summary>
    /// Reads a field or property value from o, which is null for statics. Any other kind of member
    /// yields null.
    /// </summary>
    public static object GetValue(this MemberInfo m, object o)
    {
      if (m is FieldInfo)
        return ((FieldInfo)m).GetValue(o);
      if (m is PropertyInfo)
        return ((PropertyInfo)m).GetValue(o);

      return null;
    }
    public static Type BaseType(this Type t)
    {

      return (t.GetTypeInfo()).BaseType;
    }

    public static System.Reflection.CustomAttributeData[] GetCustomAttributes(this Type type, Type attrType, bool inherit)
    {
      return ((System.Reflection.MemberInfo)IntrospectionExtensions.GetTypeInfo(type)).CustomAttributes.Where(a => (a.AttributeType == typeof(XmlElementNameAttribute))).Select(x => x).ToArray();
    }

    public static double MouseWheelDelta(this Windows.UI.Xaml.Input.PointerRoutedEventArgs args, Windows.UI.Xaml.UIElement control)
    {
      return args.GetCurrentPoint(control).Properties.MouseWheelDelta;
    }
  }

}

namespace IxvoTran
{
  /// <summary>
  /// The hand, wait, cross and help cursors come from Diagramming.CursorHint, while the arrow and
  /// app-starting cursors are created anew on each call.
  /// </summary>
  static class Interop
  {
    public static Windows.UI.Core.CoreCursor GetSystemCursor()
    {
      return new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.Arrow, 0);
    }

    public static Windows.UI.Core.CoreCursor HandCursor()
    {
      return IxvoTran.Diagramming.CursorHint.Hand;
    }
    public static Windows.UI.Core.CoreCursor WaitCursor()
    {
      return IxvoTran.Diagramming.CursorHint.Wait;
    }
    public static Windows.UI.Core.CoreCursor CrossCursor()
    {
      return IxvoTran.Diagramming.CursorHint.Cross;
    }
    public static Windows.UI.Core.CoreCursor HelpCursor()
    {
      return IxvoTran.Diagramming.CursorHint.Help;
    }
    /// <summary>
    /// Uses the hand cursor type with resource id 0.
    /// </summary>
    public static Windows.UI.Core.CoreCursor AppStartingCursor()
    {
      return new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.Hand, 0);
    }

    /// <summary>
    /// Wraps the bytes in a MemoryStream and a MemoryRandomAccessStream before decoding them
    /// through Diagramming.Utilities.LoadImage.
    /// </summary>
    public static Windows.UI.Xaml.Media.ImageSource LoadImage(byte[] image)
    {
      return IxvoTran.Diagramming.Utilities.LoadImage(new IxvoTran.Diagramming.MemoryRandomAccessStream(new System.IO.MemoryStream(image)));
    }

    public static Windows.UI.Xaml.Media.RectangleGeometry CreateRectangleGeometry(Windows.Foundation.Rect rect, double RadiusX, double RadiusY)
    {
      var g = new Windows.UI.Xaml.Media.RectangleGeometry();
      g.Rect = rect;

      return g;
    }

    /// <summary>
    /// Copies only the rectangle, taken from Bounds, into a new geometry.
    /// </summary>
    public static Windows.UI.Xaml.Media.RectangleGeometry Clone(Windows.UI.Xaml.Media.RectangleGeometry rg)
    {
      var g = new Windows.UI.Xaml.Media.RectangleGeometry();
      g.Rect = rg.Bounds;

      return g;
    }
  }
}

namespace IxvoTran
{
  /// <summary>
  /// May be used once per enum and is not inherited. Name returns the element name exactly as
  /// given.
  /// </summary>
  [AttributeUsage(
  AttributeTargets.Enum,
  Inherited = false, AllowMultiple = false)]
  sealed class XmlElementNameAttribute : Attribute
  {
    string xmlElementName;

    public XmlElementNameAttribute(string elementName)
    {
      this.xmlElementName = elementName;
    }

    public string Name
    {
      get { return xmlElementName; }
    }
  }
}
