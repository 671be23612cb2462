using ValmeZo.Language;
using Sydadex.Sql;
using System;

namespace ValmeZo
{
    /// <summary>
    /// Each member carries a display name and a file filter. Several patterns are joined with "|",
    /// so EtlFiles matches six extensions.
    /// </summary>
    public enum FileExtensions
    {
        /// <summary>
        /// Sydadex SQL file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "SqlFiles" , "*.sql" )]
        sql,
        /// <summary>
        /// Sydadex SQL temporary file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "TmpFiles", "*.sql.tmp")]
        tmp,

        /// <summary>
        /// Sydadex Batch file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "BatchFiles", "*.batch.sql")]
        batch,
        /// <summary>
        /// Sydadex Schedule file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "ScheduleFiles", "*.schedule.sql")]
        schedule,

        /// <summary>
        /// ETL file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "EtlFiles", "*.sql|*.cxml|*.metadata|*.job|*.wf|*.md")]
        EtlFiles,
        /// <summary>
        /// Uses a fixed display name instead of a Literals key. Its *.md pattern overlaps with md
        /// and EtlFiles.
        /// </summary>
        [ExtensionDescription("Sydadex Pad", "*.md|*.css|*.js")]
        PadFiles,

        /// <summary>
        /// exe file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "ExecutableFiles", "*.exe")]
        exe,

        /// <summary>
        /// html file format extension.
        /// </summary>
        [ExtensionDescription("HTML", "*.html|*.htm")]
        html,

        /// <summary>
        /// Sydadex Action files before, during o after result information.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "Action", "*.action.sql")]
        action,

        /// <summary>
        /// Markdown files.
        /// </summary>
        [ExtensionDescription("Markdown", "*.md|*.markdown")]
        md,

        /// <summary>
        /// PDF Document
        /// </summary>
        [ExtensionDescription("PDF", "*.pdf")]
        pdf,

        /// <summary>
        /// Sydadex ETL project file.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "SydadexEtlProject", "*.etlproj")]
        etlproj,

        /// <summary>
        /// Sydadex configuration file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "Configuration", "*.config")]
        config,

        /// <summary>
        /// Also matches *.csv, so a csv file fits both txt and csv.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "TextFile", "*.txt|*.csv")]
        txt,

        /// <summary>
        /// Sydadex Metadata file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "Catalog", "*.metadata")]
        metadata,

        /// <summary>
        /// Sydadex Report  file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "Report", "*.rep")]
        rep,
        
        /// <summary>
        /// Sydadex Web Report file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "WebReport", "*.report")]
        WebReport,

        /// <summary>
        /// Sydadex cshtml file format extension.
        /// </summary>
        [ExtensionDescription("CSHTML", "*.cshtml")]
        cshtml,

        /// <summary>
        /// XML file format extension.
        /// </summary>
        [ExtensionDescription("XML", "*.xml")]
        xml,

        /// <summary>
        /// JSON file format extension.
        /// </summary>
        [ExtensionDescription("JSON", "*.json")]
        json,

        /// <summary>
        /// Sydadex XML extension.
        /// </summary>
        [ExtensionDescription("CXML", "*.cxml")]
        cxml,

        /// <summary>
        /// Sydadex User Data file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "UserData", "*.userdata")]
        userdata,

        /// <summary>
        /// Word document extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "RtfFormat", "*.rtf")]
        rtf,

        /// <summary>
        /// image files extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals),"ImageFiles", "*.png|*.jpeg|*.jpg|*.jpe|*.bmp|*.tiff|*.tif|*.emf")]
        ImageFiles,

        /// <summary>
        /// image file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals),"PngImage", "*.png")]
        png,

        /// <summary>
        /// image file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals),"JpegImage" , "*.jpeg|*.jpg|*.jpe")]
        jpeg,

        /// <summary>
        /// image file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals),"BmpImage", "*.bmp")]
        bmp,

        /// <summary>
        /// image file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "TIFFImage", "*.tiff|*.tif")]
        tiff,

        /// <summary>
        /// image file format extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "EmfImage","*.emf" )]
        emf,

        /// <summary>
        /// Sydadex Job file.
        /// </summary>
        [ExtensionDescription(typeof(Literals),"Job" , "*.job" )]
        job,

        /// <summary>
        /// Sydadex Workflow file extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "Flujos de carga", "*.wf")]
        wf,

        /// <summary>
        /// Sydadex Workflow file extension.
        /// </summary>
        [ExtensionDescription("Endpoint", "*.endpoint")]
        endpoint,

        /// <summary>
        /// Sydadex cube file extension
        /// </summary>
        [ExtensionDescription(typeof(Literals), "LocalCube", "*.cube")]
        cube,
        
        /// <summary>
        /// Zip extension. A compressed folders
        /// </summary>
        [ExtensionDescription("Zip", "*.zip|*.zipx")]
        zip,

        [ExtensionDescription("Zip", "*.zip")]
        ExcelZIP,

        /// <summary>
        /// Backup file extension
        /// </summary>
        [ExtensionDescription("Backup", "*.bak")]
        bak,

        /// <summary>
        /// Fixed display name; only the .xlsx form is matched.
        /// </summary>
        [ExtensionDescription("Microsoft Excel", "*.xlsx")]
        xlsx,
        /// <summary>
        /// Overlaps with txt, which also lists *.csv.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "CsvFiles", "*.csv")]
        csv,
        [ExtensionDescription("ShapeFiles", "*.shp")]
        shp,
        [ExtensionDescription(typeof(Literals), "XpsFiles", "*.xps")]
        xps,
        [ExtensionDescription(typeof(Literals), "TestsResults", "*.trx")]
        trx,
        /// <summary>
        /// Printable report output with the .prn extension.
        /// </summary>
        [ExtensionDescription(typeof(Literals), "PrintableReport", "*.prn")]
        prn,

        /// <summary>
        /// The descriptions from here on are fixed text, not localized keys.
        /// </summary>
        [ExtensionDescription("Nuget Package", "*.nupkg")]
        nupkg,
        [ExtensionDescription("TypeScript", "*.ts")]
        ts,
        [ExtensionDescription("C#", "*.cs")]
        cs,
        /// <summary>
        /// Script and source extensions follow; each matches a single pattern.
        /// </summary>
        [ExtensionDescription("Visual Basic", "*.vb")]
        vb ,
        [ExtensionDescription("Command", "*.cmd")]
        cmd ,
        [ExtensionDescription("Batch", "*.bat")]
        bat ,

        /// <summary>
        /// All files *.*
        /// </summary>
        /// <summary>
        /// The configuration files at a site's root.
        /// </summary>
        [ExtensionDescription("Root", "*.config")]
        Root,
        /// <summary>
        /// The views of an ASP.NET MVC site.
        /// </summary>
        [ExtensionDescription("ASP.NET MVC", "*.cshtml")]
        ASPNetMVC,
        /// <summary>
        /// The pages of a Sydadex web site.
        /// </summary>
        [ExtensionDescription("Sydadex Pages", "*.report|*.md")]
        SydadexPages2020,

        [ExtensionDescription(typeof(Literals),"All" , "*.*" )]
        all,
        /// <summary>
        /// Unknown txt files
        /// </summary>
        Unknown
    }
}
