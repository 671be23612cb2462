/*
 * Declares the namespace's shared enumerations. Many members carry attributes that pair them with
 * an image, with a description taken from a named member of Literals, with a fixed
 * non-translatable text, or with a formula pattern. Descriptions point at Literals members through
 * nameof, so renaming such a member breaks the build instead of silently losing the label. Members
 * with no explicit value are numbered by declaration order, and the first member of each enum is
 * its default. The file also holds a small static class that wraps a native Windows shell call for
 * the recent-documents list.
 */
using ValmeZo.SydadexForms.SystemForms.Dimensions;
using ValmeZo.Language;
using Sydadex.Sql;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValmeZo
{
    /// <summary>
    /// Numbered 0 to 3 by position, so inserting a member anywhere but at the end changes the value
    /// of every member after it.
    /// </summary>
    public enum LayoutOrientation
    {
        Horitzontal,
        Vertical,
        Tabbed,
        Terminal
    }

    public enum PanelFilterMode
    {
        NextPanels,
        AllPanels,
        OwnerPanel,
        SpecificPanels
    }

    /// <summary>
    /// Procedure is 0 and therefore the value of an uninitialized field of this type.
    /// </summary>
    public enum RoutineTypes
    {
        Procedure,
        Function
    }

    public enum MessageType
    {
        Info,
        Error,
        Warning,
        Question,
        YesNoQuestion,
        WarningQuestion
    }

    public enum SydadexImages
    {
        Folder,
        Server,
        ServerUnknown
    }

    /// <summary>
    /// The description's first argument, where present, is a lowercase two-letter language code;
    /// the second and third name the Literals member used for the display text.
    /// </summary>
    public enum Languages
    {
        /// <summary>
        /// SystemLanguage is the only member without a language code and without a 16-pixel image;
        /// it carries only the generic 32-pixel flag.
        /// </summary>
        [ImageAttribute(Images32.FlagGeneric), Description(typeof(Literals), nameof(Literals.SystemLanguage)), UITranslationAvailable] SystemLanguage,
        [ImageAttribute(Images16.FlagSpain, Images32.FlagSpain), Description("es", typeof(Literals), nameof(Literals.Spanish)), UITranslationAvailable] Spanish,
        [ImageAttribute(Images16.FlagEngland, Images32.FlagEngland), Description("en", typeof(Literals), nameof(Literals.English)), UITranslationAvailable] English,
        [ImageAttribute(Images16.FlagCatalonia, Images32.FlagCatalonia), Description("ca", typeof(Literals), nameof(Literals.Catalan)), UITranslationAvailable] Catalan,
        [ImageAttribute(Images16.FlagPortugal, Images32.FlagPortugal), Description("pt", typeof(Literals), nameof(Literals.Portuguese)), UITranslationAvailable] Portuguese,
        [ImageAttribute(Images16.FlagGermany, Images32.FlagGermany), Description("de", typeof(Literals), nameof(Literals.German)), UITranslationAvailable] German,
        [ImageAttribute(Images16.FlagFrance, Images32.FlagFrance), Description("fr", typeof(Literals), nameof(Literals.French)), UITranslationAvailable] French,
        /// <summary>
        /// From Basque onward the members lack UITranslationAvailable, which only the seven members
        /// from SystemLanguage to French carry.
        /// </summary>
        [ImageAttribute(Images16.FlagBasque, Images32.FlagBasque), Description("eu", typeof(Literals), nameof(Literals.Basque))] Basque,
        [ImageAttribute(Images16.FlagArab, Images32.FlagArab), Description("ar", typeof(Literals), nameof(Literals.Arab))] Arab,
        [ImageAttribute(Images16.FlagItaly, Images32.FlagItaly), Description("it", typeof(Literals), nameof(Literals.Italian))] Italian,
        [ImageAttribute(Images16.FlagNorway, Images32.FlagNorway), Description("no", typeof(Literals), nameof(Literals.Norse))] Norse,
        [ImageAttribute(Images16.FlagRussia, Images32.FlagRussia), Description("ru", typeof(Literals), nameof(Literals.Russian))] Russian
    }

    /// <summary>
    /// Default has a description but no image. InfoFolder and InfoItem share the Information
    /// literal, and ObsoleteFolder and ObsoleteItem share Obsolete, so the description text alone
    /// does not identify the member.
    /// </summary>
    public enum ObjectNature
    {
        [Description(typeof(Language.Literals), nameof(Language.Literals._Default))] Default,

        [ImageAttribute(Images16.FolderAdd), Description(typeof(Language.Literals), nameof(Language.Literals.Multivalue))] MultiValuefolder,
        [ImageAttribute(Images16.FolderInfo), Description(typeof(Language.Literals), nameof(Language.Literals.Information))] InfoFolder,
        [ImageAttribute(Images16.FolderWarning), Description(typeof(Language.Literals), nameof(Language.Literals.Warning))] Warningfolder,
        [ImageAttribute(Images16.FolderNew), Description(typeof(Language.Literals), nameof(Language.Literals._New))] NewFolder,
        [ImageAttribute(Images16.FolderForbidden), Description(typeof(Language.Literals), nameof(Language.Literals.Obsolete))] ObsoleteFolder,

        [ImageAttribute(Images16.DimensionDate), Description(typeof(Language.Literals), nameof(Language.Literals._Date))] DateItem,
        [ImageAttribute(Images16.DimensionNumber), Description(typeof(Language.Literals), nameof(Language.Literals.Numerical))] NumericItem,
        [ImageAttribute(Images16.DimensionInfo), Description(typeof(Language.Literals), nameof(Language.Literals.Information))] InfoItem,
        [ImageAttribute(Images16.BallBlueOpacity), Description(typeof(Language.Literals), nameof(Language.Literals.Secondary))] SecondaryItem,
        [ImageAttribute(Images16.Link), Description(typeof(Language.Literals), nameof(Language.Literals.Hyperlink))] HiperlinkItem,
        [ImageAttribute(Images16.Forbidden), Description(typeof(Language.Literals), nameof(Language.Literals.Obsolete))] ObsoleteItem
    }

    /// <summary>
    /// Undefined is 0, so a state that was never assigned reads as Undefined rather than as any of
    /// the run states.
    /// </summary>
    public enum PanelState
    {
        Undefined,
        Pending,
        PendingSelection,
        Executing,
        Updated,
        UpdatedWithErrors,
        NoData
    }

    public enum InternalAttributeNames
    {
        ComponentName,
        /// <summary>
        /// Only KnockoutJS has a fixed description; ComponentName has none.
        /// </summary>
        [NonTranslatableDescription("knockoutjs")] KnockoutJS
    }

    public enum OrderMode
    {
        [Description(typeof(Language.Literals), nameof(Language.Literals.None))] None,
        /// <summary>
        /// None is implicitly 0, and the explicit 1 and 2 pin Asc and Desc to those values even if
        /// members are reordered.
        /// </summary>
        [Description(typeof(Language.Literals), nameof(Language.Literals.Ascending))] Asc = 1,
        [Description(typeof(Language.Literals), nameof(Language.Literals.Descending))] Desc = 2
    }

    public enum AcumulationMode
    {
        [Description(typeof(Language.Literals), nameof(Language.Literals.None) )] None,
        /// <summary>
        /// Quantity uses the same Accumulated literal as DistributionMode.Accumulated, so both show
        /// the same label.
        /// </summary>
        [Description(typeof(Language.Literals), nameof(Language.Literals.Accumulated))] Quantity
    }

    public enum PropagationMode
    {
        /// <summary>
        /// Default is 0, so an unset propagation mode reads as Default and not as None.
        /// </summary>
        [Description(typeof(Language.Literals), nameof(Language.Literals.DefaultValue))] Default,
        [Description(typeof(Language.Literals), nameof(Language.Literals.WithoutPropagation))] None,
        [Description(typeof(Language.Literals), nameof(Language.Literals.FromLeftToRight))] LeftToRight,
        [Description(typeof(Language.Literals), nameof(Language.Literals.PropagationToAllPanels))] Full
    }

    public enum DistributionMode
    {
        [Description(typeof(Language.Literals), nameof(Language.Literals.None))] None,
        [Description(typeof(Language.Literals), nameof(Language.Literals.Total))] Total,
        [Description(typeof(Language.Literals), nameof(Language.Literals.SelectedRows))] Selected,
        [Description(typeof(Language.Literals), nameof(Language.Literals.Accumulated))] Accumulated
    }

    public enum OperationsWithCustomName
    {
        #region operations with operand types known at parse and compilation time

        /// <summary>
        /// {0} and {1} stand for the operands; substituting x and y gives addition(x,y) for the
        /// pattern and x+y for the fixed description, and Year with d gives year(d).
        /// </summary>
        [Pattern("addition({0},{1})"), NonTranslatableDescription("{0}+{1}")] Addition,
        [Pattern("substraction({0},{1})"), NonTranslatableDescription("{0}-{1}")] Substraction,
        [Pattern("pctvariance({0},{1})"), Description(typeof(Literals), nameof(Literals.VarDotParameterVsParameter))] Variation,
        [Pattern("divide({0},{1})"), NonTranslatableDescription("{0}/{1}")] Divide,
        [Pattern("margin({0},{1})"), Description(typeof(Literals), nameof(Literals.Margin))] Margin,
        [Pattern("year({0})"), Description(typeof(Literals), nameof(Literals.YearOfParameter))] Year,
        [Pattern("month({0})"), Description(typeof(Literals), nameof(Literals.MonthOfParameter))] Month,
        /// <summary>
        /// CountDistinct and Count differ only by the DISTINCT keyword placed inside the
        /// parentheses.
        /// </summary>
        [Pattern("count(DISTINCT {0})"), Description(typeof(Literals), nameof(Literals.NumberOfParameter))] CountDistinct,
        [Pattern("count({0})"), Description(typeof(Literals), nameof(Literals.ParameterCount))] Count,

        #endregion

        #region operations with definition that is completed at execution time

        /// <summary>
        /// Each descending variant differs from its ascending partner only by DESC inside ORDER BY.
        /// All four ranking members share the description Ranking and both ABC members share ABC,
        /// so the description does not identify the member.
        /// </summary>
        [Pattern("pctrank(ORDER BY {0} DESC)"), NonTranslatableDescription("Ranking")] RankingPercentageDesc,
        [Pattern("pctrank(ORDER BY {0})"), NonTranslatableDescription("Ranking")] RankingPercentage,
        [Pattern("rank(ORDER BY {0} DESC)"), NonTranslatableDescription("Ranking")] RankingDesc,
        [Pattern("rank(ORDER BY {0})"), NonTranslatableDescription("Ranking")] Ranking,
        /// <summary>
        /// The ABC patterns nest quantile(3 ORDER BY ...) inside abc(...); the 3 is part of the
        /// pattern text, not an operand.
        /// </summary>
        [Pattern("abc(quantile(3 ORDER BY {0} DESC))"), NonTranslatableDescription("ABC")] RankingAbcDesc,
        [Pattern("abc(quantile(3 ORDER BY {0}))"), NonTranslatableDescription("ABC")] RankingAbc,
        /// <summary>
        /// In the running patterns {0} is the argument of the running function and {1} the ORDER BY
        /// expression. For example, AcumulatedSum with v and d gives runningsum(v ORDER BY d). All
        /// four share the ParameterAccumulated literal.
        /// </summary>
        [Pattern("runningpct({0} ORDER BY {1} DESC)"), Description(typeof(Language.Literals), nameof(Language.Literals.ParameterAccumulated))] AcumulatedSumPercentageDesc,
        [Pattern("runningpct({0} ORDER BY {1})"), Description(typeof(Language.Literals), nameof(Language.Literals.ParameterAccumulated))] AcumulatedSumPercentage,
        [Pattern("runningsum({0} ORDER BY {1} DESC)"), Description(typeof(Language.Literals), nameof(Language.Literals.ParameterAccumulated))] AcumulatedSumDesc,
        [Pattern("runningsum({0} ORDER BY {1})"), Description(typeof(Language.Literals), nameof(Language.Literals.ParameterAccumulated))] AcumulatedSum
        #endregion

    }

    public enum ProxyTypes
    {
        /// <summary>
        /// Auto is 0, so an unset proxy setting means automatic detection rather than no proxy.
        /// </summary>
        [Description(typeof(Language.Literals), nameof(Language.Literals.AutomaticDetection))] Auto,
        [Description(typeof(Language.Literals), nameof(Language.Literals.WithoutProxy))] None,
        [Description(typeof(Language.Literals), nameof(Language.Literals.WithProxy))] Proxy
    }

    public enum ParametersDataType
    {
        /// <summary>
        /// Numeric is 0 and therefore the default data type of an unset parameter.
        /// </summary>
        [Description(typeof(Language.Literals), nameof(Language.Literals.Numerical))] Numeric,
        [Description(typeof(Language.Literals), nameof(Language.Literals._String))] String,
        [Description(typeof(Language.Literals), nameof(Language.Literals._Date))] Date,
        [Description(typeof(Language.Literals), nameof(Language.Literals._Boolean))] Boolean,
        [Description(typeof(Language.Literals), nameof(Language.Literals.Formula))] Expression,
        [Description(typeof(Language.Literals), nameof(Language.Literals.BusinessItem))] BusinessItem
    }

    public enum PivotTableColumnTotalsLocation { Left, Right };
    /// <summary>
    /// Row totals have a third option, InRow, that column totals lack, so the two enums cannot be
    /// converted into each other by value.
    /// </summary>
    public enum PivotTableRowTotalsLocation { Top, Bottom, InRow };

    public enum MessageStyleEnum
    {
        /// <summary>
        /// Values are explicit, from 0 to 3, so they stay fixed if members are reordered.
        /// </summary>
        Important = 0,
        Informative = 1,
        Success = 2,
        Error = 3
    }

    public enum QuestionResult
    {
        Yes,
        No,
        Cancel
    }

    public enum OsPlatforms
    {
        /// <summary>
        /// Unknown is 0, so a platform that was never detected reads as Unknown rather than as
        /// Windows.
        /// </summary>
        Unknown,
        Windows,
        Linux,
        OSX
    }

    public enum RuntimeEnvironment
    {
        /// <summary>
        /// Production is 0, so an unset environment reads as Production.
        /// </summary>
        Production,
        Test,
        Development
    }

    public enum RegisteredServerType
    {
        Server,
        Location
    }

    public enum RegisteredServerItemKind
    {
        Report,
        Catalog
    }

    public enum SaveMode
    {
        Local,
        Server
    }

    public enum TableTotalSummaryLocation
    {
        /// <summary>
        /// None is 0, so an unset location means no summary row.
        /// </summary>
        None,
        Top,
        Bottom
    }

    public enum SqlServerVersions
    {
        /// <summary>
        /// The first three descriptions are LocalDB instance names. They are written as verbatim
        /// strings so the backslash stays a literal character. Other has no description.
        /// </summary>
        [NonTranslatableDescription(@"(localdb)\v11.0")] v11,
        [NonTranslatableDescription(@"(localdb)\v12.0")] v12,
        [NonTranslatableDescription(@"(localdb)\MSSQLLocalDB")] MSSQLLocalDB,
        Other
    }

    public enum ServerFilesDisplayMode
    {
        List,
        Tree
    }

    public enum SpecialColumnNames // debe coincidir con lo que está en el web js Ontology: OntologyColumnName
    {
        /// <summary>
        /// Each description is the exact column name, with the letter case kept as written: item
        /// and order are lowercase, Id and IdParent are not.
        /// </summary>
        [NonTranslatableDescription("item")] Item,
        [NonTranslatableDescription("order")] Order,
        [NonTranslatableDescription("Id")] Id,
        [NonTranslatableDescription("IdParent")] IdParent
    }

    /// <summary>
    /// None is 0, so unset content has no declared type rather than Plain.
    /// </summary>
    public enum TextContentType { None, Plain, HTML, Markdown }

    public enum StrikeoutTypes
    {
        /// <summary>
        /// None is 0 in both this enum and UnderlineTypes, so unset text decoration means none.
        /// </summary>
        None,
        Single,
        Double
    }

    public enum UnderlineTypes
    {
        None,
        Single,
        Double,
        LongDashed,
        Dotted,
        Dashed,
        DashDotted,
        DashDotDotted,
        ThickSingle,
        ThickDotted,
        ThickDashed,
        ThickDashDotted,
        ThickDashDotDotted,
        ThickLongDashed
    }

    public enum SchedulerRepresentationMode
    {
        /// <summary>
        /// SingleDate is 0 and the default representation.
        /// </summary>
        [Description(typeof(Literals), nameof(Literals.SingleDate))] SingleDate,
        [Description(typeof(Literals), nameof(Literals.StartAndEnd))] StartEnd,
        [Description(typeof(Literals), nameof(Literals.ResourcesAsColumns))] ResourcesAsColumns
    }

    public enum SchedulerViewType
    {
        /// <summary>
        /// Day is 0, so an unset view is the day view.
        /// </summary>
        [Description(typeof(Literals), nameof(Literals.Day))] Day,
        [Description(typeof(Literals), nameof(Literals.Week))] Week,
        [Description(typeof(Literals), nameof(Literals.Month))] Month,
        [Description(typeof(Literals), nameof(Literals.Workweek))] WorkWeek,
        [Description(typeof(Literals), nameof(Literals.Timeline))] Timeline,
        [Description(typeof(Literals), nameof(Literals.CompleteWeek))] FullWeek,
        [Description(typeof(Literals), nameof(Literals.Gantt))] GanttView,
        [Description(typeof(Literals), nameof(Literals.Calendars))] Calendarios
    }

    public enum PredicateEditView
    {
        /// <summary>
        /// Values are explicit, from 0 to 5, and Auto, as 0, is the default of the type.
        /// </summary>
        Auto = 0,
        SimpleSelection = 1,
        MultipleSelection = 2,
        AdvancedOperators = 3,
        Subquery = 4,
        AdvancedFormula = 5
    }

    public enum ScalarDataType
    {
        String,
        Number,
        Boolean,
        Date
    }

    /// <summary>
    /// None is 0, so no transformation applies by default.
    /// </summary>
    public enum DataTransformation { None, SmartNA, ZeroToNullIfNA }

    /// <summary>
    /// Twelve positions: each of the four sides alone, plus that side with one of its two corners,
    /// always listing the side first.
    /// </summary>
    public enum ItemFullPosition
    {
        Top,
        TopLeft,
        TopRight,
        Left,
        LeftTop,
        LeftBottom,
        Bottom,
        BottomLeft,
        BottomRight,
        Right,
        RightTop,
        RightBottom
    }

    /// <summary>
    /// Unlike ItemFullPosition, this enum has a Center member and no corner combinations.
    /// </summary>
    public enum ItemPosition
    {
        Left,
        Right,
        Top,
        Bottom,
        Center
    }

    public enum ItemPositionAlignment
    {
        Start,
        Center,
        End
    }

    public enum OutputFormats
    {
        /// <summary>
        /// None is 0, so an unset format is not Json.
        /// </summary>
        None,
        Json,
        Xml,
        Dataset
    }

    /// <summary>
    /// Undefined is 0 and the default. This enum's values do not line up with PanelType: Table is 1
    /// in both, but Bar is 2 here while Bars is 6 there, so casting between the two by number gives
    /// a wrong panel.
    /// </summary>
    public enum PanelSuperType
    {
        Undefined,
        Table,
        Bar,
        Area,
        Line,
        Pie,
        PointsXY,
        Gauge,
        Funnel,
        Stock,
        Map,
        Selector,
        Scheduler
    }

    /// <summary>
    /// Members are grouped by family in the same order as PanelSuperType, from tables through bars,
    /// areas, lines, pies, points, gauges, funnel, stock and maps to selector and scheduler,
    /// followed by TreeMap and one last entry.
    /// </summary>
    public enum PanelType
    {
        Undefined,
        Table,
        DynamicTable,
        PivotTable,
        HierarchicalTable,
        CardView,
        Bars,
        BarsStacked,
        BarsFullStacked,
        BarsHorizontal,
        BarsHorizontalStacked,
        BarsHorizontalFullStacked,
        Areas,
        AreasStacked,
        AreasFullStacked,
        AreasCorved,
        AreasCorvedStacked,
        AreasCorvedFullStacked,
        AreasStep,
        Line,
        LineCorved,
        LineStep,
        Pie,
        Donut,
        NestedDonut,
        PointsXY,
        Bubble,
        GaugeLeft,
        GaugeRight,
        GaugeSemiCircle,
        GaugeFullCircle,
        GaugeCar,
        Funnel,
        Stock,
        CandleStick,
        MapCircular,
        MapColorized,
        DateSelector,
        Scheduler,
        TreeMap,
        DispersionCronogramaMESYGantt
    }

    public enum RangeChartType
    {
        Line,
        Area,
        Bar
    }

    public static class Recientes
    {
        /// <summary>
        /// Binds to the shell function that adds a file to the system's recent-documents list,
        /// which exists only on Windows. The path is marshaled as an ANSI string, and with best-fit
        /// mapping off and ThrowOnUnmappableChar on, a character with no ANSI equivalent raises an
        /// exception instead of being silently replaced.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHAddToRecentDocs", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flags, [MarshalAs(UnmanagedType.LPStr)] string file);

        /// <summary>
        /// Path, 2, tells the shell that the argument is a path string, which fits the ANSI string
        /// marshaling above; Pidl, 1, would mean an item identifier list instead.
        /// </summary>
        [Flags]
        public enum ShellAddToRecentDocsFlags
        {
            Pidl = 1,
            Path = 2
        }
    }

    public enum ReleaseMode
    {
        /// <summary>
        /// None is described as Development, and Historic has no description.
        /// </summary>
        [NonTranslatableDescription("Development")] None,
        [NonTranslatableDescription("Standard Release")] Squirrel,
        [NonTranslatableDescription("MSI Release")] MSI,
        [NonTranslatableDescription("Nuget Release (for web apps)")] WebNuget,
        [NonTranslatableDescription("Nuget Release")] Nuget,
        Historic
    }

    public enum SchemaMode
    {
        /// <summary>
        /// OnlySchema is 0 and the default mode.
        /// </summary>
        OnlySchema,
        OnlyData,
        Both,
        IgnoreSchema,
        WriteSchema,
        TableSchemaWithoutResultColumn,
        TableDataOnly,
        AllColumns
    }

    public enum SheetFilterMode
    {
        Global,
        NotGlobal
    }

    public enum SiteTypes
    {
        /// <summary>
        /// Descriptions are mostly localized through Literals, but CDN and NuGetPackages use fixed
        /// texts that are never translated.
        /// </summary>
        [Description(typeof(Literals), nameof(Literals.BellaLinServer))] BellaLinServer,
        [Description(typeof(Literals), nameof(Literals.SydadexXmlSiteParenthesesDiscontinued))] SydadexXmlSite,
        [Description(typeof(Literals), nameof(Literals.SydadexWebServer))] SydadexWeb,
        [Description(typeof(Literals), nameof(Literals.SydadexApiServer))] JsonApi,
        [Description(typeof(Literals), nameof(Literals.WebSite))] Site,
        [NonTranslatableDescription("CDN")] CDN,
        [NonTranslatableDescription("NuGet")] NuGetPackages,
        [Description(typeof(Literals), nameof(Literals.Other))] Other
    }

    /// <summary>
    /// Internal, so visible only inside this assembly; None is 0 and the default.
    /// </summary>
    internal enum TransformationTypes
    {
        None,
        Replace,
        ReplaceChildren,
        AddAfter,
        AddBefore,
        Add,
        AddIntermediate,
        AddParent,
        Remove,
        AddClass,
        MoveUp
    }

}
