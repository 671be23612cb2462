/*
 * Base class for each node of the evaluable expression tree. It owns the child list, the Enclosed
 * flag and deep copying. Subclasses supply evaluation, visitor dispatch and a copy of themselves
 * without children.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Evaluation {
    internal abstract class ExpressionNode {
        private bool enclosed;
        private List<ExpressionNode> children;
        protected ExpressionNode() {
            children = new List<ExpressionNode>();
        }
        /// <summary>
        /// CreateCopy returns a node with no children. Clone then copies Enclosed and clones each
        /// child recursively, so the copy shares no nodes with the original.
        /// </summary>
        public virtual ExpressionNode Clone() {
            ExpressionNode copy = CreateCopy();
            copy.Enclosed = Enclosed;
            foreach (ExpressionNode child in children) {
                copy.children.Add(child.Clone());
            }
            return copy;
        }
        protected abstract ExpressionNode CreateCopy();
        public void AcceptChildren(NodeVisitor visitor) {
            foreach (ExpressionNode child in children) {
                child.Accept(visitor);
            }
        }
        public abstract void Accept(NodeVisitor visitor);
        public abstract object Evaluate(EvaluationContext context);
        public List<ExpressionNode> Children {
            get {
                return children;
            }
        }
        public bool Enclosed {
            get {
                return enclosed;
            }
            set {
                enclosed = value;
            }
        }
    }
}
