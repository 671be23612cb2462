/*
 * Models a numbered PDF object and writes it to a PDFWriter. Building it with a document, or
 * setting a non-null Page, stores the document, takes an ID, registers the object with the
 * document and copies the document's VerticalOffset into CurrentRotation. Save records the writer
 * position in Offset, then writes an "obj … endobj" block around the bytes from the overridable
 * GetContent. Objects sort by ID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
    public class PdfObject : IPdfSaver, System.IComparable
    {
      #region Public members
        /// <summary>
        /// Page is null here, so no document is set, no ID is taken and ID stays 0 until a page is
        /// assigned.
        /// </summary>
        public PdfObject(PdfObjectTypeEnum _type)
            : this(_type, (PdfPage)null)
        {
        }

        [XmlIgnore]
        public readonly PdfObjectTypeEnum PdfType = PdfObjectTypeEnum.Object;

        public PdfObject(PdfObjectTypeEnum _type, PdfPage _page)
        {
            this.PdfType = _type;
            this.Page = _page;
        }

        public PdfObject(PdfObjectTypeEnum _type, PdfDocument _document)
        {
            // The document is needed at once, because the ID is registered with it.
            if (_document == null)
                throw new ArgumentNullException("document", "must be not null");

            this.PdfType = _type;
            this.Document = _document;
            _id = CreateID();
            this.Document.RegisterObject(this);
            // Rotation is taken from the document's VerticalOffset when the object is created.
            this.CurrentRotation = this.Document.VerticalOffset;
        }
        [XmlIgnore]
        public PdfDocument Document;
        [XmlIgnore]
        public float CurrentRotation
        {
            get { return _currentrotation; }
            protected set { _currentrotation = value; }
        }
        [XmlIgnore]
        public bool IsRotated
        {
            get { return CurrentRotation != 0; }
        }
        [XmlIgnore]
        public float NormalizedAngle
        {
            get
            {
                if (!IsRotated)
                    return 0;
                // Gives the clockwise equivalent of the stored angle in degrees. For example, 90
                // gives (360 - 90) % 360 = 270, and -90 gives 90.
                return CurrentRotation < 0 ? Math.Abs(CurrentRotation) : ((360 - CurrentRotation) % 360);
            }
        }
        [XmlIgnore]
        public PdfObject Parent
        {
            get { return _parent; }
            protected set { _parent = value; }
        }
        [XmlIgnore]
        public long ID
        {
            get { return _id; }
        }
        [XmlIgnore]
        public string Name
        {
            get { return string.Format("obj{0}", ID); }
        }
        [XmlIgnore]
        public long Offset
        {
            get { return _offset; }
            protected set { _offset = value; }
        }
        [XmlIgnore]
        public PdfPage Page
        {
            // Page reads as null while no document is set, even if _page holds a value.
            get { return Document != null ? _page : null; }
            set
            {
                _page = value;
                // Each non-null assignment takes a new ID and registers the object with the page's
                // document again. Assigning null leaves Document and ID unchanged.
                AttachToPage(value);
            }
        }

        [XmlIgnore]
        public bool IsRootItem
        {
            // True whenever Page is non-null, so it is false while Document is null.
            get { return !(Page == null); }
        }
        #endregion

      #region Privates
        private void AttachToPage(PdfPage _page)
        {
            if (_page != null)
            {
                this.Document = _page.Document;
                _id = CreateID();
                this.Document.RegisterObject(this);
                this.CurrentRotation = this.Document.VerticalOffset;
            }
        }

        [XmlIgnore]
        private long _id;
        [XmlIgnore]
        private PdfPage _page;
        [XmlIgnore]
        private PdfObject _parent;
        [XmlIgnore]
        private float _currentrotation;
        [XmlIgnore]
        private long _offset;

        /// <summary>
        /// Reads PdfType, so it must run after PdfType is set, as both constructors do.
        /// </summary>
        private long CreateID()
        {
            long _id = 0;
            switch (PdfType)
            {
                    //Catalog objects must have ID == 1
                case PdfObjectTypeEnum.Catalog:
                    _id = 1;
                    break;
                    //PagesRoot objects must have ID == 2
                case PdfObjectTypeEnum.PagesRoot:
                    _id = 2;
                    break;
                default:
                    // Any other type draws the next number from the shared formatter, so IDs
                    // depend on creation order across all objects.
                    _id = PdfDocument.formatter.NextId();
                    break;
            }
            return _id;
        }
        #endregion

      #region Helper methods
        /// <summary>
        /// The base version only builds dictionaries for Catalog and PagesRoot. Other types get
        /// null unless a subclass overrides this.
        /// </summary>
        public virtual byte[] GetContent()
        {
            byte[] _conent = null;
            PdfObjectTypeEnum _type = this.PdfType;
            switch(_type)
            {
                case PdfObjectTypeEnum.Catalog:
                    _conent = (Extensions.ComposeBytes(
                                 new object[]
                                 {
                                   String.Format(PdfDocument.formatter,"/Type /Catalog \n /Pages {0} 0 R \n", Document) 
                                 }));
                    break;
                case PdfObjectTypeEnum.PagesRoot:
                    _conent = (Extensions.ComposeBytes(
                                 new object[]
                                 {
                                   String.Format(PdfDocument.formatter, "/Type /Pages \n /Kids {0} \n",
                                     Document.pages) 
                                 }));
                    break;
                    
            }
            return _conent;
        }

        public void Save(PDFWriter writer)
        {
            byte[] _buffer = null;
            // The offset is taken before writing, so it points at the first byte of this object's
            // header.
            this.Offset = writer.Position;

            _buffer = Extensions.ComposeBytes(
                new object[]
                {
                    String.Format(PdfDocument.formatter,"{0} 0 obj \n",this),
                    GetContent(),  
                    "endobj \n",
                });

            if (_buffer != null)
            {
                long _posn = writer.Write(_buffer);
            }
        }
        public int CompareTo(object obj)
        {
            
            if(!(obj is PdfObject))
                throw new ArgumentException("Object must be PdfObject");

            PdfObjectTypeEnum _type = (obj as PdfObject).PdfType;
            
            // The sign of the ID difference gives the order, so lower IDs sort first.
            return (int)(_id - (obj as PdfObject).ID);     
            
       }
        #endregion
    }
}
