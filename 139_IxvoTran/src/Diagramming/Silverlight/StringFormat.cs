/*
 * Holds horizontal and vertical text alignment; the default constructor centres both.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	    public class StringFormat {

		public StringFormat() {
			Alignment = StringAlignment.Center;
			LineAlignment = StringAlignment.Center;
		}

		public StringFormat(StringAlignment alignment, StringAlignment lineAlignment) {
			Alignment = alignment;
			LineAlignment = lineAlignment;
		}

		public StringFormat (StringFormat sf) {

			// A null source leaves both alignments at the enum's default value, not centred.
			if (sf == null)
				return;

			Alignment = sf.Alignment;
			LineAlignment = sf.LineAlignment;
		}

		public StringAlignment Alignment {
			get;
			set;
		}

		public StringAlignment LineAlignment {
			get;
			set;
		}
	}
}
