/*
 * List entry holding display text, an optional tag object and an image index, which is -1 when
 * none is given. ToString picks the displayed string from the tag: a MethodInfo shows its method
 * name, a ReportParameter shows "Parameters." plus its name, and anything else shows the stored
 * text. Sorting uses the stored text only.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
    class IntelliSenseListBoxItem : IComparable
    {
        string text;
        object tag;
        int imageIndex;

        public IntelliSenseListBoxItem()
            : this(string.Empty, null, -1)
        {
        }

        public IntelliSenseListBoxItem(string text)
            : this(text, null, -1)
        {
        }

        public IntelliSenseListBoxItem(string text, int imageIndex)
            : this(text, null, imageIndex)
        {
        }

        public IntelliSenseListBoxItem(string text, object tag, int imageIndex)
        {
            this.tag = tag;
            this.text = text;
            this.imageIndex = imageIndex;
        }

        public override string ToString()
        {
            if (tag is MethodInfo)
            {
                MethodInfo methodInfo = tag as MethodInfo;
                return methodInfo.Name;
            }
            if (tag is ReportParameter)
            {
                ReportParameter parameter = tag as ReportParameter;
                return "Parameters."+parameter.Name;
            }

            return text;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by Text, not by ToString, so tagged items sort by their stored text. A null
        /// argument or one that is not an IntelliSenseListBoxItem compares as equal (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null)
            {
                if (obj is IntelliSenseListBoxItem)
                {
                    IntelliSenseListBoxItem other = (IntelliSenseListBoxItem)obj;
                    return this.Text.CompareTo(other.Text);
                }
                return 0;
            }

            return 0;
        }
        #endregion

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }
    }
}
