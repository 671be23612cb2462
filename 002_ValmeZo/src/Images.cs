using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Http;

namespace ValmeZo
{
    /// <summary>
    /// Small icon set. Languages and ObjectNature name these members in attributes, so renaming or
    /// removing one breaks those attributes.
    /// </summary>
    public enum Images16
    {
        Folder,
        FolderAdd,
        FolderInfo,
        FolderWarning,
        FolderNew,
        FolderForbidden,
        Catalog,
        DimensionDate,
        DimensionNumber,
        DimensionInfo,
        BallBlueOpacity,
        SquareYellow,
        Link,
        Forbidden,
        Server,
        ServerUnknown,
        AmazonS3,
        GitHub,
        Gear,
        Branch,
        Package,
        Document,
        DocumentChart,
        Flash,
        Database,
        DatabaseView,
        TableSql,
        TableSqlSelected,
        Calculator,
        FlagSpain,
        FlagCatalonia,
        FlagBasque,
        FlagArab,
        FlagItaly,
        FlagFrance,
        FlagPortugal,
        FlagEngland,
        FlagGermany,
        FlagNorway,
        FlagRussia,
        ChartBar,
        ChartStackedBar,
        ChartFullStackedBar,
        ChartHorizontalBar,
        ChartStackedHorizontalBar,
        ChartFullStackedHorizontalBar,
        ChartLine,
        ChartSpline,
        ChartArea,
        ChartSplineArea,
        ChartStackedArea,
        ChartStackedSplineArea,
        ChartFullStackedArea,
        ChartFullStackedSplineArea,
        ChartPie,
        ChartDonut,
        ChartPointsXY,
        ChartBubble,
        Check,
        Loading,
        RedLoading,
        Delete,
    }

    /// <summary>
    /// Only five members; Check, Loading, RedLoading and Delete share names with Images16 but are a
    /// separate enum with their own values.
    /// </summary>
    public enum Images24
    {
        Clock,
        Check,
        Loading,
        RedLoading,
        Delete,
    }

    /// <summary>
    /// Large icon set. Languages takes its flags from here, and FlagGeneric exists only in this
    /// set, so SystemLanguage has no small icon.
    /// </summary>
    public enum Images32
    {
        Folder,
        Server,
        ServerUnknown,
        AmazonS3,
        GitHub,
        Worker,
        DocumentChart,
        FlagGeneric,
        FlagSpain,
        FlagCatalonia,
        FlagBasque,
        FlagArab,
        FlagItaly,
        FlagFrance,
        FlagPortugal,
        FlagEngland,
        FlagGermany,
        FlagNorway,
        FlagRussia,
        ChartBar,
        ChartStackedBar,
        ChartFullStackedBar,
        ChartHorizontalBar,
        ChartStackedHorizontalBar,
        ChartFullStackedHorizontalBar,
        ChartLine,
        ChartSpline,
        ChartArea,
        ChartSplineArea,
        ChartStackedArea,
        ChartStackedSplineArea,
        ChartFullStackedArea,
        ChartFullStackedSplineArea,
        ChartPie,
        ChartDonut,
        ChartPointsXY,
        ChartBubble,
    }

}
