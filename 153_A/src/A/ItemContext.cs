/*
 * Keeps a stack of inherited settings for a report: measure unit, data context and font family,
 * size, weight and style. PushState starts a new level that copies every value from the current
 * top, so a caller can override settings and then return to the earlier ones with PopState. Each
 * property reads and writes only the top state. With an empty stack, reads give fixed fallbacks
 * and writes are ignored, so PushState must come first for any setter to take effect.
 */
using System.Collections.Generic;
using IxvoTran.Reporting.Wpf;

namespace A
{
    internal class ItemContext
    {
        private IxvoTran.Reporting.Wpf.Report report;
        private Stack<ItemContextState> states;

        public ItemContext(IxvoTran.Reporting.Wpf.Report report)
        {
            this.report = report;
            states = new Stack<ItemContextState>();
        }

        public void PushState()
        {
            // The new state copies the current top, or starts with default field values when the
            // stack is empty.
            states.Push(new ItemContextState(states.Count > 0 ? states.Peek() : null));
        }

        public void PopState()
        {
            // Stack<T>.Pop throws InvalidOperationException on an empty stack, so each pop needs
            // an earlier matching push.
            states.Pop();
        }

        public IxvoTran.Reporting.Wpf.Report Report
        {
            get { return report; }
        }

        public GraphicsUnit MeasureUnit
        {
            get
            {
                // Point is the fallback unit when no state has been pushed.
                return states.Count > 0 ? states.Peek().MeasureUnit : GraphicsUnit.Point;
            }
            set
            {
                if (states.Count > 0)
                    states.Peek().MeasureUnit = value;
            }
        }

        public object DataContext
        {
            get { return states.Count > 0 ? states.Peek().DataContext : null; }
            set
            {
                if (states.Count > 0)
                    states.Peek().DataContext = value;
            }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get { return states.Count > 0 ? states.Peek().FontFamily : null; }
            set
            {
                if (states.Count > 0)
                    states.Peek().FontFamily = value;
            }
        }

        public double FontSize
        {
            // With no state pushed, the font size reads as 0.
            get { return states.Count > 0 ? states.Peek().FontSize : 0; }
            set
            {
                if (states.Count > 0)
                    states.Peek().FontSize = value;
            }
        }

        public System.Windows.FontWeight FontWeight
        {
            get { return states.Count > 0 ? states.Peek().FontWeight : System.Windows.FontWeights.Normal; }
            set
            {
                if (states.Count > 0)
                    states.Peek().FontWeight = value;
            }
        }

        public System.Windows.FontStyle FontStyle
        {
            get { return states.Count > 0 ? states.Peek().FontStyle : System.Windows.FontStyles.Normal; }
            set
            {
                if (states.Count > 0)
                    states.Peek().FontStyle = value;
            }
        }
    }
}
