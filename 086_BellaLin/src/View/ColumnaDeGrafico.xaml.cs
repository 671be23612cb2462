/*
 * Split-button bar item for one chart column, whose DataContext is expected to be a
 * QueryColumnViewModel. A left or right click builds the popup menu, but only when the view model
 * has no popup items for this item yet. The menu takes the view model's items, swaps in a format
 * command that reruns the panel, and adds a series-type submenu and a secondary-axis toggle. Drops
 * and drag-overs reach this item's handlers through the registered link control, and mouse clicks
 * reach it through the registered strategy.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Reports;
using Application = System.Windows.Application;
using DevExpress.Xpf.Bars;

namespace BellaLin.View
{
    [DesignerGenerated()]
    public partial class ColumnaDeGrafico: DevExpress.Xpf.Bars.BarSplitButtonItem, IComponentConnector
    {
        /// <summary>
        /// Panel whose ExcuteAsync is run after the format dialog reports a change.
        /// </summary>
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(DataPanel), typeof(ColumnaDeGrafico));

        /// <summary>
        /// Registers the link, link control and strategy types below, which carry the drag, drop
        /// and click handling for this item.
        /// </summary>
        static ColumnaDeGrafico()
        {
            DevExpress.Xpf.Bars.BarItemLinkCreator.Default.RegisterObject(typeof(ColumnaDeGrafico), typeof(ColumnaDeGraficoLink), x => new ColumnaDeGraficoLink());
            DevExpress.Xpf.Bars.BarItemLinkControlCreator.Default.RegisterObject(typeof(ColumnaDeGraficoLink), typeof(ColumnaDeGraficoLinkControl), x => new ColumnaDeGraficoLinkControl());
            DevExpress.Xpf.Bars.BarItemLinkControlStrategyCreator.Default.RegisterObject(typeof(ColumnaDeGraficoLink), typeof(ColumnaDeGraficoLinkControlStrategy), linkControl => new ColumnaDeGraficoLinkControlStrategy((DevExpress.Xpf.Bars.IBarItemLinkControl)(linkControl)));
        }

        public DataPanel Panel
        {
            get => (DataPanel)GetValue(PanelProperty);
            set => SetValue(PanelProperty, value);
        }

        private readonly Comando FormatoCommand;
        private readonly Comando CambiarEjeYCommand;

        public ColumnaDeGrafico()
        {
            // Opens the column properties on the Format view and reruns the panel only when that
            // call returns true. Its condition holds only while the column's ConsultaBloqueada()
            // is not true; that result is negated late-bound and then converted to Boolean.
            this.FormatoCommand = new Comando(ValmeZo.Language.Literals.Format, a =>
            {
                if (ColumnaViewModel().OpenColumnProperties(VistasPropiedadesColumna.Format))
                    this.Panel.ExcuteAsync();
            }, a =>
            {
                return Conversions.ToBoolean(Operators.NotObject(ColumnaViewModel().Column.ConsultaBloqueada()));
            });

            // Each run flips the secondary-axis flag, so two runs restore the original state.
            this.CambiarEjeYCommand = new Comando(ValmeZo.Language.Literals.SecondaryYAxis, a =>
            {
                this.ColumnaViewModel().ChartShowOnSecondaryAxis = (!this.ColumnaViewModel().ChartShowOnSecondaryAxis);
            });

            this.UseLightweightTemplates = false;

            InitializeComponent();
        }

        /// <summary>
        /// Returns early when there is no view model, or when it already has popup items for this
        /// item, in which case the existing PopupControl is kept.
        /// </summary>
        private void CreatePopUp()
        {
            if (this.ColumnaViewModel() == null || ColumnaViewModel().ViewHasPopupItems(this))
                return;
            List<BarItem> barList = ColumnaViewModel().GetOrCreatePopupItems(this);
            barList.Add(null);
            // Replaces the view model's format item with this item's own FormatoCommand at the
            // same position. For example, with the old item at index 2, the new one is inserted at
            // 2, the old one shifts to 3, and Remove drops it.
            var item = barList.Find(b => b.Command == ColumnaViewModel().FormatoCommand);
            barList.Insert(barList.IndexOf(item), this.FormatoCommand.CrearBarItem());
            barList.Remove(item);

            // Series-type submenu with seven subcommands, one per PanelType. It carries a
            // condition that holds only when the columns have more than one indicator.
            barList.Add(new Comando(Literals.SerieType,
                a => ColumnaViewModel().Columns().Indicadores.Count() > 1,
                 new List<Comando>
                    {
                        ComandoCambiarTipoSerie(Literals.Bar, PanelType.Bars),
                        ComandoCambiarTipoSerie(Literals.Area, PanelType.Areas),
                        ComandoCambiarTipoSerie(Literals.SplineArea, PanelType.AreasCorved),
                        ComandoCambiarTipoSerie(Literals.StepArea, PanelType.AreasStep),
                        ComandoCambiarTipoSerie(Literals.Line, PanelType.Line),
                        ComandoCambiarTipoSerie(Literals.Spline, PanelType.LineCorved),
                        ComandoCambiarTipoSerie(Literals.StepLine, PanelType.LineStep)
                    }
                ).CrearBarItem());

            barList.Add(this.CambiarEjeYCommand.CrearBarItem());
            // Builds the menu from the finished list and makes it this item's popup.
            this.PopupControl = barList.CrearPopUpMenu();
        }

        /// <summary>
        /// A direct cast: it gives null when DataContext is null and throws when DataContext is
        /// another type.
        /// </summary>
        public QueryColumnViewModel ColumnaViewModel() => (QueryColumnViewModel)this.DataContext;

        /// <summary>
        /// Each command captures its own tipo, so choosing it sets that series type. Its icon comes
        /// from tipo.Image().
        /// </summary>
        private Comando ComandoCambiarTipoSerie(string texto, PanelType tipo)
        {
            return new Comando(texto, a => 
            {
                CambiarTipoSerie(tipo);
            })
            {
                Icono = tipo.Image()
            };
        }

        private void CambiarTipoSerie(PanelType tipo)
        {
            ColumnaViewModel().ChartSerieType = tipo;
        }

        /// <summary>
        /// A business item that is not a filter replaces the column's object and ends the drop.
        /// Filter items and other objects fall through, and are offered to TryDropItem only when
        /// the measure is not calculated, with Handled following that result.
        /// </summary>
        private void ColumnaDeGrafico_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            object dragging = DorsaVel.DragDropHelper.DraggingObject;
            if (dragging is Common.ICommonBusinessItem && !((IBusinessItem)dragging).EsFiltro())
            {
                ColumnaViewModel().SustituirObjeto((Common.ICommonBusinessItem)dragging);
                e.Handled = true;
                return;
            }

            if (ColumnaViewModel().IsMeasureNotCalculated)
            {
                e.Handled = Conversions.ToBoolean(this.ColumnaViewModel().TryDropItem(dragging));
            }
        }

        /// <summary>
        /// Multi-item drags are refused with no effect. Otherwise the event is marked handled only
        /// for ObjetoFiltrado or filter business items, and Effects is left to the base handling.
        /// </summary>
        private void ColumnaDeGrafico_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            object dragging = DorsaVel.DragDropHelper.DraggingObject;
            if (e.IsMultiDrag())
            {
                e.Effects = System.Windows.DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                e.Handled = dragging is ObjetoFiltrado || (dragging is Common.ICommonBusinessItem && ((IBusinessItem)dragging).EsFiltro());
            }
        }

        private class ColumnaDeGraficoLink : DevExpress.Xpf.Bars.BarSplitButtonItemLink
        {
        }

        private class ColumnaDeGraficoLinkControl : DevExpress.Xpf.Bars.BarSplitButtonItemLinkControl
        {
            public ColumnaDeGraficoLinkControl()
            {
            }
            private ColumnaDeGrafico CustomItem
            {
                get
                {
                    // An as-cast, so this is null if the link belongs to another item type.
                    return this.SplitButtonItem as ColumnaDeGrafico;
                }
            }

            /// <summary>
            /// The item's handler runs before the base handler, so the Handled flag it sets is
            /// already in place when the base runs.
            /// </summary>
            protected override void OnPreviewDrop(DragEventArgs e)
            {
                this.CustomItem.ColumnaDeGrafico_PreviewDrop(this, e);
                base.OnPreviewDrop(e);
            }

            protected override void OnPreviewDragOver(DragEventArgs e)
            {
                this.CustomItem.ColumnaDeGrafico_PreviewDragOver(this, e);
                base.OnPreviewDragOver(e);
            }
        }

        public class ColumnaDeGraficoLinkControlStrategy : DevExpress.Xpf.Bars.BarSplitButtonItemLinkControlStrategy
        {
            private ColumnaDeGrafico CustomItem
            {
                get
                {
                    return this.SplitButtonItem as ColumnaDeGrafico;
                }
            }

            public ColumnaDeGraficoLinkControlStrategy(DevExpress.Xpf.Bars.IBarItemLinkControl instance) : base(instance)
            { 
            }

            /// <summary>
            /// Swallows the left press, so the split button acts only on release.
            /// </summary>
            public override bool OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
            {
                e.Handled = true;
                return e.Handled;
            }

            public override bool OnMouseLeftButtonUp(MouseButtonEventArgs args)
            {
                // Builds the popup, or keeps the existing one, before showing it, so even the
                // first click opens a complete menu.
                this.CustomItem.CreatePopUp();
                base.ShowPopup();
                args.Handled = true;
                return args.Handled;
            }

            public override bool OnMouseRightButtonUp(MouseButtonEventArgs args)
            {
                // A right click behaves exactly like a left click.
                return this.OnMouseLeftButtonUp(args);
            }
        }
    }
}
