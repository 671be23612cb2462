/*
 * A user control whose Image and Text properties read and write the img and txBx elements
 * directly, with no stored copy, plus a settable ParentNode link to a DiagramNode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using IxvoTran.Diagramming.Silverlight;

namespace FCDemo
{
    public partial class CustomControl : UserControl
    {
        public CustomControl()
        {
            InitializeComponent();
        }

        public ImageSource Image
        {
            get { return img.Source; }
            set { img.Source = value; }
        }

        public string Text
        {
            get { return txBx.Text; }
            set { txBx.Text = value; }
        }

        /// <summary>
        /// Set and read only through ParentNode; nothing in this class assigns it.
        /// </summary>
        DiagramNode pNode;

        public DiagramNode ParentNode
        {
            get { return pNode; }
            set { pNode = value; }
        }
    }
}
