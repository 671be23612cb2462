/*
 * Public option enums for diagram export covering scaling, lane direction, page orientation and
 * page size, each member with an explicit integer value.
 */
namespace IxvoTran.Diagramming.Export

{

    public enum AutoScale

    {

        None = 0,

        FitToPage = 1,

        FitToPageNoUpScale = 2,

        FitToWidth = 3

    }



    public enum ExportLanes

    {

        None = 0,

        Horizontal = 1,

        Vertical = 2

    }



    public enum PageOrientation

    {

        Portrait = 0,

        Landscape = 1,

        Auto = 2

    }



    public enum PageSize

    {

        Letter = 0,

        Note = 1,

        Legal = 2,

        A0 = 3,

        A1 = 4,

        A2 = 5,

        A3 = 6,

        A4 = 7,

        A5 = 8,

        A6 = 9,

        B0 = 10,

        B1 = 11,

        B2 = 12,

        B3 = 13,

        B4 = 14,

        B5 = 15,

        /// <summary>
        /// Unlike the other members, DiagramSize names no standard paper format.
        /// </summary>
        DiagramSize = 16

    }

}
