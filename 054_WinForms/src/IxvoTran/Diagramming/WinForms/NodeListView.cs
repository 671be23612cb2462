using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
	using DrawItemEventHandler = System.Windows.Forms.DrawItemEventHandler;
	using SolidBrush = System.Drawing.SolidBrush;

    /// <summary>
    /// A list box with IxvoTran.Diagramming.DiagramNode objects.
    /// </summary>
    [DefaultEvent( "NodeSelected" )]
    [Description("A list box with IxvoTran.Diagramming.DiagramNode objects.")]
    [ToolboxBitmap(typeof(NodeListView), "NodeListView")]
    public class NodeListView : UserControl
    {
        /// <summary>
        /// Event, triggered when the user has selected a node in the view.
        /// </summary>
        [Description("Raised when the user selects node in the list view.")]
        public event EventHandler<ListNodeEventArgs> NodeSelected;

        /// <summary>
        /// Event, triggered when the user has removed a node.
        /// </summary>
        [Description( "Raised when the user removes a node from the list view." )]
        public event EventHandler<ListNodeEventArgs> NodeRemoved;

        private MeasureUnit   m_measureUnit;
        private Size          m_margins  = new Size( 5, 5 );
        private Size          m_iconSize = new Size( 20, 20 );
        private SizeF         m_nodeSize = new SizeF( 20, 20 );
        private RenderOptions m_options;
        private Point         m_dragPoint;
        private DraggedItem   m_dragSource;
        private bool          m_allowRemove;
        private ToolTip       m_toolTip;
        private int           m_tipX, m_tipY;
        private string        m_tipText;
        private Timer         m_tipTimer;
        private IContainer    components;
        private ListBox       listView;

        /// <summary>
        /// Creates a new NodeListView instance.
        /// </summary>
        public NodeListView()
        {
            InitializeComponent();

            // The one-second timer provides the hover delay. The tip is then shown manually with
            // Show, so the ToolTip's own delays apply only to SetToolTip use.
            m_tipTimer = new Timer();
            m_tipTimer.Interval = 1000;
            m_tipTimer.Enabled = false;
            m_tipTimer.Tick += tipTimer_Tick;
            m_tipX = m_tipY = 0;
            m_tipText = "";
            m_toolTip = new ToolTip();
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;
            m_toolTip.ShowAlways = true;
            
            m_options = new RenderOptions();
            m_options.PaintControls = true;
            m_measureUnit = MeasureUnit.Millimeter;

            listView.MeasureItem += listView_MeasureItem;
            listView.DrawItem += listView_DrawItem;
            listView.KeyDown += listView_KeyDown;
            listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            listView.MouseEnter += listView_MouseEnter;
            listView.MouseDown += listView_MouseDown;
            listView.MouseMove += listView_MouseMove;
            listView.MouseLeave += listView_MouseLeave;
            // GiveFeedback is attached to this control because DoDragDrop is called on this
            // control rather than on the ListBox.
            GiveFeedback += listView_GiveFeedback;
        }

        /// <summary>
        /// Gets or sets the unit used when measuring the nodes.
        /// </summary>
        [Description( "Specifies the unit of measure used when drawing nodes." )]
        public MeasureUnit MeasureUnit
        {
            get { return m_measureUnit; }
            set
            {
                // Null and Percent are ignored and the previous unit is kept. Percent would make
                // the pixel conversions used for item height and icon size meaningless.
                if (value != null && value != MeasureUnit.Percent)
                    m_measureUnit = value;
            }
        }

        /// <summary>
        /// Designer pattern: the unit is written to designer code only when it differs from
        /// Millimeter, and Reset restores that default.
        /// </summary>
        private bool ShouldSerializeMeasureUnit()
        {
            return ! m_measureUnit.Equals(MeasureUnit.Millimeter);
        }

        private void ResetMeasureUnit()
        {
            m_measureUnit = MeasureUnit.Millimeter;
        }

        /// <summary>
        /// Gets or sets the icon size of the nodes.
        /// </summary>
        [Category( "Layout" )]
        [Description("Specifies the size of the nodes displayed in the view.")]
        [DefaultValue(typeof(Size), "20,20")]
        public Size IconSize
        {
            get { return m_iconSize; }
            set { m_iconSize = value; }
        }

        private bool ShouldSerializeIconSize()
        {
            return !m_iconSize.Equals(new Size( 20, 20 ));
        }

        private void ResetIconSize()
        {
            m_iconSize = new Size( 20, 20 );
        }

        /// <summary>
        /// Gets or sets the icon margin of the nodes.
        /// </summary>
        [Category( "Layout" )]
        [Description("Specifies the horizontal and vertical margins around the nodes.")]
        [DefaultValue(typeof(Size), "5,5")]
        public Size IconMargin
        {
            get { return m_margins; }
            set { m_margins = value; }
        }

        private bool ShouldSerializeIconMargin()
        {
            return ! m_margins.Equals( new Size( 5, 5 ) );
        }

        private void ResetIconMargin()
        {
            m_margins = new Size( 5, 5 );
        }

        /// <summary>
        /// Gets or sets the default size with which new nodes are created.
        /// </summary>
        [Category( "Layout" )]
        [Description( "Specifies the default size with which nodes dragged onto a diagram will be created." )]
        [DefaultValue(typeof(SizeF), "20,20")]
        public SizeF DefaultNodeSize
        {
            get { return m_nodeSize; }
            set { m_nodeSize = value; }
        }

        private bool ShouldSerializeDefaultNodeSize()
        {
            return !m_nodeSize.Equals( new SizeF( 20, 20 ) );
        }

        private void ResetDefaultNodeSize()
        {
            m_nodeSize = new SizeF( 20, 20 );
        }

        /// <summary>
        /// Gets or sets whether removing of nodes is enabled.
        /// </summary>
        [Category( "Behavior" )]
        [Description( "Allow removing of nodes by pressing Del." )]
        [DefaultValue( false )]
        public bool AllowRemove
        {
            get { return m_allowRemove; }
            set { m_allowRemove = value; }
        }

        /// <summary>
        /// Adds a node to the view, using the node's text as a label.
        /// </summary>
        /// <param name="node">The node to add.</param>
        public void AddNode( DiagramNode node )
        {
            AddNode( node, "" );
        }

        /// <summary>
        /// Adds a node to the view, using a specific label.
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <param name="label">The label to use when drawing the node.</param>
        public void AddNode( DiagramNode node, string label )
        {
            // DefaultNodeSize is a struct value taken at add time. Changing the property later
            // does not resize entries already in the list.
            listView.Items.Add( new DraggedItem( node, DefaultNodeSize, label ) );
        }

        /// <summary>
        /// Adds a set of nodes to the view.
        /// </summary>
        /// <param name="nodes">The node to add.</param>
        public void AddNodes( DiagramNodeCollection nodes )
        {
            // Layout is suspended while many items are added and resumed once at the end.
            SuspendLayout();

            foreach (DiagramNode node in nodes)
                AddNode( node );

            ResumeLayout();
        }

        /// <summary>
        /// Adds a set of nodes and their labels to the view.
        /// </summary>
        /// <param name="nodes">The nodes to add.</param>
        /// <param name="labels">The labels to use.</param>
        public void AddNodes( DiagramNodeCollection nodes, string[] labels )
        {
            SuspendLayout();

            for (int index=0; index < nodes.Count; index++)
            {
                // When labels is shorter than nodes, the remaining nodes fall back to the
                // single-argument overload and its empty label.
                if (index < labels.Length)
                     AddNode(nodes[index], labels[index]);
                else AddNode(nodes[index]);
            }

            ResumeLayout();
        }

        /// <summary>
        /// Adds a set of nodes and their labels to the view.
        /// </summary>
        /// <param name="nodes">The nodes to add.</param>
        /// <param name="labels">The labels to use.</param>
        public void AddNodes( DiagramNode[] nodes, string[] labels )
        {
            SuspendLayout();

            for (int index = 0; index < nodes.Length; index++)
            {
                if (index < labels.Length)
                     AddNode(nodes[index], labels[index]);
                else AddNode(nodes[index]);
            }

            ResumeLayout();
        }

        /// <summary>
        /// Inserts a node at the specified index, using the node's text as a label.
        /// </summary>
        /// <param name="index">The index at which to insert.</param>
        /// <param name="node">The node to add.</param>
        public void InsertNode( int index, DiagramNode node )
        {
            listView.Items.Insert( index, new DraggedItem( node, DefaultNodeSize ) );
        }

        /// <summary>
        /// Inserts a node at the specified index, using a specific label.
        /// </summary>
        /// <param name="index">The index at which to insert.</param>
        /// <param name="node">The node to add.</param>
        /// <param name="label">The label to use when drawing the node.</param>
        public void InsertNode( int index, DiagramNode node, string label )
        {
            listView.Items.Insert( index, new DraggedItem( node, DefaultNodeSize, label ) );
        }

        /// <summary>
        /// Removes a node by its index.
        /// </summary>
        /// <param name="index">The node's index.</param>
        public void RemoveNodeAt( int index )
        {
            if (index < 0 || index >= listView.Items.Count)
                return;

            // Capture the selection before removing, because RemoveAt shifts later items down and
            // can clear the selection. The removed node is only re-selected-by-position when it
            // was the selected one.
            bool removingSelected = index == listView.SelectedIndex;
            int  selectedIndex = listView.SelectedIndex;

            listView.Items.RemoveAt( index );

            if (removingSelected)
            {
                // Clamp to the new last index. For three items with index 2 selected and removed,
                // Min(2, 1) selects index 1. When the list becomes empty, Count - 1 is -1, which
                // clears the selection.
                selectedIndex = Math.Min( selectedIndex, listView.Items.Count - 1 );
                listView.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Removes all nodes.
        /// </summary>
        public void ClearNodes()
        {
            listView.Items.Clear();
        }

        /// <summary>
        /// Retrieve a node at the specified index.
        /// </summary>
        /// <param name="index">The index of the node.</param>
        /// <returns>The node at the specified index.</returns>
        public DiagramNode GetNodeAt( int index )
        {
            // Throws for an index outside the list, unlike RemoveNodeAt, which ignores bad
            // indices.
            return (DiagramNode)((DraggedItem)listView.Items[index]).Item;
        }

        /// <summary>
        /// Gets the number of nodes in the list.
        /// </summary>
        public int NodesCount
        {
            get { return listView.Items.Count; }
        }

        private RectangleF GetItemRect( int index )
        {
            var rect = listView.GetItemRectangle( index );
            var pixel = IxvoTran.Diagramming.Constants.GetPixel( MeasureUnit );

            // The list item's pixel offset is converted into MeasureUnit before the margins are
            // added. The width and height lose a margin on each side: a 20x20 icon with 5,5
            // margins gives a 10x10 node placed 5 in from the item corner.
            return new RectangleF(
                rect.X * pixel + IconMargin.Width,
                rect.Y * pixel + IconMargin.Height,
                IconSize.Width - 2*IconMargin.Width,
                IconSize.Height - 2*IconMargin.Height );
        }

        private void listView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (DiagramView.DropTarget?.DragIndicator == DragIndicator.Additional)
            {
                // With the additional drag indicator, default cursors are turned off for Copy so
                // the drop target's own feedback is shown, and kept for other effects.
                e.UseDefaultCursors = e.Effect != DragDropEffects.Copy;
            }
        }

        private void listView_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // The icon height is in MeasureUnit, while ListBox item heights are in pixels, so
            // divide by the unit size of one pixel. The result is truncated to whole pixels.
            e.ItemHeight = (int)(IconSize.Height / Diagramming.Constants.GetPixel(this.MeasureUnit));
        }

        private void listView_DrawItem(object sender, DrawItemEventArgs e)
        {
			// DrawItem can arrive with index -1, for example when the list is empty, or with an
			// index that is stale after removal. Drawing nothing avoids an out-of-range access.
			if ( e.Index < 0 || e.Index >= listView.Items.Count )
				return;

			e.DrawBackground();

            var node = (DraggedItem)listView.Items[e.Index];
            var item = (DiagramNode)node.Item;

            // The palette node is repositioned into the item's cell before every draw. This means
            // the node's own rect changes whenever the list repaints.
            item.SetRect( GetItemRect( e.Index ), false );

            int cx = (int)(IconSize.Width / Diagramming.Constants.GetPixel( this.MeasureUnit ));
            int cy = (int)(IconSize.Height / Diagramming.Constants.GetPixel( this.MeasureUnit ));

            var cn = item as ControlNode;
            // A control node's hosted control is sized in pixels to match the icon cell.
            if (cn != null)
                cn.Control.Size = new Size( cx, cy );

            var iconRect = new Rectangle(
                e.Bounds.X,
                e.Bounds.Y,
                cx,
                cy );

            // Clip to the icon cell so shadows or shapes larger than the cell cannot paint over
            // the label or neighbouring items.
            e.Graphics.SetClip( iconRect );
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            var g = new GdiGraphics( e.Graphics );
            // Save the state before MeasureUnit changes the page unit, and restore it afterwards.
            // That way the label below is drawn in pixels, matching e.Bounds.
            var gs = g.Save();
            MeasureUnit.ApplyTo( g );
            item.DrawShadow( g, m_options );
            item.Draw( g, m_options );

            g.Restore( gs );
            e.Graphics.ResetClip();

            var textRect = e.Bounds;
            textRect.X += cx;
            // Centre the label vertically on the icon. With a 40-pixel icon and a 14-pixel font,
            // the text moves down (40 - 14) / 2 = 13 pixels.
            textRect.Y += (cy - FontHeight) / 2;

            using (var brush = new SolidBrush( e.ForeColor ))
            using (var format = new StringFormat( StringFormatFlags.NoWrap ))
            {
                e.Graphics.DrawString( node.Label, e.Font, brush, textRect, format );
            }

			e.DrawFocusRectangle();
        }

        private void listView_MouseDown( object sender, MouseEventArgs e )
        {
            m_dragPoint = new Point( e.X, e.Y );
            m_dragSource = null;
        }

        private void listView_MouseEnter( object sender, EventArgs e )
        {
            // The inner ListBox fills the control and receives the mouse events, so they are
            // forwarded. Handlers attached to this control still fire.
            OnMouseEnter( e );
        }

        private void listView_MouseMove( object sender, MouseEventArgs e )
        {
            OnMouseMove( e );
 
            // Every mouse move cancels a pending tip and clears its text. The comparison below
            // then always re-arms the timer, so a tip appears only after the pointer rests for the
            // timer interval.
            if (m_tipTimer.Enabled)
            {
                m_tipTimer.Stop();
                m_tipText = "";
            }
            
            var hoverIndex = listView.IndexFromPoint( e.Location );
            if (hoverIndex >= 0 && hoverIndex < listView.Items.Count)
            {
                var item = ((DraggedItem)listView.Items[hoverIndex]).Item;
                
                // Re-arm only when the hovered entry's tooltip differs from the one pending or
                // shown, so moving within one entry does not hide its visible tip.
                if (m_tipText != item.ToolTip)
                {
                    // Offset the tip 12 pixels right and down from the pointer so it does not sit
                    // under the cursor.
                    m_tipX = e.Location.X + 12;
                    m_tipY = e.Location.Y + 12;
                    m_toolTip.Hide( listView );
                    m_tipText = item.ToolTip;

                    m_tipTimer.Start();
                }
            }
            else
            {
                // Off any entry, drop the tip and cancel any pending show.
                m_toolTip.SetToolTip( listView, "" );
                m_tipTimer.Enabled = false;
            }

            // A drag needs a selected entry and the left button held. Hover and tooltip handling
            // above runs for every move regardless.
            if ( listView.SelectedIndex == -1 || e.Button != MouseButtons.Left )
				return;

			// The drag source is fixed on the first qualifying move after MouseDown, which resets
			// it. Later moves in the same press reuse it even if the selection changes.
			if ( m_dragSource == null )
                m_dragSource = (DraggedItem)listView.Items[listView.SelectedIndex];

			// Determine if the user has dragged the item.
			if ( Math.Abs( m_dragPoint.X - e.X ) > SystemInformation.DragSize.Width ||
                 Math.Abs( m_dragPoint.Y - e.Y ) > SystemInformation.DragSize.Height )
			{
                DoDragDrop( m_dragSource, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll );
			}
        }

        private void listView_MouseLeave( object sender, EventArgs e )
        {
            OnMouseLeave( e );
        }

        void tipTimer_Tick(object sender, EventArgs e)
        {
            m_tipTimer.Stop();
            // Fires once per hover. Stopping first keeps it from re-showing the same tip every
            // interval.
            m_toolTip.Show( m_tipText, listView, m_tipX, m_tipY );
        }

        private void listView_KeyDown( object sender, KeyEventArgs e )
        {
            if ( listView.SelectedIndex == -1 )
                return;

            if (e.KeyCode == Keys.Delete)
            {
                if ( m_allowRemove )
                {
                    // The node has to be read before RemoveNodeAt, because the item no longer
                    // exists afterwards. Removing the selected entry resets SelectedIndex, so
                    // NodeSelected is raised before NodeRemoved.
                    var index = listView.SelectedIndex;
                    var node = (DiagramNode)((DraggedItem)listView.Items[index]).Item;
                    RemoveNodeAt(index);
                    // The index reported is the position the node held before removal.
                    OnNodeRemoved( new ListNodeEventArgs( node, index ) );
                }
            }
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = listView.SelectedIndex;
            DiagramNode node = (index == -1) ? null : (DiagramNode)((DraggedItem)listView.Items[index]).Item;
            OnNodeSelected( new ListNodeEventArgs( node, index ) );
        }

        /// <summary>
        /// Raises the NodeSelected event.
        /// </summary>
        protected virtual void OnNodeSelected( ListNodeEventArgs e )
        {
            if ( NodeSelected != null )
                NodeSelected( this, e );
        }

        /// <summary>
        /// Raises the NodeRemoved event.
        /// </summary>
        protected virtual void OnNodeRemoved( ListNodeEventArgs e )
        {
            if ( NodeRemoved != null )
                NodeRemoved( this, e );
        }

        /// <summary>
        /// Performs clean-up resource.
        /// </summary>
        /// <param name="disposing">Specifies whether to release all resources, both managed and unmanaged, or only the managed ones.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                    components.Dispose();
                m_tipTimer?.Dispose();
                m_toolTip?.Dispose();
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            listView = new ListBox();
            SuspendLayout();

            listView.Dock = DockStyle.Fill;
            listView.DrawMode = DrawMode.OwnerDrawVariable;
            listView.FormattingEnabled = true;
            listView.Location = new Point( 0, 0 );
            listView.Name = global::StringResolver.ResolveString( 14041 );
            listView.Size = new Size( 150, 150 );
            listView.TabIndex = 0;

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add( listView );
            Name = global::StringResolver.ResolveString( 14319 );
            ResumeLayout( false );
        }
    }
}
