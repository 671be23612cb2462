/*
 * Maps Images16, Images24 and Images32 enum values to image sources, with one switch per enum.
 * Most entries load an application resource through Recursos.BitmapImage from a folder named after
 * the icon size. Most chart icons come from DXFunctions.CargarImagenDevExpress under "chart", and
 * the loading spinner comes from ImagenesAnimadas.LoadingAnimado. Any value without a case yields
 * null, so callers must allow for a missing image. ToBitmapImage narrows the Images16 result to a
 * BitmapImage.
 */
using System.Windows.Media;
using Image = System.Windows.Controls.Image;
using System.Windows.Media.Imaging;
using ValmeZo;
using DorsaVel.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel
{
    public static class ExtensionesDeImages
    {

        /// <summary>
        /// The as cast gives null instead of throwing when the Images16 result is not a
        /// BitmapImage, and it also passes through the null of unlisted values. A null return
        /// therefore cannot tell those two cases apart.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage ToBitmapImage(this Images16 img) => img.ToImageSource() as System.Windows.Media.Imaging.BitmapImage;

        /// <summary>
        /// Each case returns straight out of the switch, so case order does not matter and no value
        /// can reach two loaders.
        /// </summary>
        public static ImageSource ToImageSource(this Images16 img)
        {

            switch (img)
            {
                // Folder loads the plain folder.png. The Folder* values below use sibling files in
                // the same 16x16 folder that differ only by suffix.
                case Images16.Folder:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder.png");
                    }

                case Images16.FolderAdd:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder_add.png");
                    }

                case Images16.FolderInfo:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder_information.png");
                    }

                case Images16.FolderWarning:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder_warning.png");
                    }

                case Images16.FolderNew:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder_new.png");
                    }

                case Images16.FolderForbidden:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/folder_forbidden.png");
                    }

                // Folder_Started breaks the folder_* naming and loads book_open.png, so renaming
                // the folder files does not affect this entry.
                case Images16.Folder_Started:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/book_open.png");
                    }

                case Images16.DimensionDate:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/dimension_date.png");
                    }

                case Images16.DimensionNumber:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/dimension_number.png");
                    }

                // Info loads information2.png, not information.png. The suffix is part of the
                // resource name and must match the file exactly.
                case Images16.Info:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/information2.png");
                    }

                // BulletBall and BulletSquare point at colored variants, blue with opacity and
                // yellow, that are fixed in the file names rather than applied in code.
                case Images16.BulletBall:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/bullet_ball_blue_opacity.png");
                    }

                case Images16.BulletSquare:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/bullet_square_yellow.png");
                    }

                case Images16.Link:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/link.png");
                    }

                case Images16.Forbidden:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/forbidden.png");
                    }

                // Server and ServerUnknown, like Aws and GitHub below, also have 32x32 files in
                // the Images32 switch. An icon added at one size needs its own case in the other
                // switch.
                case Images16.Server:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/server.png");
                    }

                case Images16.ServerUnknown:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/server_unknown.png");
                    }

                case Images16.Aws:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/amazon_s3.png");
                    }

                case Images16.GitHub:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/github.png");
                    }

                // Config and Versions load gear.png and branch.png, so the file name does not
                // follow the enum name here.
                case Images16.Config:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/gear.png");
                    }

                case Images16.Versions:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/branch.png");
                    }

                case Images16.Package:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/package.png");
                    }

                // Document and DocumentChart differ only by file suffix. The Images32 switch has
                // DocumentChart but no Document case.
                case Images16.Document:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/document.png");
                    }

                case Images16.DocumentChart:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/document_chart.png");
                    }

                case Images16.Flash:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/flash.png");
                    }

                // Database loads data.png. Database_View, just below, is the one GIF among the
                // database entries; the others are PNG files.
                case Images16.Database:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/data.png");
                    }

                case Images16.Database_View:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/icon_databaseview.gif");
                    }

                // Database_SQL and Database_Selection use table_* files, while Database uses
                // data.png.
                case Images16.Database_SQL:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/table_sql.png");
                    }

                case Images16.Database_Selection:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/table_selection_all.png");
                    }

                case Images16.Formula:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/calculator.png");
                    }

                // Flag entries load files named by country or region. All eleven also appear in
                // the Images32 switch, which adds Generic_Flag.
                case Images16.Bandera_Inglesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/United_Kingdom.png");
                    }

                case Images16.Bandera_Francesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/France.png");
                    }

                case Images16.Bandera_Alemana:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Germany.png");
                    }

                case Images16.Bandera_Portuguesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Portugal.png");
                    }

                case Images16.Bandera_Espanola:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Spain.png");
                    }

                case Images16.Bandera_Catalana:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Catalonia.png");
                    }

                case Images16.Bandera_Vasca:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Basque_Country.png");
                    }

                case Images16.Bandera_Italiana:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Italy.png");
                    }

                case Images16.Bandera_Arabe:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Arab_League.png");
                    }

                case Images16.Bandera_Noruega:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Norway.png");
                    }

                case Images16.Bandera_Rusa:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/Russian_Federation.png");
                    }

                // Chart icons come from DXFunctions.CargarImagenDevExpress, given the folder
                // "chart" and a file name with the _16x16 suffix. The Images32 switch passes the
                // same names with _32x32.
                case Images16.Dx_Grafico_Barras:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Bar_16x16.png");
                    }

                case Images16.Dx_Grafico_BarrasApiladas:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedBar_16x16.png");
                    }

                case Images16.Dx_Grafico_BarrasApiladas100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedBar_16x16.png");
                    }

                // The three horizontal bar variants break the pattern. They load application
                // resources from the 16x16 folder instead of using the DevExpress loader, though
                // their file names keep the _16x16 suffix.
                case Images16.Dx_Grafico_BarrasHorizontales:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/BarHorizontal_16x16.png");
                    }

                case Images16.Dx_Grafico_BarrasApiladasHorizontales:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/StackedBarHorizontal_16x16.png");
                    }

                case Images16.Dx_Grafico_BarrasApiladasHorizontales100:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/FullStackedBarHorizontal_16x16.png");
                    }

                // From here the chart cases go back to the DevExpress loader, each enum name
                // mapped to a file name in the code, such as Tarta to Pie and Burbuja to Bubble.
                case Images16.Dx_Grafico_Lineas:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Line_16x16.png");
                    }

                case Images16.Dx_Grafico_Spline:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Spline_16x16.png");
                    }

                case Images16.Dx_Grafico_Area:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Area_16x16.png");
                    }

                // The spline area files are SplineArea, StackedSplineArea and
                // FullStackedSplineArea, so Spline comes before Area in the file name while the
                // enum names put Area first.
                case Images16.Dx_Grafico_AreaSpline:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "SplineArea_16x16.png");
                    }

                case Images16.Dx_Grafico_AreaApilada:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedArea_16x16.png");
                    }

                case Images16.Dx_Grafico_AreaSplineApilada:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedSplineArea_16x16.png");
                    }

                // The 100 suffix on an enum name matches the FullStacked prefix on its file name,
                // for both bars and areas.
                case Images16.Dx_Grafico_AreaApilada100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedArea_16x16.png");
                    }

                case Images16.Dx_Grafico_AreaSplineApilada100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedSplineArea_16x16.png");
                    }

                case Images16.Dx_Grafico_Tarta:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Pie_16x16.png");
                    }

                // TartaDonut loads PieStyleDonut_16x16.png rather than a file named after the
                // enum.
                case Images16.Dx_Grafico_TartaDonut:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "PieStyleDonut_16x16.png");
                    }

                case Images16.Dx_Grafico_Puntos:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Point_16x16.png");
                    }

                case Images16.Dx_Grafico_Burbuja:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Bubble_16x16.png");
                    }

                // Check, Loading, Loading_Red and Delete also have cases in the Images24 switch.
                case Images16.Check:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/check.png");
                    }

                // Loading is the only Images16 case not produced by a loader call. It returns
                // ImagenesAnimadas.LoadingAnimado, as Images24.Loading also does.
                case Images16.Loading:
                    {
                        return ImagenesAnimadas.LoadingAnimado;
                    }

                // Loading_Red loads loading_red.gif from the img root rather than a size folder,
                // so the Images16 and Images24 entries point at the same file.
                case Images16.Loading_Red:
                    {
                        return Recursos.BitmapImage("/Resources/img/loading_red.gif");
                    }

                case Images16.Delete:
                    {
                        return Recursos.BitmapImage("/Resources/img/16x16/delete.png");
                    }

                // Any Images16 value without a case falls through to null rather than throwing,
                // and a new value behaves this way until a case is written for it.
                default:
                    {
                        return null;
                    }
            }
        }


        /// <summary>
        /// Unlike the other two overloads, this one is typed to return BitmapImage, so every case,
        /// including ImagenesAnimadas.LoadingAnimado, must yield a value assignable to BitmapImage.
        /// </summary>
        public static BitmapImage ToImageSource(this Images24 img)
        {

            switch (img)
            {
                // Clock has a case only in this switch.
                case Images24.Clock:
                    {
                        return Recursos.BitmapImage("/Resources/img/24x24/clock.png");
                    }

                // Check and Delete load 24x24 files whose names match their 16x16 counterparts.
                case Images24.Check:
                    {
                        return Recursos.BitmapImage("/Resources/img/24x24/check.png");
                    }

                case Images24.Loading:
                    {
                        return ImagenesAnimadas.LoadingAnimado;
                    }

                case Images24.Loading_Red:
                    {
                        return Recursos.BitmapImage("/Resources/img/loading_red.gif");
                    }

                case Images24.Delete:
                    {
                        return Recursos.BitmapImage("/Resources/img/24x24/delete.png");
                    }

                // Only five values are handled here; any other Images24 value returns null.
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// This switch covers a different set from Images16. Worker and Generic_Flag have cases
        /// only here, while the Folder* variants other than Folder, the database icons and the
        /// check, loading and delete icons have none.
        /// </summary>
        public static ImageSource ToImageSource(this Images32 img)
        {

            switch (img)
            {
                // Non-chart entries load from the 32x32 folder using the same base file names as
                // their 16x16 counterparts, so an icon needs both files to work at both sizes.
                case Images32.Folder:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/folder.png");
                    }

                case Images32.Server:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/server.png");
                    }

                case Images32.ServerUnknown:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/server_unknown.png");
                    }

                case Images32.Aws:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/amazon_s3.png");
                    }

                case Images32.GitHub:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/github.png");
                    }

                case Images32.Worker:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/worker.png");
                    }

                case Images32.DocumentChart:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/document_chart.png");
                    }

                case Images32.Generic_Flag:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/flag_generic.png");
                    }

                case Images32.Bandera_Inglesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/United_Kingdom.png");
                    }

                case Images32.Bandera_Francesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/France.png");
                    }

                case Images32.Bandera_Alemana:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Germany.png");
                    }

                case Images32.Bandera_Portuguesa:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Portugal.png");
                    }

                case Images32.Bandera_Espanola:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Spain.png");
                    }

                case Images32.Bandera_Catalana:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Catalonia.png");
                    }

                case Images32.Bandera_Vasca:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Basque_Country.png");
                    }

                case Images32.Bandera_Italiana:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Italy.png");
                    }

                case Images32.Bandera_Arabe:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Arab_League.png");
                    }

                case Images32.Bandera_Noruega:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Norway.png");
                    }

                case Images32.Bandera_Rusa:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/Russian_Federation.png");
                    }

                // The chart entries mirror the Images16 switch case for case. They swap the _16x16
                // suffix for _32x32 and keep the same split between the DevExpress loader and
                // local files.
                case Images32.Dx_Grafico_Barras:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Bar_32x32.png");
                    }

                case Images32.Dx_Grafico_BarrasApiladas:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedBar_32x32.png");
                    }

                case Images32.Dx_Grafico_BarrasApiladas100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedBar_32x32.png");
                    }

                // As in Images16, the three horizontal bar icons come from local 32x32 resources,
                // not from the DevExpress loader.
                case Images32.Dx_Grafico_BarrasHorizontales:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/BarHorizontal_32x32.png");
                    }

                case Images32.Dx_Grafico_BarrasApiladasHorizontales:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/StackedBarHorizontal_32x32.png");
                    }

                case Images32.Dx_Grafico_BarrasApiladasHorizontales100:
                    {
                        return Recursos.BitmapImage("/Resources/img/32x32/FullStackedBarHorizontal_32x32.png");
                    }

                case Images32.Dx_Grafico_Lineas:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Line_32x32.png");
                    }

                case Images32.Dx_Grafico_Spline:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Spline_32x32.png");
                    }

                case Images32.Dx_Grafico_Area:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Area_32x32.png");
                    }

                case Images32.Dx_Grafico_AreaSpline:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "SplineArea_32x32.png");
                    }

                case Images32.Dx_Grafico_AreaApilada:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedArea_32x32.png");
                    }

                case Images32.Dx_Grafico_AreaSplineApilada:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "StackedSplineArea_32x32.png");
                    }

                case Images32.Dx_Grafico_AreaApilada100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedArea_32x32.png");
                    }

                case Images32.Dx_Grafico_AreaSplineApilada100:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "FullStackedSplineArea_32x32.png");
                    }

                case Images32.Dx_Grafico_Tarta:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Pie_32x32.png");
                    }

                case Images32.Dx_Grafico_TartaDonut:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "PieStyleDonut_32x32.png");
                    }

                case Images32.Dx_Grafico_Puntos:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Point_32x32.png");
                    }

                case Images32.Dx_Grafico_Burbuja:
                    {
                        return DXFunctions.CargarImagenDevExpress("chart", "Bubble_32x32.png");
                    }

                // An Images32 value without a case returns null, so an icon shown at 32 pixels
                // needs its own case here even when the 16-pixel switch has one.
                default:
                    {
                        return null;
                    }
            }
        }

    }
}
