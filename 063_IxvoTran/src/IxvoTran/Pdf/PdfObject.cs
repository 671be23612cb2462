using System;
using System.Drawing.Drawing2D;
namespace IxvoTran.Pdf
{
	/// <summary>
	/// Implements a super class for any graphics and text objects encouraged in the PDF document
	/// Carries basic variables common for those types of objects
	/// </summary>
	internal class PdfObject: IPdfSaver, IComparable
	{
		#region Fields

		/// <summary>
		/// Document transformation preset at the new object creation
		/// </summary>
		public readonly Matrix CurrentMatrix = null;
		/// <summary>
		/// Document rotation preset at the new object creation
		/// </summary>
		public readonly float CurrentRotation = 0;
		// Determine whether an object is rotated by the parent
		public bool IsRotated { get { return (this.CurrentRotation == 0) ? false : true; } }
		/// <summary>
		/// Normalize angle rotation within a range
		/// </summary>
		public float NormalizedAngle
		{
			get
			{
				if (!IsRotated)
					return 0;

				if (this.CurrentRotation < 0)
					return Math.Abs(this.CurrentRotation);

				// Maps a positive angle to its clockwise complement, e.g. 90 becomes 270, while
				// negatives only lose their sign.
				return (360 - this.CurrentRotation) % 360;
			}
		}
		
		// Parent object reference
		public PdfObject Parent;
		// Internal identifier holder
		private long _id = 0;
		// Inner collection identifier
		private long _colid = 0;
		// Position of an object within an output stream
		private long _offset = 0;
		// Parent page backup
		private PdfPage m_Page = null;

		/// <summary>
		/// Document reference
		/// </summary>
		public readonly PdfDocument Document = null;

		/// <summary>
		/// Transformation attached to the object
		/// </summary>
		public Matrix Transform;
		#endregion
		#region Constructors

		/// <summary>
		/// Creates new chile of PdfPage object
		/// </summary>
		/// <param name="_type">Determines type of an new object</param>
		/// <param name="_page">PdfPage object which would be parent for a new one</param>
		public PdfObject(PdfObjectTypeEnum _type, PdfPage _page)
		{
			if (_page == null)
				throw new ArgumentNullException("Page", "Null page reference passed");

			PdfType		= _type;
			Page		= _page;
			Document	= _page.Document;

			// Assigned before RegisterObject so the document can store the object under its ID.
			_id = AssignId();
			
			Document.RegisterObject( this);

			// Clone of the global transform at creation, so later changes to it do not affect this
			// object.
			CurrentMatrix	= (Globals.CurrentTransform == null) ? null : (Matrix)Globals.CurrentTransform.Clone();
			CurrentRotation = Globals.RotationAngle;
		}

		/// <summary>
		/// Creates new PdfObject (specific object) within a PdfDocument
		/// </summary>
		/// <param name="_type">Determines type of an new object</param>
		/// <param name="_document">PdfDocument object which would be parent for a new one</param>
		public PdfObject(PdfObjectTypeEnum _type, PdfDocument _document)
		{
			if (_document == null)
				throw new ArgumentNullException("Page", "Null document reference passed");
			
			PdfType		= _type;
			Document	= _document;

			_id = AssignId();
			
			Document.RegisterObject( this);

			CurrentMatrix = (Globals.CurrentTransform == null) ? null : (Matrix)Globals.CurrentTransform.Clone();
			CurrentRotation = Globals.RotationAngle;
		}
		#endregion

		#region Assigning identifier

		// Assigns a new identifier corresponding to its type
		private long AssignId()
		{
			long res = 0;

			switch (this.PdfType)
			{
				case PdfObjectTypeEnum.Catalog:
				{
					// The catalog and pages root always take fixed numbers 1 and 2; object
					// numbering starts above them.
					res	= 1;
					break;
				}
				case PdfObjectTypeEnum.PagesRoot:
				{
					res	= 2;
					break;
				}
				default:
				{
					res	= Document._helper.NextId();
					break;
				}
			}
			return res;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Method MUST be overridden by the every apportioned class
		/// </summary>
		/// <returns>Elementary content</returns>
		public virtual byte[] GetContent()
		{
			byte[] res = null;

			switch (this.PdfType)
			{
				case PdfObjectTypeEnum.Catalog:
				{
					res	= Tools.ComposeBytes(
											string.Format(Document._helper, "{0:CAT}", Document)	);
					break;
				}
				case PdfObjectTypeEnum.PagesRoot:
				{
					res = Tools.ComposeBytes(
											string.Format(Document._helper, "{0:PL}", Document._pages)	);
					break;
				}
			}
			return res;
		}
		#endregion Methods

		#region Properties
		/// <summary>
		/// Determines whether an object is root (defines a page, not structure) or not
		/// </summary>
		public bool IsRootItem
		{
			get{ return this.Page != null;}
		}

		/// <summary>
		/// Returns an object's identifier
		/// </summary>
		public long ID
		{
			get{ return _id;}
		}

		/// <summary>
		/// Constructs on identifier referring appropriate PDF object declaration
		/// </summary>
		public string Name
		{
			get{ return string.Format("OBJ{0:000}", this.ID); }
		}
		
		/// <summary>
		/// Inner identifier of an object (ie. 'ColorSpace CS0' within page resources )
		/// </summary>
		public long CollectionID
		{
			get { return _colid; }
			set { _colid = value; }
		}
		
		/// <summary>
		/// Object offset within Document stream
		/// </summary>
		public long Offset
		{
			get { return _offset; }
			set { _offset = value;}
		}
		
		/// <summary>
		/// Parent page
		/// </summary>
		public PdfPage Page
		{
			// With no document the page reads as null even when one was set.
			get { return (this.Document == null) ? null : m_Page;}
			set { m_Page = value; }
		}
		
		/// <summary>
		/// Pdf object type
		/// </summary>
		public readonly PdfObjectTypeEnum PdfType = PdfObjectTypeEnum.Object;
		#endregion
		#region IPdfSaver

		/// <summary>
		/// Saves an object within PDF document
		/// </summary>
		/// <param name="writer">PDF-specific stream writer</param>
		public void Save(PDFWriter writer)
		{
			byte[] res = null;

			// The offset is recorded before writing because the xref table needs the byte position
			// where the object header starts.
			this._offset = writer.Position;

			res = Tools.ComposeBytes(
						string.Format(Document._helper, "{0:OBJH}", this),
						GetContent(),
						string.Format(Document._helper, "{0:OBJF}",  this));

			if (res != null)
				writer.Write(res);
		}
		
		#endregion IPdfSaver

		#region IComparable
		/// <summary>
		/// Implements the IComparable interface, providing the same to IndexOf
		/// </summary>
		/// <param name="obj">A PdfObject object, being compared within this instance</param>
		/// <returns>1/0/-1</returns>
		public int CompareTo(object obj)
		{
			if( !(obj is PdfObject))
				throw  new ArgumentException("Operand for comparision must be of 'PdfObject' type");

			// The ID difference is cast to int, so IDs are assumed to stay close enough for the
			// result to fit.
			return (int)(this._id - (obj as PdfObject).ID);
		}		
		#endregion
	}
}
