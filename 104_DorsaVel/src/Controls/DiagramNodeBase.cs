using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IxvoTran.Diagramming.Wpf;
using ValmeZo;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A table of a query's diagram (DiagramView): ValmeZoJoin is the join that reaches it (null
    /// for the first table). Dragging it drags the table's name.
    /// </summary>
    public class DiagramNodeBase : ShapeNode
    {
        public IDiagram SqlDiagram { get; }
        public JoinBase ValmeZoJoin { get; }
        readonly Diagram Diagrama;

        public DiagramNodeBase(IDiagram sqlDiagram, Diagram diagram) : this(sqlDiagram, diagram, null) { }

        public DiagramNodeBase(IDiagram sqlDiagram, Diagram diagram, JoinBase join) : base(diagram)
        {
            Diagrama = diagram;
            SqlDiagram = sqlDiagram;
            ValmeZoJoin = join;
            Text = sqlDiagram.Table?.TableAlias ?? sqlDiagram.Table?.Name;
            Bounds = new Rect(0, 0, 120, 40);
        }

        /// <summary>
        /// The nodes of the tables joined to this one.
        /// </summary>
        public virtual IEnumerable<DiagramNodeBase> CreateChildren() =>
            (SqlDiagram.Joins ?? Enumerable.Empty<JoinBase>()).Where(j => j.Diagram != null).Select(j => new DiagramNodeBase(j.Diagram, Diagrama, j)).ToList();

        public virtual void OnNodoPreviewMouseMove(MouseEventArgs e) =>
            DragDrop.DoDragDrop(this, new DataObject(DataFormats.Text, Text ?? string.Empty), DragDropEffects.Copy);
    }
}
