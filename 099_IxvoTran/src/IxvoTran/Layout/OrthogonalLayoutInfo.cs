/*
 * Holds the options OrthogonalLayout reads: the drawing kind, grid refinement and the gaps used
 * for cell sizes and edge point positions.
 */
using Windows.Foundation;
using IxvoTran.Diagramming;
namespace IxvoTran.Layout
{
	[Access(AccessType.Internal)]
	internal class OrthogonalLayoutInfo
	{
		private Size dimNode;
		private bool enableOptimizing;
		private bool allowPartitions;
		private double xGap;
		private double yGap;
		private bool useBend;
		public OrthogonalLayoutInfo()
		{
			this.dimNode = new Size(5.0, 5.0);
			this.enableOptimizing = false;
			this.allowPartitions = true;
			this.xGap = 55.0;
			this.yGap = 35.0;
			this.useBend = true;
		}
		public Size NodeSize
		{
			get
			{
				return this.dimNode;
			}
			set
			{
				this.dimNode = value;
			}
		}
		public bool EnableOptimizing
		{
			get
			{
				return this.enableOptimizing;
			}
			set
			{
				this.enableOptimizing = value;
			}
		}
		/// <summary>
		/// When true, the drawing grid is refined once before cells are sized.
		/// </summary>
		public bool AllowPartitions
		{
			get
			{
				return this.allowPartitions;
			}
			set
			{
				this.allowPartitions = value;
			}
		}
		public double XGap
		{
			get
			{
				return this.xGap;
			}
			set
			{
				this.xGap = value;
			}
		}
		/// <summary>
		/// Added to XGap for the other cell dimension, and passed twice when edge points are
		/// positioned.
		/// </summary>
		public double YGap
		{
			get
			{
				return this.yGap;
			}
			set
			{
				this.yGap = value;
			}
		}
		/// <summary>
		/// True selects MinBendOrthogonalDrawing; false selects OrthogonalDrawing, which alone uses
		/// EnableOptimizing.
		/// </summary>
		public bool UseBends
		{
			get
			{
				return this.useBend;
			}
			set
			{
				this.useBend = value;
			}
		}
	}
}
