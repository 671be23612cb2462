using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Spreadsheet
{
	using SolidBrush = IxvoTran.Drawing.SolidBrush;
	/// <summary>
	/// Represents a cell style.
	/// </summary>
	public class Style : IStyle, IEquatable<Style>, INotifyPropertyValueChanged, ICloneable
	{
		/// <summary>
		/// The worksheet may be null; DefaultStyle is built this way.
		/// </summary>
		public Style(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.conditionalFormats = new ConditionalFormatCollection(worksheet, this);
		}

		/// <summary>
		/// Creates a new <see cref="Style"/> instance with the same initial property values as another <see cref="Style"/>.
		/// </summary>
		public Style(Worksheet worksheet, IStyle prototype)
			: this(worksheet)
		{
			// A null prototype leaves every property unset, the same as the single-argument
			// constructor.
			if (prototype == null)
				return;

			// The brush is cloned, not shared, so changing the copy's background object does not
			// change the prototype's.
			Background = Utilities.Clone<Drawing.Brush>(prototype.Background);

			BorderLeftColor = prototype.BorderLeftColor;
			BorderLeftSize = prototype.BorderLeftSize;
			BorderLeftStyle = prototype.BorderLeftStyle;

			BorderTopColor = prototype.BorderTopColor;
			BorderTopSize = prototype.BorderTopSize;
			BorderTopStyle = prototype.BorderTopStyle;

			BorderRightColor = prototype.BorderRightColor;
			BorderRightSize = prototype.BorderRightSize;
			BorderRightStyle = prototype.BorderRightStyle;

			BorderBottomColor = prototype.BorderBottomColor;
			BorderBottomSize = prototype.BorderBottomSize;
			BorderBottomStyle = prototype.BorderBottomStyle;

			PrimaryDiagonalColor = prototype.PrimaryDiagonalColor;
			PrimaryDiagonalSize = prototype.PrimaryDiagonalSize;
			PrimaryDiagonalStyle = prototype.PrimaryDiagonalStyle;

			SecondaryDiagonalColor = prototype.SecondaryDiagonalColor;
			SecondaryDiagonalSize = prototype.SecondaryDiagonalSize;
			SecondaryDiagonalStyle = prototype.SecondaryDiagonalStyle;

			Format = prototype.Format;
			FontName = prototype.FontName;
			FontSize = prototype.FontSize;
			FontBold = prototype.FontBold;
			FontItalic = prototype.FontItalic;
			FontUnderline = prototype.FontUnderline;
			FontStrikeout = prototype.FontStrikeout;
			TextColor = prototype.TextColor;

			HorizontalAlignment = prototype.HorizontalAlignment;
			VerticalAlignment = prototype.VerticalAlignment;
			WrapText = prototype.WrapText;
			Indent = prototype.Indent;

			PaddingLeft = prototype.PaddingLeft;
			PaddingTop = prototype.PaddingTop;
			PaddingRight = prototype.PaddingRight;
			PaddingBottom = prototype.PaddingBottom;

			// Validation is rebuilt with this style as its owner instead of sharing the
			// prototype's instance; a null validation stays null.
			if (prototype.Validation != null)
				Validation = new Validation(worksheet, this, prototype.Validation);

			// Each conditional format is added by reference and in the prototype's order. This
			// keeps the copy equal to the prototype, because ConditionalFormatsEqual compares
			// entries by reference and position.
			foreach (var cf in prototype.ConditionalFormats)
			{
				conditionalFormats.Add(cf);
			}
		}

		/// <summary>
		/// Creates a copy of the style that can be later restored.
		/// </summary>
		public virtual object Clone()
		{
			// The copy is bound to the same worksheet as this style; use Clone(Worksheet) to bind
			// it to another one.
			return new Style(worksheet, this);
		}

		/// <summary>
		/// Creates a copy of the style that can be later restored.
		/// </summary>
		public virtual Style Clone(Worksheet worksheet)
		{
			// The copy's validation and conditional-format collection are attached to the given
			// worksheet, but the conditional-format entries themselves are the same instances as
			// in this style.
			return new Style(worksheet, this);
		}

		/// <summary>
		/// Returns a hash value for this <see cref="Style"/>.
		/// </summary>
		public override int GetHashCode()
		{
			// Unchecked lets the multiply-and-xor steps wrap on overflow instead of throwing.
			unchecked
			{
				int hashCode = 0;

				// Solid brushes are hashed by colour only, which matches Equals. Two distinct
				// SolidBrush objects of the same colour must hash alike.
				if (background is SolidBrush)
					hashCode = hashCode * 397 ^ (background as SolidBrush).Color.GetHashCode();
				else
					if (background != null)
						hashCode = hashCode * 397 ^ background.GetHashCode();
				// Each step folds one property in as hash * 397 ^ value, with unset values
				// contributing 0. Because multiplication comes first, a change in any single
				// property usually changes the result.
				hashCode = hashCode * 397 ^ (BorderLeftColor.HasValue ? BorderLeftColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderLeftSize != null ? BorderLeftSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderLeftStyle.HasValue ? BorderLeftStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (BorderTopColor.HasValue ? BorderTopColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderTopSize != null ? BorderTopSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderTopStyle.HasValue ? BorderTopStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (BorderRightColor.HasValue ? BorderRightColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderRightSize != null ? BorderRightSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderRightStyle.HasValue ? BorderRightStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (BorderBottomColor.HasValue ? BorderBottomColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderBottomSize != null ? BorderBottomSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (BorderBottomStyle.HasValue ? BorderBottomStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (PrimaryDiagonalColor.HasValue ? PrimaryDiagonalColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (PrimaryDiagonalSize != null ? PrimaryDiagonalSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (PrimaryDiagonalStyle.HasValue ? PrimaryDiagonalStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (SecondaryDiagonalColor.HasValue ? SecondaryDiagonalColor.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (SecondaryDiagonalSize != null ? SecondaryDiagonalSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (SecondaryDiagonalStyle.HasValue ? SecondaryDiagonalStyle.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (Format != null ? Format.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (FontName != null ? FontName.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (FontSize.HasValue ? FontSize.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (FontBold.HasValue ? FontBold.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (FontItalic.HasValue ? FontItalic.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (FontUnderline.HasValue ? FontUnderline.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (FontStrikeout.HasValue ? FontStrikeout.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (TextColor.HasValue ? TextColor.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (HorizontalAlignment.HasValue ? HorizontalAlignment.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (VerticalAlignment.HasValue ? VerticalAlignment.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (WrapText.HasValue ? WrapText.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (Indent != null ? Indent.GetHashCode() : 0);

				hashCode = hashCode * 397 ^ (PaddingLeft != null ? PaddingLeft.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (PaddingTop != null ? PaddingTop.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (PaddingRight != null ? PaddingRight.GetHashCode() : 0);
				hashCode = hashCode * 397 ^ (PaddingBottom != null ? PaddingBottom.GetHashCode() : 0);

				// Name, Id and Index are left out here and in Equals, so styles that differ only
				// in those still compare equal.
				hashCode = hashCode * 397 ^ (Validation != null ? Validation.GetHashCode() : 0);
				// The count is mixed in before the entries, so lists with different lengths tend
				// to hash differently even when their entries would fold to the same value.
				hashCode = hashCode * 397 ^ conditionalFormats.Count;

				for (int i = 0; i < conditionalFormats.Count; i++)
				{
					// The entries are hashed in order, matching the positional comparison in
					// ConditionalFormatsEqual.
					hashCode = hashCode * 397 ^ conditionalFormats[i].GetHashCode();
				}

				return hashCode;
			}
		}

		/// <summary>
		/// Determines whether an object is equal to the current <see cref="Style"/>.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		public override bool Equals(object obj)
		{
			// Derived types pass this check, and comparison then goes through the virtual
			// Equals(Style).
			if (!(obj is Style)) return false;
			return this.Equals(obj as Style);
		}

		///<summary>
		/// Compares the current style with another <see cref="Style"/> instance.
		///</summary>
		///<param name="other">Style to compare this style with.</param>
		///<returns>A boolean value that determines whether the current style is equal to the <paramref name="other"/> parameter.</returns>
		public virtual bool Equals(Style other)
		{
			if (other == null) return false;

			// A solid brush is equal to another solid brush of the same colour, even if they are
			// different objects. Any other pairing falls back to object.Equals on the two brushes.
			if (background is SolidBrush)
			{
				if (other.background is SolidBrush)
				{
					if ((background as SolidBrush).Color != (other.background as SolidBrush).Color)
						return false;
				}
				else
					if (!Equals(background, other.background))
						return false;
			}
			else
				if (!Equals(background, other.background))
					return false;

			// Nullable values compare with lifted ==, so two unset values are equal and an unset
			// value never equals a set one. Measure values go through object.Equals, which also
			// treats two nulls as equal.
			return (BorderLeftColor == other.BorderLeftColor
				&& Equals(BorderLeftSize, other.BorderLeftSize)
				&& BorderLeftStyle == other.BorderLeftStyle

				&& BorderTopColor == other.BorderTopColor
				&& Equals(BorderTopSize, other.BorderTopSize)
				&& BorderTopStyle == other.BorderTopStyle

				&& BorderRightColor == other.BorderRightColor
				&& Equals(BorderRightSize, other.BorderRightSize)
				&& BorderRightStyle == other.BorderRightStyle

				&& BorderBottomColor == other.BorderBottomColor
				&& Equals(BorderBottomSize, other.BorderBottomSize)
				&& BorderBottomStyle == other.BorderBottomStyle

				&& PrimaryDiagonalColor == other.PrimaryDiagonalColor
				&& Equals(PrimaryDiagonalSize, other.PrimaryDiagonalSize)
				&& PrimaryDiagonalStyle == other.PrimaryDiagonalStyle

				&& SecondaryDiagonalColor == other.SecondaryDiagonalColor
				&& Equals(SecondaryDiagonalSize, other.SecondaryDiagonalSize)
				&& SecondaryDiagonalStyle == other.SecondaryDiagonalStyle

				&& Format == other.Format
				&& FontName == other.FontName
				&& FontSize == other.FontSize
				&& FontBold == other.FontBold
				&& FontItalic == other.FontItalic
				&& FontUnderline == other.FontUnderline
				&& FontStrikeout == other.FontStrikeout
				&& TextColor == other.TextColor

				&& HorizontalAlignment == other.HorizontalAlignment
				&& VerticalAlignment == other.VerticalAlignment
				&& WrapText == other.WrapText
				&& Equals(Indent, other.Indent)

				&& Equals(PaddingLeft, other.PaddingLeft)
				&& Equals(PaddingTop, other.PaddingTop)
				&& Equals(PaddingRight, other.PaddingRight)
				&& Equals(PaddingBottom, other.PaddingBottom)

				&& Equals(Validation, other.Validation)
				&& conditionalFormats.Count == other.conditionalFormats.Count
				&& ConditionalFormatsEqual(other)
				);
		}

		/// <summary>
		/// Entries must be the very same instances in the same positions; two separately built but
		/// equivalent conditional formats make the styles unequal.
		/// </summary>
		private bool ConditionalFormatsEqual(Style other)
		{
			for (int i = 0; i < conditionalFormats.Count; i++)
			{
				if ((object)conditionalFormats[i] != (object)other.conditionalFormats[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Checks all properties of this style and determines whether all of them are unset.
		/// </summary>
		/// <returns>True, if all of the styles have null values.</returns>
		public virtual bool IsEmpty()
		{
			// A style counts as empty only when every property is unset and it has no conditional
			// formats. Name, Id and Index do not count.
			return Background == null
				&& BorderLeftColor == null
				&& BorderLeftSize == null
				&& BorderLeftStyle == null
				&& BorderTopColor == null
				&& BorderTopSize == null
				&& BorderTopStyle == null

				&& BorderRightColor == null
				&& BorderRightSize == null
				&& BorderRightStyle == null
				&& BorderBottomColor == null
				&& BorderBottomSize == null
				&& BorderBottomStyle == null
				&& PrimaryDiagonalColor == null
				&& PrimaryDiagonalSize == null

				&& PrimaryDiagonalStyle == null
				&& SecondaryDiagonalColor == null
				&& SecondaryDiagonalSize == null
				&& SecondaryDiagonalStyle == null
				&& Format == null
				&& FontName == null
				&& FontSize == null
				&& FontBold == null

				&& FontItalic == null
				&& FontUnderline == null
				&& FontStrikeout == null
				&& TextColor == null
				&& HorizontalAlignment == null
				&& VerticalAlignment == null
				&& WrapText == null
				&& Indent == null

				&& PaddingLeft == null
				&& PaddingTop == null
				&& PaddingRight == null
				&& PaddingBottom == null
				&& (Validation == null || ((Validation)Validation).IsDefault())
				&& conditionalFormats.Count == 0;
		}

		/// <summary>
		/// Resets all properties to their default value.
		/// </summary>
		public virtual void Reset()
		{
			// Each assignment goes through its setter, so every property that actually changes
			// raises its own PropertyValueChanged event. Properties that are already null raise
			// nothing.
			Background = null;
			BorderLeftColor = null;
			BorderLeftSize = null;
			BorderLeftStyle = null;

			BorderTopColor = null;
			BorderTopSize = null;
			BorderTopStyle = null;

			BorderRightColor = null;
			BorderRightSize = null;
			BorderRightStyle = null;

			BorderBottomColor = null;
			BorderBottomSize = null;
			BorderBottomStyle = null;

			PrimaryDiagonalColor = null;
			PrimaryDiagonalSize = null;
			PrimaryDiagonalStyle = null;

			SecondaryDiagonalColor = null;
			SecondaryDiagonalSize = null;
			SecondaryDiagonalStyle = null;

			Format = null;
			FontName = null;
			FontSize = null;
			FontBold = null;
			FontItalic = null;
			FontUnderline = null;
			FontStrikeout = null;
			TextColor = null;

			HorizontalAlignment = null;
			VerticalAlignment = null;
			WrapText = null;
			Indent = null;

			PaddingLeft = null;
			PaddingTop = null;
			PaddingRight = null;
			PaddingBottom = null;

			// Reset does not clear conditional formats. A style that has any will still report
			// IsEmpty() as false after Reset; call ResetConditionalFormats for that.
			Validation = null;
		}

		/// <summary>
		/// Resets the validation property to its default value.
		/// </summary>
		public void ResetValidation()
		{
			Validation = null;
		}

		/// <summary>
		/// Resets the conditional formats to remove all of them.
		/// </summary>
		public void ResetConditionalFormats()
		{
			// This clears the collection in place, so holders of the ConditionalFormats reference
			// see it empty.
			ConditionalFormats.Clear();
		}

		protected virtual void OnPropertyValueChanged(PropertyEventArgs e)
		{
			// The handler field is read once here, so a handler removed on another thread during
			// this call can still be invoked once.
			eventHandler?.Invoke(this, e);
		}

		protected void RaisePropertyValueChanged(string propertyName, object oldValue, object newValue)
		{
			// While events are suspended, changes are applied silently and are not queued for
			// later.
			if (!suspendEvents)
				OnPropertyValueChanged(new PropertyEventArgs(propertyName, oldValue, newValue));
		}

		/// <summary>
		/// Suspension is a plain flag, not a counter: nested Suspend calls are undone by the first
		/// ResumeEvents.
		/// </summary>
		public void SuspendEvents()
		{
			suspendEvents = true;
		}

		public void ResumeEvents()
		{
			// Nothing is raised on resume for changes made while suspended.
			suspendEvents = false;
		}

		/// <summary>
		/// Gets the <see cref="Worksheet"/> instance that this style belongs to .
		/// </summary>
		public Worksheet Worksheet
		{
			get { return worksheet; }
		}

		/// <summary>
		/// Gets or sets the name of the style.
		/// </summary>
		public string Name
		{
			get { return name; }
			// Events fire only on an actual change; setting the same string again is silent.
			set
			{
				if (name != value)
				{
					object oldValue = name;
					name = value;
					RaisePropertyValueChanged("Name", oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unique id of the style.
		/// </summary>
		public int Id
		{
			get { return id; }
			set
			{
				if (id != value)
				{
					object oldValue = id;
					id = value;
					RaisePropertyValueChanged("Id", oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets an index value to store this style in a collection.
		/// </summary>
		public int Index
		{
			get { return index; }
			// Unlike the other settable properties, Index raises no change event.
			set { index = value; }
		}

		/// <summary>
		/// Gets or sets background color of the cell.
		/// </summary>
		public Drawing.Brush Background
		{
			get { return background; }
			set
			{
				// This is a reference comparison. Assigning a new brush with the same colour still
				// raises an event, even though Equals would treat the two styles as equal.
				if ((object)background != (object)value)
				{
					object oldValue = background;
					background = value;
					RaisePropertyValueChanged("Background", oldValue, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the left border color.
		/// </summary>
		public Color? BorderLeftColor
		{
			get { return borderLeftColor; }
			set
			{
				// Nullable comparison: null to null is no change, and null to a colour is one.
				if (borderLeftColor == value) return;

				object oldValue = borderLeftColor;
				borderLeftColor = value;
				RaisePropertyValueChanged("BorderLeftColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the size of the left border.
		/// </summary>
		/// <value>The size of the left border.</value>
		public Measure BorderLeftSize
		{
			get { return borderLeftSize; }
			set
			{
				// Measure values compare with object.Equals, so assigning an equal but different
				// Measure instance raises no event.
				if (Equals(borderLeftSize, value))
					return;

				object oldValue = borderLeftSize;
				borderLeftSize = value;
				RaisePropertyValueChanged("BorderLeftSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the left border style.
		/// </summary>
		public DashStyle? BorderLeftStyle
		{
			get { return borderLeftStyle; }
			set
			{
				if (borderLeftStyle == value) return;

				object oldValue = borderLeftStyle;
				borderLeftStyle = value;
				RaisePropertyValueChanged("BorderLeftStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the top border color.
		/// </summary>
		public Color? BorderTopColor
		{
			get { return borderTopColor; }
			set
			{
				if (borderTopColor == value) return;

				object oldValue = borderTopColor;
				borderTopColor = value;
				RaisePropertyValueChanged("BorderTopColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the size of the top border.
		/// </summary>
		/// <value>The size of the top border.</value>
		public Measure BorderTopSize
		{
			get { return borderTopSize; }
			set
			{
				if (Equals(borderTopSize, value))
					return;

				object oldValue = borderTopSize;
				borderTopSize = value;
				RaisePropertyValueChanged("BorderTopSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the top border style.
		/// </summary>
		public DashStyle? BorderTopStyle
		{
			get { return borderTopStyle; }
			set
			{
				if (borderTopStyle == value) return;

				object oldValue = borderTopStyle;
				borderTopStyle = value;
				RaisePropertyValueChanged("BorderTopStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the right border color.
		/// </summary>
		public Color? BorderRightColor
		{
			get { return borderRightColor; }
			set
			{
				if (borderRightColor == value) return;

				object oldValue = borderRightColor;
				borderRightColor = value;
				RaisePropertyValueChanged("BorderRightColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the size of the right border.
		/// </summary>
		/// <value>The size of the right border.</value>
		public Measure BorderRightSize
		{
			get { return borderRightSize; }
			set
			{
				if (Equals(borderRightSize, value))
					return;

				object oldValue = borderRightSize;
				borderRightSize = value;
				RaisePropertyValueChanged("BorderRightSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the right border style.
		/// </summary>
		public DashStyle? BorderRightStyle
		{
			get { return borderRightStyle; }
			set
			{
				if (borderRightStyle == value) return;

				object oldValue = borderRightStyle;
				borderRightStyle = value;
				RaisePropertyValueChanged("BorderRightStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the bottom border color.
		/// </summary>
		public Color? BorderBottomColor
		{
			get { return borderBottomColor; }
			set
			{
				if (borderBottomColor == value) return;

				object oldValue = borderBottomColor;
				borderBottomColor = value;
				RaisePropertyValueChanged("BorderBottomColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the size of the bottom border.
		/// </summary>
		/// <value>The size of the bottom border.</value>
		public Measure BorderBottomSize
		{
			get { return borderBottomSize; }
			set
			{
				if (Equals(borderBottomSize, value))
					return;

				object oldValue = borderBottomSize;
				borderBottomSize = value;
				RaisePropertyValueChanged("BorderBottomSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of the bottom border.
		/// </summary>
		public DashStyle? BorderBottomStyle
		{
			get { return borderBottomStyle; }
			set
			{
				if (borderBottomStyle == value) return;

				object oldValue = borderBottomStyle;
				borderBottomStyle = value;
				RaisePropertyValueChanged("BorderBottomStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the primary diagonal color.
		/// </summary>
		public Color? PrimaryDiagonalColor
		{
			// The primary diagonal is stored in the upward fields; keep this pairing if the fields
			// are renamed.
			get { return diagonalUpwardColor; }
			set
			{
				if (diagonalUpwardColor == value) return;

				object oldValue = diagonalUpwardColor;
				diagonalUpwardColor = value;
				RaisePropertyValueChanged("PrimaryDiagonalColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the primary diagonal size.
		/// </summary>
		public Measure PrimaryDiagonalSize
		{
			get { return diagonalUpwardSize; }
			set
			{
				if (Equals(diagonalUpwardSize, value))
					return;

				object oldValue = diagonalUpwardSize;
				diagonalUpwardSize = value;
				RaisePropertyValueChanged("PrimaryDiagonalSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the primary diagonal style.
		/// </summary>
		public DashStyle? PrimaryDiagonalStyle
		{
			get { return diagonalUpwardStyle; }
			set
			{
				if (diagonalUpwardStyle == value) return;

				object oldValue = diagonalUpwardStyle;
				diagonalUpwardStyle = value;
				RaisePropertyValueChanged("PrimaryDiagonalStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the secondary diagonal color.
		/// </summary>
		public Color? SecondaryDiagonalColor
		{
			// The secondary diagonal is stored in the downward fields.
			get { return diagonalDownwardColor; }
			set
			{
				if (diagonalDownwardColor == value) return;

				object oldValue = diagonalDownwardColor;
				diagonalDownwardColor = value;
				RaisePropertyValueChanged("SecondaryDiagonalColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the secondary diagonal size.
		/// </summary>
		public Measure SecondaryDiagonalSize
		{
			get { return diagonalDownwardSize; }
			set
			{
				if (Equals(diagonalDownwardSize, value))
					return;

				object oldValue = diagonalDownwardSize;
				diagonalDownwardSize = value;
				RaisePropertyValueChanged("SecondaryDiagonalSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the secondary diagonal style.
		/// </summary>
		public DashStyle? SecondaryDiagonalStyle
		{
			get { return diagonalDownwardStyle; }
			set
			{
				if (diagonalDownwardStyle == value) return;

				object oldValue = diagonalDownwardStyle;
				diagonalDownwardStyle = value;
				RaisePropertyValueChanged("SecondaryDiagonalStyle", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the current cell format
		/// </summary>
		public string Format
		{
			get { return format; }
			set
			{
				// String comparison is by value, so an equal string from another source raises no
				// event.
				if (format == value) return;

				object oldValue = format;
				format = value;
				RaisePropertyValueChanged("Format", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a font name of the cell.
		/// </summary>
		public string FontName
		{
			get { return fontName; }
			set
			{
				if (fontName == value) return;

				object oldValue = fontName;
				fontName = value;
				RaisePropertyValueChanged("FontName", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a font size of the cell.
		/// </summary>
		public double? FontSize
		{
			get { return fontSize; }
			set
			{
				if (fontSize == value) return;

				object oldValue = fontSize;
				fontSize = value;
				RaisePropertyValueChanged("FontSize", oldValue, value);
			}
		}

		/// <summary>
		/// Gets the font style.
		/// </summary>
		public FontStyle FontStyle
		{
			// This is derived from the four flag properties each time it is read. It is not stored
			// and raises no event of its own; changes come through the individual flags.
			get
			{
				return Utilities.GetFontStyle(FontBold, FontItalic, FontUnderline, FontStrikeout);
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the font is bold.
		/// </summary>
		public bool? FontBold
		{
			get { return fontBold; }
			set
			{
				if (fontBold == value) return;

				object oldValue = fontBold;
				fontBold = value;
				RaisePropertyValueChanged("FontBold", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the font is italic.
		/// </summary>
		public bool? FontItalic
		{
			get { return fontItalic; }
			set
			{
				if (fontItalic == value) return;

				object oldValue = fontItalic;
				fontItalic = value;
				RaisePropertyValueChanged("FontItalic", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the font is underlined.
		/// </summary>
		public bool? FontUnderline
		{
			get { return fontUnderline; }
			set
			{
				if (fontUnderline == value) return;

				object oldValue = fontUnderline;
				fontUnderline = value;
				RaisePropertyValueChanged("FontUnderline", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the font is strikeout.
		/// </summary>
		public bool? FontStrikeout
		{
			get { return fontStrikeout; }
			set
			{
				if (fontStrikeout == value) return;

				object oldValue = fontStrikeout;
				fontStrikeout = value;
				RaisePropertyValueChanged("FontStrikeout", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a text color of the cell.
		/// </summary>
		public Color? TextColor
		{
			get { return textColor; }
			set
			{
				if (textColor == value) return;

				object oldValue = textColor;
				textColor = value;
				RaisePropertyValueChanged("TextColor", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text inside the cell horizontally.
		/// </summary>
		public HorizontalAlignment? HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set
			{
				if (horizontalAlignment == value) return;

				object oldValue = horizontalAlignment;
				horizontalAlignment = value;
				RaisePropertyValueChanged("HorizontalAlignment", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text inside the cell vertically.
		/// </summary>
		public VerticalAlignment? VerticalAlignment
		{
			get { return verticalAlignment; }
			set
			{
				if (verticalAlignment == value) return;

				object oldValue = verticalAlignment;
				verticalAlignment = value;
				RaisePropertyValueChanged("VerticalAlignment", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether the text wrapping is on.
		/// </summary>
		public bool? WrapText
		{
			get { return wrapText; }
			set
			{
				if (wrapText == value) return;

				object oldValue = wrapText;
				wrapText = value;
				RaisePropertyValueChanged("WrapText", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the cell indent.
		/// </summary>
		public Measure Indent
		{
			get { return indent; }
			set
			{
				if (Equals(indent, value))
					return;

				object oldValue = indent;
				indent = value;
				RaisePropertyValueChanged("Indent", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the left padding value.
		/// </summary>
		public Measure PaddingLeft
		{
			get { return paddingLeft; }
			set
			{
				if (Equals(paddingLeft, value))
					return;

				object oldValue = paddingLeft;
				paddingLeft = value;
				RaisePropertyValueChanged("PaddingLeft", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the top padding value.
		/// </summary>
		public Measure PaddingTop
		{
			get { return paddingTop; }
			set
			{
				if (Equals(paddingTop, value))
					return;

				object oldValue = paddingTop;
				paddingTop = value;
				RaisePropertyValueChanged("PaddingTop", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the right padding value.
		/// </summary>
		public Measure PaddingRight
		{
			get { return paddingRight; }
			set
			{
				if (Equals(paddingRight, value))
					return;

				object oldValue = paddingRight;
				paddingRight = value;
				RaisePropertyValueChanged("PaddingRight", oldValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the bottom padding value.
		/// </summary>
		public Measure PaddingBottom
		{
			get { return paddingBottom; }
			set
			{
				if (Equals(paddingBottom, value))
					return;

				object oldValue = paddingBottom;
				paddingBottom = value;
				RaisePropertyValueChanged("PaddingBottom", oldValue, value);
			}
		}

		public IValidation Validation
		{
			get { return validation; }
			set
			{
				// Validation is compared by reference, so assigning an equivalent but separate
				// validation still raises an event.
				if (validation == value) return;

				object oldValue = validation;
				validation = value;
				RaisePropertyValueChanged("Validation", oldValue, value);
			}
		}

		/// <summary>
		/// The explicit interface member returns the same collection as the public property, typed
		/// as the interface.
		/// </summary>
		IConditionalFormatCollection IStyle.ConditionalFormats
		{
			get { return conditionalFormats; }
		}

		public ConditionalFormatCollection ConditionalFormats
		{
			get { return conditionalFormats; }
		}

		public event EventHandler<PropertyEventArgs> PropertyValueChanged
		{
			// Lock-free subscription. The delegate is combined and published with CompareExchange,
			// and the loop retries if another thread changed the handler in between, so concurrent
			// subscriptions are not lost.
			add
			{
				EventHandler<PropertyEventArgs> handler = eventHandler;
				EventHandler<PropertyEventArgs> original;
				do
				{
					original = handler;
					EventHandler<PropertyEventArgs> modified = (EventHandler<PropertyEventArgs>)Delegate.Combine(original, value);
					handler = System.Threading.Interlocked.CompareExchange(ref eventHandler, modified, original);
				} while (handler != original);
			}
			// Same retry loop for removal; removing a handler that was never added leaves the list
			// unchanged.
			remove
			{
				EventHandler<PropertyEventArgs> handler = eventHandler;
				EventHandler<PropertyEventArgs> original;
				do
				{
					original = handler;
					EventHandler<PropertyEventArgs> modified = (EventHandler<PropertyEventArgs>)Delegate.Remove(original, value);
					handler = System.Threading.Interlocked.CompareExchange(ref eventHandler, modified, original);
				} while (handler != original);
			}
		}

		/// <summary>
		/// This is a public mutable field shared by all callers. Changes to it or to its properties
		/// affect every user of the default style.
		/// </summary>
		public static Style DefaultStyle;
		static Style()
		{
			// It is built with no worksheet. The setters run before anyone can subscribe, so
			// building it raises no events to handlers.
			DefaultStyle = new Style(null);

			DefaultStyle.Background = new SolidBrush(Color.White);

			DefaultStyle.BorderLeftColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			DefaultStyle.BorderLeftSize = (Measure)1d;
			DefaultStyle.BorderLeftStyle = DashStyle.Solid;

			DefaultStyle.BorderTopColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			DefaultStyle.BorderTopSize = (Measure)1d;
			DefaultStyle.BorderTopStyle = DashStyle.Solid;

			DefaultStyle.BorderRightColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			DefaultStyle.BorderRightSize = (Measure)1d;
			DefaultStyle.BorderRightStyle = DashStyle.Solid;

			DefaultStyle.BorderBottomColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			DefaultStyle.BorderBottomSize = (Measure)1d;
			DefaultStyle.BorderBottomStyle = DashStyle.Solid;

			DefaultStyle.PrimaryDiagonalColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			// A zero diagonal size, with a colour and solid style still set, gives the default
			// style diagonal settings that are fully specified but have no width.
			DefaultStyle.PrimaryDiagonalSize = (Measure)0d;
			DefaultStyle.PrimaryDiagonalStyle = DashStyle.Solid;

			DefaultStyle.SecondaryDiagonalColor = Color.FromArgb(0xd0, 0xd7, 0xe5);
			DefaultStyle.SecondaryDiagonalSize = (Measure)0d;
			DefaultStyle.SecondaryDiagonalStyle = DashStyle.Solid;

            // Every property is given a value here, unlike a new Style, whose properties all start
            // unset.
            DefaultStyle.Format = "General";
            DefaultStyle.FontName = "Calibri";
            DefaultStyle.FontSize = 9d;
            DefaultStyle.FontBold = false;
            DefaultStyle.FontItalic = false;
            DefaultStyle.FontUnderline = false;
            DefaultStyle.FontStrikeout = false;
            DefaultStyle.TextColor = Color.Black;

            DefaultStyle.HorizontalAlignment = IxvoTran.Spreadsheet.HorizontalAlignment.Default;
            DefaultStyle.VerticalAlignment = IxvoTran.Spreadsheet.VerticalAlignment.Default;
            DefaultStyle.WrapText = false;
            // Indent and padding are given explicit point units, while border sizes use the
            // double-to-Measure conversion.
            DefaultStyle.Indent = new Measure(0, MeasureUnit.Point);

            // Each side gets its own Measure instance; the equality checks compare them by value,
            // not by reference.
            DefaultStyle.PaddingLeft = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingTop = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingRight = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingBottom = new Measure(1.5, MeasureUnit.Point);
        }

		private int index;
		private EventHandler<PropertyEventArgs> eventHandler;

		private Worksheet worksheet;

		private bool suspendEvents;

		private string name;
		private int id;

		private Drawing.Brush background;

		private Color? borderLeftColor;
		private Measure borderLeftSize;
		private DashStyle? borderLeftStyle;

		private Color? borderTopColor;
		private Measure borderTopSize;
		private DashStyle? borderTopStyle;

		private Color? borderRightColor;
		private Measure borderRightSize;
		private DashStyle? borderRightStyle;

		private Color? borderBottomColor;
		private Measure borderBottomSize;
		private DashStyle? borderBottomStyle;

		private Color? diagonalUpwardColor;
		private Measure diagonalUpwardSize;
		private DashStyle? diagonalUpwardStyle;

		private Color? diagonalDownwardColor;
		private Measure diagonalDownwardSize;
		private DashStyle? diagonalDownwardStyle;

		private string format;
		private string fontName;
		private double? fontSize;

		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderline;
		private bool? fontStrikeout;

		private Color? textColor;

		private HorizontalAlignment? horizontalAlignment;
		private VerticalAlignment? verticalAlignment;
		private bool? wrapText;
		private Measure indent;

		private Measure paddingLeft;
		private Measure paddingTop;
		private Measure paddingRight;
		private Measure paddingBottom;

		private IValidation validation;
		/// <summary>
		/// Created in the constructor and never reassigned, so this field is never null on an
		/// instance.
		/// </summary>
		private ConditionalFormatCollection conditionalFormats;
	}
}
