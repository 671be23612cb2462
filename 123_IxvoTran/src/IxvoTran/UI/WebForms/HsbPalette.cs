/*
 * Configures the hue/saturation slider base as a single slider that runs from 0 to 100 and starts
 * at 0. Its label, caption, CSS classes and container width come from StringPool by numeric ID.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using App.About;

namespace IxvoTran.UI.WebForms
{
	[ToolboxItem(false)]
	internal class HsbPalette : HueSaturationBase
	{
		public HsbPalette()
		{
		}

		protected override string SliderLabel
		{
			get { return StringPool.ReadString(7719); }
		}

		protected override string SliderCaption
		{
			get { return StringPool.ReadString(7756); }
		}

		protected override int MinimumValue
		{
			get { return 0; }
		}

		protected override int MaximumValue
		{
			get { return 100; }
		}

		protected override int DefaultValue
		{
			get { return 0; }
		}

		protected override string ClientScript
		{
			get
			{
				// The parent's ClientID is quoted as a JavaScript string, while the init-function
				// resource is inserted without quotes and must be valid script on its own.
				return String.Format("HsbPaletteInit('{0}',{1})",
					Parent.ClientID, Resources.BrightnessInitFunction);
			}
		}

		protected override string ContainerCssClass
		{
			get { return StringPool.ReadString(7861); }
		}

		protected override string SliderCssClass
		{
			get { return StringPool.ReadString(7888); }
		}

		protected override string ContainerWidth
		{
			get { return StringPool.ReadString(6407); }
		}

		/// <summary>
		/// Caps the rendered width at 300 pixels.
		/// </summary>
		internal override int MaxPixelWidth
		{
			get { return 300; }
		}
	}
}
