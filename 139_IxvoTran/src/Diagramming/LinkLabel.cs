using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a label attached to a link.
	/// </summary>
	/// <remarks>
	/// This UI element positions its associated hyperlink at a specific
	/// position, controlled by its attached properties.
	/// </remarks>
	public class LinkLabel : Control, InplaceEditable
	{
		/// <summary>
		/// The owning link may be null until Link is assigned; Update and Invalidate check for that
		/// before touching it.
		/// </summary>
		private DiagramLink link;
		private bool autoArrange;
		/// <summary>
		/// Rect.Empty means the layout must be recomputed; any other value is returned as is by
		/// GetLayoutRect.
		/// </summary>
		private Rect cachedLayoutRect;
		/// <summary>
		/// Static and shared by every label: once any label turns AutoArrange on, this stays true
		/// and all labels defer layout to the diagram.
		/// </summary>
		private static bool usingAutoArrange;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the LinkLabel class.
		/// </summary>
		/// <remarks>
		/// Assign a <see cref="Link"/> after instantiating this class, or use the
		/// other constructor instead.
		/// </remarks>
		public LinkLabel()
		{
			this.DefaultStyleKey = typeof(LinkLabel);

			// A new size changes the alignment offsets, so the cached rectangle is dropped and the
			// label repositioned.
			this.SizeChanged += (s, e) => Invalidate();
		}

		/// <summary>
		/// Initializes a new instance of the LinkLabel class for the 
		/// specified link.
		/// </summary>
		/// <param name="link">The link that owns this label.</param>
		/// <remarks>
		/// The returned label is centered at the link, so you typically
		/// want to call one of the SetXXXPosition methods on it.
		/// Alternatively you could call LinkLabelCollection.Add() method
		/// instead.
		/// </remarks>
		/// <seealso cref="DiagramLink.Labels"/>
		public LinkLabel(DiagramLink link)
			: this()
		{
			Link = link;
			// With LinkLength, HorizontalOffset holds a share of the link's length, so the default
			// 0.5 puts the label at the midpoint.
			RelativeTo = RelativeToLink.LinkLength;
			HorizontalAlignment = HorizontalAlignment.Center;
			VerticalAlignment = VerticalAlignment.Top;
			cachedLayoutRect = Rect.Empty;
			autoArrange = false;
		}

		/// <summary>
		/// Initializes a new instance of the LinkLabel and assigns
		/// specific link and text.
		/// </summary>
		/// <param name="link">The link that owns this label.</param>
		/// <param name="text">The text to display.</param>
		public LinkLabel(DiagramLink link, String text)
			: this(link)
		{
			Text = text;
		}

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		public virtual LinkLabel Clone()
		{
			LinkLabel label = new LinkLabel();
			// The clone shares the same link object, so both labels are positioned on one link.
			label.Link = link;	// Do not clone link
			label.Text = Text;
			label.RelativeTo = RelativeTo;
			label.Index = Index;
			label.HorizontalOffset = HorizontalOffset;
			label.VerticalOffset = VerticalOffset;
			label.Margin = Margin;
			label.EnableWrap = EnableWrap;
			label.MaxWidth = MaxWidth;
			return label;
		}
		#endregion 

		#region Positioning
		/// <summary>
		/// Positions this link label along a link's segment.
		/// </summary>
		/// <param name="segment">The index of the link's segment.</param>
		/// <param name="dx">Horizontal offset, relative to the
		/// label's margins.</param>
		/// <param name="dy">Vertical offset, relative to the
		/// label's margins.</param>
		public void SetSegmentPosition(int segment, float dx, float dy)
		{
			RelativeTo = RelativeToLink.Segment;
			Index = segment;
			HorizontalOffset = dx;
			VerticalOffset = dy;

            Invalidate();
		}

		/// <summary>
		/// Positions this link label at a control point of its associated
		/// link.
		/// </summary>
		/// <param name="controlPoint">The index of the control point.</param>
		/// <param name="dx">Horizontal offset, relative to the
		/// label's margins.</param>
		/// <param name="dy">Vertical offset, relative to the
		/// label's margins.</param>
		public void SetControlPointPosition(int controlPoint, float dx, float dy)
		{
			RelativeTo = RelativeToLink.ControlPoint;
			Index = controlPoint;
			HorizontalOffset = dx;
			VerticalOffset = dy;

            Invalidate();
		}

		/// <summary>
		/// Positions this link label along its associated link, relative
		/// to the whole link's length.
		/// </summary>
		/// <param name="lengthFactor">A value from the [0..1] range,
		/// that defines how far along the link this label is positioned.</param>
		public void SetLinkLengthPosition(float lengthFactor)
		{
			RelativeTo = RelativeToLink.LinkLength;
			// Here HorizontalOffset is a fraction in [0..1], not pixels; VerticalOffset is left
			// unchanged and is not used in this mode.
			HorizontalOffset = lengthFactor;

            Invalidate();
		}

		/// <summary>
		/// Recalculates the position of this label according to its attached stuff.
		/// </summary>
		private void Update()
		{
			if (link == null)
				return;

			// The label sits inside the link's canvas, so document coordinates are shifted by the
			// link bounds; a label at x 120 on a link whose bounds start at 100 gets Canvas.Left
			// 20.
			System.Windows.Rect linkRect = link.GetBounds();

			System.Windows.Rect layoutRect = GetLayoutRect();
			Canvas.SetLeft(this, layoutRect.X - linkRect.X);
			Canvas.SetTop(this, layoutRect.Y - linkRect.Y);
		}
		#endregion

		#region Positioning Helpers
		internal Rect GetLayoutRect()
		{
			// The cached rectangle stays valid until Invalidate, InvalidateLayout or UpdateRect
			// changes it.
			if (cachedLayoutRect != Rect.Empty)
				return cachedLayoutRect;

			Point p = GetPivotPoint();

			Size size = new Size(ActualWidth, ActualHeight);
			
			double x = 0, y = 0;
			// Left places the label wholly left of the pivot and Right wholly right of it; with
			// width 40 and pivot x 100, Left gives x = 60 - Margin.Right and Right gives x = 100 +
			// Margin.Left. Stretch is treated like Left.
			switch (HorizontalContentAlignment)
			{
				case HorizontalAlignment.Left:
				case HorizontalAlignment.Stretch:
					x = p.X - size.Width - Margin.Right;
					break;
				case HorizontalAlignment.Center:
					x = p.X - size.Width / 2;
					break;
				case HorizontalAlignment.Right:
					x = p.X + Margin.Left;
					break;
			}
			
			// Top places the label above the pivot and Bottom below it; Stretch is treated like
			// Top.
			switch (VerticalContentAlignment)
			{
				case VerticalAlignment.Top:
				case VerticalAlignment.Stretch:
					y = p.Y - size.Height - Margin.Bottom;
					break;
				case VerticalAlignment.Center:
					y = p.Y - size.Height / 2;
					break;
				case VerticalAlignment.Bottom:
					y = p.Y + Margin.Top;
					break;
			}

			cachedLayoutRect = new Rect(x, y, size.Width, size.Height);
			return cachedLayoutRect;
		}

		/// <summary>
		/// Recenters the cached rectangle on a point chosen elsewhere while keeping its size, then
		/// moves the label there; used when the label layout is arranged for the whole diagram.
		/// </summary>
		internal System.Windows.Rect UpdateRect(Point center)
		{
			cachedLayoutRect.X = center.X - cachedLayoutRect.Width / 2;
			cachedLayoutRect.Y = center.Y - cachedLayoutRect.Height / 2;

			Update();
			return cachedLayoutRect;
		}

		internal Point GetPivotPoint()
		{
			switch (RelativeTo)
			{
				case RelativeToLink.Segment:
					{
						// Negative indices count from the end: -1 picks the last segment. Indices
						// past the end are clamped to the last one.
						int segment = Index;
						if (segment < 0)
							segment = Math.Max(0, link.SegmentCount + segment);
						else
							segment = Math.Min(segment, link.SegmentCount - 1);

						List<Point> segments = link.SegmentToPolyline(segment);
						// The label is anchored at half the length of the chosen segment's
						// polyline, then moved by the pixel offsets.
						Point p = PointAlongLength(0.5, segments);
	
                        return new Point(p.X + HorizontalOffset, p.Y + VerticalOffset);
					}

				case RelativeToLink.ControlPoint:
					{						
						int controlPoint = Index;
						// Same rule as for segments: negative indices count back from the last
						// control point, too large ones are clamped.
						if (controlPoint < 0)
							controlPoint = Math.Max(0, link.ControlPoints.Count + controlPoint);
						else
							controlPoint = Math.Min(controlPoint, link.ControlPoints.Count - 1);
						Point p = link.ControlPoints[controlPoint];

						return new Point(p.X + HorizontalOffset, p.Y + VerticalOffset);
					}

				case RelativeToLink.LinkLength:
					// Only HorizontalOffset is used here, as a length fraction; VerticalOffset has
					// no effect in this mode.
					return PointAlongLength(HorizontalOffset);
			}

			return new Point();
		}

		private System.Windows.Point PointAlongLength(double lengthFactor)
		{
			return PointAlongLength(lengthFactor, link.GetPolyLine(0));
		}

		/// <summary>
		/// Walks the polyline until the accumulated length passes the target, then interpolates
		/// inside that piece. For points (0,0),(10,0),(10,10) and a factor of 0.75, the target is
		/// 15 and the result is (10,5).
		/// </summary>
		protected Point PointAlongLength(double lengthFactor, List<Point> segments)
		{
			double length = lengthFactor * Length(segments);

			double currLength = 0;
			for (int q = 0; q < segments.Count - 1; q++)
			{
				Point p1 = segments[q];
				Point p2 = segments[q + 1];
				double dist = Utilities.Distance(p1, p2);

				// The strict comparison skips zero-length pieces, so dist is never zero in the
				// division below.
				if (currLength + dist > length)
				{
					double dx = (p2.X - p1.X) / dist;
					double dy = (p2.Y - p1.Y) / dist;
					double magnitude = length - currLength;

					p1.X = (float)(p1.X + dx * magnitude);
					p1.Y = (float)(p1.Y + dy * magnitude);
					return p1;
				}

				currLength += dist;
			}

			// Reached when the target is at or past the end (factor >= 1) or the polyline is empty
			// or a single point; it falls back to the last point.
			return segments[segments.Count - 1];
		}

		private double Length(List<Point> segments)
		{
			double length = 0;
			for (int q = 0; q < segments.Count - 1; q++ )
			{
				Point p1 = segments[q];
				Point p2 = segments[q + 1];
				length += Utilities.Distance(p1, p2);
			}

			return length;
		}

		internal void InvalidateLayout()
		{
			this.cachedLayoutRect = Rect.Empty;
		}
		#endregion

		#region Events
		internal void Invalidate()
		{
			// Under auto-arrange the diagram places all labels together, so the local cache is not
			// cleared here.
			if (UsingAutoArrange && link != null)
			{
				link.Diagram.InvalidateLabelLayout();
				return;
			}

			cachedLayoutRect = Rect.Empty;
			Update();
		}
		#endregion 

		#region Dependency Properties
		private static void OnPropertyChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as LinkLabel).Invalidate();
		}

		/// <summary>
		/// Gets or sets the text associated with this label.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the Text member.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register(
			  "Text",
			  typeof(string),
			  typeof(LinkLabel),
			  new PropertyMetadata("", new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the reference object of this label.
		/// </summary>
		/// <seealso cref="RelativeToLink"/>
		public RelativeToLink RelativeTo
		{
			get { return (RelativeToLink)GetValue(RelativeToProperty); }
			set { SetValue(RelativeToProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the RelativeTo member.
		/// </summary>
		public static readonly DependencyProperty RelativeToProperty =
			DependencyProperty.Register(
			  "RelativeTo",
			  typeof(RelativeToLink),
			  typeof(LinkLabel),
			  new PropertyMetadata(RelativeToLink.LinkLength, new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the index of the reference object.
		/// </summary>
		/// <remarks>
		/// This value is ignored, when <see cref="RelativeTo"/> is set to
		/// RelativeToLink.LinkLength.
		/// </remarks>
		public int Index
		{
			get { return (int)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the Index member.
		/// </summary>
		public static readonly DependencyProperty IndexProperty =
			DependencyProperty.Register(
			  "Index",
			  typeof(int),
			  typeof(LinkLabel),
			  new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the horizontal offset of the reference target.
		/// The value is measured in pixels from the left margin of the label.
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the HorizontalOffset member.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty =
			DependencyProperty.Register(
			  "HorizontalOffset",
			  typeof(double),
			  typeof(LinkLabel),
			  new PropertyMetadata(0.5, new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the vertical offset of the reference target.
		/// The value is measured in pixels from the top margin of the label.
		/// </summary>
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the VerticalOffset member.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty =
			DependencyProperty.Register(
			  "VerticalOffset",
			  typeof(double),
			  typeof(LinkLabel),
			  new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets a value that determine whether the text should wrap. This is a dependency property.
		/// </summary>
		/// <remarks>
		/// The <see cref="MaxWidth"/> property determines the maximum width of one text line.
		/// </remarks>
		public bool EnableWrap
		{
			get { return (bool)GetValue(EnableWrapProperty); }
			set { SetValue(EnableWrapProperty, value); }
		}

		/// <summary>
		/// Bindable dependency property for the EnableWrap member.
		/// </summary>
		public static readonly DependencyProperty EnableWrapProperty =
			DependencyProperty.Register(
			"EnableWrap",
			typeof(bool),
			typeof(LinkLabel),
			new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
		#endregion

		#region Auto Arrange
		/// <summary>
		/// Gets or sets a value that determines whether to participate in
		/// autmatic layout arrangement.
		/// </summary>
		public bool AutoArrange
		{
			get { return autoArrange; }
			set
			{
				if (autoArrange != value)
				{
					autoArrange = value;
					if (autoArrange)
						usingAutoArrange = true;

					Invalidate();
				}
				
			}
		}

		internal static bool UsingAutoArrange
		{
			get { return usingAutoArrange; }
		}
		#endregion

		#region Persistance
		/// <summary>
		/// Stores the states of this label to an XML element. Use before save the diagram.
		/// </summary>
		/// <param name="xmlElement">The element to store the data into.</param>
		public void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			// Text is written only when set locally, so the default is not stored; LoadFromXml
			// also skips empty text.
			object local = ReadLocalValue(LinkLabel.TextProperty);
			if (local != DependencyProperty.UnsetValue)
				context.WriteString((string)local, "Text", xmlElement);

			context.WriteEnum(RelativeTo, "RelativeTo", xmlElement);
			context.WriteInt(Index, "Index", xmlElement);
			context.WriteDouble(HorizontalOffset, "HorizontalOffset", xmlElement);
			context.WriteDouble(VerticalOffset, "VerticalOffset", xmlElement);

			// The Margin element holds Left as its value and all four sides as attributes; loading
			// reads the value first and then lets the attributes override it.
			XElement xmlMargin = context.WriteDouble(Margin.Left, "Margin", xmlElement);
			xmlMargin.SetAttribute("Left", Convert.ToString(Margin.Left));
			xmlMargin.SetAttribute("Top", Convert.ToString(Margin.Top));
			xmlMargin.SetAttribute("Right", Convert.ToString(Margin.Right));
			xmlMargin.SetAttribute("Bottom", Convert.ToString(Margin.Bottom));

			context.WriteBool(EnableWrap, "EnableWrap", xmlElement);
			context.WriteDouble(MaxWidth, "MaxWidth", xmlElement);
			context.WriteBool(AutoArrange, "AutoArrange", xmlElement);
		}

	
		/// <summary>
		/// Loads the states of this label from an XML element. Use after load the diagram.
		/// </summary>
		/// <param name="xmlElement">The element to load the data from.</param>
		public void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			string text = context.ReadString("Text", xmlElement);
			if (!String.IsNullOrEmpty(text))
				this.Text = text;

			this.RelativeTo = (RelativeToLink)context.ReadEnum("RelativeTo", xmlElement);
			this.Index = context.ReadInt("Index", xmlElement);
			this.HorizontalOffset = context.ReadDouble("HorizontalOffset", xmlElement);
			this.VerticalOffset = context.ReadDouble("VerticalOffset", xmlElement);

			Thickness margin = new Thickness(context.ReadDouble("Margin", xmlElement));
			// Loading expects a Margin element to exist, as SaveToXml always writes one.
			XElement xmlMargin = xmlElement.SelectSingleNode("Margin") as XElement;
			if (xmlMargin.HasAttribute("Left")) margin.Left = Converter.ToDouble(xmlMargin.GetAttribute("Left"));
			if (xmlMargin.HasAttribute("Top")) margin.Top = Converter.ToDouble(xmlMargin.GetAttribute("Top"));
			if (xmlMargin.HasAttribute("Right")) margin.Right = Converter.ToDouble(xmlMargin.GetAttribute("Right"));
			if (xmlMargin.HasAttribute("Bottom")) margin.Bottom = Converter.ToDouble(xmlMargin.GetAttribute("Bottom"));

			this.Margin = margin;
			this.EnableWrap = context.ReadBool("EnableWrap", xmlElement);
			this.MaxWidth = context.ReadDouble("MaxWidth", xmlElement);
			// Set last because enabling it sets the shared static flag and triggers Invalidate,
			// which sends layout to the diagram.
			this.AutoArrange = context.ReadBool("AutoArrange", xmlElement);
		}
		#endregion

		#region InplaceEditable Members
		public string GetTextToEdit()
		{
			return Text;
		}

		public void SetEditedText(string newText)
		{
			if (!this.Text.Equals(newText))
			{
				this.Text = newText;
			}
		}

		public System.Windows.Rect GetEditRect(System.Windows.Point mousePosition)
		{
			Rect layoutRect = GetLayoutRect();
			// The edit box is the label rectangle grown by one font size on each side, which
			// leaves room for typing.
			return Utilities.Inflate(layoutRect, FontSize, FontSize);
		}

		public DiagramItem GetDiagramItem()
		{
			return link;
		}
		#endregion

		#region Link Property
		/// <summary>
		/// Gets or sets the link associated with this label.
		/// </summary>
		public DiagramLink Link
		{
			get { return link; }
			set
			{
				if (link == value)
					return;

				link = value;

                // Text appearance follows the owning link through bindings, so changing the link's
                // font or text brush restyles its labels.
                this.SetBinding(
                    LinkLabel.ForegroundProperty,
                    new Binding(){ Path = new System.Windows.PropertyPath("TextBrush"), Source = link });

                this.SetBinding(
                    LinkLabel.FontFamilyProperty,
                    new Binding(){ Path = new System.Windows.PropertyPath("FontFamily"), Source = link });

                this.SetBinding(
                    LinkLabel.FontSizeProperty,
                    new Binding(){ Path = new System.Windows.PropertyPath("FontSize"), Source = link });

                this.SetBinding(
                    LinkLabel.FontStyleProperty,
                    new Binding(){ Path = new System.Windows.PropertyPath("FontStyle"), Source = link });

                this.SetBinding(
                    LinkLabel.FontWeightProperty,
                    new Binding(){ Path = new System.Windows.PropertyPath("FontWeight"), Source = link });

                Invalidate();
            }
        }
		#endregion
	}
}
