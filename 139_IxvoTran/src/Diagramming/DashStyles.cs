using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides access to some commonly used dash styles.
	/// </summary>
	public class DashStyles
	{
		/// <summary>
		/// Gets a dash style used to paint solid line.
		/// </summary>
		public static DashStyle Solid { get { return DashStyle.FromId(0); } }

		/// <summary>
		/// Gets a dash style used to paint dashed line.
		/// </summary>
		public static DashStyle Dash { get { return DashStyle.FromId(1); } }

		/// <summary>
		/// Gets a dash style used to paint dash dotted line.
		/// </summary>
		public static DashStyle DashDot { get { return DashStyle.FromId(2); } }

		/// <summary>
		/// Gets a dash style used to paint dash dot dotted line.
		/// </summary>
		public static DashStyle DashDotDot { get { return DashStyle.FromId(3); } }

		/// <summary>
		/// Gets a dash style used to paint dotted line.
		/// </summary>
		public static DashStyle Dot { get { return DashStyle.FromId(4); } }

		/// <summary>
		/// User defined dash style with dash pattern.
		/// </summary>
		internal static DashStyle Custom { get { return DashStyle.FromId(5); } }
	}

	/// <summary>
	/// Defines the dash pattern of a pen.
	/// </summary>
	public class DashStyle
	{
		private static Dictionary<int, DashStyle> dashstyles;
		static DashStyle()
		{
			// The private constructor registers each instance in dashstyles, so these discarded
			// news fill the shared table. Ids 0 to 5 match the DashStyles properties.
			dashstyles = new Dictionary<int, DashStyle>();
			//1
			new DashStyle(0, null, 0);
			//2
			DoubleCollection dashes1 = new DoubleCollection();
			dashes1.Add(2);
			dashes1.Add(2);
			new DashStyle(0, dashes1, 1);
			//3
			DoubleCollection dashes2 = new DoubleCollection();
			dashes2.Add(4);
			dashes2.Add(1);
			dashes2.Add(1);
			dashes2.Add(1);
			new DashStyle(0, dashes2, 2);
			//4
			DoubleCollection dashes3 = new DoubleCollection();
			dashes3.Add(4);
			dashes3.Add(1);
			dashes3.Add(1);
			dashes3.Add(1);
			dashes3.Add(1);
			dashes3.Add(1);
			new DashStyle(0, dashes3, 3);
			// 5
			DoubleCollection dashes4 = new DoubleCollection();
			dashes4.Add(1);
			dashes4.Add(1);
			new DashStyle(0, dashes4, 4);
			// 6
			new DashStyle(0, new DoubleCollection(), 5);
		}

		private double offset = 5;
		private DashStyle(double offset, DoubleCollection dashes, int id)
		{
			Offset = offset;
			Dashes = dashes;
			this.id = id;
			// Registering an id twice throws, so this constructor is only called from the static
			// constructor.
			dashstyles.Add(this.id, this);
		}

		internal static DashStyle FromId(int id)
		{
			// Unknown ids give null. Known ids return one shared instance, so changes made to it
			// affect every user.
			if (dashstyles.ContainsKey(id))
				return dashstyles[id];
			else
				return null;
		}

		/// <summary>
		/// Constructs a solid dash style.
		/// </summary>
		public DashStyle()
		{
			Offset = 0;
			Dashes = new DoubleCollection();
			id = 0;
		}

		/// <summary>
		/// Constructs new dash style with the given dashes array ans offset.
		/// </summary>
		public DashStyle(DoubleCollection dashes, double offset)
		{
			// The public constructors do not register in the table. User patterns get id 5, the
			// Custom slot.
			Dashes = dashes;
			Offset = offset;
			id = 5;
		}

		/// <summary>
		/// Gets or sets the dash offset.
		/// </summary>
		public double Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		/// <summary>
		/// Gets or sets the dash pattern.
		/// </summary>
		public DoubleCollection Dashes
		{
			get { return dashes; }
			set { dashes = value; }
		}

		internal int Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Creates a copy of the <see cref="DashStyle"/> instance.
		/// </summary>
		public DashStyle Clone()
		{
			// Dash values are copied into the clone's own collection, so the two do not share a
			// DoubleCollection. Null Dashes gives an empty pattern.
			DashStyle style = new DashStyle();
			style.Offset = this.Offset;
			style.Id = this.id;
			if (Dashes != null)
			{
				foreach (double dash in Dashes)
				{
					style.Dashes.Add(dash);
				}
			}

			return style;
		}

		private DoubleCollection dashes;
		int id;
	}
}
