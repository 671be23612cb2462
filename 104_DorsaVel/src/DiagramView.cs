/*
 * Hosts an IxvoTran diagram, found by the name "Diagram" in a template loaded from a resource
 * dictionary, and drives it from dependency properties. AllowMultipleSelection and
 * SelectionVisibility are copied onto the diagram's Selection when they change and again when the
 * template is applied. A new SqlDiagram clears the diagram and hands a rebuild from one first node
 * to SessionInformation.Add. The _DiagramControl setter moves the SelectionChanged and
 * PreviewMouseMove handlers from the old diagram to the new one, so selection changes are
 * re-raised from this control and left-button drags are forwarded to the node under the pointer.
 * Resizes and mouse-wheel input go straight to the diagram.
 */
using IxvoTran.Diagramming.Wpf;using ValmeZo;using Sydadex.Sql;using Microsoft.VisualBasic.CompilerServices;using System;using System.Collections.Generic;using System.Linq;using System.Runtime.CompilerServices;using System.Windows;using System.Windows.Controls;using System.Windows.Input;using System.Windows.Media;namespace DorsaVel.Controls
{
    public class DiagramView : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty AllowMultipleSelectionProperty;
        public static readonly DependencyProperty SelectionVisibilityProperty;
        public static readonly DependencyProperty SqlDiagramProperty;
        public static readonly DependencyProperty AvoidRepeatSameTableProperty;
        /// <summary>
        /// Written only through the _DiagramControl setter, which keeps the event subscriptions in
        /// step with it.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.Diagram __DiagramControl;
        public DiagramView()
        {
            this.SizeChanged += (a, b) => this.UpdateDiagramSize();
        }
        static DiagramView()
        {
            DiagramView.AllowMultipleSelectionProperty = DependencyProperty.Register(nameof(AllowMultipleSelection), typeof(bool), typeof(DiagramView), new FrameworkPropertyMetadata(new PropertyChangedCallback((a, b) => OnAllowMultipleSelectionChanged((DiagramView)a, b))));
            DiagramView.SelectionVisibilityProperty = DependencyProperty.Register(nameof(SelectionVisibility), typeof(Visibility), typeof(DiagramView), new FrameworkPropertyMetadata(new PropertyChangedCallback((a, b) => OnSelectionVisibilityChanged((DiagramView)a, b))));
            DiagramView.SqlDiagramProperty = DependencyProperty.Register(nameof(SqlDiagram), typeof(IDiagram), typeof(DiagramView), new FrameworkPropertyMetadata(new PropertyChangedCallback((a, b) => OnDiagramChanged((DiagramView)a, b))));
            // This property has no change callback; it is only stored, and nothing in this class
            // reads it.
            DiagramView.AvoidRepeatSameTableProperty = DependencyProperty.Register(nameof(AvoidRepeatSameTable), typeof(bool), typeof(DiagramView));
            // The template is the entry keyed by the DiagramView type in this dictionary; it is
            // loaded once, in the static constructor, and made the default Template for every
            // instance.
            var resourceDictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/DiagramViewTemplate.xaml", UriKind.Absolute) };
            System.Windows.Controls.Control.TemplateProperty.OverrideMetadata(typeof(DiagramView), new FrameworkPropertyMetadata(resourceDictionary[typeof(DiagramView)]));
        }
        public bool AllowMultipleSelection
        {
            get
            {
                return Conversions.ToBoolean(this.GetValue(DiagramView.AllowMultipleSelectionProperty));
            }
            set
            {
                this.SetValue(DiagramView.AllowMultipleSelectionProperty, value);
            }
        }
        private static void OnAllowMultipleSelectionChanged(DiagramView dv, DependencyPropertyChangedEventArgs e)
        {
            // There is no diagram until the template is applied; OnApplyTemplate copies the
            // current value at that point. OnSelectionVisibilityChanged follows the same rule.
            if (dv._DiagramControl != null)
            {
                dv._DiagramControl.Selection.AllowMultipleSelection = dv.AllowMultipleSelection;
            }
        }
        public Visibility SelectionVisibility
        {
            get
            {
                return (Visibility)Conversions.ToByte(this.GetValue(DiagramView.SelectionVisibilityProperty));
            }
            set
            {
                this.SetValue(DiagramView.SelectionVisibilityProperty, value);
            }
        }
        private static void OnSelectionVisibilityChanged(DiagramView dv, DependencyPropertyChangedEventArgs e)
        {
            if (dv._DiagramControl != null)
            {
                dv._DiagramControl.Selection.Visibility = dv.SelectionVisibility;
            }
        }
        public IDiagram SqlDiagram
        {
            get
            {
                return (IDiagram)this.GetValue(DiagramView.SqlDiagramProperty);
            }
            set
            {
                this.SetValue(DiagramView.SqlDiagramProperty, value);
            }
        }
        private static void OnDiagramChanged(DiagramView dv, DependencyPropertyChangedEventArgs e)
        {
            dv.UpdateDiagramView();
        }
        public bool AvoidRepeatSameTable
        {
            get
            {
                return Conversions.ToBoolean(this.GetValue(DiagramView.AvoidRepeatSameTableProperty));
            }
            set
            {
                this.SetValue(DiagramView.AvoidRepeatSameTableProperty, value);
            }
        }
        public IEnumerable<DiagramNodeBase> AllNodes
        {
            get
            {
                // Gives an empty array when there is no diagram; otherwise a deferred query of the
                // nodes that are DiagramNodeBase, evaluated again on each enumeration.
                return ((this._DiagramControl == null) ? new DiagramNodeBase[0] : from n in (IEnumerable<DiagramNode>)this._DiagramControl.Nodes
                                                                                  where n is DiagramNodeBase
                                                                                  select (DiagramNodeBase)n);
            }
        }
        public IEnumerable<JoinBase> AllJoins
        {
            get
            {
                // Only nodes whose ValmeZoJoin is not null contribute a join.
                return from n in this.AllNodes
                       where n.ValmeZoJoin != null
                       select n.ValmeZoJoin;
            }
        }
        public DiagramItemCollection SelectedItems
        {
            get
            {
                // Null when there is no diagram or it has no Selection.
                return this._DiagramControl?.Selection?.Items;
            }
        }
        protected virtual IxvoTran.Diagramming.Wpf.Diagram _DiagramControl
        {
            get
            {
                return this.__DiagramControl;
            }
            // Synchronized locks on the instance while the diagram is swapped, so detaching and
            // attaching run as one step.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Fresh delegates still remove the earlier subscriptions, because delegates with
                // the same target and method compare equal.
                var selectionChangedHandler = new System.EventHandler(this.OnSelectionChanged);
                var previewMouseMoveHandler = new MouseEventHandler(this.Diagrama_PreviewMouseMoveChanged);
                var val = this.__DiagramControl;
                if (val != null)
                {
                    val.SelectionChanged -= selectionChangedHandler;
                    val.PreviewMouseMove -= previewMouseMoveHandler;
                }
                this.__DiagramControl = value;
                val = this.__DiagramControl;
                if (val != null)
                {
                    val.SelectionChanged += selectionChangedHandler;
                    val.PreviewMouseMove += previewMouseMoveHandler;
                }
            }
        }
        public override void OnApplyTemplate()
        {
            // The setup is passed as an action to SessionInformation.Add under a name rather than
            // run inline, and base.OnApplyTemplate is called from inside that action.
            SessionInformation.Add("OnApplyTemplateDiagramView", new System.Action(() =>
            {
                // If the template has no element named Diagram, FindName returns null and the next
                // line throws NullReferenceException.
                this._DiagramControl = (IxvoTran.Diagramming.Wpf.Diagram)this.Template.FindName("Diagram", this);
                this._DiagramControl.Selection.AllowMultipleSelection = this.AllowMultipleSelection;
                this._DiagramControl.Selection.Visibility = this.SelectionVisibility;
                // The current SqlDiagram is drawn here, because UpdateDiagramView does nothing
                // while _DiagramControl is null.
                this.UpdateDiagramView();
                base.OnApplyTemplate();
            }));
        }
        /// <summary>
        /// Virtual hooks let subclasses decide when a diagram is built and which node starts it; by
        /// default a build needs a non-null SqlDiagram.
        /// </summary>
        protected virtual bool CanBuildDiagram()
        {
            return this.SqlDiagram != null;
        }
        protected virtual DiagramNodeBase CreateFirstNode()
        {
            return new DiagramNodeBase(this.SqlDiagram, this._DiagramControl);
        }
        public void UpdateDiagramView()
        {
            if (this._DiagramControl != null)
            {
                // Clearing happens at once, while the rebuild goes to SessionInformation.Add;
                // CanBuildDiagram is checked only when that action runs, so a null SqlDiagram
                // leaves the diagram empty.
                this._DiagramControl.ClearAll();
                SessionInformation.Add("UpdateDiagramView", new System.Action(() =>
                {
                    if (this.CanBuildDiagram())
                    {
                        this._DiagramControl.AddNodo(this.CreateFirstNode());
                        this._DiagramControl.ActualizarLayout();
                    }
                }));
            }
        }
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (this._DiagramControl != null)
            {
                // Wheel input is passed to the diagram with this control as the sender.
                this._DiagramControl.OnMouseWheel(this, e);
            }
        }
        private void UpdateDiagramSize()
        {
            if (this._DiagramControl != null)
            {
                this._DiagramControl.ResizeDiagram();
            }
        }
        public event System.EventHandler SelectionChanged;
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // The handler list is copied to a local so the null check and the call see the same
            // list; the sender passed on is this control, not the diagram.
            var selectionChangedEvent = this.SelectionChanged;
            if (selectionChangedEvent != null)
                selectionChangedEvent(this, e);
        }
        /// <summary>
        /// Set true by any mouse move with the left button up; a pressed move whose hit is not
        /// inside a node sets it false until the button is released and the mouse moves again.
        /// </summary>
        private bool _FirstDown;
        private void Diagrama_PreviewMouseMoveChanged(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The sender is the diagram, because this handler is only attached to
                // _DiagramControl, so the point is in diagram coordinates.
                var position = e.GetPosition((System.Windows.IInputElement)sender);
                var hitTestResult = VisualTreeHelper.HitTest(this._DiagramControl, position);
                if (hitTestResult != null)
                {
                    // The hit visual itself if it is a node, otherwise its nearest DiagramNodeBase
                    // ancestor, or null.
                    var mouseDownNode = (DiagramNodeBase)(hitTestResult.VisualHit is DiagramNodeBase ? hitTestResult.VisualHit : hitTestResult.VisualHit.VisualTreeAncestor<DiagramNodeBase>());
                    // Example: a move with the button up sets the flag; pressing on a node and
                    // moving clears the selection and forwards each move while a node is under the
                    // pointer; a pressed move off any node clears the flag for the rest of that
                    // press; a move with no hit at all leaves the flag unchanged.
                    if (this._FirstDown == true && mouseDownNode != null)
                    {
                        this._DiagramControl.Selection.Clear();
                        this._DiagramControl.Cursor = Cursors.Arrow;
                        mouseDownNode.OnNodoPreviewMouseMove(e);
                    }
                    else
                    {
                        this._FirstDown = false;
                    }
                }
            }
            else
            {
                this._FirstDown = true;
            }
        }
    }
}
