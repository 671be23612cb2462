/*
 * Keeps a stack of GraphicsState snapshots so drawing code can change the measure unit, data
 * context and font settings inside a scope and then return to the outer settings. SaveState pushes
 * a copy of the current top. The properties read and write only that top. RestoreState pops it,
 * dropping every change made since the matching save. With nothing on the stack, the getters
 * return fixed defaults and the setters have no effect, so SaveState must be called before any
 * setting is kept.
 */
using System.Collections.Generic;

namespace IxvoTran.Reporting.Wpf
{
    internal class GraphicsContext
    {
        private IxvoTran.Reporting.Wpf.Report report;
        /// <summary>
        /// The top entry is the current state; the entries below it are the states to return to,
        /// innermost scope first.
        /// </summary>
        private System.Collections.Generic.Stack<IxvoTran.Reporting.Wpf.GraphicsState> graphicsStatesStack;

        public GraphicsContext(IxvoTran.Reporting.Wpf.Report report)
        {
            this.report = report;
            graphicsStatesStack = new System.Collections.Generic.Stack<IxvoTran.Reporting.Wpf.GraphicsState>();
        }

        /// <summary>
        /// The new entry starts as a copy of the current top, so nested scopes inherit settings; on
        /// an empty stack it starts from the unset values of a new GraphicsState.
        /// </summary>
        public void SaveState()
        {
            graphicsStatesStack.Push(new IxvoTran.Reporting.Wpf.GraphicsState(graphicsStatesStack.Count > 0 ? graphicsStatesStack.Peek() : null));
        }

        /// <summary>
        /// Must pair with an earlier SaveState, because Stack.Pop throws InvalidOperationException
        /// when the stack is empty.
        /// </summary>
        public void RestoreState()
        {
            graphicsStatesStack.Pop();
        }

        public IxvoTran.Reporting.Wpf.Report Report
        {
            get
            {
                return report;
            }
        }

        public IxvoTran.Reporting.Wpf.GraphicsUnit MeasureUnit
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().MeasureUnit;
                }

                // Point is the unit reported before any state is saved.
                return IxvoTran.Reporting.Wpf.GraphicsUnit.Point;
            }

            set
            {
                // Ignored when no state has been saved, so the value is lost rather than stored.
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().MeasureUnit = value;
                }
            }
        }

        public object DataContext
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().DataContext;
                }

                return null;
            }

            set
            {
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().DataContext = value;
                }
            }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().FontFamily;
                }

                return null;
            }

            set
            {
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().FontFamily = value;
                }
            }
        }

        public double FontSize
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().FontSize;
                }

                // 0 stands for no size when no state exists.
                return 0;
            }

            set
            {
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().FontSize = value;
                }
            }
        }

        public System.Windows.FontWeight FontWeight
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().FontWeight;
                }

                return System.Windows.FontWeights.Normal;
            }

            set
            {
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().FontWeight = value;
                }
            }
        }

        public System.Windows.FontStyle FontStyle
        {
            get
            {
                if (graphicsStatesStack.Count > 0)
                {
                    return graphicsStatesStack.Peek().FontStyle;
                }

                return System.Windows.FontStyles.Normal;
            }

            set
            {
                if (graphicsStatesStack.Count > 0)
                {
                    graphicsStatesStack.Peek().FontStyle = value;
                }
            }
        }
    }
}
