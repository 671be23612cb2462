/*
 * Converts pivot table totals placement values into DevExpress pivot grid field totals locations,
 * one method for rows and one for columns. Rows map Top to Near, Bottom to Far and InRow to Tree,
 * and columns map Left to Near and Right to Far. Any value with no mapping throws
 * ArgumentOutOfRangeException naming the location parameter, so callers get no silent fallback.
 */
using ValmeZo;
using DevExpress.Xpf.PivotGrid;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin
{
    [StandardModule]
    public sealed class ExtensionesDePivotTableTotalsLocation
    {
        /// <summary>
        /// Translates a row totals placement through a switch into the local c, which is returned
        /// after the switch; for example, Bottom yields Far.
        /// </summary>
        public static FieldRowTotalsLocation ToFieldRowTotalsLocation(PivotTableRowTotalsLocation location)
        {
            FieldRowTotalsLocation c;
            PivotTableRowTotalsLocation d = location;
            switch (d)
            {
                case PivotTableRowTotalsLocation.Top:
                    {
                        c = FieldRowTotalsLocation.Near;
                        break;
                    }

                case PivotTableRowTotalsLocation.Bottom:
                    {
                        c = FieldRowTotalsLocation.Far;
                        break;
                    }

                // InRow is the only row value that maps to Tree, the option that places totals
                // within the hierarchy rather than before or after it.
                case PivotTableRowTotalsLocation.InRow:
                    {
                        c = FieldRowTotalsLocation.Tree;
                        break;
                    }

                // Values outside the three listed members, such as an integer cast to the enum,
                // reach here and throw.
                default:
                    {
                        throw new System.ArgumentOutOfRangeException(nameof(location));
                    }
            }

            return c;
        }

        /// <summary>
        /// Left and Right are listed here, and any other column value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static FieldColumnTotalsLocation ToFieldColumnTotalsLocation(PivotTableColumnTotalsLocation location)
        {
            FieldColumnTotalsLocation c;
            PivotTableColumnTotalsLocation d = location;
            switch (d)
            {
                case PivotTableColumnTotalsLocation.Left:
                    {
                        c = FieldColumnTotalsLocation.Near;
                        break;
                    }

                case PivotTableColumnTotalsLocation.Right:
                    {
                        c = FieldColumnTotalsLocation.Far;
                        break;
                    }

                default:
                    {
                        throw new System.ArgumentOutOfRangeException(nameof(location));
                    }
            }

            return c;
        }
    }
}
