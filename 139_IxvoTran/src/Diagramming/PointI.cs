using System;
#if MAUI
using Microsoft.Maui.Graphics;

// The MAUI flavour's layouts and routers (047) name it IxvoTran.PointI.
namespace IxvoTran
#else
using System.Windows;

namespace IxvoTran.Diagramming
#endif
{
    /// <summary>
    /// Represents a system-defined set of two integers which specify a point 
    /// at a fixed position within the two-dimensional grid.
    /// </summary>
    /// <unmanaged>PointI</unmanaged>
    /// <include file='Doc/PointI.xml' path='//Struct[@name="PointI"]/*'/>
    public struct PointI
    {
        #region Members

        /// <summary>
        /// Represents the index of the column in which this object resides on the grid.
        /// </summary>
        /// <include file='Doc/PointI.xml' path='//Field[@name="X"]/*'/>
        public int X;

        /// <summary>
        /// Represents the index of the row in which this object resides on the grid.
        /// </summary>
        /// <include file='Doc/PointI.xml' path='//Field[@name="Y"]/*'/>
        public int Y;

        #endregion

        #region Constructors

        /// <include file='Doc/PointI.xml' path='//Constructor[@name="Constructor(System.Int32,System.Int32)"]/*'/>
        public PointI(int X, int Y)
        {
            // The parameters hide the fields, so "this." is required. Without it, each parameter
            // would be assigned to itself.
            this.X = X;
            this.Y = Y;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts a PointI structure to a Point structure.
        /// </summary>
        /// <returns>A new Point structure corresponding to the specified grid position.</returns>
        /// <include file='Doc/PointI.xml' path='//Method[@name="ToPoint"]/*'/>
        public Point ToPoint()
        {
            // Grid indices become double coordinates unchanged, with no cell-size scaling. For
            // example, column 3 and row 5 give Point(3, 5).
            return new Point(X, Y);
        }

        /// <include file='Doc/PointI.xml' path='//Method[@name="ToString"]/*'/>
        public override string ToString()
        {
            // For example, new PointI(3, -2) gives "{3, -2}".
            return "{" + X + ", " + Y + "}";
        }

        #endregion
    }
}
