/*
 * Picture is a report item that paints an optional background brush, an image placed by one of the
 * ImageAlign modes, and a border, all turned by RotationAngle about the center of its bounds.
 * DrawCore runs these steps in order: the background and border are drawn under a rotation set on
 * the graphics state, while the image is drawn from the unrotated state by DrawImage, which
 * applies and then undoes the same rotation itself and clips to the bounds. SaveProperties and
 * LoadProperties move the six properties to and from XML, Run makes a per-run copy through the
 * copy constructor, and BindDataSources ties DataField to the Image property.
 */
using System.Drawing;
using System.Xml;
using IxvoTran.DataBinding;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
  /// <summary>
  /// Renders an image on the report.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  [System.ComponentModel.ToolboxItemFilter("IxvoTran.Reporting.Design", System.ComponentModel.ToolboxItemFilterType.Require)]
  [System.ComponentModel.Designer("IxvoTran.Reporting.Design.PictureDesigner, IxvoTran.Reporting.Design")]
  [System.Drawing.ToolboxBitmap(typeof(Picture), "Picture")]
  [System.ComponentModel.Description("Renders an image on the report.")]
  public class Picture : ReportItem
  {
    /// <summary>
    /// Initializes a new instance of the Picture class.
    /// </summary>
    public Picture()
    {
      // Defaults match the DefaultValue attributes on the properties below: no image, Fit, an
      // empty data field, no background and a zero angle. The border starts as a new Border object
      // rather than null, which ShouldSerializeBorder and ResetBorder rely on.
      this.imageField = null;
			this.imageAlignField = ImageAlign.Fit;
			this.dataFieldField = "";
      this.backgroundField = null;
      this.borderField = new Border();
      this.rotationAngleField = 0.0f;
    }
    
    /// <summary>
    /// Initializes a new instance of the Picture class.
    /// </summary>
    internal Picture(Picture source)
      : base(source)
    {
      // The image and background references are shared with the source, while the border is
      // cloned, so changing the copy's border leaves the source's border unchanged; a null source
      // border stays null.
      this.imageField = source.imageField;
      this.imageAlignField = source.imageAlignField;
      this.dataFieldField = source.dataFieldField;
      this.backgroundField = source.backgroundField;
      this.borderField = source.borderField != null ? (Border)source.borderField.Clone() : null;
      this.rotationAngleField = source.rotationAngleField;
    }

		/// <summary>
		/// The base class writes the shared ReportItem properties first. Each property here is
		/// written only when Utilities2.ShouldSerializeProperty allows it, and the element names
		/// must match the ones LoadProperties looks for.
		/// </summary>
		override internal void SaveProperties(System.Xml.XmlElement itemElem, XmlSerializationContext xml)
		{
			base.SaveProperties(itemElem, xml);

			if(Utilities2.ShouldSerializeProperty(this, "Image"))
				xml.WriteImage(this.Image, "Image", itemElem);
			if(Utilities2.ShouldSerializeProperty(this, "ImageAlign"))
        xml.WriteEnum(this.ImageAlign, "ImageAlign", itemElem);
			if(Utilities2.ShouldSerializeProperty(this, "DataField"))
				xml.WriteString(this.DataField, "DataField", itemElem);
			if(Utilities2.ShouldSerializeProperty(this, "Background"))
				xml.WriteBrush(this.Background, "Background", itemElem);
			if(Utilities2.ShouldSerializeProperty(this, "Border"))
				xml.WriteBorder(this.Border, "Border", itemElem);
			if(Utilities2.ShouldSerializeProperty(this, "RotationAngle"))
				xml.WriteFloat(this.RotationAngle, "RotationAngle", itemElem);
		}

		/// <summary>
		/// Only elements present in itemElem are read, so a property whose element is missing keeps
		/// the value set by the constructor; for example, a file without an ImageAlign element
		/// loads as Fit.
		/// </summary>
		override internal void LoadProperties(System.Xml.XmlElement itemElem, XmlSerializationContext xml)
		{
			base.LoadProperties(itemElem, xml);

			if(Utilities2.SelectSingleElement(itemElem, "Image") != null)
				this.Image = xml.ReadImage("Image", itemElem);
      if(Utilities2.SelectSingleElement(itemElem, "ImageAlign") != null)
        this.ImageAlign = (IxvoTran.Drawing.ImageAlign)xml.ReadEnum("ImageAlign", itemElem);
			if(Utilities2.SelectSingleElement(itemElem, "DataField") != null)
				this.DataField = xml.ReadString("DataField", itemElem);
			if(Utilities2.SelectSingleElement(itemElem, "Background") != null)
				this.Background = xml.ReadBrush("Background", itemElem);
			if(Utilities2.SelectSingleElement(itemElem, "Border") != null)
				this.Border = xml.ReadBorder("Border", itemElem);
			if(Utilities2.SelectSingleElement(itemElem, "RotationAngle") != null)
				this.RotationAngle = xml.ReadFloat("RotationAngle", itemElem);
		}

		/// <exclude/>
    override internal void DrawCore(IGraphics graphics, RectangleF bounds, DrawContext context)
    {
      // The saved state lets the rotation be removed again later; the background is filled inside
      // the rotated coordinate space so it turns with the item.
      System.Drawing.Drawing2D.GraphicsState graphicsState = graphics.Save();
      RotateForRotationAngle(graphics, this.rotationAngleField, bounds);

      if (backgroundField != null)
      {
        System.Drawing.Brush backBrush = backgroundField.CreateGdiBrush(bounds);
        graphics.FillRectangle(backBrush, bounds);
        backBrush.Dispose();
      }

      if (imageField != null)
      {
        // The image is drawn from the unrotated state because DrawImage applies the rotation about
        // rotationAnchor itself; the anchor is the same center that RotateForRotationAngle uses,
        // so image, background and border all turn about one point. Afterwards the state is saved
        // and the rotation set again so the border is drawn rotated as well.
        graphics.Restore(graphicsState);
        PointF rotationAnchor = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
        DrawImage(graphics, imageField, bounds, imageAlignField, rotationAngleField, rotationAnchor, bounds, context.Scale);

        graphicsState = graphics.Save();
        RotateForRotationAngle(graphics, this.rotationAngleField, bounds);
      }

      // The border is drawn last, over the image; Painter.DrawBorder returns at once when the
      // border is null or empty.
      Painter.DrawBorder(borderField, graphics, bounds);

      graphics.Restore(graphicsState);
    }

    /// <summary>
    /// Places image inside imageBounds according to imageAlign, working in document units, then
    /// draws it rotated by rotationAngle about rotationAnchor and clipped to clipRectangle when
    /// that rectangle is not empty.
    /// </summary>
    static private void DrawImage(IGraphics graphics, System.Drawing.Image image, RectangleF imageBounds, IxvoTran.Drawing.ImageAlign imageAlign, float rotationAngle, PointF rotationAnchor, RectangleF clipRectangle, float scaleForPixels)
    {
      float pvtX = 0.0f;
      float pvtY = 0.0f;
      int pvtColCount = 0;
      int pvtRowCount = 0;
      // The natural size in device units is the pixel count divided by the image's resolution,
      // times the surface DPI, times scaleForPixels. For example, a 200 pixel wide image at 96
      // pixels per inch on a surface with DpiX 96 and a scale of 1 gives 200 before conversion to
      // document units.
      System.Drawing.RectangleF rawBounds = RectangleF.FromLTRB(0f, 0f,
		image.Size.Width / image.HorizontalResolution * graphics.DpiX * scaleForPixels,
		image.Size.Height / image.VerticalResolution * graphics.DpiY * scaleForPixels);      

      RectangleF docBounds = Utilities.DeviceToDoc(graphics, rawBounds);
      float docImgWidth = docBounds.Width; 
      float docImgHeight = docBounds.Height;

      // calculate topleft in docUnits (with pixel rounding in mind)
      switch (imageAlign)
      {
        case IxvoTran.Drawing.ImageAlign.TopLeft:
          pvtX = imageBounds.Left;
          pvtY = imageBounds.Top;
          break;
        case IxvoTran.Drawing.ImageAlign.BottomLeft:
          pvtX = imageBounds.Left;
          pvtY = imageBounds.Bottom - docImgHeight;
          break;
        case IxvoTran.Drawing.ImageAlign.TopRight:
          pvtX = imageBounds.Right - docImgWidth;
          pvtY = imageBounds.Top;
          break;
        case IxvoTran.Drawing.ImageAlign.BottomRight:
          pvtX = imageBounds.Right - docImgWidth;
          pvtY = imageBounds.Bottom - docImgHeight;
          break;
        case IxvoTran.Drawing.ImageAlign.Center:
          pvtX = (imageBounds.Right + imageBounds.Left - docImgWidth) / 2f;
          pvtY = (imageBounds.Bottom + imageBounds.Top - docImgHeight) / 2f;
          break;
        case IxvoTran.Drawing.ImageAlign.TopCenter:
          pvtX = imageBounds.X + imageBounds.Width / 2f - docImgWidth / 2f;
          pvtY = imageBounds.Y;
          break;
        case IxvoTran.Drawing.ImageAlign.BottomCenter:
          pvtX = imageBounds.X + imageBounds.Width / 2f - docImgWidth / 2f;
          pvtY = imageBounds.Bottom - docImgHeight;
          break;
        case IxvoTran.Drawing.ImageAlign.MiddleLeft:
          pvtX = imageBounds.X;
          pvtY = imageBounds.Y + imageBounds.Height / 2f - docImgHeight / 2f;
          break;
        case IxvoTran.Drawing.ImageAlign.MiddleRight:
          pvtX = imageBounds.Right - docImgWidth;
          pvtY = imageBounds.Y + imageBounds.Height / 2f - docImgHeight / 2f;
          break;
        // The Fit modes scale the image to the largest size that keeps its aspect ratio inside the
        // bounds. With bounds 200 by 100 (aspect 2) and an image 100 by 100 (aspect 1), height is
        // the limit: the image becomes 100 by 100 and is centered at Left plus 50. FitLeft puts it
        // at Left and FitRight at Right minus 100. When the bounds are narrower than the image's
        // aspect, width is the limit instead, and FitTop or FitBottom choose the vertical place.
        case IxvoTran.Drawing.ImageAlign.Fit:
        case IxvoTran.Drawing.ImageAlign.FitLeft:
        case IxvoTran.Drawing.ImageAlign.FitTop:
        case IxvoTran.Drawing.ImageAlign.FitRight:
        case IxvoTran.Drawing.ImageAlign.FitBottom:
          float boundsHeight = imageBounds.Bottom - imageBounds.Top;
          float boundsWidth = imageBounds.Right - imageBounds.Left;

          // Check division by zero
          if (boundsHeight != 0)
          {
            float boundsAspect = boundsWidth / boundsHeight;
            float imgAspect = docImgWidth / docImgHeight;
            if (boundsAspect > imgAspect)
            {
              docImgHeight = boundsHeight;
              docImgWidth = imgAspect * docImgHeight;

              pvtY = imageBounds.Top;
              pvtX = (imageBounds.Right + imageBounds.Left - docImgWidth) / 2f;

              if (imageAlign == IxvoTran.Drawing.ImageAlign.FitLeft)
                pvtX = imageBounds.Left;

              if (imageAlign == IxvoTran.Drawing.ImageAlign.FitRight)
                pvtX = imageBounds.Right - docImgWidth;
            }
            else
            {
              docImgWidth = boundsWidth;
              // Check division by zero
              if (imgAspect != 0)
              {
                docImgHeight = docImgWidth / imgAspect;
                pvtX = imageBounds.Left;
                pvtY = (imageBounds.Bottom + imageBounds.Top - docImgHeight) / 2f;

                if (imageAlign == IxvoTran.Drawing.ImageAlign.FitTop)
                  pvtY = imageBounds.Top;

                if (imageAlign == IxvoTran.Drawing.ImageAlign.FitBottom)
                  pvtY = imageBounds.Bottom - docImgHeight;
              }
            }
          }
          break;
        // Stretch ignores the aspect ratio and makes the image exactly the size of the bounds.
        case IxvoTran.Drawing.ImageAlign.Stretch:
          docImgWidth = imageBounds.Right - imageBounds.Left;
          docImgHeight = imageBounds.Bottom - imageBounds.Top;
          pvtX = imageBounds.Left;
          pvtY = imageBounds.Top;
          break;
        // Tile counts one more column and row than fit whole, so the last partial tile is still
        // drawn and then cut by the clip. A width of 250 with a tile width of 100 gives 2 plus 1,
        // which is three columns.
        case IxvoTran.Drawing.ImageAlign.Tile:
          pvtX = imageBounds.Left;
          pvtY = imageBounds.Top;
          pvtColCount = (int)((imageBounds.Right - imageBounds.Left) / docImgWidth) + 1;
          pvtRowCount = (int)((imageBounds.Bottom - imageBounds.Top) / docImgHeight) + 1;
          break;
      }

      // The pivot is converted to device coordinates and back, which is where the pixel rounding
      // noted above is applied. The drawn position is this converted value, not the exact one
      // computed in the switch.
      PointF adjError = (PointF)(Utilities.DocToDevice(graphics, new PointF(pvtX, pvtY)));
      PointF adjMargin = Utilities.DeviceToDoc(graphics, adjError);
      pvtX = adjMargin.X;
      pvtY = adjMargin.Y;

      if (imageAlign != IxvoTran.Drawing.ImageAlign.Tile)
      {
        if (rotationAngle != 0.0f)
        {
          // Translate, rotate and translate back turns the world about rotationAnchor instead of
          // the origin. The matching block after drawing rotates by the negative angle in the same
          // order to undo it, leaving the transform as it was.
          graphics.TranslateTransform(rotationAnchor.X, rotationAnchor.Y);
          graphics.RotateTransform(rotationAngle);
          graphics.TranslateTransform(-rotationAnchor.X, -rotationAnchor.Y);
        }

        // apply clipping
        System.Drawing.Region oldClip = null;
        // The clip is set after the rotation, so it uses the same transform as the image, and it
        // is intersected with the existing clip so the image stays inside the item's bounds.
        if(clipRectangle.IsEmpty == false)
        {
          oldClip = graphics.Clip;
          graphics.SetClip(clipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
        }

        graphics.DrawImage(image, pvtX, pvtY, docImgWidth, docImgHeight);

        // clear clip
        if(clipRectangle.IsEmpty == false)
        {
          // The clip region now on the surface is disposed before the saved region is put back.
          if(graphics.Clip != null)
            graphics.Clip.Dispose();
          graphics.Clip = oldClip;
        }

		    if(rotationAngle != 0f)
		    {
          graphics.TranslateTransform(rotationAnchor.X, rotationAnchor.Y);
          graphics.RotateTransform(-rotationAngle);
          graphics.TranslateTransform(-rotationAnchor.X, -rotationAnchor.Y);
        }
      }
      else
      {
        // The tile size is rounded up to whole device units with Ceiling and uses PageScale rather
        // than scaleForPixels, so each step between tiles is a whole number of device units. The
        // column and row counts above were computed from the unrounded size.
        RectangleF rawImageBounds = RectangleF.FromLTRB(0f, 0f,
		      (float)System.Math.Ceiling(image.Size.Width  / (double)image.HorizontalResolution * graphics.DpiX * graphics.PageScale),
		      (float)System.Math.Ceiling(image.Size.Height / (double)image.VerticalResolution * graphics.DpiY * graphics.PageScale));

        RectangleF docImageBounds = Utilities.DeviceToDoc(graphics, rawImageBounds);
        float dip = docImageBounds.Width;
        float steepledImgHeight = docImageBounds.Height;

        if (rotationAngle != 0.0f)
        {
          graphics.TranslateTransform(rotationAnchor.X, rotationAnchor.Y);
          graphics.RotateTransform(rotationAngle);
          graphics.TranslateTransform(-rotationAnchor.X, -rotationAnchor.Y);
        }

        // apply clipping
        System.Drawing.Region oldClip = null;
        if(clipRectangle.IsEmpty == false)
        {
          oldClip = graphics.Clip;
          graphics.SetClip(clipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
        }

        // Columns form the outer loop and rows the inner one; each tile is offset from the rounded
        // pivot by whole multiples of the rounded tile size.
        for (int i = 0; i < pvtColCount; i++)
        {
          for (int j = 0; j < pvtRowCount; j++)
          {
            graphics.DrawImage(image,
              pvtX + i * dip,
              pvtY + j * steepledImgHeight,
              dip, steepledImgHeight);
          }
        }

        // clear clip
        if(clipRectangle.IsEmpty == false)
        {
          if(graphics.Clip != null)
            graphics.Clip.Dispose();
          graphics.Clip = oldClip;
        }

        if (rotationAngle != 0.0f)
        {
          graphics.TranslateTransform(rotationAnchor.X, rotationAnchor.Y);
          graphics.RotateTransform(-rotationAngle);
          graphics.TranslateTransform(-rotationAnchor.X, -rotationAnchor.Y);
        }
      }
    }

    /// <summary>
    /// Turns the coordinate system by angle about the center of bounds; for bounds at 10,20 sized
    /// 100 by 50, the pivot is 60,45. The caller must undo this, which DrawCore does with
    /// graphics.Restore.
    /// </summary>
    private void RotateForRotationAngle(IGraphics graphics, float angle, RectangleF bounds)
    {
      graphics.TranslateTransform(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
      graphics.RotateTransform(angle);
      graphics.TranslateTransform(-(bounds.X + bounds.Width / 2f), -(bounds.Y + bounds.Height / 2f));
    }

    /// <exclude/>
    override internal ReportItem Run(Report report)
    {
      // Each run gets its own copy made by the copy constructor, so the run works on a separate
      // border object.
      return new Picture(this);
    }

    /// <exclude/>
    override internal LayoutNode CreateVisibleWrapper(LayoutNode parent)
    {
		  // Invisible pictures produce no layout node, so they are left out of the layout tree.
		  if (Visible == false)
			  return null;

      return new PictureNode(this, parent);
    }

		/// <exclude/>
		override internal void BindDataSources(Report report, DataSourceTracker tracker)
		{
			// Only a non-empty DataField is registered, and it is mapped onto the Image property,
			// so bound data can supply the picture's image.
			if (string.IsNullOrEmpty(DataField) == false)
				tracker.AddProperty(DataField, "Image");
		}

    /// <summary>
    /// Gets or sets the image to render.
    /// </summary>
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.DefaultValue(null)]
    public System.Drawing.Image Image
    {
      get { return imageField; }
      set { imageField = value; }
    }

    /// <summary>
    /// Gets or sets the alignment of the picture.
    /// </summary>
    [System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(ImageAlign.Fit)]
		public ImageAlign ImageAlign
    {
      get { return imageAlignField; }
      set { imageAlignField = value; }
    }

    /// <summary>
    /// Gets or sets the name of the data field associated with the item.
    /// </summary>
    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.Description("The name of the data field to bind to.")]
    [System.ComponentModel.Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))] 
		[System.ComponentModel.DefaultValue("")]
    public string DataField
    {
      get { return dataFieldField; }
      set { dataFieldField = value; }
    }
      
    /// <summary>
    /// Gets or sets the brush that will be used to fill the picture background.
    /// </summary>
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("The brush that will be used to fill the picture background.")]
    [System.ComponentModel.DefaultValue(null)]
    public IxvoTran.Drawing.Brush Background
    {
      get { return backgroundField; }
      set { backgroundField = value; }
    }

    /// <summary>
    /// Gets or sets the Border object describing the border of the picture.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    [System.ComponentModel.Description("The border of the picture.")]
    public Border Border
    {
      get { return borderField; }
      set { borderField = value; }
    }

    /// <summary>
    /// These follow the designer's ShouldSerialize and Reset naming pattern for the Border
    /// property. Both dereference borderField, so they need the non-null border that the public
    /// constructor creates.
    /// </summary>
    private bool ShouldSerializeBorder()
    {
      return borderField.IsEmpty == false;
    }

    private void ResetBorder()
    {
      borderField.MakeEmpty();
    }

    /// <summary>
    /// Gets or sets the angle of rotation around the center of the picture.
    /// </summary>
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("The rotation angle of the picture.")]
    [System.ComponentModel.DefaultValue(0f)]
    public float RotationAngle
    {
      get { return rotationAngleField; }
      set { rotationAngleField = value; }
    }

    /// <summary>
    /// These backing fields are read directly by DrawCore, the copy constructor and the designer
    /// helpers. The properties above add no checks, so any value, including null, can be stored.
    /// </summary>
    private System.Drawing.Image imageField;
		private ImageAlign imageAlignField;
		private string dataFieldField;
    private IxvoTran.Drawing.Brush backgroundField;
    private Border borderField;
    private float rotationAngleField;
  }
}
