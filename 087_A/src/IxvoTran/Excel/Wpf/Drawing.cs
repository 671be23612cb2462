using System;
using A;
using PartType = A.ContentTypes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;

namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Represents a worksheet drawing.
    /// </summary>
    public class Drawing
    {
        /// <summary>
        /// The owning worksheet. Pictures are written in the order they were added.
        /// </summary>
        private Worksheet sheet;
        private List<Picture> pictures;

        internal Drawing(Worksheet sheet)
        {
            this.sheet = sheet;
            this.pictures = new List<Picture>();
        }

        /// <summary>
        /// Serializes this drawing as a standalone XML part.
        /// </summary>
        internal void WritePart(Stream output, WriteContext context)
        {
            XDocument document = new XDocument(
                new XDeclaration(StringResources.Lookup(20440), StringResources.Lookup(20435), StringResources.Lookup(20429)));

            WriteDrawingElement(document, context);
            DocumentSaver.Save(document, output);
        }

        /// <summary>
        /// Writing requires that the drawing's own URI is already registered in the context. Image
        /// relationships are attached to that part.
        /// </summary>
        internal void WriteDrawingElement(XDocument parent, WriteContext context)
        {
            Uri uri = context.FindUri(this);
            OpcPackage package = context.Package;

            XElement element = new XElement(XmlNamespaces.Drawing + StringResources.Lookup(20353),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(18598), XmlNamespaces.Drawing),
                new XAttribute(XNamespace.Xmlns + StringResources.Lookup(18594), XmlNamespaces.DrawingMain));

            foreach (var picture in this.pictures)
            {
                // Without a package, no image parts or relationships are made, but every picture's
                // XML is still written.
                if (package != null)
                {
                    OpcPart part = package.GetPart(uri);

                    ImageSource source = picture.Source;
                    // A picture with no source is skipped entirely, including its XML, but only
                    // when a package is present.
                    if (source == null)
                        continue;

                    // Serialize the image if it's not already
                    Uri imageUri = context.FindUri(source);
                    if (imageUri == null)
                    {
                        // The counter in the context keeps image part names unique within one
                        // save.
                        string imageName = string.Format(StringResources.Lookup(18592), context.NextChartId());
                        imageUri = new Uri(string.Format(StringResources.Lookup(19169), imageName), UriKind.Relative);

                        Uri imageTarget = UriHelper.GetRelativeUri(imageUri, uri);
                        part.AddRelationship(imageTarget,
                            XmlNamespaces.Relationships.NamespaceName + StringResources.Lookup(19149));

                        Stream imageStream = package.CreatePart(imageUri, PartType.Png).GetStream();
                        // The URI is registered before the bytes are written, so later pictures
                        // reuse this part.
                        context.RegisterUri(source, imageUri);

                        RenderHelpers.WriteBitmap(source as BitmapSource, imageStream);
                    }
                    else
                    {
                        // The image was already stored by an earlier picture or drawing. Only a
                        // relationship from this part is added.
                        Uri imageTarget = UriHelper.GetRelativeUri(imageUri, uri);
                        part.AddRelationship(imageTarget,
                            XmlNamespaces.Relationships.NamespaceName + StringResources.Lookup(19149));
                    }
                }

                // Runs after the relationship is added, so the picture XML can refer to it.
                picture.AppendXml(element, context);
            }

            parent.Add(element);
        }

        /// <summary>
        /// Creates a picture and adds it to the drawing.
        /// </summary>
        /// <returns>Returns the new picture object.</returns>
        public Picture AddPicture()
        {
            Picture picture = new Picture(this);
            pictures.Add(picture);
            return picture;
        }
    }
}
