using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Pdf;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// This class is used in combination with <c>PdfObjectList</c> to sort
    /// all PDF objects in the document file by their unique identifier.
    /// </summary>
    public class PdfObjectComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compares two Pdf objects by their unique identifiers.
        /// </summary>
        /// <param name="x">First object.</param>
        /// <param name="y">Second object.</param>
        public int Compare(object x, object y)
        {
            // Both arguments must implement IComparable; a non-PdfObject on either side makes
            // CompareTo throw, so the list must hold only PdfObject instances when sorted.
            return ((IComparable)x).CompareTo(y);
        }
    }
}
