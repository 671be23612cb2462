/*
 * Shows one PredicateBase as a control the user can drag, right-click for a context menu, hover
 * for the predicate's own tooltip, and use to open the filter properties panel. Read-only state
 * combines the box's own IsReadOnly with the read-only flag of the dashboard reached through Panel
 * or, when there is no Panel, through CurrentSheet. The control template comes from a packed XAML
 * resource applied once in the static constructor, and drag support is delegated to a
 * DragDropHelper built in the instance constructor.
 */
using System;
using System.Windows.Controls;
using Sydadex.Sql;
using ValmeZo;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;

namespace DorsaVel.Reports
{
    public class RibbonPredicateBox : PredicateBoxBase
    {
        #region DependecyProperties
        private static readonly DependencyProperty PredicateBaseProperty = DependencyProperty.Register(nameof(PredicateBase), typeof(PredicateBase), typeof(RibbonPredicateBox), new FrameworkPropertyMetadata((a0, a1) => OnPredicateBaseChanged((RibbonPredicateBox)a0, a1)));

        //Valor de solo lectura que calcula si el control está en modo solo lectura o si su
        //padre está en modo solo lectura
        public bool ActualIsReadOnly
        {
            get
            {
                // Panel is checked before CurrentSheet, so when both are set only the panel's
                // dashboard counts; for example, with IsReadOnly false and a read-only panel
                // dashboard, the result is true.
                if (Panel != null)
                {
                    return IsReadOnly || Panel.Dashboard().IsReadOnly;
                }
                else if (CurrentSheet != null)
                {
                    return IsReadOnly || CurrentSheet.Dashboard().IsReadOnly;
                }
                else
                {
                    return IsReadOnly;
                }
            }
        }

        public PredicateBase PredicateBase
        {
            get
            {
                return (PredicateBase)GetValue(PredicateBaseProperty);
            }
            set
            {
                SetValue(PredicateBaseProperty, value);
            }
        }

        private static void OnPredicateBaseChanged(RibbonPredicateBox rpb, DependencyPropertyChangedEventArgs e)
        {
        }
        private static readonly DependencyProperty CurrentSheetProperty = DependencyProperty.Register(nameof(CurrentSheet), typeof(ISheet), typeof(RibbonPredicateBox), new FrameworkPropertyMetadata((a0, a1) => OnPredicateBaseChanged((RibbonPredicateBox)a0, a1)));

        public ISheet CurrentSheet
        {
            get
            {
                return (ISheet)GetValue(CurrentSheetProperty);
            }
            set
            {
                SetValue(CurrentSheetProperty, value);
            }
        }
        #endregion

        #region PropertiesForBinding

        private Comando _PropertiesCommand;
        public Comando PropertiesCommand
        {
            get { return _PropertiesCommand; }
            set { _PropertiesCommand = value; }
        }
        #endregion

        /// <summary>
        /// Set only in the constructor and exposed without a setter, so callers can use the helper
        /// but not replace it.
        /// </summary>
        private DragDropHelper _DragDropHelper;
        public DragDropHelper DragDropHelper 
        { 
            get
            {
                return _DragDropHelper;
            }
        }
        #region constructor
        static RibbonPredicateBox()
        {
            // Runs once per type before the first instance is created; overriding the Template
            // metadata makes every RibbonPredicateBox use the template from this resource
            // dictionary unless one is set explicitly.
            ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://application:,,,/DorsaVel;component/EditorConsulta/Controls/RibbonPredicateBoxTemplate.xaml", UriKind.Absolute) };
            Control.TemplateProperty.OverrideMetadata(typeof(RibbonPredicateBox), new FrameworkPropertyMetadata(rd[typeof(RibbonPredicateBox)]));
        }

        public RibbonPredicateBox() : base()
        {
            PropertiesCommand = new Comando((a0) => ShowPropertiesPanel());
            // The lambda is evaluated each time the helper calls it, so it reports whether a
            // PredicateBase is set at that moment rather than at construction.
            _DragDropHelper = new DragDropHelper(this, () => PredicateBase != null);
            // WPF raises ToolTipOpening only when ToolTip is non-null, so some value must be
            // present for OnToolTipOpening to run and put in the predicate's real text.
            ToolTip = "x";
        }
        #endregion

        #region miembrosOverride

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (DragDropHelper != null && DragDropHelper.CanDoDragDrop(e))
            {
                // The dragged data is keyed by typeof(PredicateBase), and the payload is the
                // current PredicateBase object.
                DragDropHelper.DoDragDrop(typeof(PredicateBase), PredicateBase);
            }
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Cleared first so that a box with no PredicateBase ends up with no menu instead of
            // one left over from an earlier click.
            this.PopupMenu = null;


            if (PredicateBase != null)
            {
                // Panel is preferred over CurrentSheet as the menu's context, the same order
                // ActualIsReadOnly uses.
                if (Panel != null)
                {
                    this.PopupMenu = PredicateBase.CreatePopupMenu(ActualIsReadOnly, Panel, this);
                }
                else
                {
                    this.PopupMenu = PredicateBase.CreatePopupMenu(ActualIsReadOnly, CurrentSheet, this);
                }
            }
            base.OnPreviewMouseRightButtonUp(e);
        }

        protected override void OnToolTipOpening(System.Windows.Controls.ToolTipEventArgs e)
        {
            //Nos aseguramos de que el tooltip mostrado es al que tiene acceso el predicado.
            string toolTip = PredicateBase?.GetToolTip();

            // With no PredicateBase the ?. chain yields null, which also takes this branch and
            // suppresses the tooltip.
            if (toolTip.IsNullOrEmpty())
            {
                //Si el tooltip es nulo o vacío no mostramos nada
                e.Handled = true;
                return;
            }
            else
            {
                //Si el tooltip tiene información actualizamos nuestra propiedad Tooltip.
                this.ToolTip = toolTip;
                base.OnToolTipOpening(e);
            }
        }

        #endregion


        #region otrosmetodos

        //Al pulsar el botón de propiedades del predicado mostramos el panel de propiedades del predicado
        private void ShowPropertiesPanel()
        {
            // When there is no CurrentSheet, a null report is passed.
            PanelPropiedadesFiltro.AbrirModificarFiltro(PredicateBase, CurrentSheet?.Report);
        }
        #endregion

    }
}
