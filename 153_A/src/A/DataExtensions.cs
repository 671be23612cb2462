/*
 * Adapts any object to a YYF by its runtime type, and merges two rectangles vertically while
 * keeping the first rectangle's horizontal span.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using IxvoTran.Scripting;
using System.Xml.Linq;

namespace A
{
    static class DataExtensions
    {
        /// <summary>
        /// The type checks run in the order XContainer, DataRowView, DataRow; anything else,
        /// including null, goes to HYF.
        /// </summary>
        public static YYF P(this Object source)
        {
            XContainer container = source as XContainer;
            if (container != null)
            {
                return new BYF(container);
            }

            DataRowView DRV = source as DataRowView;
            if (DRV != null)
            {
                return new WZF(DRV);
            }

            DataRow DR = source as DataRow;
            if (DR != null)
            {
                return new RZF(DR);
            }

            return new HYF(source);
        }

        /// <summary>
        /// For source (0,10,50,20) and other (30,0,100,5) the union is (0,0,130,30), and restoring
        /// X and Width gives (0,0,50,30).
        /// </summary>
        public static Rect V(this Rect source, Rect other)
        {
            Rect result = source;
            result.Union(other);
            result.X = source.X;
            result.Width = source.Width;
            return result;
        }
    }
}
