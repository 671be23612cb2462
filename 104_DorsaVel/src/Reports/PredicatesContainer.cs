using System;
using System.Collections.Generic;
using System.Linq;
using DorsaVel.Ctl;
using ValmeZo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using ValmeZo.Language;

namespace DorsaVel.Reports
{
    /// <summary>
    /// Hosts the strip of filter boxes. ActualItems lists the TopFilter first, then the query's
    /// FinalFilter, then the MultiPredicate's predicates, and each of the three is left out when it
    /// is null.
    /// </summary>
    public class PredicatesContainer : Control
    {

        #region "DependencyProperty"

        #region IsReadOnly

        /// <summary>
        /// This is only the container's own flag. ActualIsReadOnly also takes the owning
        /// dashboard's read-only state into account.
        /// </summary>
        private static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(PredicatesContainer));

        public bool IsReadOnly
        {
            get
            {
                return Conversions.ToBoolean(GetValue(IsReadOnlyProperty));
            }

            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }
        
        //Propiedad de solo lectura que indica si el contenedor está en modo solo lectura o si el panel al que pertenece el contenedor
        //está en modo solo lectura
        public bool ActualIsReadOnly
        {
            get
            {
                if (Panel != null)
                {
                    // Panel is checked before Sheet here, while the Dashboard property checks
                    // Sheet first. When both are set, the two can resolve to different dashboards.
                    return IsReadOnly || Panel.Dashboard().IsReadOnly;
                }
                else if (Sheet != null)
                {
                    return IsReadOnly || Sheet.Dashboard().IsReadOnly;
                }
                else
                {
                    return IsReadOnly;
                }
            }
        }



        #endregion

        #region MaxCalculatedWidth

        //Indica la anchura máxima del panel que el contenedor tratará de calcular a partir de su contenido
        //Se utiliza este valor para que el contenedor no crezca indefinidamente si el contenido es muy grande
        //Si el contenido es mayor del valor definido, el contenedor mostrará un scroll.
        public static readonly DependencyProperty MaxCalculatedWidthProperty = DependencyProperty.Register(nameof(MaxCalculatedWidth), typeof(double), typeof(PredicatesContainer), new FrameworkPropertyMetadata(400.0));

        public double MaxCalculatedWidth
        {
            get
            {
                return Conversions.ToDouble(GetValue(MaxCalculatedWidthProperty));
            }

            set
            {
                SetValue(MaxCalculatedWidthProperty, value);
            }
        }

        #endregion

        #region RowCount

        //Indica el número de filas de controles predicado.
        public static readonly DependencyProperty RowCountProperty = DependencyProperty.Register(nameof(RowCount), typeof(int), typeof(PredicatesContainer), new FrameworkPropertyMetadata(3));

        public int RowCount
        {
            get
            {
                return Conversions.ToInteger(GetValue(RowCountProperty));
            }

            set
            {
                SetValue(RowCountProperty, value);
            }
        }

        #endregion

        #region Multipredicate

        /// <summary>
        /// The change callback moves the RequestUpdateEvent subscription from the old
        /// MultiPredicate to the new one, so a replaced MultiPredicate no longer triggers recounts
        /// on this container.
        /// </summary>
        public static readonly DependencyProperty MultiPredicateProperty = DependencyProperty.Register(nameof(MultiPredicate), typeof(MultiPredicate), typeof(PredicatesContainer), new FrameworkPropertyMetadata((control, a1) => OnMultipredicateChanged((PredicatesContainer)control, a1)));

        public MultiPredicate MultiPredicate
        {
            get
            {
                return (MultiPredicate)GetValue(MultiPredicateProperty);
            }

            set
            {
                SetValue(MultiPredicateProperty, value);
            }
        }

        private static void OnMultipredicateChanged(PredicatesContainer pc, DependencyPropertyChangedEventArgs e)
        {
            //Quitar el suscriptor al evento RequestUpdate del MultiPredicate
            if (e.OldValue != null)
            {
                ((PredicateBase)e.OldValue).RequestUpdateEvent -= pc.OnMultipredicateSolicitudActualizar;
            }

            //Suscribir el suscriptor al evento RequestUpdate del MultiPredicate
            if (e.NewValue != null)
            {
                // By the time this callback runs, MultiPredicate already returns e.NewValue.
                pc.MultiPredicate.RequestUpdateEvent += pc.OnMultipredicateSolicitudActualizar;
            }

            // The predicate list is part of ActualItems, so the collection has to be rebuilt, not
            // just recounted.
            pc.SetActualItems();
        }
        
