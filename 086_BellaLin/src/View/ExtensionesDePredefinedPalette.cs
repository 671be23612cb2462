/*
 * Maps a predefined palette to the chart palette enum value whose display text equals the
 * palette's name, skipping the Default value.
 */
using ValmeZo;
using DorsaVel;
using DevExpress.Xpf.Charts;
using System.Linq;

namespace BellaLin.View
{
    internal static class ExtensionesDePredefinedPalette
    {
        public static ChartPalette ChartPalete(this PredefinedPalette palette)
        {
            var chartPalettes = EnumItem<ChartPalette>.GetValues().Where(cp => cp.Value != ChartPalette.Default && cp.Display.Equals(palette.PaletteName));
            // When no display text matches, the result is default(ChartPalette).
            return chartPalettes.Select(cp => cp.Value).FirstOrDefault();
        }
    }
}
