/*
 * Defines an abstract tree-view item that builds its own header from a row of GIF icons and a text
 * run, fills its children on demand through delegates, and shows warnings, context menus, in-place
 * editing, keyboard shortcuts and drag-and-drop. The constructor wires the events and creates the
 * commands. The first Loaded event runs Inicialiazar, which builds the header and then either
 * loads the children at once or adds a "?" placeholder that the first expansion replaces.
 * Actualizar rebuilds the children from ObtenedorHijos and ConstructorNodos, then restores the
 * earlier expansion by matching nodes on their text. VerificarAvisos reads warnings, colors the
 * node and edits Comandos, and the popup menu is rebuilt only when those commands change.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel.Controls;
using DorsaVel.Behaviors;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.VisualBasic;
using System.Collections.ObjectModel;
using Microsoft.VisualBasic.CompilerServices;

using DevExpress.Xpf.Bars;

namespace DorsaVel
{
    public partial class Nodo
    {
        /// <summary>
        /// Commands are stored only as bar items. The getter maps each BarItem back to its Command
        /// on the dispatcher thread, so it can also be read from the background thread used by
        /// VerificarAvisosAsync. It returns null while PopupItems is null, and the query runs again
        /// on every enumeration. The setter treats null as an empty list.
        /// </summary>
        public IEnumerable<Comando> Comandos
        {
            get
            {
                return PopupItems?.Select(bi => Dispatcher.Invoke(() => bi?.Command?.Cast<Comando>()));

            }
            set
            {
                PopupItems = (value.EmptyIfNull()).CreateBarItems();

            }
        }
        /// <summary>
        /// This is the storage behind Comandos, and PopUpMenu builds its menu from it.
        /// </summary>
        public IEnumerable<BarItem> PopupItems { get; set; }
        /// <summary>
        /// Commands for the menu shown when several nodes are selected. PopUpMenuForGroupSelected
        /// reads them only while it has no menu built yet.
        /// </summary>
        public IEnumerable<Comando> ComandosGrupoSeleccionado { get; set; }
        /// <summary>
        /// Maps a model object to its node. CargarHijos, AddNewChild and GetNodeToInsert use it. In
        /// CargarHijos a null delegate means each child object must already be a Nodo.
        /// </summary>
        protected Func<object, Nodo> ConstructorNodos { get; set; }
        /// <summary>
        /// VerificarAvisos calls this with null. While it is null, warnings are not read again, but
        /// those added through AddAviso still count.
        /// </summary>
        protected Func<object, IEnumerable<Aviso>> ObtenedorAvisos { get; set; }
        /// <summary>
        /// Called with null by CargarHijos. While it is null, Inicialiazar adds neither children
        /// nor a placeholder, and Actualizar leaves the children alone.
        /// </summary>
        protected Func<object, IEnumerable<object>> ObtenedorHijos { get; set; }
        public bool AllowEdit { get; set; }
        /// <summary>
        /// Runs only from the Texto setter while edit mode is on, which means only when EndEditMode
        /// accepts the edited text.
        /// </summary>
        protected Action<string> UpdateTextSource { get; set; }
        /// <summary>
        /// The text carried by a drag. Each assignment to Texto overwrites it, and CanDoDragDrop
        /// refuses to drag while it is empty.
        /// </summary>
        public string TextoDrop { get; set; }
        /// <summary>
        /// When true, AddItem and InsertItem put nodes into this node even if a
        /// TreeViewDeRepresentacion is set.
        /// </summary>
        public bool MostrarComoPadre { get; set; }
        public bool Dropable { get; set; }
        /// <summary>
        /// True while the "?" placeholder stands in for the real children. Actualizar clears it
        /// whenever ObtenedorHijos is set.
        /// </summary>
        public bool PendienteCargarHijos { get; private set; }
        /// <summary>
        /// Set at the start of Inicialiazar so that its body runs only once.
        /// </summary>
        public bool Inicializado { get; private set; }
    }
    public abstract partial class Nodo : TreeViewItem
    {
        /// <summary>
        /// Reads the first icon. Setting it replaces every icon with this single image.
        /// </summary>
        public ImageSource Icono
        {
            get
            {
                return Icons.FirstOrDefault();
            }
            protected set
            {
                Icons = new[] { value };
            }
        }
        /// <summary>
        /// The icons are held as GifImage controls in ImagesCollection, which the header's
        /// IconsPresenter displays.
        /// </summary>
        public IEnumerable<ImageSource> Icons
        {
            get
            {
                return ImagesCollection.Select(image => image.GifSource);
            }
            set
            {
                // Only the presenter is unbound here, and ImagesCollection keeps its images. The
                // next UpdateHeader binds the presenter again.
                if (value == null)
                {
                    IconsPresenter.ItemsSource = null;
                    return;
                }
                // Existing GifImage controls are reused by index, and new ones are created only
                // for extra sources. For example, with three images and one new source, image 0
                // gets the source and the loop below removes the other two.
                for (int i = 0; i <= value.Count() - 1; i++)
                {
                    DorsaVel.Controls.GifImage image;
                    if (i < ImagesCollection.Count)
                    {
                        image = ImagesCollection[i];
                    }
                    else
                    {
                        image = new DorsaVel.Controls.GifImage() { AutoStart = true, Width = 16 };
                        ImagesCollection.Add(image);
                    }
                    image.GifSource = value.ElementAt(i);
                    // The first icon has no margin. Each later icon is kept 3 units from the one
                    // before it.
                    image.Margin = (Thickness)(i == 0 ? ImageMarginZero : ImageMarginBetween);
                }
                while ((value.Count() < ImagesCollection.Count))
                {
                    ImagesCollection.RemoveAt(ImagesCollection.Count - 1);
                }
            }
        }

        /// <summary>
        /// The setter puts a leading space before the text so it stands apart from the icons, and
        /// the getter trims it off. For example, setting "Raíz" stores " Raíz" and reads back
        /// "Raíz".
        /// </summary>
        public string Texto
        {
            get
            {
                return TextoRun.Text.Trim();
            }
            protected set
            {
                TextoRun.Text = " " + value;
                TextoDrop = Texto;
                // During an accepted edit, the new text is also written back through
                // UpdateTextSource.
                if (this.UpdateTextSource != null && this.IsInEditMode)
                {
                    this.UpdateTextSource(value);
                }
                // Bubbles the change up the NodoPadre chain.
                NotifyNodeChanged();
            }
        }
        private DorsaVel.Controls.TreeViewExtendido _TreeViewDeRepresentacion;
        /// <summary>
        /// When set, this tree is preferred over visual ancestors by TreeView, TreeViewExtendido,
        /// BringIntoView and ExpandAll. Unless MostrarComoPadre is true, it also receives the nodes
        /// added by AddItem and InsertItem.
        /// </summary>
        internal DorsaVel.Controls.TreeViewExtendido TreeViewDeRepresentacion
        {
            get
            {
                return _TreeViewDeRepresentacion;
            }
            set
            {
                _TreeViewDeRepresentacion = value;
            }
        }

        /// <summary>
        /// ContextMenuOpening bubbles through every enclosing node. The menu opens only on the
        /// nearest Nodo above the clicked element, and the event is marked handled everywhere else,
        /// so a parent does not open its menu over a child.
        /// </summary>
        private void Nodo_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

            if (object.ReferenceEquals(GetParent(e.OriginalSource, this.GetType()), this) && this.ContextMenu != null)
            {
                this.ContextMenu.IsOpen = true;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Walks up from the source and returns the first Nodo found, or null. A Run is followed
        /// through its logical Parent because it is not a Visual. Visuals are followed through
        /// VisualTreeHelper. Any other object ends the walk with null.
        /// </summary>
        internal static DependencyObject GetParent(object source, System.Type type)
        {
            while (source != null & !(source is Nodo))
            {
                if (source is Run)
                {
                    source = ((Run)source).Parent;
                }
                else if (source is Visual)
                {
                    source = VisualTreeHelper.GetParent((DependencyObject)source);
                }
                else
                {
                    source = null;
                }
            }
            return (DependencyObject)source;
        }

        /// <summary>
        /// Loaded once per type from the XAML resource dictionary, where the style is keyed by the
        /// ItemsControl type.
        /// </summary>
        private static readonly Style IconsPresenterStyle = GetIconsPresenterStyle();
        private static Style GetIconsPresenterStyle()
        {

            var iconsDictionary = new ResourceDictionary() { Source = new Uri(@"pack://application:,,,/DorsaVel;component/Themes/NodeIconsPresenterStyle.xaml", UriKind.Absolute) };
            return (Style)iconsDictionary[typeof(ItemsControl)];
        }


        /// <summary>
        /// Created in Inicialiazar. Until then CanDoDragDrop(e) returns false, so no drag can
        /// start.
        /// </summary>
        protected DragDropHelper DragDropHelper;
        #region Constructores
        /// <summary>
        /// Wires every event handler, sets the defaults, and creates the command objects, which
        /// stay fixed for the node's lifetime. AllowDrop depends on whether the node can be
        /// reorganized.
        /// </summary>
        protected Nodo()
        {
            this.ContextMenuOpening += Nodo_ContextMenuOpening;
            this.Loaded += Nodo_Loaded;
            this.MouseRightButtonDown += Nodo_PreviewMoseRightButtonDown;
            this.PreviewMouseRightButtonUp += Nodo_PreviewMouseRightButtonUp;
            this.Expanded += Nodo_Expanded;
            this.PreviewMouseDoubleClick += Nodo_MouseDoubleClick;
            this.PreviewKeyDown += Nodo_KeyDown;
            this.KeyUp += Nodo_KeyUp;
            this.PreviewMouseMove += NodoPreviewMouseMove;
            this.PreviewDragEnter += NodoPreviewDragEnter;
            this.PreviewDragLeave += NodoPreviewDragLeave;
            MostrarComoPadre = false;
            Dropable = true;
            ImagesCollection = new ObservableCollection<GifImage>();
            IconsPresenter = new ItemsControl() { Focusable = false };
            TextoRun = new Run();

            ActualizarCommand = new Comando(Literals.Update, (a) => Actualizar(), null);
            AutoVerificarAvisos = true;
            Avisos = new List<Aviso>();
            MostrarAvisosCommand = new Comando(Literals.ShowWarnings, a => MostrarAvisos(), null);
            AutoLeerHijos = false;
            AutoExpandir = false;
            ExpandAllCommand = new Comando(Literals.ExpandAll, (a) => ExpandAll(), null);
            CollapseAllCommand = new Comando(Literals.CollapseAll, (a) => CollapseAll(), null);
            CollapseChildrenCommand = new Comando(Literals.CollapseChildren, (a) => this.CollapseChildren(), null);

            AllowDrop = this.IsNodeReorganizable();
            this.FontWeight = FontWeights.Normal;
            AllowCopyText.SetAllowCopyText(this, true);
        }
        /// <summary>
        /// Loaded can fire again when the node is re-attached to the tree, and the Inicializado
        /// flag makes the repeat harmless.
        /// </summary>
        private void Nodo_Loaded(object sender, EventArgs e)
        {
            Inicialiazar();
        }
        /// <summary>
        /// Builds the header and then loads children only if there are none yet, this node is not
        /// the NodoPadre of its TreeViewExtendido, and a child getter exists. An expanded node
        /// loads its children at once and replays any expansion left pending by
        /// ExpandirNodosComoAnteriorMente. A collapsed node gets the placeholder instead.
        /// </summary>
        public void Inicialiazar()
        {
            if (!Inicializado)
            {
                // Set before any other work. VerificarAvisos calls Inicialiazar when the node is
                // not yet initialized, so setting the flag first stops that call from running this
                // body twice.
                Inicializado = true;
                UpdateHeader();
                if (this.Items.Count == 0 && !ImParentNodeOnTreeView() && ObtenedorHijos != null)
                {
                    if (this.IsExpanded)
                    {
                        Actualizar();
                        if (this.NodosPendientesDeAbrirAlInicializar != null && this.NodosPendientesDeAbrirAlInicializar.Count() > 0)
                        {
                            // This list was stored by ExpandirNodosComoAnteriorMente while this
                            // node was still uninitialized.
                            ExpandirNodosComoAnteriorMente(this, this.NodosPendientesDeAbrirAlInicializar);
                        }


                    }
                    else
                    {
                        CargarNodoFicticio();
                    }
                }
                this.DragDropHelper = new DragDropHelper(this, CanDoDragDrop);
                if (AutoVerificarAvisos)
                {
                    VerificarAvisos();
                }
            }
        }

        /// <summary>
        /// True when the ItemsControl holding this node is a TreeViewExtendido whose NodoPadre is
        /// this node. Inicialiazar does not load children for such a node.
        /// </summary>
        private bool ImParentNodeOnTreeView()
        {
            return PadreReal() is TreeViewExtendido && PadreReal().Cast<TreeViewExtendido>().NodoPadre == this;
        }

        /// <summary>
        /// A node can be dragged only when Dropable is true, the node is selected, and it has drop
        /// text.
        /// </summary>
        protected virtual bool CanDoDragDrop()
        {
            return this.Dropable && this.IsSelected && !String.IsNullOrEmpty(this.TextoDrop);
        }
        /// <summary>
        /// Reuses the existing StackPanel header by clearing it. Then it adds the icon presenter
        /// followed by either an edit TextBox or a TextBlock on the shared TextoRun. Because the
        /// run is shared, later Texto changes update the display without rebuilding the header.
        /// </summary>
        public void UpdateHeader()
        {
            StackPanel p;

            if (this.Header == null)
            {
                p = new StackPanel();
            }
            else
            {
                p = (StackPanel)this.Header;
                p.Children.Clear();
            }
            // During tests the style is loaded again on each call instead of using the static
            // copy.
            if (CurrentDomain.IsTesting)
            {
                IconsPresenter.Style = GetIconsPresenterStyle();
            }
            else
            {
                IconsPresenter.Style = IconsPresenterStyle;
            }
            IconsPresenter.ItemsSource = ImagesCollection;
            p.Orientation = Orientation.Horizontal;
            p.Children.Add(IconsPresenter);
            if (_IsInEditMode)
            {
                TextBox editTextBox = new TextBox { Text = Texto };
                editTextBox.LostFocus += OnTextEditLostFocus;
                p.Children.Add(editTextBox);
                // Focusing the box sends typed keys to it. Losing focus commits the edit through
                // OnTextEditLostFocus.
                editTextBox.Focus();
            }
            else
            {
                p.Children.Add(new TextBlock(TextoRun));
            }
            this.Header = p;
        }
        private void OnTextEditLostFocus(object sender, RoutedEventArgs e)
        {
            EndEditMode(true);
        }
        protected bool IsInEditMode
        {
            get
            {
                return _IsInEditMode;
            }
        }
        private bool _IsInEditMode = false;

        /// <summary>
        /// The hook runs before the flag is set, so an override still sees the node outside edit
        /// mode.
        /// </summary>
        private void StartEditMode()
        {
            if (!_IsInEditMode)
            {
                OnEditModeBeforeStart();
                _IsInEditMode = true;
                UpdateHeader();
            }
        }
        /// <summary>
        /// UpdateHeader adds the TextBox as the header's last child, so it is read from there. The
        /// LostFocus handler is removed before this.Focus() is called; otherwise moving focus away
        /// from the box would call EndEditMode a second time.
        /// </summary>
        private void EndEditMode(bool acceptChanges)
        {
            if (_IsInEditMode)
            {
                StackPanel p = (StackPanel)this.Header;
                TextBox eb = (TextBox)p.Children[p.Children.Count - 1];
                eb.LostFocus -= OnTextEditLostFocus;
                if (acceptChanges)
                {
                    // Assigned while _IsInEditMode is still true, so the Texto setter also pushes
                    // the value through UpdateTextSource.
                    Texto = eb.Text;
                }
            }
            this.Focus();
            _IsInEditMode = false;
            UpdateHeader();
            OnEditModeFinished(acceptChanges);
        }
        protected virtual void OnEditModeBeforeStart()
        {

        }
        protected virtual void OnEditModeFinished(bool changesAccepted)
        {

        }
        private PopupMenu _PopUpMenu;
        /// <summary>
        /// Builds the menu again only when the commands differ from the snapshot taken at the last
        /// build. Otherwise it returns the cached menu.
        /// </summary>
        public PopupMenu PopUpMenu
        {
            get
            {
                if (TieneQueActualizarMenu())
                {
                    // The snapshot is materialized as a list so later comparisons do not re-run
                    // the lazy Comandos query.
                    _LastCommands = (Comandos.EmptyIfNull()).ToList();
                    _PopUpMenu = PopupItems.CrearPopUpMenu();
                }

                return _PopUpMenu;
            }
        }
        /// <summary>
        /// Assigns the node's own menu as the DevExpress context menu whenever that menu is stale
        /// or another menu, such as the group menu, is assigned. The event is always marked
        /// handled.
        /// </summary>
        private void Nodo_PreviewMoseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (TieneQueActualizarMenu() || BarManager.GetDXContextMenu(this) != this.PopUpMenu)
            {
                BarManager.SetDXContextMenu(this, this.PopUpMenu);
            }
            e.Handled = true;
        }

        private IEnumerable<Comando> _LastCommands;
        private bool TieneQueActualizarMenu()
        {
            // The menu is stale when it has never been built or when the current commands fail
            // TieneLoMismo against the snapshot.
            return _PopUpMenu == null || !this.Comandos.TieneLoMismo(_LastCommands);
        }
        private PopupMenu __PopUpMenuForGroupSelected;
        /// <summary>
        /// The setter moves a Closed handler onto the newly assigned menu. Closing the group menu
        /// then puts the node's own menu back through PopUpMenuForGroupSelected_Closed.
        /// </summary>
        private PopupMenu _PopUpMenuForGroupSelected
        {
            get
            {
                return __PopUpMenuForGroupSelected;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = (s, args) => PopUpMenuForGroupSelected_Closed();
                var popUpMenuForGroupSelected = __PopUpMenuForGroupSelected;
                if (popUpMenuForGroupSelected != null)
                {
                    popUpMenuForGroupSelected.Closed -= handler;
                }

                __PopUpMenuForGroupSelected = value;
                popUpMenuForGroupSelected = __PopUpMenuForGroupSelected;
                if (popUpMenuForGroupSelected != null)
                {
                    popUpMenuForGroupSelected.Closed += handler;
                }
            }
        }
        public PopupMenu PopUpMenuForGroupSelected
        {

            get
            {
                // Built from ComandosGrupoSeleccionado only while no menu exists. After that, this
                // getter keeps returning the same menu.
                if (_PopUpMenuForGroupSelected == null && ComandosGrupoSeleccionado != null)
                {
                    _PopUpMenuForGroupSelected = ComandosGrupoSeleccionado.CrearPopUpMenu();
                }

                return _PopUpMenuForGroupSelected;
            }
        }

        /// <summary>
        /// When this node shares a selection with other nodes, releasing the right button replaces
        /// the single-node menu set on button down with the group menu.
        /// </summary>
        private void Nodo_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.EstaCompartiendoSeleccion() && PopUpMenuForGroupSelected != null)
            {
                BarManager.SetDXContextMenu(this, this.PopUpMenuForGroupSelected);
            }

        }
        private void PopUpMenuForGroupSelected_Closed()
        {
            BarManager.SetDXContextMenu(this, this.PopUpMenu);
        }

        private INotifyCollectionChanged _ObservableCollection;
        /// <summary>
        /// The setter moves the change handler from the old collection to the new one, so any
        /// change in the linked child collection reloads every child through Actualizar. Setting
        /// null detaches the handler.
        /// </summary>
        private INotifyCollectionChanged ObservableCollection
        {
            get
            {
                return _ObservableCollection;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                NotifyCollectionChangedEventHandler handler = ObservableCollection_CollectionChanged;
                var localObservableCollection = _ObservableCollection;
                if (localObservableCollection != null)
                {
                    localObservableCollection.CollectionChanged -= handler;
                }

                _ObservableCollection = value;
                localObservableCollection = _ObservableCollection;
                if (localObservableCollection != null)
                {
                    localObservableCollection.CollectionChanged += handler;
                }
            }
        }
        /// <summary>
        /// AddNewChild reads this to decide whether to add the child's node itself.
        /// </summary>
        protected internal bool IsLinkedToObserbableCollection
        {
            get
            {
                return ObservableCollection != null;
            }
        }
        private void Nodo_Expanded(object sender, RoutedEventArgs e)
        {
            // The first expansion of a node showing the placeholder loads its real children.
            if (this.PendienteCargarHijos)
            {
                Actualizar();
            }
        }
        public event EventHandler SubNodosActualizados;
        /// <summary>
        /// Rebuilds the children and copies the old expansion state onto the new nodes, showing a
        /// busy cursor on the window meanwhile. An exception adds a NodoError child after whatever
        /// was already loaded. With conEvento it raises SubNodosActualizados and always leaves the
        /// node expanded. Afterwards warnings are checked again when AutoVerificarAvisos is on.
        /// </summary>
        private void Actualizar(bool conEvento)
        {
            if (ObtenedorHijos != null)
            {
                Window wnd = this.VisualTreeAncestor<Window>();
                if (wnd != null)
                {
                    wnd.Cursor = Cursors.AppStarting;
                }
                bool previousIsExpanded = IsExpanded;
                try
                {
                    // The old child nodes are captured before CargarHijos clears them. They keep
                    // their IsExpanded values and their own children, so if old "A" was expanded,
                    // the new node with the text "A" is expanded too.
                    IEnumerable<Nodo> nodosExpandidosActuales = this.SubNodos();
                    CargarHijos();
                    IsExpanded = previousIsExpanded;
                    if (previousIsExpanded)
                    {
                        Nodo.ExpandirNodosComoAnteriorMente(this, nodosExpandidosActuales);
                    }
                }
                catch (Exception ex)
                {
                    this.AddNodoError(ex);
                }
                if (conEvento)
                {
                    SubNodosActualizados?.Invoke(this, EventArgs.Empty);
                    IsExpanded = true;
                }
                if (wnd != null)
                {
                    wnd.Cursor = Cursors.Arrow;
                }
                // Cleared even when loading threw, so a failed load is not retried on the next
                // expansion.
                PendienteCargarHijos = false;
            }
            if (AutoVerificarAvisos)
            {
                VerificarAvisos();
            }
        }

        /// <summary>
        /// The public overload raises SubNodosActualizados and expands the node.
        /// ActualizarSinEventos does neither, and it keeps the previous expansion state.
        /// </summary>
        public virtual void Actualizar()
        {
            Actualizar(true);
        }
        public void ActualizarSinEventos()
        {
            Actualizar(false);
        }
        /// <summary>
        /// Unlike AddNodo, this sets the parent only after adding the child and does not check the
        /// child's warnings.
        /// </summary>
        public void CargarHijo(Nodo n)
        {
            this.Items.Add(n);
            n.NodoPadre = this;

        }

        protected void AddNodoError(Exception ex)
        {
            this.Items.Add(new NodoError(ex));
        }

        private Nodo _NodoPadre;
        /// <summary>
        /// The logical parent node, set by AddNodo, CargarHijo and GetNodeToInsert. It can differ
        /// from the WPF Parent, so PadreReal checks both.
        /// </summary>
        public Nodo NodoPadre
        {
            get
            {
                return _NodoPadre;
            }
            set
            {
                _NodoPadre = value;
            }
        }
        /// <summary>
        /// Clears the items and then asks ObtenedorHijos for the child objects. Each object becomes
        /// a node directly or through ConstructorNodos. Any result that is not a Nodo is replaced
        /// by a NodoError carrying its type name.
        /// </summary>
        public void CargarHijos()
        {
            this.Items.Clear();
            IEnumerable<object> hijos = ObtenedorHijos(null);
            if (hijos != null)
            {
                // Only a result that implements INotifyCollectionChanged stays linked. Any other
                // result unlinks the previous collection.
                this.ObservableCollection = typeof(INotifyCollectionChanged).IsAssignableFrom(hijos.GetType()) ? (INotifyCollectionChanged)hijos : null;
                foreach (object o in hijos)
                {

                    object nodo = ConstructorNodos == null ? o : ConstructorNodos(o);

                    if (!(nodo is Nodo))
                    {
                        nodo = new NodoError(nodo.GetType().ToString());
                    }
                    AddNodo((Nodo)nodo);
                }
            }
        }
        /// <summary>
        /// Removes this node from its WPF Parent. EliminarNodo uses PadreReal instead.
        /// </summary>
        public void RemoveNode()
        {
            ItemsControl ic = this.Parent as ItemsControl;
            if (ic != null)
            {
                ic.Items.Remove(this);
            }
        }
        /// <summary>
        /// Adds a new item to the node's model by the container's rules (INodeContainer) and shows
        /// it: a node whose children follow an observable collection reads them again on its own,
        /// any other gets the item's node at the end.
        /// </summary>
        public void AddNewChild<T>(T item)
        {
            ((INodeContainer<T>)this).AddItemInModel(item);
            // For a linked node, the collection's change event already reloads the children
            // through Actualizar, so adding the node here as well would show it twice.
            if (!IsLinkedToObserbableCollection)
                AddNodo((Nodo)ConstructorNodos(item));
        }

        /// <summary>
        /// The parent is set before the warning check. For a child that is not yet initialized, has
        /// a warnings getter and has AutoVerificarAvisos on, VerificarAvisos returns at once, so
        /// that child's warnings are read later in its Inicialiazar.
        /// </summary>
        public void AddNodo(Nodo nodoHijo)
        {
            nodoHijo.NodoPadre = this;
            if (nodoHijo.AutoVerificarAvisos)
            {
                nodoHijo.VerificarAvisos();
            }
            this.Items.Add(nodoHijo);
        }

        protected bool AutoVerificarAvisos { get; set; }
        public bool TieneAvisos
        {
            get
            {
                return Avisos.Count > 0;
            }
        }
        /// <summary>
        /// Filled through the dispatcher in VerificarAvisos and directly by AddAviso.
        /// </summary>
        private readonly List<Aviso> Avisos;
        /// <summary>
        /// Can run off the UI thread through VerificarAvisosAsync. The getter runs on the calling
        /// thread, and every change to the list or the UI goes through Dispatcher.Invoke. When a
        /// getter exists, it first undoes the red color and the show-warnings command, then reloads
        /// the warnings. In every case it then marks the node again if warnings remain.
        /// </summary>
        public void VerificarAvisos()
        {

            if (ObtenedorAvisos != null)
            {
                if (!Inicializado)
                {
                    if (AutoVerificarAvisos)
                    {
                        return;
                    }
                    else
                    {
                        // Inicialiazar checks warnings itself only when AutoVerificarAvisos is
                        // true, which it is not on this branch, so this call does not recurse back
                        // here.
                        this.Dispatcher.Invoke(() => Inicialiazar());
                    }
                }

                this.Dispatcher.Invoke(() =>
                {

                    if (this.Avisos.Count > 0)
                    {
                        // Only the exact Brushes.Red set below is reset, so a foreground set some
                        // other way stays as it is.
                        if (this.Foreground == Brushes.Red)
                        {
                            this.Foreground = Brushes.Black;
                        }
                    }
                });


                this.Dispatcher.Invoke(() => Avisos.Clear());
                IEnumerable<Aviso> avisosObtenidos;
                try
                {
                    avisosObtenidos = ObtenedorAvisos(null);
                }
                catch (Exception ex)
                {
                    // A failing getter becomes a single warning holding the exception message.
                    avisosObtenidos = new[] { new Aviso(ex.Message) };
                }
                List<Aviso> nuevosAvisos = avisosObtenidos.ToList();
                this.Dispatcher.Invoke(() => Avisos.AddRange(nuevosAvisos));
                // The show-warnings command is removed here and added back below only when
                // warnings exist.
                if (this.Comandos != null && Comandos.Contains(MostrarAvisosCommand))
                {
                    this.Dispatcher.Invoke(() => this.Comandos = Comandos.Where(c => c != MostrarAvisosCommand));
                }
            }

            // This check also runs without a warnings getter, so warnings added through AddAviso
            // still turn the node red.
            if (this.TieneAvisos)
            {
                this.Dispatcher.Invoke(() =>
                {

                    this.Foreground = Brushes.Red;
                    if (this.Comandos == null)
                    {
                        this.Comandos = new[] { MostrarAvisosCommand };
                    }
                    else
                    {
                        this.Comandos = this.Comandos.Union(new[] { MostrarAvisosCommand });
                    }
                });

            }

            // Dropping the cached menu makes the next PopUpMenu read build it from the changed
            // commands.
            _PopUpMenu = null;
        }
        public async Task VerificarAvisosAsync()
        {
            await Task.Run(() => VerificarAvisos());
        }
        public void MostrarAvisos()
        {
            // Shows all warnings in one box, one per line.
            ValmeZo.UserInteraction.Box(string.Join("\r\n", Avisos));
        }
        #endregion
        /// <summary>
        /// Returns the ancestors nearest first. For C under B under A, the result is [B, A].
        /// </summary>
        public IEnumerable<Nodo> NodosAscendientes()
        {
            if (NodoPadre == null)
            {
                return new Nodo[] { };
            }

            return new[] { NodoPadre }.Concat(NodoPadre.NodosAscendientes());
        }
        /// <summary>
        /// Matches each old node to a current subnode by Texto, taking the first match, so several
        /// siblings with the same text all copy onto the first one. A collapsed old node clears
        /// AutoExpandir on its match so a later placeholder load does not expand it. Initialized
        /// matches are handled recursively; uninitialized ones keep the list for their
        /// Inicialiazar.
        /// </summary>
        public static void ExpandirNodosComoAnteriorMente(ItemsControl itemsControl, IEnumerable<Nodo> nodos)
        {
            IEnumerable<Nodo> subNodos = itemsControl.SubNodos();

            // Iterates over a snapshot of the old nodes.
            foreach (Nodo nodoTemp in nodos.ToList())
            {
                var previousnodoTemp = nodoTemp;
                Nodo n = subNodos.Where(nodo => nodo.Texto.Equals(previousnodoTemp.Texto)).FirstOrDefault();
                if (n != null)
                {
                    n.IsExpanded = nodoTemp.IsExpanded;
                    if (!nodoTemp.IsExpanded && n.AutoExpandir)
                    {
                        n.AutoExpandir = false;
                    }
                    List<Nodo> subNodosTemp = nodoTemp.SubNodos().ToList();
                    if (n.Inicializado)
                    {
                        Nodo.ExpandirNodosComoAnteriorMente(n, subNodosTemp);
                    }
                    else
                    {
                        n.NodosPendientesDeAbrirAlInicializar = subNodosTemp;
                    }
                }
            }
        }

        private IEnumerable<Nodo> NodosPendientesDeAbrirAlInicializar;

        public bool AutoLeerHijos { get; set; }
        public bool AutoExpandir { get; set; }
        /// <summary>
        /// With AutoLeerHijos or AutoExpandir set, the children load at once. Actualizar expands
        /// the node, and the next line then sets the expansion to AutoExpandir, so AutoLeerHijos
        /// alone ends collapsed. Otherwise a "?" item is added so the expander arrow shows, and the
        /// load is marked pending.
        /// </summary>
        protected void CargarNodoFicticio()
        {
            this.Items.Clear();
            this.IsExpanded = false;
            if (AutoLeerHijos | AutoExpandir)
            {
                this.Actualizar();
                this.IsExpanded = AutoExpandir;
            }
            else
            {
                this.Items.Add(new TreeViewItem() { Header = "?" });
                this.PendienteCargarHijos = true;
            }
        }
        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Actualizar();
        }

        /// <summary>
        /// Returns the WPF Parent only if it really lists this node in its Items, otherwise
        /// NodoPadre if it does, otherwise null.
        /// </summary>
        protected ItemsControl PadreReal()
        {
            if (this.Parent is ItemsControl && ((ItemsControl)this.Parent).Items.Contains(this))
            {
                return (ItemsControl)this.Parent;
            }
            else if (NodoPadre != null && NodoPadre.Items.Contains(this))
            {
                return NodoPadre;
            }
            return null;
        }
        public void EliminarNodo()
        {
            ItemsControl ic = PadreReal();
            if (ic != null)
            {
                ic.Items.Remove(this);
            }
        }
        #region Nodos Insert y Add
        /// <summary>
        /// Nodes added through AddItem or InsertItem go to the representation tree when one is set,
        /// unless MostrarComoPadre is true.
        /// </summary>
        private ItemsControl ContentElement()
        {
            if (TreeViewDeRepresentacion != null && !MostrarComoPadre)
            {
                return TreeViewDeRepresentacion;
            }
            else
            {
                return this;
            }
        }

        /// <summary>
        /// A Nodo is used as it is; any other object goes through ConstructorNodos. NodoPadre
        /// becomes this node even when the new node is placed in the representation tree.
        /// </summary>
        private Nodo GetNodeToInsert(object o)
        {
            Nodo n;
            if (o is Nodo)
            {
                n = (Nodo)o;
            }
            else
            {
                n = ConstructorNodos(o);
            }
            n.NodoPadre = this;
            return n;

        }
        internal protected void AddItem(object o)
        {
            ContentElement().Items.Add(GetNodeToInsert(o));
        }
        /// <summary>
        /// Inserts right after nodoPosicion. If that node is not in the list, IndexOf returns -1,
        /// so the new node goes in at index 0.
        /// </summary>
        internal protected void InsertItem(Nodo nodoPosicion, object o)
        {
            ContentElement().Items.Insert(ContentElement().Items.IndexOf(nodoPosicion) + 1, GetNodeToInsert(o));
        }
        #endregion
        /// <summary>
        /// Reloads the parent's children so the renamed node is rebuilt from its model.
        /// </summary>
        protected void RenombrarNodo()
        {
            if (PadreReal() != null)
            {
                NodoPadre.Actualizar();
            }
        }
        private void Nodo_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {


            // The preview event tunnels down from the outer nodes. Only the selected node runs its
            // command and stops the event, so unselected ancestors let it pass through.
            if (ComandoDobleClick != null & this.IsSelected)
            {
                ComandoDobleClick.Execute();
                e.Handled = true;
            }
        }
        protected Comando ComandoDobleClick;
        protected Comando ComandoSup;
        private void Nodo_KeyDown(object sender, KeyEventArgs e)
        {

            // Remembers that Enter went down on this node, so KeyUp acts only on a full press made
            // here.
            if (e.Key == Key.Return)
            {
                this.EstaPulsandoEnterEnElNodo = true;
            }

            // In edit mode, Enter and Escape are stopped before the TextBox or the tree can act on
            // them. KeyUp acts on them instead.
            if (_IsInEditMode && new[] { Key.Return, Key.Escape }.Contains(e.Key))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// F2 starts editing when AllowEdit is on. In edit mode, Escape cancels, Enter commits, and
        /// every key is marked handled. Otherwise Enter runs the double-click command or, without
        /// one, toggles expansion when there are children, and Delete runs ComandoSup.
        /// </summary>
        private void Nodo_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.F2 && AllowEdit)
            {
                StartEditMode();
                e.Handled = true;
            }
            else
            {
                if (_IsInEditMode)
                {
                    if (e.Key == Key.Escape)
                    {
                        EndEditMode(acceptChanges: false);
                    }
                    else if (e.Key == Key.Return)
                    {
                        EndEditMode(acceptChanges: true);
                    }
                    e.Handled = true;
                }
                else
                {
                    if (e.Key == Key.Return)
                    {
                        if (this.EstaPulsandoEnterEnElNodo)
                        {
                            this.EstaPulsandoEnterEnElNodo = false;

                            if (ComandoDobleClick != null)
                            {
                                ComandoDobleClick.Execute();
                            }
                            else
                            {
                                if (this.Items.Count > 0)
                                {
                                    this.IsExpanded = !this.IsExpanded;
                                }
                            }
                        }
                        e.Handled = true;

                    }
                    else if (e.Key == Key.Delete && ComandoSup != null)
                    {
                        ComandoSup.Execute();
                        e.Handled = true;
                    }
                }
            }
        }
        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            // The tooltip is suppressed while the pointer is over a child, so the parent's tooltip
            // does not cover its children.
            e.Handled = this.SubNodos().Any(n => n.IsMouseOver);
            if (!e.Handled)
            {
                base.OnToolTipOpening(e);
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            if (this.IsNodeReorganizable())
            {
                this.NodeReorganizableOnDrop(e);
            }
            else
            {
                base.OnDrop(e);
            }
        }
        /// <summary>
        /// A node that can be reorganized drags itself; any other node drags only its text.
        /// </summary>
        protected virtual void NodoPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (this.IsNodeReorganizable())
            {
                PerformNodeDragDrop(e);
            }
            else
            {
                PerformTextDragDrop(e);
            }
        }
        private static bool DragginObjectIsNodeReorganizable()
        {
            return DragDropHelper.DraggingObject is Nodo && ((Nodo)DragDropHelper.DraggingObject).IsNodeReorganizable();
        }
        protected virtual void NodoPreviewDragEnter(object sender, DragEventArgs e)
        {

            if (this.IsNodeReorganizable() && DragginObjectIsNodeReorganizable())
            {
                this.IsSelected = true;
                // Selects the target so the user can see it. The event is marked handled when the
                // target has no children and will not accept the dragged object as a child.
                e.Handled = !this.NodeReorganizableAllowChildrenOf(DragDropHelper.DraggingObject) && this.Items.Count == 0;
            }

        }
        protected virtual void NodoPreviewDragLeave(object sender, DragEventArgs e)
        {

            if (this.IsNodeReorganizable() && DragginObjectIsNodeReorganizable() && this.IsSelected)
            {
                this.IsSelected = false;
            }

        }
        /// <summary>
        /// Returns a boxed bool, which is false until DragDropHelper is created in Inicialiazar.
        /// </summary>
        protected object CanDoDragDrop(MouseEventArgs e)
        {
            return this.DragDropHelper != null && this.DragDropHelper.CanDoDragDrop(e);
        }
        protected void PerformTextDragDrop(MouseEventArgs e)
        {

            if ((bool)CanDoDragDrop(e))
            {
                // With a shared selection, the texts of all selected nodes are dragged together,
                // one per line.
                if (this.EstaCompartiendoSeleccion())
                {


                    IEnumerable<string> textos = this.TreeView().SelectedItems<Nodo>().Select(n => n.TextoDrop);
                    this.DragDropHelper.DoDragDrop(DataFormats.Text, string.Join("\r\n", textos));
                }
                else
                {
                    this.DragDropHelper.DoDragDrop(DataFormats.Text, this.TextoDrop);
                }
            }
        }

        protected void PerformNodeDragDrop(MouseEventArgs e)
        {

            if ((bool)CanDoDragDrop(e))
            {
                if (this.EstaCompartiendoSeleccion())
                {
                    List<Nodo> selecteds = this.TreeView().SelectedItems<Nodo>().ToList();
                    // Passes the node type and the selected nodes along with the text so the drop
                    // target can move them.
                    this.DragDropHelper.DoMultiDragDrop(DataFormats.Text, String.Join("\r\n", selecteds.Select(n => n.TextoDrop)), this.GetType(), this, selecteds);
                }
                else
                {
                    this.DragDropHelper.DoDragDrop(DataFormats.Text, this.TextoDrop, this.GetType(), this);
                }
            }
        }
        /// <summary>
        /// A node stays visible if its text matches the wildcard pattern or any of its descendants
        /// matches. For example, with pattern "*log*", a parent "Root" stays visible when its child
        /// "Catalog" matches. Every other node is collapsed.
        /// </summary>
        public static void FiltrarElementos(ItemsControl elementos, string pattern, bool autoLoadChildren)
        {
            var subnodes = elementos.FindNodes<Nodo>(n => n.Texto.MatchWildCards(pattern), autoLoadChildren).ToList();

            foreach (Nodo n in elementos.TodosLosSubNodos<Nodo>(false).ToList())
            {

                if (!subnodes.Contains(n) && !n.TodosLosSubNodos<Nodo>(false).Any(x => subnodes.Contains(x)))
                {
                    n.Visibility = Visibility.Collapsed;
                }
                else
                {
                    n.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Initializes the node if needed. If only the placeholder is present, it loads the real
        /// children without raising the event and sets the expansion to expand.
        /// </summary>
        public void LoadIfNeeded(bool expand)
        {
            if (!Inicializado)
            {
                Inicialiazar();
            }
            if (this.HasItems && PendienteCargarHijos)
            {
                Actualizar(false);
                this.IsExpanded = expand;
            }
        }
        /// <summary>
        /// Expands every ancestor, nearest first.
        /// </summary>
        public void ExpandParents()
        {
            if (NodoPadre != null)
            {
                NodoPadre.IsExpanded = true;
                NodoPadre.ExpandParents();
            }

        }
        private bool EstaPulsandoEnterEnElNodo;

        public void ExpandAll()
        {
            // Works on the container holding this node, so its siblings are expanded too. Without
            // a container it falls back to TreeViewDeRepresentacion.
            ItemsControl item = new[] { this.PadreReal(), TreeViewDeRepresentacion }.FirstNotNull();
            if (item != null)
            {
                item.ExpandChildren();
            }
        }
        public void CollapseAll()
        {
            ItemsControl item = new[] { this.PadreReal(), TreeViewDeRepresentacion }.FirstNotNull();
            if (item != null)
            {
                item.CollapseChildren();
            }
        }
        /// <summary>
        /// Scrolls the tree's first VirtualizingStackPanel so the node's top edge sits at the
        /// vertical offset measured in that panel.
        /// </summary>
        public void BringIntoView()
        {
            TreeView tree = new TreeView[] { TreeViewDeRepresentacion, TreeView() }.FirstNotNull();
            if (tree != null)
            {
                VirtualizingStackPanel panel = tree.VisualTreeDescendants<VirtualizingStackPanel>().FirstOrDefault();
                if (panel != null)
                {
                    Point point = this.TranslatePoint(new Point(0, 0), panel);
                    panel.ScrollOwner.ScrollToVerticalOffset(point.Y);
                }
            }
        }



        /// <summary>
        /// Only child items that are Nodo instances are checked.
        /// </summary>
        public static bool ContieneSubnodosVisibles(Nodo nodo)
        {
            if (nodo.HasItems)
            {
                foreach (Nodo n in nodo.Items.OfType<Nodo>())
                {
                    if (n.Visibility == Visibility.Visible)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected TreeViewExtendido TreeViewExtendido()
        {
            TreeViewExtendido item = this.TreeViewDeRepresentacion != null ? this.TreeViewDeRepresentacion : this.VisualTreeAncestor<TreeViewExtendido>();
            return item;
        }
        internal protected TreeView TreeView()
        {
            TreeView item = this.TreeViewDeRepresentacion != null ? this.TreeViewDeRepresentacion : this.VisualTreeAncestor<TreeView>();
            return item;
        }
        internal protected bool ImDescendantOf(Nodo n)
        {
            // Searches the visual tree, so a descendant that is not yet realized is not found.
            return n.VisualTreeDescendants<Nodo>().Contains(this);
        }
        /// <summary>
        /// Passes the change up through NodoPadre to the root node, which raises it when it
        /// implements INodeNotifyChanges. A root that is not loaded still raises it when it is
        /// shown through a TreeViewExtendido and MostrarComoPadre is false.
        /// </summary>
        public void NotifyNodeChanged()
        {
            if (this.IsLoaded || (this.NodoPadre == null && !MostrarComoPadre && this.TreeViewDeRepresentacion is TreeViewExtendido))
            {
                if (this.NodoPadre != null)
                {
                    this.NodoPadre.NotifyNodeChanged();
                }
                else if (this is INodeNotifyChanges)
                {
                    this.Cast<INodeNotifyChanges>().RaiseNodeChanged();
                }
            }
        }
        public override string ToString()
        {
            return base.ToString() + this.Texto;
        }
        /// <summary>
        /// Reassigning Comandos rebuilds PopupItems, and the next PopUpMenu read picks up the new
        /// command.
        /// </summary>
        protected void AddComando(Comando c)
        {
            if (Comandos == null)
            {
                Comandos = new[] { c };
            }
            else
            {
                Comandos = Comandos.Concat(new[] { c });
            }
        }
        protected void AddAviso(string msg)
        {
            // Only adds to the list. The node turns red only when VerificarAvisos next runs.
            Avisos.Add(new Aviso(msg));
        }
        private readonly Comando MostrarAvisosCommand;
        protected readonly Comando ActualizarCommand;

        protected readonly Comando ExpandAllCommand;

        protected readonly Comando CollapseAllCommand;

        protected readonly Comando CollapseChildrenCommand;



        private readonly ObservableCollection<GifImage> ImagesCollection;
        private readonly ItemsControl IconsPresenter;
        /// <summary>
        /// The margins are stored as objects and cast back to Thickness in the Icons setter.
        /// </summary>
        private static object ImageMarginZero = new Thickness(0);
        private static object ImageMarginBetween = new Thickness(3, 0, 0, 0);
        private readonly Run TextoRun;
    }



}
