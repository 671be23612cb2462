using System.Drawing;
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Collections.Specialized;
using global::System.Drawing;
using global::System.Drawing.Drawing2D;
using global::System.Drawing.Imaging;
using global::System.IO;
using global::System.Reflection;
using global::System.Runtime.Serialization;
using global::System.Runtime.Serialization.Formatters.Binary;
using global::System.Security.Cryptography;
using global::System.Xml;
using global::IxvoTran.Diagramming;
using global::IxvoTran.Drawing;
#if !MAUI
using global::IxvoTran.Svg;
#endif
		

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Permits serialization and deserialization of objects.
    /// </summary>
    public class PersistContext
    {

        private class ReferenceEntry
        {

            public ReferenceEntry(int objectId, int propertyIndex)
            {
                ObjectId = objectId;
                PropertyIndex = propertyIndex;
            }


            public int PropertyIndex;
            public int ObjectId;
        }



        private static BinarySerializer binarySerializer;

        private static bool handleCorruption;

        private int fileVersion;

        private int nextObjectId;

        private Stream stream;

        private BinaryWriter writer;

        private BinaryReader reader;

        private BinaryFormatter formatter;

        private IDictionary objectIds;

        private IDictionary processedObjects;

        private IDictionary loadedObjects;

        private IDictionary pendingReferences;

        private IDictionary savedImages;

        private IDictionary loadedImages;

        private IDictionary savedSvgs;

        private IDictionary loadedSvgs;

        private IDictionary savedStencils;

        private IDictionary loadedStencils;

        private IItemFactory factory;

        private Hashtable versionTable;

        private static readonly int currentVersion = 71;

        internal static bool obsoleteFlag;

        internal static Behavior obsoleteBehavior;

        private const int MarkerPresent = 1;

        private const int MarkerAbsent = 0;

        private const int EndMarker = -1;

        internal PersistContext(Stream a, IItemFactory b, SerializationBinder c)
        {
            stream = a;
            factory = b;
            objectIds = new HybridDictionary();
            processedObjects = new HybridDictionary();
            loadedObjects = new HybridDictionary();
            pendingReferences = new HybridDictionary();
            savedImages = new HybridDictionary();
            loadedImages = new HybridDictionary();
            savedSvgs = new HybridDictionary();
            loadedSvgs = new HybridDictionary();
            savedStencils = new HybridDictionary();
            loadedStencils = new HybridDictionary();
            formatter = new BinaryFormatter();
            formatter.Binder = new TypeBinder(c);
            nextObjectId = 1;
        }

        internal PersistContext(Stream a, IItemFactory b, SerializationBinder c, BinaryReader e) : this(a, b, c)
        {
            reader = e;
        }

        internal PersistContext(Stream a, IItemFactory b, SerializationBinder c, BinaryWriter e) : this(a, b, c)
        {
            writer = e;
        }

        /// <summary>
        /// Writes the file headers to the stream.
        /// </summary>
        public void WriteHeader()
        {
            writer = new BinaryWriter(stream);

            String signature = StringDecoder.Lookup(49982);
            writer.Write(signature);
            writer.Write(currentVersion);

            // save types table
            writer.Write(factory.TypeTable.Count);
            foreach (ClassDescriptor info in factory.TypeTable.Values)
            {
                writer.Write(info.ClassId);
                writer.Write(info.ClassVersion);
            }
        }

        /// <summary>
        /// Reads the file headers from the stream.
        /// </summary>
        public void ReadHeader()
        {
            string errorMessage = StringDecoder.Lookup(49937);
            FileStream fs = stream as FileStream;
            string fname = fs == null ? "" : fs.Name;

            reader = new BinaryReader(stream);

            // read signature
            if (reader.PeekChar() != 4)
            {
                throw new FileLoadException(errorMessage, fname);
            }

            if (reader.ReadString() != StringDecoder.Lookup(49392))
            {
                throw new FileLoadException(errorMessage, fname);
            }

            fileVersion = reader.ReadInt32();
            if (fileVersion > currentVersion)
            {
                throw new FileLoadException(errorMessage, fname);
            }

            versionTable = new Hashtable();

            if (fileVersion > 35)
            {
                // read version table of obsolete properties 
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string id = reader.ReadString();
                    int val = reader.ReadInt32();
                    versionTable.Add(id, val);
                }
            }
        }

        private void AddPendingReference(IPersists referer, int objectId, int propertyIndex)
        {
            if (!pendingReferences.Contains(referer))
            {
                pendingReferences[referer] = new ArrayList();
            }

            ReferenceEntry entry = new ReferenceEntry(objectId, propertyIndex);
            (pendingReferences[referer] as ArrayList).Add(entry);
        }

        private int GetObjectId(IPersists pobj)
        {
            if (pobj == null)
            {
                return 0;
            }

            // already have id?
            if (objectIds.Contains(pobj))
            {
                return (int)objectIds[pobj];
            }

            int id = nextObjectId++;
            objectIds.Add(pobj, id);
            return id;
        }

        /// <summary>
        /// Saves an object referenced by another serializable object.
        /// </summary>
        public void SaveObject(IPersists obj)
        {
            PenBrushPersister wrappedObj = obj as PenBrushPersister;

            if (obj == null || (wrappedObj != null && wrappedObj.WrappedItem == null))
            {
                writer.Write(0);
                writer.Write(0);
                return;
            }

            int typeTableClassId = 1;
            int classId = typeTableClassId;
            Type type = obj.GetType();
            if (!factory.TypeTable.ContainsKey(type))
            {
                classId = obj.GetClassId();
            }

            writer.Write(classId);

            // set new id
            writer.Write(GetObjectId(obj));

            if (classId == typeTableClassId)
            {
                ClassDescriptor info = factory.TypeTable[type] as ClassDescriptor;
                if (info == null)
                    throw new InvalidOperationException(StringDecoder.Lookup(49341) + type.Name + StringDecoder.Lookup(51178));
                writer.Write(info.ClassId);
            }

            // do save
            obj.SaveTo(writer, this);

            // register processed object
            processedObjects[obj] = true;
        }

        private IPersists CreateObject(int a)
        {
            IPersists b = null;
            int c = 1;

            if (a == c)
            {
                String id = reader.ReadString();
                if (factory.ClsidTable.ContainsKey(id))
                {
                    b = factory.CreateItem(id);
                    if (b == null)
                    {
                        ClassDescriptor info = factory.ClsidTable[id] as ClassDescriptor;
                        ConstructorInfo co = info.ClassType.GetConstructor(new Type[] { typeof(Diagram) });
                        if (co != null)
                        {
                            b = co.Invoke(new object[] { factory }) as IPersists;
                        }

                        if (b == null)
                        {
                            co = info.ClassType.GetConstructor(Type.EmptyTypes);
                            if (co != null)
                            {
                                b = co.Invoke(null) as IPersists;
                            }
                        }

                        if (b == null)
                        {
                            throw new FileLoadException(StringDecoder.Lookup(50994) + id + StringDecoder.Lookup(50955));
                        }

                        DiagramItem diagramItem = b as DiagramItem;
                        if (diagramItem != null)
                        {
                            diagramItem.eck(factory as Diagram);
                        }
                    }
                }
                else
                    throw new InvalidOperationException(StringDecoder.Lookup(51076) + id + StringDecoder.Lookup(51054));
            }
            else
            {
                b = factory.CreateItem(a);
            }

            return b;
        }

        /// <summary>
        /// Saves a reference to an object to the stream.
        /// </summary>
        public void SaveReference(IPersists referer, IPersists pobj, int refId)
        {
            PenBrushPersister wrappedObj = pobj as PenBrushPersister;

            if (pobj == null || (wrappedObj != null && wrappedObj.WrappedItem == null))
            {
                writer.Write(0);
                writer.Write(refId);
                return;
            }

            // add referenced object to processed objects
            if (!processedObjects.Contains(pobj))
            {
                processedObjects.Add(pobj, false);
            }

            GetObjectId(referer);
            int objId = GetObjectId(pobj);

            writer.Write(objId);
            writer.Write(refId);
        }

        public void LoadReference(IPersists referer)
        {
            int objId = reader.ReadInt32();
            int refId = reader.ReadInt32();

            AddPendingReference(referer, objId, refId);
        }

        /// <summary>
        /// Loads an object from stream.
        /// </summary>
        public object LoadObject()
        {
            int objClassId = reader.ReadInt32();
            int objId = reader.ReadInt32();

            if (objClassId == 0 && objId == 0)
            {
                return null;
            }

            IPersists loaded = CreateObject(objClassId);
            loaded.LoadFrom(reader, this);

            // if the loaded object is a serialized object info, unwrap it
            PenBrushPersister wrapped = loaded as PenBrushPersister;
            object item = wrapped != null ? wrapped.WrappedItem : loaded;

            // register object for setting references
            loadedObjects[objId] = item;
            return item;
        }

        /// <summary>
        /// Associates references with existing objects.
        /// </summary>
        public void SetReferences()
        {
            foreach (IPersists persist in pendingReferences.Keys)
            {
                foreach (ReferenceEntry entry in (ArrayList)pendingReferences[persist])
                {
                    if (entry.ObjectId == 0)
                    {
                        persist.SetReference(entry.PropertyIndex, null, this);
                    }
                    else
                    {
                        persist.SetReference(entry.PropertyIndex, loadedObjects[entry.ObjectId], this);
                    }
                }
            }
        }

        /// <summary>
        /// Saves objects referenced by the already persisted objects.
        /// </summary>
        public void WriteReferencedObjects()
        {
            ArrayList itemsToPersist = new ArrayList();
            bool moreObjects;

            do
            {
                moreObjects = false;
                itemsToPersist.Clear();

                foreach (IPersists i in processedObjects.Keys)
                {
                    if (!(bool)processedObjects[i])
                    {
                        itemsToPersist.Add(i);
                        moreObjects = true;
                    }
                }

                foreach (IPersists i in itemsToPersist)
                {
                    SaveObject(i);
                }
            } while (moreObjects);

            writer.Write(-1);
        }

        /// <summary>
        /// Loads objects referenced by the already persisted objects.
        /// </summary>
        public void LoadRemainingObjects()
        {
            if (!HandleCorruption)
            {
                TryLoadRemainingObjects();
                return;
            }

            try
            {
                TryLoadRemainingObjects();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads objects referenced by the already persisted 
        /// objects and throws any exceptions that occurr
        /// while persisting the contained objects.
        /// </summary>
        public void TryLoadRemainingObjects()
        {
            while (true)
            {
                int objClassId = reader.ReadInt32();

                if (objClassId == -1)
                {
                    return;
                }

                int objId = reader.ReadInt32();
                IPersists ip = null;
                if (objClassId != 0 || objId != 0)
                {
                    ip = CreateObject(objClassId);
                    ip.LoadFrom(reader, this);
                }

                // if the loaded object is a serialized object info, unwrap it
                PenBrushPersister wrapped = ip as PenBrushPersister;
                loadedObjects[objId] = wrapped != null ? wrapped.WrappedItem : ip;
            }
        }

        /// <summary>
        /// Serializes a font.
        /// </summary>
        public void SaveFont(Font font)
        {
            if (font == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(1);               // font marker

#if MAUI
            // A MAUI font has no GDI character set or vertical flag: GDI+'s defaults are written.
            writer.Write((byte)1);
            writer.Write(false);
#else
            writer.Write(font.GdiCharSet);
            writer.Write(font.GdiVerticalFont);
#endif
            writer.Write(font.Name);
            writer.Write((double)font.Size);
			writer.Write(0.0d);
            writer.Write((int)font.Style);
            writer.Write((int)font.Unit);
        }

        /// <summary>
        /// Deserializes a font.
        /// </summary>
        public Font LoadFont()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

            byte charSet = reader.ReadByte();
            bool verticalFont = reader.ReadBoolean();
            string name = reader.ReadString();
            float size = (float)reader.ReadDouble();
            reader.ReadDouble();
            FontStyle style = (FontStyle)reader.ReadInt32();
            GraphicsUnit unit = (GraphicsUnit)reader.ReadInt32();
#if MAUI
            return new Font(name, size, style, unit);
#else
            return new Font(name, size, style, unit, charSet, verticalFont);
#endif
        }

        /// <summary>
        /// Serializes a pen.
        /// </summary>
        public void SavePen(IxvoTran.Drawing.Pen pen)
        {
            if (pen == null)
            {
                writer.Write((byte)0);
                return;
            }

            writer.Write((byte)1);  // pen marker

            SaveObject(new PenBrushPersister(pen));
        }

        /// <summary>
        /// Deserializes a pen.
        /// </summary>
        public IxvoTran.Drawing.Pen LoadPen()
        {
            if (reader.ReadByte() == 0)
            {
                return null;
            }

            return LoadObject() as IxvoTran.Drawing.Pen;
        }

        /// <summary>
        /// Serializes a brush.
        /// </summary>
        public void SaveBrush(IxvoTran.Drawing.Brush brush)
        {
            if (brush == null)
            {
                writer.Write((byte)0);
                return;
            }

            writer.Write((byte)1);          // brush marker
            SaveObject(new PenBrushPersister(brush));
        }

        /// <summary>
        /// Deserializes a brush.
        /// </summary>
        public IxvoTran.Drawing.Brush LoadBrush()
        {
            if (reader.ReadByte() == 0)
            {
                return null;
            }

            return LoadObject() as IxvoTran.Drawing.Brush;
        }

        /// <summary>
        /// Serializes an image.
        /// </summary>
        public void SaveImage(Image image)
        {
            if (image == null)
            {
                writer.Write(0);
                return;
            }

            // have we already persistent the same image?            
            if (savedImages.Contains(image))
            {
                writer.Write(-1);
                writer.Write((int)savedImages[image]);
                return;
            }

			byte[] imageBytes = null;
			try
			{
				MemoryStream imgstr = new MemoryStream();
				image.Save(imgstr, image.RawFormat);
				imageBytes = imgstr.ToArray();
				imgstr.Close();
			}
			catch (Exception)
			{
				imageBytes = null;
			}

			if (imageBytes == null)
			{
				try
				{
					MemoryStream imgstr = new MemoryStream();
					image.Save(imgstr, ImageFormat.Png);
					imageBytes = imgstr.ToArray();
					imgstr.Close();
				}
				catch (Exception)
				{
					// failed to save image
					imageBytes = null;
				}
			}

            if (imageBytes == null)
            {
                writer.Write(0);
                return;
            }

            // save the new image
            int imgId = savedImages.Count + 1;
            savedImages[image] = imgId;

            writer.Write(imgId);               // id
            writer.Write(imageBytes.Length);    // length
            writer.Write(imageBytes);
        }

        /// <summary>
        /// Deserializes an image.
        /// </summary>
        public Image LoadImage()
        {
            int imgId = reader.ReadInt32();
            if (imgId == 0)
            {
                return null;
            }

            // image already loaded
            if (imgId == -1)
            {
                imgId = reader.ReadInt32();
                return loadedImages[imgId] as Image;
            }

            int length = reader.ReadInt32();
            Image image = Image.FromStream(new MemoryStream(reader.ReadBytes(length)));
            if (fileVersion > 32)
            {
                loadedImages[imgId] = image;
            }

            return image;
        }

#if !MAUI
        /// <summary>
        /// Serializes a Svg content.
        /// </summary>
        public void SaveSvg(SvgContent svg)
        {
            if (svg == null)
            {
                writer.Write(0);
                return;
            }

            // have we already persistent the same svg?            
            if (savedSvgs.Contains(svg))
            {
                writer.Write(-1);
                writer.Write((int)savedSvgs[svg]);
                return;
            }

            int svgId = savedSvgs.Count + 1;
            savedSvgs[svg] = svgId;

            writer.Write(svgId);                       // id
            writer.Write(svg.SvgElement.OuterXml);
        }

        /// <summary>
        /// Deserializes a Svg content.
        /// </summary>
        public SvgContent LoadSvg()
        {
            int svgId = reader.ReadInt32();
            if (svgId == 0)
            {
                return null;
            }

            // svg already loaded
            if (svgId == -1)
            {
                svgId = reader.ReadInt32();
                return loadedSvgs[svgId] as SvgContent;
            }

            StringReader xmlReader = new StringReader(reader.ReadString());
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(xmlReader);
            SvgContent svg = new SvgContent();
            svg.Parse(document);
            loadedSvgs[svgId] = svg;
            return svg;
        }

        /// <summary>
        /// Serializes a Visio content.
        /// </summary>
        public void SaveVisioContent(VisioContent content)
        {
            if (content == null)
            {
                writer.Write(0);
                return;
            }

            byte[] contentBytes = null;

            if (savedStencils.Contains(content.Stencil))
            {
                writer.Write(-1);
                writer.Write((int)savedStencils[content.Stencil]);
                writer.Write(content.Master.UniversalName);
            }
            else
            {
                int stencilId = savedStencils.Count + 1;
                savedStencils[content.Stencil] = stencilId;

                writer.Write(stencilId);
                writer.Write(content.Master.UniversalName);
                content.Stencil.hqp(writer);
            }

            contentBytes = content.hqe();

            writer.Write(contentBytes.Length);
            writer.Write(contentBytes);
        }

        /// <summary>
        /// Deserializes a Visio content.
        /// </summary>
        public VisioContent LoadVisioContent()
        {
            int stencilId = reader.ReadInt32();
            if (stencilId == 0)
            {
                return null;
            }

            VisioContent content = null;

            if (stencilId == -1)
            {
                stencilId = reader.ReadInt32();
                VisioStencil stencil = loadedStencils[stencilId] as VisioStencil;
                string masterName = reader.ReadString();
                content = VisioContent.Create(stencil, masterName);
            }
            else
            {
                string masterName = reader.ReadString();
                VisioStencil stencil = VisioStencil.hqm();
                stencil.hqq(reader);
                loadedStencils[stencilId] = stencil;
                content = VisioContent.Create(stencil, masterName);
            }

            int length = reader.ReadInt32();
            byte[] contentBytes = reader.ReadBytes(length);
            content.hqf(contentBytes);
            return content;
        }
#endif

        /// <summary>
        /// Serializes a theme.
        /// </summary>
        public void SaveTheme(Theme theme)
        {
            if (theme == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(1);           // theme marker
            writer.Write(theme.SaveToString());
        }

        /// <summary>
        /// Deserializes a theme.
        /// </summary>
        public Theme LoadTheme()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

            string content = reader.ReadString();
            Theme theme = new Theme();
            theme.LoadFromString(content);
            return theme;
        }

        /// <summary>
        /// Serializes a color.
        /// </summary>
        public void SaveColor(Color clr)
        {
#if XAMARIN
            // The Xamarin.Forms color's channels run from 0 to 1: the bytes of its AARRGGBB value.
            int argb = clr.ToArgb();
            writer.Write((byte)(argb >> 24));
            writer.Write((byte)(argb >> 16));
            writer.Write((byte)(argb >> 8));
            writer.Write((byte)argb);
#else
            writer.Write(clr.A);
            writer.Write(clr.R);
            writer.Write(clr.G);
            writer.Write(clr.B);
#endif
        }

        /// <summary>
        /// Deserializes a color.
        /// </summary>
        public Color LoadColor()
        {
            byte alpha = reader.ReadByte();
            byte red = reader.ReadByte();
            byte green = reader.ReadByte();
            byte blue = reader.ReadByte();
            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Saves a <see cref="StringFormat"/>.
        /// </summary>
        /// <param name="sf">The <see cref="StringFormat"/> to save.</param>
        public void SaveStringFormat(StringFormat sf)
        {
            if (sf == null)
            {
                writer.Write(0);               // no string format
                return;
            }

            writer.Write(1);               // StringFormat marker

#if MAUI
            // The MAUI string format holds the alignments and the wrap and clip switches; the
            // other GDI+ fields are written with the GDI+ defaults, so the file reads in both
            // flavours (NoWrap = 0x1000, NoClip = 0x4000; trimming Character = 1; no tab stops).
            int flags = (sf.WrapText ? 0 : 0x1000) | (sf.ClipText ? 0 : 0x4000);
            writer.Write((int)sf.Alignment);
            writer.Write(0);
            writer.Write(0);
            writer.Write(flags);
            writer.Write(0);
            writer.Write((int)sf.LineAlignment);
            writer.Write(1);

            writer.Write(0d);
            writer.Write(0);
#else
            // get properties
            StringAlignment align = sf.Alignment;
            int lang = sf.DigitSubstitutionLanguage;
            StringDigitSubstitute method = sf.DigitSubstitutionMethod;
            StringFormatFlags flags = sf.FormatFlags;
            System.Drawing.Text.HotkeyPrefix prefix = sf.HotkeyPrefix;
            StringAlignment lineAlign = sf.LineAlignment;
            StringTrimming trimming = sf.Trimming;
            float tabFirst;
            float[] tabs = sf.GetTabStops(out tabFirst);

            writer.Write((int)align);
            writer.Write(lang);
            writer.Write((int)method);
            writer.Write((int)flags);
            writer.Write((int)prefix);
            writer.Write((int)lineAlign);
            writer.Write((int)trimming);

            writer.Write((double)tabFirst);
            writer.Write(tabs.GetLength(0));
            foreach (float t in tabs)
            {
                writer.Write((double)t);
            }
#endif
        }

        /// <summary>
        /// Loads a <see cref="StringFormat"/>.
        /// </summary>
        public StringFormat LoadStringFormat()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

#if MAUI
            StringAlignment align = (StringAlignment)reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            int flags = reader.ReadInt32();
            reader.ReadInt32();
            StringAlignment lineAlign = (StringAlignment)reader.ReadInt32();
            reader.ReadInt32();

            reader.ReadDouble();
            int tabCount = reader.ReadInt32();
            for (int i = 0; i < tabCount; ++i)
                reader.ReadDouble();

            StringFormat sf = new StringFormat();
            sf.Alignment = align;
            sf.LineAlignment = lineAlign;
            sf.WrapText = (flags & 0x1000) == 0;
            sf.ClipText = (flags & 0x4000) == 0;
            return sf;
#else
            StringAlignment align = (StringAlignment)reader.ReadInt32();
            int lang = reader.ReadInt32();
            StringDigitSubstitute method = (StringDigitSubstitute)reader.ReadInt32();
            StringFormatFlags flags = (StringFormatFlags)reader.ReadInt32();
            System.Drawing.Text.HotkeyPrefix prefix = (System.Drawing.Text.HotkeyPrefix)reader.ReadInt32();
            StringAlignment lineAlign = (StringAlignment)reader.ReadInt32();
            StringTrimming trimming = (StringTrimming)reader.ReadInt32();

            float tabFirst = (float)reader.ReadDouble();
            int tabCount = reader.ReadInt32();
            float[] tabs = new float[tabCount];
            for (int i = 0; i < tabCount; ++i)
            {
                tabs[i] = (float)reader.ReadDouble();
            }

            StringFormat sf = new StringFormat(flags);
            sf.Alignment = align;
            sf.LineAlignment = lineAlign;
            sf.SetDigitSubstitution(lang, method);
            sf.HotkeyPrefix = prefix;
            sf.Trimming = trimming;
            sf.SetTabStops(tabFirst, tabs);
            return sf;
#endif
        }

        public void SaveRectF(RectangleF rect)
        {
            writer.Write((double)rect.X);
            writer.Write((double)rect.Y);
            writer.Write((double)rect.Width);
            writer.Write((double)rect.Height);
        }

        public RectangleF LoadRectF()
        {
            float x = (float)reader.ReadDouble();
            float y = (float)reader.ReadDouble();
            float width = (float)reader.ReadDouble();
            float height = (float)reader.ReadDouble();
            return new RectangleF(x, y, width, height);
        }

        public void SaveThickness(Thickness thickness)
        {
            writer.Write(thickness.Left);
            writer.Write(thickness.Top);
            writer.Write(thickness.Right);
            writer.Write(thickness.Bottom);
        }

        public Thickness LoadThickness()
        {
            float left = reader.ReadSingle();
            float top = reader.ReadSingle();
            float right = reader.ReadSingle();
            float bottom = reader.ReadSingle();
            return new Thickness(left, top, right, bottom);
        }

        public void SaveSizeF(SizeF size)
        {
            writer.Write(size.Width);
            writer.Write(size.Height);
        }

        public SizeF LoadSizeF()
        {
            float width = reader.ReadSingle();
            float height = reader.ReadSingle();
            return new SizeF(width, height);
        }

        public void SaveRect(System.Drawing.Rectangle rect)
        {
            writer.Write(rect.X);
            writer.Write(rect.Y);
            writer.Write(rect.Width);
            writer.Write(rect.Height);
        }

        public System.Drawing.Rectangle LoadRect()
        {
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            return new System.Drawing.Rectangle(x, y, width, height);
        }

        public void SavePtfArray(PointF[] pts)
        {
            if (pts == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(1);               // array marker
            writer.Write(pts.GetLength(0));
            for (int i = 0; i < pts.GetLength(0); ++i)
            {
                writer.Write((double)pts[i].X);
                writer.Write((double)pts[i].Y);
            }
        }

        public PointF[] loadPtfArray()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

            int count = reader.ReadInt32();
            PointF[] pts = new PointF[count];
            for (int i = 0; i < count; ++i)
            {
                float x = (float)reader.ReadDouble();
                float y = (float)reader.ReadDouble();
                pts[i] = new PointF(x, y);
            }
            return pts;
        }

        public void SaveFloatArray(float[] arr)
        {
            if (arr == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(1);               // array marker
            writer.Write(arr.GetLength(0));
            for (int i = 0; i < arr.GetLength(0); ++i)
            {
                writer.Write((double)arr[i]);
            }
        }

        public float[] LoadFloatArray()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

            int count = reader.ReadInt32();
            float[] arr = new float[count];
            for (int i = 0; i < count; ++i)
            {
                arr[i] = (float)reader.ReadDouble();
            }
            return arr;
        }

		public void SaveColorArray(Color[] arr)
        {
            if (arr == null)
            {
                writer.Write(0);
                return;
            }

            writer.Write(1);               // array marker
            writer.Write(arr.GetLength(0));
            for (int i = 0; i < arr.GetLength(0); ++i)
            {
                SaveColor(arr[i]);
            }
        }

        public Color[] LoadColorArray()
        {
            if (reader.ReadInt32() == 0)
            {
                return null;
            }

            int count = reader.ReadInt32();
            Color[] arr = new Color[count];
            for (int i = 0; i < count; ++i)
            {
                arr[i] = LoadColor();
            }
            return arr;
        }

        /// <summary>
        /// Saves a tag property.
        /// </summary>
        /// <param name="propertyName">Name of the property holding the tag.</param>
        /// <param name="propertyValue">The value to save.</param>
        /// <param name="owner">The object declaring the property.</param>
        public void SaveTag(string propertyName, object propertyValue, object owner)
        {
            object value = propertyValue;

            // this assures old save formats can work with backward compatible
            // old reading instructions
            byte code = 0;

            if (value == null)
            {
                // A null tag (most items have none) is written as its own code with no payload;
                // the formatter branch below cannot take null (mend: the type tests below read
                // value.GetType()).
                code = 16;
                writer.Write(code);
            }
            else if (value is string)
            {
                // optimize string storage
                code = 1;
                string val = (string)value;
                writer.Write(code);
                writer.Write(val);
                // done with optimized properties
            }
            else if (value is bool)
            {
                code = 2;
                bool val = (bool)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is byte)
            {
                code = 3;
                byte val = (byte)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is char)
            {
                code = 4;
                char val = (char)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is decimal)
            {
                code = 5;
                decimal val = (decimal)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is double)
            {
                code = 6;
                double val = (double)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is short)
            {
                code = 7;
                short val = (short)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is int)
            {
                code = 8;
                int val = (int)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is long)
            {
                code = 9;
                long val = (long)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is sbyte)
            {
                code = 10;
                sbyte val = (sbyte)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is float)
            {
                code = 11;
                float val = (float)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is ushort)
            {
                code = 12;
                ushort val = (ushort)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is uint)
            {
                code = 13;
                uint val = (uint)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value is ulong)
            {
                code = 14;
                ulong val = (ulong)value;
                writer.Write(code);
                writer.Write(val);
            }
            else if (value.GetType().IsEnum)
            {
                code = 15;
                writer.Write(code);
                Type enumType = value.GetType();
                writer.Write(enumType.Assembly.GetName().Name);
                writer.Write(enumType.FullName);
                writer.Write(Convert.ToInt64(value));
            }
            else
            {
                writer.Write(code);
                if (BinarySerializer != null)
                {
                    BinarySerializer.Serialize(writer, propertyName, value, owner);
                }
                else
                {
                    formatter.Serialize(stream, value);
                }
            }
        }

        /// <summary>
        /// Loads a tag property.
        /// </summary>
        /// <param name="propertyName">Name of the property holding the tag.</param>
        /// <param name="owner">The object declaring the property.</param>
        public object LoadTag(string propertyName, object owner)
        {
            if (fileVersion > 23)
            {
                byte code = reader.ReadByte();
                if (code == 16)
                {
                    // Written for a null tag.
                    return null;
                }
                if (code == 1)
                {
                    return reader.ReadString();
                }
                else if (code == 2)
                {
                    return reader.ReadBoolean();
                }
                else if (code == 3)
                {
                    return reader.ReadByte();
                }
                else if (code == 4)
                {
                    return reader.ReadChar();
                }
                else if (code == 5)
                {
                    return reader.ReadDecimal();
                }
                else if (code == 6)
                {
                    return reader.ReadDouble();
                }
                else if (code == 7)
                {
                    return reader.ReadInt16();
                }
                else if (code == 8)
                {
                    return reader.ReadInt32();
                }
                else if (code == 9)
                {
                    return reader.ReadInt64();
                }
                else if (code == 10)
                {
                    return reader.ReadSByte();
                }
                else if (code == 11)
                {
                    return reader.ReadSingle();
                }
                else if (code == 12)
                {
                    return reader.ReadUInt16();
                }
                else if (code == 13)
                {
                    return reader.ReadUInt32();
                }
                else if (code == 14)
                {
                    return reader.ReadUInt64();
                }
                else if (code == 15)
                {
                    string assemblyName = reader.ReadString();
                    string enumTypeName = reader.ReadString();
                    long val = reader.ReadInt64();
                    Type enumType = Type.GetType(enumTypeName + StringDecoder.Lookup(50338) + assemblyName);
                    if (enumType == null)
                    {
                        enumType = InternalUtils.GetLoadedType(enumTypeName, assemblyName);
                    }

                    if (enumType != null)
                        return Enum.ToObject(enumType, val);
                    else
                        return val;
                }
            }

            // default code, some cases may be optimized...
            if (BinarySerializer != null)
            {
                return BinarySerializer.Deserialize(reader, propertyName, owner);
            }
            else
            {
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Checks if a tag property can be serialized.
        /// </summary>
        /// <param name="propertyName">Name of the property holding the tag.</param>
        /// <param name="propertyValue">The value to check for serializable.</param>
        /// <param name="owner">The object declaring the property.</param>
        public bool IsSerializable(string propertyName, object propertyValue, object owner)
        {
            if (BinarySerializer != null)
            {
                return BinarySerializer.ShouldSerialize(propertyName, propertyValue, owner);
            }

            return propertyValue.GetType().IsSerializable;
        }

        public void SaveAnchorPattern(AnchorPattern ap)
        {
            if (ap == null)
            {
                writer.Write(Constants.NoAnchorPattern);
                return;
            }

            int predefinedType = ap.cac();
            writer.Write(predefinedType);
            string id = ap.Id;
            writer.Write(id);

            if (predefinedType == -1 && id == "")
            {
                ((IPersists)ap).SaveTo(writer, this);
            }
        }

        public AnchorPattern LoadAnchorPattern()
        {
            AnchorPattern ap = null;
            int predefinedType = reader.ReadInt32();

            if (predefinedType != Constants.NoAnchorPattern)
            {
                string id = "";
                if (fileVersion > 32)
                    id = reader.ReadString();

                if (id != "")
                    ap = AnchorPattern.FromId(id);
                else
                {
                    if (predefinedType != -1)
                    {
                        ap = AnchorPattern.bzy(predefinedType);
                    }
                    else
                    {
                        ap = new AnchorPattern();
                        ((IPersists)ap).LoadFrom(reader, this);
                    }
                }
            }

            return ap;
        }

        public void SaveHashtable(Hashtable hashtable)
        {
            Hashtable saved = CopySerializableEntries(hashtable);

            if (saved == null || saved.Count == 0)
            {
                int emptyCount = 0;
                writer.Write(emptyCount);
                return;
            }

            writer.Write(saved.Count);
            foreach (DictionaryEntry entry in saved)
            {
                SaveTag(StringDecoder.Lookup(52081), entry.Key, hashtable);
                SaveTag(StringDecoder.Lookup(52075), entry.Value, hashtable);
            }
        }

        public Hashtable LoadHashtable()
        {
            int count = reader.ReadInt32();
            if (count == 0)
                return null;

            Hashtable hash = new Hashtable(count);

            for (int i = 0; i < count; ++i)
            {
                object key = LoadTag(StringDecoder.Lookup(52023), hash);
                object value = LoadTag(StringDecoder.Lookup(51999), hash);
                hash[key] = value;
            }
            return hash;
        }

        static internal Hashtable CopySerializableEntries(Hashtable a)
        {
            Hashtable b = null;

            if (a != null)
            {
                if (a.Count > 0)
                {
                    b = new Hashtable();
                    foreach (DictionaryEntry entry in a)
                    {
                        bool keySerializable = false;
                        if (entry.Key != null)
                            keySerializable = entry.Key.GetType().IsSerializable;
                        bool valueSerializable = false;
                        if (entry.Value != null)
                            valueSerializable = entry.Value.GetType().IsSerializable;

                        if (keySerializable && valueSerializable)
                        {
                            b.Add(entry.Key, entry.Value);
                        }
                    }
                }
            }
            return b;
        }

        public void SaveShape(Shape shape)
        {
            if (shape != null)
            {
                writer.Write(0);
                writer.Write(shape.Id);
                if (shape.Id == "")
                {
                    SaveObject(shape);
                }
            }
            else
            writer.Write(-1);
        }

        public Shape LoadShape()
        {
            if (reader.ReadInt32() != -1)
            {
                string id = reader.ReadString();
                if (id == "")
                    return (Shape)LoadObject();
                else
                    return Shape.FromId(id);
            }
            return null;
        }

        internal void SaveProperties(PropertyTable a)
        {
            int nextIndex = 0;
            Dictionary<string, int> indexByName = new Dictionary<string, int>();
            foreach (IProperty property in a.GetAll())
            {
                indexByName[property.Name] = nextIndex++;
            }

            writer.Write(indexByName.Count);
            foreach (KeyValuePair<string, int> entry in indexByName)
            {
                writer.Write(entry.Key);
                writer.Write(entry.Value);
            }

            foreach (IProperty savedProperty in a.GetAll())
            {
                if (!savedProperty.HasValue)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(savedProperty.Name);
                    object value = savedProperty.GetValue();
                    if (value == null)
                    {
                        writer.Write(0);
                    }
                    else
                    {
                        writer.Write(1);
                        if (value is IPersists)
                        {
                            writer.Write((byte)0);
                            SaveReference(null, value as IPersists, indexByName[savedProperty.Name]);
                        }
#if MAUI
                        else if (GdiGraphicObject.Is(value))
#else
                        else if (value is IxvoTran.Drawing.GraphicObject)
#endif
                        {
                            writer.Write((byte)0);
                            SaveReference(null, new PenBrushPersister(value), indexByName[savedProperty.Name]);
                        }
                        else if (value is IList)
                        {
                            writer.Write((byte)1);
                            SaveItems(value as IList);
                        }
                        else
                        {
                            writer.Write((byte)2);
                            SaveTag(savedProperty.Name, value, a);
                        }
                    }
                }
            }
        }

        internal void LoadProperties(PropertyTable a)
        {
            Dictionary<int, string> nameByIndex = new Dictionary<int, string>();
            int propertyCount = reader.ReadInt32();

            for (int i = 0; i < propertyCount; i++)
            {
                string value = reader.ReadString();
                int key = reader.ReadInt32();
                nameByIndex.Add(key, value);
            }

            PropertyMapLoader loader = new PropertyMapLoader(a, nameByIndex);

            for (int j = 0; j < propertyCount; j++)
            {
                if (reader.ReadBoolean())
                {
                    string name = reader.ReadString();
                    IProperty property = a.Find(name);
                    if (reader.ReadInt32() == 0)
                    {
                        if (property != null)
                        {
                            property.SetValue(null);
                        }
                    }
                    else
                    {
                        byte b = reader.ReadByte();
                        if (b == 0)
                        {
                            LoadReference(loader);
                        }
                        else if (b == 1)
                        {
                            IList list = (property != null ? property.GetValue() as IList : null) ?? new ArrayList();
                            LoadItems(list);
                        }
                        else
                        {
                            object value = LoadTag(name, a);
                            if (property != null)
                            {
                                property.SetValue(value);
                            }
                        }
                    }
                }
            }
        }

        internal void SaveItems(IList a)
        {
            writer.Write(a.Count);
            for (int i = 0; i < a.Count; i++)
            {
                SaveReference(null, (IPersists)a[i], i);
            }
        }

        internal void LoadItems(IList a)
        {
            a.Clear();
            int count = reader.ReadInt32();
            ReferenceListLoader refs = new ReferenceListLoader(a, count);
            for (int i = 0; i < count; ++i)
                LoadReference(refs);
        }

        /// <summary>
        /// Contained file version.
        /// </summary>
        public int FileVersion
        {
            get { return fileVersion; }
        }

        /// <summary>
        /// Returns internal binary stream writer.
        /// </summary>
        public BinaryWriter Writer
        {
            get { return writer; }
        }

        /// <summary>
        /// Returns internal binary stream reader.
        /// </summary>
        public BinaryReader Reader
        {
            get { return reader; }
        }

        /// <summary>
        /// Returns a dictionary (key - PropertyId, value - obsolete type of property) 
        /// containing obsolete properties with valid values.
        /// </summary>
        public Hashtable VersionTable
        {
            get { return versionTable; }
        }

        /// <summary>
        /// Gets or sets a binary serializer used when reading or saving tag properties.
        /// </summary>
        public static BinarySerializer BinarySerializer
        {
            get { return binarySerializer; }
            set { binarySerializer = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating how handle file corruption.
        /// </summary>
        /// <value>The default value is <b>false</b>.
        /// When handling is turned on (<b>true</b>) than the diagram stops loading as soon 
        /// as an exception is thrown while loading one of its children.</value>
        static internal bool HandleCorruption
        {
            get { return handleCorruption; }
            set { handleCorruption = value; }
        }

        /// <summary>
        /// Returns an obsolete value for the specified object.
        /// </summary>
        /// <remarks> An obsolete value is used, when an object references another object having obsolete properties</remarks>
        /// <param name="id">An Id string identifying the anachronistic value.</param>
        public static object GetObsoleteValue(string id)
        {
            if (id == StringDecoder.Lookup(51452))
                return obsoleteFlag;
            if (id == StringDecoder.Lookup(51431))
                return obsoleteBehavior;

            return null;
        }
	}
}
