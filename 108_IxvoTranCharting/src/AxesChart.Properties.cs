/*
 * Holds the settings of a chart drawn on axes: pens, brushes, data and label lists, grid and axis
 * settings, 3D and layout values. Most public properties forward to an internal or private
 * resolver or straight to a backing field. Pen and brush resolvers return the local field when it
 * passes its test (YO for pens, Chart.BrushIsEmpty for brushes), otherwise the matching value from
 * KB when KB is not null, and otherwise a default. Collection setters call helper methods around
 * the assignment and set a flag recording whether the new collection had items. That flag steers
 * the fallback and answers the designer's ShouldSerialize query, and Reset restores an empty
 * collection. Clone builds on base.Clone and copies across only the settings that hold local
 * values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Base class for all charts which are rendered on a coordinate system.
    /// </summary>
    public abstract partial class AxesChart : Chart
    {
        /// <summary>
        /// Public face of axisPen: reading it gives the resolved pen, not the raw GC field, so a
        /// chart with no pen of its own still reports the pen it will draw with.
        /// </summary>
        public IxvoTran.Drawing.Pen AxisPen
        {
            get
            {
                return axisPen;
            }
            set
            {
                axisPen = value;
            }
        }

        /// <summary>
        /// Resolution order: GC when YO(GC) is false, then KB.AxisPen when KB is not null and that
        /// pen is not Chart.EmptyPen, and last a black pen. The setter stores the value in GC
        /// without checks.
        /// </summary>
        internal IxvoTran.Drawing.Pen axisPen
        {
            get
            {
                if (!YO(GC))
                    return GC;
                if (KB != null && KB.AxisPen != Chart.EmptyPen)
                    return KB.AxisPen;

                // A new black pen is built on every read that reaches this line, so two such reads
                // give two different instances.
                return new IxvoTran.Drawing.Pen(Color.Black);
            }
            set
            {
                GC = value;
            }
        }

        /// <summary>
        /// Follows the designer's ShouldSerializeX convention. It is true exactly when YO(GC) is
        /// false, which is the case where the getter takes its first branch, so a pen inherited
        /// from KB or the black default is not written out.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeAxisPen()
        {
            return YO(GC) ? false : true;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetAxisPen()
        {
            // Writing Chart.EmptyPen into GC clears the local pen, and reads then fall through to
            // KB or the default.
            GC = Chart.EmptyPen;
        }

        public IxvoTran.Drawing.Pen PlotAreaOutlinePen
        {
            get
            {
                return plotAreaOutlinePen;
            }
            set
            {
                plotAreaOutlinePen = value;
            }
        }

        /// <summary>
        /// Same resolution order as axisPen, but it ends in null instead of a default pen, so any
        /// code drawing the plot-area outline must handle null.
        /// </summary>
        internal IxvoTran.Drawing.Pen plotAreaOutlinePen
        {
            get
            {
                if (!YO(KF))
                    return KF;
                if (KB != null && KB.PlotAreaOutlinePen != Chart.EmptyPen)
                    return KB.PlotAreaOutlinePen;

                return null;
            }
            set
            {
                KF = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializePlotAreaOutlinePen()
        {
            // Mirrors the getter's first test: only a local outline pen in KF counts as a value to
            // serialize.
            return YO(KF) ? false : true;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetPlotAreaOutlinePen()
        {
            KF = Chart.EmptyPen;
        }

        public IxvoTran.Drawing.Pen GridPen
        {
            get
            {
                return gridPen;
            }
            set
            {
                gridPen = value;
            }
        }

        /// <summary>
        /// Private resolver with the same order as plotAreaOutlinePen: MC, then KB.GridPen, then
        /// null when neither applies.
        /// </summary>
        private IxvoTran.Drawing.Pen gridPen
        {
            get
            {
                if (!YO(MC))
                    return MC;
                else if (KB != null && KB.GridPen != Chart.EmptyPen)
                    return KB.GridPen;

                return null;
            }
            set
            {
                MC = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeGridPen()
        {
            return YO(MC) ? false : true;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetGridPen()
        {
            MC = Chart.EmptyPen;
        }

        public IxvoTran.Drawing.Brush AxisShadowBrush
        {
            get
            {
                return axisShadowBrush;
            }
            set
            {
                axisShadowBrush = value;
            }
        }

        /// <summary>
        /// Same scheme for brushes, using Chart.BrushIsEmpty on XE and comparing KB's brush against
        /// Chart.EmptyBrush.
        /// </summary>
        internal IxvoTran.Drawing.Brush axisShadowBrush
        {
            get
            {
                if (!Chart.BrushIsEmpty(XE))
                    return XE;
                else if (KB != null && KB.AxisShadowBrush != Chart.EmptyBrush)
                    return KB.AxisShadowBrush;

                // Default shadow is black with alpha 100 out of 255, about 39% opaque. A new brush
                // is created on each read that reaches here.
                return new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));
            }
            set
            {
                XE = value;
            }
        }

        public IxvoTran.Drawing.Brush PlotAreaBrush
        {
            get
            {
                return plotAreaBrush;
            }
            set
            {
                plotAreaBrush = value;
            }
        }

        /// <summary>
        /// Resolves YE, then KB.PlotAreaBrush, then null. Unlike the shadow brush there is no
        /// built-in default, so callers get null when neither is set.
        /// </summary>
        internal IxvoTran.Drawing.Brush plotAreaBrush
        {
            get
            {
                if (!Chart.BrushIsEmpty(YE))
                    return YE;
                else if (KB != null && KB.PlotAreaBrush != Chart.EmptyBrush)
                    return KB.PlotAreaBrush;

                return null;
            }
            set
            {
                YE = value;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeAxisShadowBrush()
        {
            // Uses the same Chart.BrushIsEmpty test as the getter's first branch, so only a local
            // XE is serialized.
            return Chart.BrushIsEmpty(XE) ? false : true;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetAxisShadowBrush()
        {
            // After this reset, axisShadowBrush resolves to KB's brush or the semi-transparent
            // black default.
            XE = Chart.EmptyBrush;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializePlotAreaBrush()
        {
            // True only while YE holds a brush of its own, so a brush taken from KB is never
            // serialized here.
            return Chart.BrushIsEmpty(YE) ? false : true;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetPlotAreaBrush()
        {
            YE = Chart.EmptyBrush;
        }

        public bool SortColor
        {
            get
            {
                return AG;
            }
            set
            {
                AG = value;
            }
        }

        /// <summary>
        /// These float properties store whatever is assigned, with no range check: a negative or
        /// zero DistBtwSeries, Depth3D or Offset3D is kept as given.
        /// </summary>
        public float DistBtwSeries
        {
            get
            {
                return UE;
            }
            set
            {
                UE = value;
            }
        }

        public float Depth3D
        {
            get
            {
                return WF;
            }
            set
            {
                WF = value;
            }
        }

        public float Offset3D
        {
            get
            {
                return WE;
            }
            set
            {
                WE = value;
            }
        }

        /// <summary>
        /// Internal flags with plain getters and setters. Anything beyond storing the bool happens
        /// elsewhere.
        /// </summary>
        internal bool ScrollMode
        {
            get
            {
                return DE;
            }
            set
            {
                DE = value;
            }
        }
        internal bool ZoomMode
        {
            get
            {
                return JG;
            }
            set
            {
                JG = value;
            }
        }

        /// <summary>
        /// The setter stores the result of global::A.OD.J(value), not value itself, and the getter
        /// returns that stored result.
        /// </summary>
        public System.Collections.IList Y2Data
        {
            get
            {
                return AE;
            }
            set
            {
                AE = global::A.OD.J(value);
            }
        }

        /// <summary>
        /// XLabels, YLabels and Y2Labels go through global::A.OD.J, while the grid point and grid
        /// label lists further down go through global::A.OD.K.
        /// </summary>
        public System.Collections.IList XLabels
        {
            get
            {
                return RD;
            }
            set
            {
                RD = global::A.OD.J(value);
            }
        }

        public System.Collections.IList YLabels
        {
            get
            {
                return TD;
            }
            set
            {
                TD = global::A.OD.J(value);
            }
        }

        public System.Collections.IList Y2Labels
        {
            get
            {
                return VD;
            }
            set
            {
                VD = global::A.OD.J(value);
            }
        }

        public float Offset
        {
            get
            {
                return XF;
            }
            set
            {
                XF = value;
            }
        }

        /// <summary>
        /// The setter writes the same value to both HE and YF, but the getter reports only YF.
        /// </summary>
        public bool Horizontal
        {
            get
            {
                return YF;
            }
            set
            {
                HE = value;
                YF = value;
            }
        }

        /// <summary>
        /// Neither index is validated or checked against the other, so a start greater than the end
        /// is stored as given.
        /// </summary>
        public int StartDataIndex
        {
            get
            {
                return BE;
            }
            set
            {
                BE = value;
            }
        }
        public int EndDataIndex
        {
            get
            {
                return CE;
            }
            set
            {
                CE = value;
            }
        }

        /// <summary>
        /// Stored through global::A.OD.K. Clone reads HF.Count, so HF must be non-null by the time
        /// Clone runs.
        /// </summary>
        public System.Collections.IList HorGridPoints
        {
            get
            {
                return HF;
            }
            set
            {
                HF = global::A.OD.K(value);
            }
        }

        [Description( "Sets / Gets the pens for horizontal grid stripes." )]
        public IxvoTran.Drawing.PenCollection HorGridPens
        {
            get
            {
                return horGridPens;
            }
            set
            {
                horGridPens = value;
            }
        }

        /// <summary>
        /// When EF is set, the local DF is returned even if KB has pens. Otherwise KB.HorGridPens
        /// is used if KB exists and has items, else DF is returned, which may be empty.
        /// </summary>
        private IxvoTran.Drawing.PenCollection horGridPens
        {
            get
            {
                if (EF)
                    return DF;
                else if (KB != null && KB.HorGridPens.Count > 0)
                    return KB.HorGridPens;
                return DF;
            }
            set
            {
                // CQ runs while DF still holds the old collection and BQ runs once the new one is
                // stored, so the two calls must stay on either side of the assignment.
                CQ();
                DF = value;
                BQ();
                // For example, assigning an empty collection leaves EF false, so the getter still
                // returns KB's pens when KB has some. The value must be non-null because its Count
                // is read here.
                if (DF.Count > 0)
                    EF = true;
                else
                    EF = false;
            }
        }

        /// <summary>
        /// Returns the flag the setter keeps, so a collection that only comes from KB is not
        /// serialized.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeHorGridPens()
        {
            return EF;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetHorGridPens()
        {
            // A fresh empty collection with EF cleared puts the property back into fallback mode.
            DF = new IxvoTran.Drawing.PenCollection();
            EF = false;
        }

        [Description( "Sets / Gets the brushes for horizontal grid stripes." )]
        public IxvoTran.Drawing.BrushCollection HorGridBrushes
        {
            get
            {
                return horGridBrushes;
            }
            set
            {
                horGridBrushes = value;
            }
        }

        /// <summary>
        /// Same scheme as horGridPens, but only AQ runs before the assignment, and no call follows
        /// it.
        /// </summary>
        internal IxvoTran.Drawing.BrushCollection horGridBrushes
        {
            get
            {
                if (GF)
                    return FF;
                else if (KB != null && KB.HorGridBrushes.Count > 0)
                    return KB.HorGridBrushes;
                return FF;
            }
            set
            {
                AQ();
                FF = value;
                // A non-empty assignment pins FF as the result even if KB later has brushes. An
                // empty one lets KB.HorGridBrushes show through.
                if (FF.Count > 0)
                    GF = true;
                else
                    GF = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeHorGridBrushes()
        {
            return GF;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetHorGridBrushes()
        {
            // Resets both the collection and its flag, which is what ShouldSerializeHorGridBrushes
            // reads.
            FF = new IxvoTran.Drawing.BrushCollection();
            GF = false;
        }

        /// <summary>
        /// Grid label lists are stored through global::A.OD.K. Each orientation is a separate plain
        /// field that Clone copies on its own.
        /// </summary>
        public System.Collections.IList YGridLabels
        {
            get
            {
                return IF;
            }
            set
            {
                IF = global::A.OD.K(value);
            }
        }
        public LabelOrientation YGridLabelsOrientation
        {
            get
            {
                return JF;
            }
            set
            {
                JF = value;
            }
        }

        public System.Collections.IList Y2GridLabels
        {
            get
            {
                return LF;
            }
            set
            {
                LF = global::A.OD.K(value);
            }
        }
        public LabelOrientation Y2GridLabelsOrientation
        {
            get
            {
                return MF;
            }
            set
            {
                MF = value;
            }
        }

        /// <summary>
        /// Stored through global::A.OD.K. Clone copies RF only when it has items, otherwise the
        /// clone keeps the list produced by base.Clone.
        /// </summary>
        public System.Collections.IList VertGridPoints
        {
            get
            {
                return RF;
            }
            set
            {
                RF = global::A.OD.K(value);
            }
        }

        public System.Collections.IList XGridLabels
        {
            get
            {
                return SF;
            }
            set
            {
                SF = global::A.OD.K(value);
            }
        }
        public LabelOrientation XGridLabelsOrientation
        {
            get
            {
                return TF;
            }
            set
            {
                TF = value;
            }
        }

        [Description( "Sets / Gets the pens for vertical grid stripes." )]
        public IxvoTran.Drawing.PenCollection VertGridPens
        {
            get
            {
                return vertGridPens;
            }
            set
            {
                vertGridPens = value;
            }
        }

        /// <summary>
        /// NF is returned when OF is set. Otherwise KB.VertGridPens is used when KB exists and has
        /// items, else NF.
        /// </summary>
        internal IxvoTran.Drawing.PenCollection vertGridPens
        {
            get
            {
                if (OF)
                    return NF;
                else if (KB != null && KB.VertGridPens.Count > 0)
                    return KB.VertGridPens;
                return NF;
            }
            set
            {
                // GQ runs before NF is replaced and FQ after. OF then records whether the new
                // collection has any pens.
                GQ();
                NF = value;
                FQ();
                if (NF.Count > 0)
                    OF = true;
                else
                    OF = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeVertGridPens()
        {
            return OF;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetVertGridPens()
        {
            NF = new IxvoTran.Drawing.PenCollection();
            OF = false;
        }

        [Description( "Sets / Gets the brushes for vertical grid stripes." )]
        public IxvoTran.Drawing.BrushCollection VertGridBrushes
        {
            get
            {
                return vertGridBrushes;
            }
            set
            {
                vertGridBrushes = value;
            }
        }

        /// <summary>
        /// QF marks a local PF. Without it, KB.VertGridBrushes wins when KB exists and has items.
        /// </summary>
        internal IxvoTran.Drawing.BrushCollection vertGridBrushes
        {
            get
            {
                if (QF)
                    return PF;
                else if (KB != null && KB.VertGridBrushes.Count > 0)
                    return KB.VertGridBrushes;
                return PF;
            }
            set
            {
                // EQ runs before PF changes and DQ after. A null value fails when PF.Count is
                // read.
                EQ();
                PF = value;
                DQ();
                if (PF.Count > 0)
                    QF = true;
                else
                    QF = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeVertGridBrushes()
        {
            return QF;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetVertGridBrushes()
        {
            PF = new IxvoTran.Drawing.BrushCollection();
            QF = false;
        }

        /// <summary>
        /// Plain stored values with no checks. Clone copies BG and UF unconditionally.
        /// </summary>
        public bool GridLabelsAtLines
        {
            get
            {
                return BG;
            }
            set
            {
                BG = value;
            }
        }

        public float GridLabelOffset
        {
            get
            {
                return UF;
            }
            set
            {
                UF = value;
            }
        }

        /// <summary>
        /// The setters accept any value, but Clone calls Clone on all three axis settings, so they
        /// must be non-null when a chart is cloned.
        /// </summary>
        public AxisSettings Y2AxisSettings
        {
            get
            {
                return FG;
            }
            set
            {
                FG = value;
            }
        }

        public AxisSettings YAxisSettings
        {
            get
            {
                return HG;
            }
            set
            {
                HG = value;
            }
        }

        public AxisSettings XAxisSettings
        {
            get
            {
                return GG;
            }
            set
            {
                GG = value;
            }
        }

        /// <summary>
        /// These label brush collections are plain fields: they have no KB fallback and no flag,
        /// and Clone copies them only when they contain items.
        /// </summary>
        public IxvoTran.Drawing.BrushCollection Y2GridLabelBrushes
        {
            get
            {
                return EG;
            }
            set
            {
                EG = value;
            }
        }

        public IxvoTran.Drawing.BrushCollection YGridLabelBrushes
        {
            get
            {
                return DG;
            }
            set
            {
                DG = value;
            }
        }

        public IxvoTran.Drawing.BrushCollection XGridLabelBrushes
        {
            get
            {
                return CG;
            }
            set
            {
                CG = value;
            }
        }

        public IxvoTran.Drawing.PenCollection Y2ChartPens
        {
            get
            {
                return y2Pens;
            }
            set
            {
                y2Pens = value;
            }
        }

        /// <summary>
        /// The public name is Y2ChartPens, but the fallback reads KB.Y2Pens. PE marks a local OE,
        /// as with the grid collections.
        /// </summary>
        private IxvoTran.Drawing.PenCollection y2Pens
        {
            get
            {
                if (PE)
                    return OE;
                else if (KB != null && KB.Y2Pens.Count > 0)
                    return KB.Y2Pens;
                return OE;
            }
            set
            {
                // KQ runs before OE is replaced and JQ after. PE becomes true only for a non-empty
                // collection.
                KQ();
                OE = value;
                JQ();
                if (OE.Count > 0)
                    PE = true;
                else
                    PE = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeY2ChartPens()
        {
            return PE;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetY2ChartPens()
        {
            OE = new IxvoTran.Drawing.PenCollection();
            PE = false;
        }

        public IxvoTran.Drawing.BrushCollection Y2ChartBrushes
        {
            get
            {
                return y2Brushes;
            }
            set
            {
                y2Brushes = value;
            }
        }

        /// <summary>
        /// Resolves IE when JE is set, then KB.Y2Brushes if KB exists and has items, else IE.
        /// </summary>
        private IxvoTran.Drawing.BrushCollection y2Brushes
        {
            get
            {
                if (JE)
                    return IE;
                else if (KB != null && KB.Y2Brushes.Count > 0)
                    return KB.Y2Brushes;
                return IE;
            }
            set
            {
                // IQ runs before IE is replaced and HQ after. JE then records whether the new
                // collection is non-empty.
                IQ();
                IE = value;
                HQ();
                if (IE.Count > 0)
                    JE = true;
                else
                    JE = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeY2ChartBrushes()
        {
            return JE;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetY2ChartBrushes()
        {
            IE = new IxvoTran.Drawing.BrushCollection();
            JE = false;
        }

        /// <summary>
        /// Stored through global::A.OD.K. Clone reads GE.Count, so GE must be non-null.
        /// </summary>
        public System.Collections.IList SummaryValues
        {
            get
            {
                return GE;
            }
            set
            {
                GE = global::A.OD.K(value);
            }
        }

        public IxvoTran.Drawing.PenCollection SummaryPens
        {
            get
            {
                return summaryPens;
            }
            set
            {
                summaryPens = value;
            }
        }

        /// <summary>
        /// NE marks a local ME. Without it, KB.SummaryPens is used when KB exists and has items.
        /// </summary>
        private IxvoTran.Drawing.PenCollection summaryPens
        {
            get
            {
                if (NE)
                    return ME;
                else if (KB != null && KB.SummaryPens.Count > 0)
                    return KB.SummaryPens;
                return ME;
            }
            set
            {
                // OQ runs before ME is replaced and NQ after, and NE follows the new collection's
                // Count.
                OQ();
                ME = value;
                NQ();
                if (ME.Count > 0)
                    NE = true;
                else
                    NE = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeSummaryPens()
        {
            return NE;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetSummaryPens()
        {
            ME = new IxvoTran.Drawing.PenCollection();
            NE = false;
        }

        public IxvoTran.Drawing.BrushCollection SummaryBrushes
        {
            get
            {
                return summaryBrushes;
            }
            set
            {
                summaryBrushes = value;
            }
        }

        /// <summary>
        /// LE marks a local KE. Without it, KB.SummaryBrushes is used when KB exists and has items,
        /// else KE.
        /// </summary>
        private IxvoTran.Drawing.BrushCollection summaryBrushes
        {
            get
            {
                if (LE)
                    return KE;
                else if (KB != null && KB.SummaryBrushes.Count > 0)
                    return KB.SummaryBrushes;
                return KE;
            }
            set
            {
                // MQ runs before KE is replaced and LQ after, with LE set from the new
                // collection's Count.
                MQ();
                KE = value;
                LQ();
                if (KE.Count > 0)
                    LE = true;
                else
                    LE = false;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool ShouldSerializeSummaryBrushes()
        {
            return LE;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public void ResetSummaryBrushes()
        {
            KE = new IxvoTran.Drawing.BrushCollection();
            LE = false;
        }

        /// <summary>
        /// Starts from base.Clone and overwrites this class's settings on the copy. Values failing
        /// their emptiness or Count test are left as base.Clone produced them.
        /// </summary>
        public override object Clone()
        {
            // The cast result is used without a null check, so base.Clone must produce an
            // AxesChart for the rest to run.
            AxesChart clone = base.Clone() as AxesChart;

            // Brushes and pens are copied only when the source field passes the same test the
            // getters use, so unset values are not carried over.
            if (!Chart.BrushIsEmpty(this.PC))
                clone.PC = this.PC;
            if (!YO(this.GC))
                clone.GC = this.GC;
            if (!Chart.BrushIsEmpty(this.XE))
                clone.XE = this.XE;
            if (!Chart.BrushIsEmpty(this.YE))
                clone.YE = this.YE;
            // Plain value fields are copied unconditionally.
            clone.WF = this.WF;
            clone.WE = this.WE;
            clone.UE = this.UE;
            if (!Chart.BrushIsEmpty(this.OC))
                clone.OC = this.OC;
            clone.LC = this.LC;
            if (!YO(this.MC))
                clone.MC = this.MC;
            clone.KC = this.KC;
            clone.NC = this.NC;
            // FF and DF are assigned straight to the fields, so the setter's helper calls and the
            // GF or EF flag update do not run on the clone here.
            if (this.GF)
                clone.FF = this.FF.Clone()
                    as IxvoTran.Drawing.BrushCollection;
            if (this.EF)
                clone.DF = this.DF.Clone()
                    as IxvoTran.Drawing.PenCollection;
            // Lists are copied through the same OD.K or OD.J call their setters use, and only when
            // they have items.
            if (this.HF.Count > 0)
                clone.HF = global::A.OD.K(this.HF);
            clone.YF = this.YF;
            clone.XF = this.XF;
            clone.VF = this.VF;

            // These read the resolved collections, which may come from KB, and assign through the
            // private setters. On the clone, MQ/LQ or OQ/NQ run and LE or NE becomes true.
            if (this.summaryBrushes.Count > 0)
                clone.summaryBrushes = this.summaryBrushes.Clone() as IxvoTran.Drawing.BrushCollection;
            if (this.summaryPens.Count > 0)
                clone.summaryPens = this.summaryPens.Clone() as IxvoTran.Drawing.PenCollection;
            if (this.GE.Count > 0)
                clone.GE = global::A.OD.K(this.GE);
            // As with FF and DF, PF and NF are written to fields directly, bypassing DQ/EQ, FQ/GQ
            // and the QF and OF flags on the clone.
            if (this.QF)
                clone.PF = this.PF.Clone() as IxvoTran.Drawing.BrushCollection;
            if (this.OF)
                clone.NF = this.NF.Clone() as IxvoTran.Drawing.PenCollection;
            if (this.RF.Count > 0)
                clone.RF = global::A.OD.K(this.RF);

            // Axis settings are cloned every time, through the public setters, so each must be
            // non-null on the source.
            clone.XAxisSettings = this.XAxisSettings.Clone() as AxisSettings;

            if (this.SF.Count > 0)
                clone.SF = global::A.OD.K(this.SF);
            clone.TF = this.TF;

            if (this.RD.Count > 0)
                clone.RD = global::A.OD.J(this.RD);

            clone.Y2AxisSettings = this.Y2AxisSettings.Clone() as AxisSettings;

            // IE and OE are written to fields directly, so JE and PE on the clone are not changed
            // by this code.
            if (this.JE)
                clone.IE = this.IE.Clone() as IxvoTran.Drawing.BrushCollection;
            if (this.PE)
                clone.OE = this.OE.Clone() as IxvoTran.Drawing.PenCollection;
            if (this.AE.Count > 0)
                clone.AE = global::A.OD.J(this.AE);

            if (this.LF.Count > 0)
                clone.LF = global::A.OD.K(this.LF);
            clone.MF = this.MF;

            if (this.VD.Count > 0)
                clone.VD = global::A.OD.J(this.VD);

            clone.YAxisSettings = this.YAxisSettings.Clone() as AxisSettings;

            if (this.IF.Count > 0)
                clone.IF = global::A.OD.K(this.IF);
            clone.JF = this.JF;

            if (this.TD.Count > 0)
                clone.TD = global::A.OD.J(this.TD);

            clone.UF = this.UF;
            clone.BG = this.BG;
            // Copies the resolved outline pen into the clone's KF, which may be KB's pen or null
            // rather than this chart's own KF.
            clone.plotAreaOutlinePen = this.plotAreaOutlinePen;

            // Label brush collections are cloned only when non-empty, otherwise the clone keeps
            // the collections from base.Clone.
            if (this.CG.Count > 0)
                clone.CG = this.CG.Clone() as IxvoTran.Drawing.BrushCollection;
            if (this.DG.Count > 0)
                clone.DG = this.DG.Clone() as IxvoTran.Drawing.BrushCollection;
            if (this.EG.Count > 0)
                clone.EG = this.EG.Clone() as IxvoTran.Drawing.BrushCollection;

            return clone;
        }
    }
}
