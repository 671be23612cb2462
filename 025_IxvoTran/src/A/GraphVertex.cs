using IxvoTran.Geometry2D;
using System.Windows;

namespace A
{
    /// <summary>
    /// Vertex with in- and out-links swapped, so layouts see every edge reversed.
    /// </summary>
    internal class DNQ : JNQ
    {
        public DNQ()
        {
        }

        public override VT OutLinks
        {
            get
            {
                return base.InLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                return base.OutLinks;
            }
        }
    }

    /// <summary>
    /// Reversed-direction counterpart for NNQ vertices; in- and out-links are swapped.
    /// </summary>
    internal class TNQ : NNQ
    {
        public TNQ()
        {
        }

        public override VT OutLinks
        {
            get
            {
                return base.InLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                return base.OutLinks;
            }
        }
    }

}
