using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using IxvoTran.Scheduling;
#if WPF
using IxvoTran.Scheduling.Wpf;
#else
using IxvoTran.Scheduling.WinForms;
#endif


internal static class ScheduleHelpers
{
    /// <summary>
    /// Grows the rectangle outward by each margin; negative margins shrink it. If a side pair
    /// crosses, both collapse to their midpoint, so width and height never go negative. Example:
    /// Left 10, Right 20, left and right margins of -10 give 20 and 10, which collapse to 15.
    /// </summary>
    public static Rectangle ExpandRectangle(Rectangle rect, int left, int top, int right,
        int bottom)
    {
        int newLeft = rect.Left - left;
        int newTop = rect.Top - top;
        int newRight = rect.Right + right;
        int newBottom = rect.Bottom + bottom;

        if (newLeft > newRight)
        {
            // Integer division truncates toward zero, so an odd sum drops the half pixel.
            newLeft = (newLeft + newRight) / 2;
            newRight = newLeft;
        }

        if (newTop > newBottom)
        {
            newTop = (newTop + newBottom) / 2;
            newBottom = newTop;
        }

        return Rectangle.FromLTRB(newLeft, newTop, newRight, newBottom);
    }


    /// <summary>
    /// Unlike ExpandRectangle, a side that crosses is stopped at the original center instead of
    /// meeting the opposite side halfway. Example: Left 0, Right 100 with a left margin of -80
    /// gives newLeft 80, which is clamped to 50.
    /// </summary>
    public static Rectangle ClampRectangleToCenter(Rectangle rect, int left, int top, int right,
        int bottom)
    {
        int newLeft = rect.Left - left;
        int newTop = rect.Top - top;
        int newRight = rect.Right + right;
        int newBottom = rect.Bottom + bottom;

        int centerX = (rect.Left + rect.Right) / 2;
        if (newLeft > centerX)
            newLeft = centerX;

        if (newRight < centerX)
            newRight = centerX;

        int centerY = (rect.Top + rect.Bottom) / 2;
        if (newTop > centerY)
            newTop = centerY;

        if (newBottom < centerY)
            newBottom = centerY;

        return Rectangle.FromLTRB(newLeft, newTop, newRight, newBottom);
    }

    /// <summary>
    /// Date arithmetic goes through the given calendar, so months and years follow that calendar's
    /// rules. Any unit not listed returns the date unchanged instead of throwing.
    /// </summary>
    public static DateTime AddTimeUnits(DateTime date, int count,
        TimeUnit unit, System.Globalization.Calendar calendar)
    {
        switch (unit)
        {
            case TimeUnit.Second:
                return calendar.AddSeconds(date, count);
            case TimeUnit.Minute:
                return calendar.AddMinutes(date, count);
            case TimeUnit.Hour:
                return calendar.AddHours(date, count);
            case TimeUnit.Day:
                return calendar.AddDays(date, count);
            case TimeUnit.Week:
                return calendar.AddWeeks(date, count);
            case TimeUnit.Month:
                return calendar.AddMonths(date, count);
            case TimeUnit.Year:
                return calendar.AddYears(date, count);
        }

        return date;
    }


    public static void ThrowArgumentOutOfRange(string str, string message)
    {
        throw new ArgumentOutOfRangeException(str, message);
    }


    public static XmlElement SelectSingleElement(XmlNode node, string xpath)
    {
        // Yields null both when nothing matches and when the first match is not an element, such
        // as an attribute or text node.
        return node.SelectSingleNode(xpath) as XmlElement;
    }


    /// <summary>
    /// Copies the matches into a list detached from the live XmlNodeList, so the caller can change
    /// the document while walking the result.
    /// </summary>
    public static ArrayList SelectNodesAsList(XmlNode parent, string xpath)
    {
        XmlNodeList nodes = parent.SelectNodes(xpath);

        ArrayList result = new ArrayList();
        foreach (XmlNode node in nodes)
            result.Add(node);

        return result;
    }


    public static DateTime MaxDate(DateTime first, DateTime second)
    {
        return first > second ? first : second;
    }


    public static DateTime MinDate(DateTime first, DateTime second)
    {
        // When the two dates are equal, second is returned.
        return second > first ? first : second;
    }


    /// <summary>
    /// Ends are exclusive, so ranges that only touch do not overlap.
    /// </summary>
    public static bool RangesOverlap(TimeSpan start1, TimeSpan end1, TimeSpan start2, TimeSpan end2)
    {
        return start2.Ticks < end1.Ticks && start1.Ticks < end2.Ticks;
    }


    public static bool IntervalsOverlap(DateTime start1, DateTime end1, DateTime start2, DateTime end2)
    {
        // Intervals that only touch do not count as overlapping. A zero-length interval counts
        // only when it lies strictly inside the other or sits on its start.
        return (start2 <= start1 && start1 < end2 ||
            start2 < end1 && end1 <= end2 && start1 != end1 ||
            start1 <= start2 && start2 < end1 ||
            start1 < end2 && end2 <= end1);
    }


    public static List<T> ToTypedList<T>(IEnumerable source, Type type)
    {
        return new List<T>(FilterByType<T>(source, type));
    }


    public static IEnumerable<T> FilterByType<T>(IEnumerable source, Type type)
    {
        foreach (object item in source)
        {
            // Exact type match only; subclasses of type are skipped. A null item throws here.
            if (item.GetType() != type)
                continue;

            yield return (T)item;
        }
    }

#if !WPF && !XAMARIN
    /// <summary>
    /// Results are cached per item type, including null when no usable viewer exists, so each type
    /// is resolved once. The cache is a plain Dictionary with no locking.
    /// </summary>
    public static ConstructorInfo GetItemViewerConstructor(Type itemType)
    {
        ConstructorInfo c = null;
        if (viewerConstructors.TryGetValue(itemType, out c))
            return c;

        ItemViewerAttribute attribute = Attribute.GetCustomAttribute(itemType,
            typeof(ItemViewerAttribute)) as ItemViewerAttribute;

        if (attribute != null)
        {
            Type viewerType = attribute.ResolveViewerType();

            if (viewerType != null && viewerType.GetInterface(
                StringResources.GetString(1103)) != null)
            {
                // A parameterless constructor is preferred, with a Painter-taking constructor as
                // fallback.
                c = viewerType.GetConstructor(Type.EmptyTypes);
                if (c == null)
                {
                    c = viewerType.GetConstructor(new Type[] { typeof(Painter) });
                }
            }
        }
        viewerConstructors.Add(itemType, c);

        return c;
    }
#endif

    public static Type FindType(string typeName)
    {
        // Type.GetType alone only searches the calling assembly and the core library when the name
        // is not assembly-qualified, so every loaded assembly is also tried.
        Type type = Type.GetType(typeName);
        if (type != null)
            return type;

        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly assembly in assemblies)
        {
            type = assembly.GetType(typeName);
            if (type != null)
                return type;
        }

        return null;
    }

#if !WPF && !XAMARIN
    private static readonly Dictionary<Type, ConstructorInfo> viewerConstructors =
        new Dictionary<Type, ConstructorInfo>();
#endif
    public static readonly Brush WhiteBrush = Brushes.White;
}
