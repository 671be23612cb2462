/*
 * Subclasses WCQ for a DataBoundDiagram. Each of its seven constructors goes straight to the base
 * constructor with the same parameters, and the class overrides only UQ. HandlerFactory builds it
 * through the diagram-only constructor when its alternate flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    class AlternateDataBoundHandler : WCQ
    {
        public AlternateDataBoundHandler(DataBoundDiagram diagram) : base(diagram)
        {
        }

        /// <summary>
        /// The boolean flags pass through in the same order and get no meaning here, so what they
        /// switch is decided by WCQ. Any new or reordered parameter list must match a base
        /// constructor of the same shape.
        /// </summary>
        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1) : base(diagram, items, option1)
        {
        }

        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1, bool option2) : base(diagram, items, option1, option2)
        {
        }

        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1, bool option2, bool option3) : base(diagram, items, option1, option2, option3)
        {
        }

        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1, bool option2, bool option3, bool option4) : base(diagram, items, option1, option2, option3, option4)
        {
        }

        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1, bool option2, bool option3, bool option4, bool option5) : base(diagram, items, option1, option2, option3, option4, option5)
        {
        }

        public AlternateDataBoundHandler(DataBoundDiagram diagram, IEnumerable items, bool option1, bool option2, bool option3, bool option4, bool option5, bool option6) : base(diagram, items, option1, option2, option3, option4, option5, option6)
        {
        }

        /// <summary>
        /// Supplies the item source the base handler works from; here it is always a ReversedGraphItemElementFactory wrapping
        /// the given items.
        /// </summary>
        protected override AKQ UQ(IEnumerable items)
        {
            return new ReversedGraphItemElementFactory(items);
        }
    }
}
