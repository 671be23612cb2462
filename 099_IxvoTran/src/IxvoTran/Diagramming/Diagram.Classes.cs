using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	// The class registry of the diagram (the classIds and classTypes tables and defaultStyles
	// Diagram.cs declares and fills in its static constructor through RegisterItemClass,
	// RegisterClass and RegisterDefaultStyle) and the IItemFactory members the binary loader
	// (PersistContext) and Theme use. Written from those callers.
	public partial class Diagram
	{
		#region Registration

		/// <summary>
		/// Registers an item class under a class id, so that files can name it; typeName is the
		/// name the class has in JSON files.
		/// </summary>
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion, string typeName)
		{
			RegisterClass(itemClass, classId, classVersion);
			JsonPersistContext.TypeMap[classId] = typeName;
		}

		/// <summary>
		/// Registers a class under a class id, so that files can name it.
		/// </summary>
		public static void RegisterClass(Type type, string classId, int classVersion)
		{
			ClassDescriptor descriptor = new ClassDescriptor(type, classId, classVersion);
			classIds[type] = descriptor;
			classTypes[classId] = descriptor;
		}

		/// <summary>
		/// Registers a style class under a class id; typeName is the name it has in theme files.
		/// </summary>
		public static void RegisterClass(Type type, string classId, int classVersion, string typeName)
		{
			RegisterClass(type, classId, classVersion);
			IxvoTran.Diagramming.Style.TypeMap[classId] = typeName;
		}

		/// <summary>
		/// Sets the style items of the class and its subclasses take settings from when neither
		/// they nor the theme set them.
		/// </summary>
		internal static void RegisterDefaultStyle(Type type, Style style)
		{
			defaultStyles[type] = style;
		}

		/// <summary>
		/// Gets the registered classes, by type.
		/// </summary>
		public static Hashtable TypeTable
		{
			get { return classIds; }
		}

		/// <summary>
		/// Gets the registered classes, by class id.
		/// </summary>
		public static Hashtable ClsidTable
		{
			get { return classTypes; }
		}

		#endregion

		#region IItemFactory

		Hashtable IItemFactory.TypeTable
		{
			get { return classIds; }
		}

		Hashtable IItemFactory.ClsidTable
		{
			get { return classTypes; }
		}

		event EventHandler<InstantiateItemEventArgs> IItemFactory.InstantiateItem
		{
			add { instantiateItemHandler += value; }
			remove { instantiateItemHandler -= value; }
		}

		private EventHandler<InstantiateItemEventArgs> instantiateItemHandler;

		/// <summary>
		/// Raises InstantiateItem, which lets the application create the objects of its own
		/// classes that a file names.
		/// </summary>
		internal void OnInstantiateItem(InstantiateItemEventArgs e)
		{
			var handler = instantiateItemHandler;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Creates the item of a registered class, or returns null so that the loader creates it
		/// through its constructor.
		/// </summary>
		IPersists IItemFactory.CreateItem(string itemClass)
		{
			ClassDescriptor descriptor = classTypes[itemClass] as ClassDescriptor;
			if (descriptor == null)
				return null;

			ConstructorInfo ctor = descriptor.ClassType.GetConstructor(new Type[] { typeof(Diagram) });
			if (ctor != null)
				return ctor.Invoke(new object[] { this }) as IPersists;
			return null;
		}

		/// <summary>
		/// Creates an empty object of one of the diagram's own classes from the number its
		/// GetClassId returns, for the binary loader to fill.
		/// </summary>
		IPersists IItemFactory.CreateItem(int classId)
		{
			switch (classId)
			{
				case 1: return new ShapeNode(this);
				case 2: return new DiagramLink(this);
				case 3: return new TableNode(this);
				case 4: return new ContainerNode(this);
				case 6: return new ShapeConnectionPoint();
				case 7: return new TableConnectionPoint();
				case 8: return new TreeViewConnectionPoint();
				case 9: return new DiagramItemCollection();
				case 10: return new DiagramNodeCollection();
				case 11: return new DiagramLinkCollection();
#if !MAUI
				case 12: return new SvgNode(this);
#endif
				case 13: return new TreeViewNode(this);
				case 14: return new MapNode(this);
				case 15: return new PointCollection(0);
				case 23: return new CompositeNode(this);
#if !MAUI
				case 16: return new VisioNode(this);
#endif
				case 17: return new BarcodeNode(this);
				case 18: return new FreeFormNode(this);
				case 26: return new Shape(null, FillMode.Winding);
				case 27: return new ShapeData(0);
				case 28: return new LineTemplate(0, 0, 0, 0);
				case 29: return new BezierTemplate(0, 0, 0, 0, 0, 0, 0, 0);
				case 30: return new ArcTemplate(0, 0, 0, 0, 0, 0);
				case 31: return new PenBrushPersister(null);
				case 36: return new AnchorPoint(0, 0);
				case 37: return new AnchorPointCollection();
				case 38: return new AnchorPattern();
				case 42: return new FixedConnectionPoint(null, false, PointF.Empty);
				case 21: return new VideoNode(this);
				case 22: return new PagedContainerNode(this);
				case 47: return new CellContent();
				case 48: return new Lanes.Style();
				case 49: return new Lanes.Header();
				case 50: return new CellGrid(Font, new StringFormat());
				case 51: return new Lanes.Grid(this);
				case 57: return new MapContent();
				default: return null;
			}
		}

		#endregion
	}
}
