/*
 * Holds one run of text together with where it is drawn, its size and indent, the graphics paths
 * built for it, back and front decoration paths and a bounds rectangle. Position, Size and Indent
 * each pair with an IsSet flag that their setters raise, so a caller can tell an assigned zero
 * from a value never assigned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using A;

namespace A{
	class PositionedText
	{
		#region fields

		private string _text;
		private PointF _position;
		private SizeF _size;
		private float _indent;
		private ArrayList _paths;
		private GraphicsPath _decorBack;
		private GraphicsPath _decorFront;
		private RectangleF _bounds;

		private bool _positionIsSet;
		private bool _sizeIsSet;
		private bool _indentIsSet;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves Paths null and every flag false; only the string constructor creates an empty
		/// Paths list.
		/// </summary>
		public PositionedText(){}

		public PositionedText(string text){
			this.Text = text;
			// The flags start false here and turn true only through the Position, Size and Indent
			// setters or a direct write.
			this.PositionIsSet = false;
			this.SizeIsSet = false;
			this.IndentIsSet = false;
			this.Paths = new ArrayList();
		}

		#endregion

		#region Properties

		public string Text{
			get{return _text;}
			set{_text = value;}
		}

		/// <summary>
		/// Any assignment marks PositionIsSet true, even of PointF.Empty; the flag is cleared only
		/// by writing PositionIsSet directly.
		/// </summary>
		public PointF Position{
			get{return _position;}
			set{_position = value; this.PositionIsSet = true;}
		}

		public SizeF Size{
			get{return _size;}
			set{_size = value; this.SizeIsSet = true;}
		}

		public float Indent{
			get{return _indent;}
			set{_indent = value; this.IndentIsSet = true;}
		}

		/// <summary>
		/// Paths is an untyped ArrayList, so nothing here restricts what is added to it.
		/// </summary>
		public ArrayList Paths{
			get{return _paths;}
			set{_paths = value;}
		}

		public GraphicsPath DecorBack{
			get{return _decorBack;}
			set{_decorBack = value;}
		}

		public GraphicsPath DecorFront{
			get{return _decorFront;}
			set{_decorFront = value;}
		}

		public RectangleF Bounds{
			get{return _bounds;}
			set{_bounds = value;}
		}

		public bool PositionIsSet{
			get{return _positionIsSet;}
			set{_positionIsSet = value;}
		}

		public bool SizeIsSet{
			get{return _sizeIsSet;}
			set{_sizeIsSet = value;}
		}

		public bool IndentIsSet{
			get{return _indentIsSet;}
			set{_indentIsSet = value;}
		}

		#endregion

	}
}
