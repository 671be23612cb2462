/*
 * Builds the PDF pattern dictionary for a rect's gradient fill. Constructing it creates a
 * ShadingObject, which in turn creates and registers its sampled function, and the shading is then
 * added to the page. GetContent refers to the shading only by its ID.
 */
using System;
using System.Windows;

using IxvoTran.Pdf.Silverlight;
namespace App.Pdf
{
    /* 
    * Inherits Pdf Object and represents pattern dictionary 
    * constucts pattern dictionary - pattern of PatternTypeEnum.Axial is implemented
    */
    internal class ShadingPatternObject : PdfObject
    {
        /// <summary>
        /// The shading's own Parent is this pattern, which lets the shading reach the rect through
        /// Parent.Parent.
        /// </summary>
        private readonly ShadingObject shadingDictObj;

        public ShadingPatternObject(PdfRect _parent)
            : base(PdfObjectTypeEnum.Pattern, _parent.Page)
        {
            if (_parent == null) throw new ArgumentException(PdfObjectTypeEnum.Pattern + PdfExceptions.PdfObjWrongArgsMessage);            
            Parent = _parent;
            shadingDictObj = new ShadingObject(this);
            // The shading must be on the page so that the ID written by GetContent resolves to an
            // object in the file.
            long gpid = Page.AddObject(shadingDictObj);
        }

        public override byte[] GetContent()
        {
            return Extensions.ComposeBytes(
                string.Format(Const.PatternPattern, shadingDictObj.ID));
        }
    }
}