        #endregion

        #region Sheet

        public static readonly DependencyProperty SheetProperty = DependencyProperty.Register(nameof(Sheet), typeof(ISheet), typeof(PredicatesContainer), new FrameworkPropertyMetadata((control, a1) => OnSheetChanged((PredicatesContainer)control, a1)));

        public ISheet Sheet
        {
            get
            {
                return (ISheet)GetValue(SheetProperty);
            }

            set
            {
                SetValue(SheetProperty, value);
            }
        }

        private static void OnSheetChanged(PredicatesContainer pc, DependencyPropertyChangedEventArgs e)
        {
            // A new sheet does not change which items are listed. It only changes which boxes end
            // up visible, so only the count is refreshed.
            pc.CalculateVisiblePredicates();
        }

        #endregion

        #region Panel

        private static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(IPanel), typeof(PredicatesContainer));

        public IPanel Panel
        {
            get
            {
                return (IPanel)GetValue(PanelProperty);
            }

            set
            {
                SetValue(PanelProperty, value);
            }
        }

        #endregion       

        #region TopFilter


        private static readonly DependencyProperty TopFilterProperty = DependencyProperty
            .Register(nameof(TopFilter), typeof(TopFilter), typeof(PredicatesContainer), 
            new FrameworkPropertyMetadata((control, a1) => OnTopFilterPropertyChanged((PredicatesContainer)control, a1)));

        public TopFilter TopFilter
        {
            get
            {
                return (TopFilter)GetValue(TopFilterProperty);
            }

            set
            {
                SetValue(TopFilterProperty, value);
            }
        }

        private static void OnTopFilterPropertyChanged(PredicatesContainer pc, DependencyPropertyChangedEventArgs e)
        {
            pc.SetActualItems();
        }

        #endregion

        #region Query

        private static readonly DependencyProperty QueryProperty = DependencyProperty
            .Register(nameof(Query), typeof(Query), typeof(PredicatesContainer), 
            new FrameworkPropertyMetadata((control, a1) => OnQueryPropertyChanged((PredicatesContainer)control, a1)));

        public Query Query
        {
            get
            {
                return (Query)GetValue(QueryProperty);
            }

            set
            {
                SetValue(QueryProperty, value);
            }
        }

        /// <summary>
        /// The FinalFilterChanged subscription follows the bound Query. Otherwise a replaced query
        /// would keep this container alive and keep rebuilding its items.
        /// </summary>
        private static void OnQueryPropertyChanged(PredicatesContainer pc, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                pc.UnsubscribeQueryEvents((Query)e.OldValue);
            }

            if (e.NewValue != null)
            {
                pc.SubscribeQueryEvents((Query)e.NewValue);
            }

            pc.SetActualItems();
        }

        #endregion

        #region 'VisiblePredicatesCount'

        //Propiedad de solo lectura, contiene el número de controles predicado visibles.
        //Se utiliza esa propiedad para saber si hay que visualizar los controles predicado o esconder el panel para mostrar solo su expander
        private static readonly DependencyProperty VisiblePredicatesCountProperty = DependencyProperty.Register(nameof(VisiblePredicatesCount), typeof(int), typeof(PredicatesContainer), new FrameworkPropertyMetadata());

        /// <summary>
        /// The setter always throws. The value is written only through SetValue in
        /// CalculateVisiblePredicates, and an outside binding is accepted only as OneWayToSource
        /// (see OnApplyTemplate).
        /// </summary>
        public int VisiblePredicatesCount
        {
            get
            {
                return Conversions.ToInteger(GetValue(VisiblePredicatesCountProperty));
            }

            set
            {
                throw new SydadexException(string.Format(Literals.ThePropertyParameterIsReadOnlyAndItsValueCannotBeSetExternally, nameof(VisiblePredicatesCount)));
            }
        }

        #endregion


        #region "ActualItems"

        //Se utiliza esta propiedad en la vinculación a la lista de items del contenedor.
        //Este CompositeCollection se utiliza para vincular al origen de un ItemControls con un source compuesto por distintas fuentes
        //Va a contener la lista de multipredicados del control Pregunta por Campos + los controles externos añadidos por el programador.
        //Leer http://msdn.microsoft.com/en-us/library/system.windows.data.compositecollection.aspx 
        private static readonly DependencyPropertyKey ActualItemsPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActualItems), typeof(CompositeCollection), typeof(PredicatesContainer), new FrameworkPropertyMetadata());

        /// <summary>
        /// Outside code can read ActualItems but cannot set it. Only SetActualItems replaces it,
        /// through the key.
        /// </summary>
        private static readonly DependencyProperty ActualItemsProperty = ActualItemsPropertyKey.DependencyProperty;

        public CompositeCollection ActualItems
        {
            get
            {
                return (CompositeCollection)GetValue(ActualItemsProperty);
            }
            private set
            {
                SetValue(ActualItemsPropertyKey, value);
            }
        }

        #endregion

        #endregion

        #region "propiedades"

        //Provee una forma más cómoda de acceder al dashboard vinculado al multipredicado o al panel.
        public IDashboard Dashboard
        {
            get
            {
                // Sheet takes precedence over Panel here. The result is null when neither is set,
                // and callers check for that.
                if (Sheet != null)
                {
                    return Sheet.Dashboard();
                }
                else if (Panel != null)
                {
                    return Panel.Dashboard();
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region "constructores"
        public PredicatesContainer():base()
        {
            // Showing or hiding the container can change the visibility of its boxes, so the count
            // is refreshed.
            IsVisibleChanged += (a0, a1) => CalculateVisiblePredicates();
            // CatalogSelectedLanguageChanged is static. Subscribing on Loaded and unsubscribing on
            // Unloaded stops the static event from holding the control once it leaves the tree.
            Loaded += (a0, a1) => OnLoaded();
            Unloaded += (a0, a1) => OnUnloaded();
            // This lets predicates be dropped anywhere on the strip, not only on a box.
            AllowDrop = true;
        }

        static PredicatesContainer()
        {
            // The template is loaded once per type from this pack URI and is looked up by the type
            // key. Moving the XAML or renaming the assembly breaks every instance.
            ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://application:,,,/DorsaVel;component/EditorConsulta/Controls/PredicatesContainerTemplate.xaml", UriKind.Absolute) };
            Control.TemplateProperty.OverrideMetadata(typeof(PredicatesContainer), new FrameworkPropertyMetadata(rd[typeof(PredicatesContainer)]));
        }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var be = GetBindingExpression(VisiblePredicatesCountProperty);

            // Only OneWayToSource is allowed, so a view model can read the count but can never
            // push a value into it. Any other binding mode throws when the template is applied.
            if (be != null && be.ParentBinding != null && be.ParentBinding.Mode != BindingMode.OneWayToSource)
            {
                throw new SydadexException(string.Format(Literals.ThePropertyParameterIsReadOnlyAndCannotBeSetByBinding, nameof(VisiblePredicatesCount)));
            }
        }

        #region "otros métodos"

        //Creamos eventos que se escucharán en OnQueryPropertyChanged cuando la Query vinculada al contenedor de predicados tenga
        //la propiedad FinalFilter cambie.
        private void SubscribeQueryEvents(Query query)
        {
            query.FinalFilterChanged += OnQueryFinalFilterChanged;
        }

        //Cuando ya no nos interesa recibir estos eventos, paramos de escucharlos.
        private void UnsubscribeQueryEvents(Query query)
        {
            query.FinalFilterChanged -= OnQueryFinalFilterChanged;
        }

        private void OnQueryFinalFilterChanged(object sender, EventArgs e)
        {
            SetActualItems();
        }

        private void SetActualItems()
        {
            // A new collection is built on every call. Assigning a new instance raises the
            // property change that makes the bound list pick it up.
            CompositeCollection coll = new CompositeCollection();

            if (TopFilter != null)
            {
                coll.Add(TopFilter);
            }

            if (Query?.FinalFilter != null)
            {
                coll.Add(Query.FinalFilter);
            }

            if (MultiPredicate != null)
            {
                // Wrapping Predicados in a CollectionContainer lets additions and removals show up
                // without calling this method again, as long as the collection raises change
                // notifications.
                coll.Add(new CollectionContainer() { Collection = MultiPredicate.Predicados });
            }

            ActualItems = coll;

            // The boxes for the new items do not exist yet at this point. The count is deferred
            // inside CalculateVisiblePredicates.
            CalculateVisiblePredicates();
        }


        //Event handler para evento RequestUpadate del multipredicado.
        //Lo que se hace es repintar la lista de predicados y evaluar que predicados no calculados son visibles.
        private void OnMultipredicateSolicitudActualizar(object sender, EventArgs e)
        {
            CalculateVisiblePredicates();
        }

        //La idea de este método es calcular cuántos controles predicado son visibles.
        //El valor se utiliza cuando el panel o multipredicado está marcado como oculto pero
        //no a permitido ocultación, en cuyo caso mostraremos solo el expander del panel.
        //También se utiliza la información para saber si hay que dibujar el conenedor de controles predicado.
        private void CalculateVisiblePredicates()
        {
            // Input priority runs after data binding, layout and render. The item containers are
            // generated by then, so the tree walk finds the new boxes. A synchronous count would
            // see the old tree.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only Visible is counted. Hidden and Collapsed boxes both count as not shown.
                SetValue(VisiblePredicatesCountProperty, PredicateBoxes().Where(rpb => rpb.Visibility == System.Windows.Visibility.Visible).Count());
            }), DispatcherPriority.Input);
        }

        //Devuelve la todos los controles de predicado que contiene este control.
        //Be aware: este recorrido no suele ser barato, utilizado con cuidado
        private IEnumerable<PredicateBoxBase> PredicateBoxes()
        {
            // This walks the whole visual tree below the container on every call.
            return this.VisualTreeChilds<PredicateBoxBase>();
        }

        #endregion

        #region event handlers

        protected override void OnDrop(DragEventArgs e)
        {
            // The drop is always marked handled, even when it is rejected, so it never bubbles to
            // an enclosing drop target.
            e.Handled = true;

            if (MultiPredicate != null && MultiPredicate.AllowDrop(e))
            {
                RibbonPredicateBox rpb = null;
                if (e.OriginalSource is DependencyObject)
                {
                    // This finds the box under the pointer. Dropping on empty strip space leaves
                    // rpb null, and DropItem then receives a null target predicate.
                    rpb = ((DependencyObject)e.OriginalSource).VisualTreeAncestor<RibbonPredicateBox>();
                }

                MultiPredicate.DropItem(rpb?.PredicateBase, e, Sheet);
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // The menu is rebuilt on every mouse-up so it reflects the current state. On a
            // read-only dashboard the menu is cleared instead, and it also ends up null when there
            // is no MultiPredicate.
            if (Dashboard == null || Dashboard.IsReadOnly == false )
            {
                BarManager.SetDXContextMenu(this, MultiPredicate?.CreateFirstLevelPopupMenu(ActualIsReadOnly, Sheet));
            }
            else
            {
                BarManager.SetDXContextMenu(this, null);
            }
        }
        //Cuando idioma del catálogo cambia, hay que pasarle este evento a cada predicado.
        //Cada predicado, si tiene en su toolip algún texto referente a un catálogo modificará su toolip.
        private void OnCatalogLanguageChanged(ICommonCatalog cat, Languages lang)
        {
            // Only RibbonPredicateBox carries a PredicateBase. The top filter and final filter
            // boxes are skipped.
            foreach (var rpb in PredicateBoxes().OfType<RibbonPredicateBox>())
            {
                rpb.PredicateBase.OnCatalogLanuageChanged(cat, lang);
            }
        }

        private void OnLoaded()
        {
            ExtensionesDeCatalogos.CatalogSelectedLanguageChanged += new ExtensionesDeCatalogos.CatalogSelectedLanguageChangedEventHandler(OnCatalogLanguageChanged);
        }

        private void OnUnloaded()
        {
            ExtensionesDeCatalogos.CatalogSelectedLanguageChanged -= new ExtensionesDeCatalogos.CatalogSelectedLanguageChangedEventHandler(OnCatalogLanguageChanged);
        }

        #endregion

    }
}
