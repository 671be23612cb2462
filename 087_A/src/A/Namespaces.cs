/*
 * Static getters each return an XNamespace built from a string fetched by KHY.I with a fixed
 * number, through the implicit conversion from string. XNamespace instances are atomized, so the
 * XNamespace built on each call compares equal to the one from any earlier call. The names are
 * combined with element names through the + operator, as StyleTable does.
 */
using System.Xml.Linq;

namespace A
{
	static class Namespaces
    {
		/// <summary>
		/// Every element StyleTable writes, from the root down to the colors element, is placed in
		/// this namespace.
		/// </summary>
		public static XNamespace Main
        {
			get 
			{
				return KHY.I(6125);
			}
        }

		public static XNamespace Relationships
		{
			get 
			{
				return KHY.I(6240);
			}
		}

		public static XNamespace PackageRelationships
		{
			get 
			{
				return KHY.I(6376);
			}
		}

		public static XNamespace Core
		{
			get 
			{
				return KHY.I(6497);
			}
		}

		public static XNamespace Extended
		{
			get 
			{
				return KHY.I(6641);
			}
		}

		public static XNamespace Custom
		{
			get 
			{
				return KHY.I(6789);
			}
		}

		public static XNamespace Dc
		{
			get 
			{
				return KHY.I(6933);
			}
		}

		public static XNamespace DcTerms
		{
			get 
			{
				return KHY.I(6998);
			}
		}

		public static XNamespace DcmiType
		{
			get 
			{
				return KHY.I(7049);
			}
		}

		public static XNamespace Xsi
		{
			get 
			{
				return KHY.I(7106);
			}
		}

		public static XNamespace Vt
		{
			get 
			{
				return KHY.I(7189);
			}
		}

		public static XNamespace ContentTypes
		{
			get 
			{
				return KHY.I(7327);
			}
		}

		public static XNamespace Drawing
		{
			get
			{
				return KHY.I(7448);
			}
		}

		public static XNamespace DrawingMain
		{
			get
			{
				return KHY.I(7584);
			}
		}
    }
}
