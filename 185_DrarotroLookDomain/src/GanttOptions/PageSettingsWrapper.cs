/*
 * Wraps System.Drawing.Printing page data for print options: paper size, margins, orientation,
 * printer name and the printer's hard margins. Setting PrinterName resolves the name, then
 * rebuilds the name-keyed PaperSizes dictionary from that printer. It then picks the closest
 * matching paper and copies the printer's hard margins. The printable size is the paper's width
 * and height, swapped when Landscape is on, minus the margins. The margin properties read and
 * write the one shared Margins object. Errors for data binding come from the indexer, which asks
 * the container's IValidationRuleService about the named property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;


namespace Drarotro.Look.Domain.GanttOptions
{
	public class PageSettingsWrapper : ChildAwareObservableObject, IDataErrorInfo
	{
		private PaperSize _paperSize;
		/// <summary>
		/// System.Drawing margins are in hundredths of an inch, so the default is one inch on every
		/// side.
		/// </summary>
		private Margins _margins = new Margins(100, 100, 100, 100);
		private float _hardMarginY;
		private float _hardMarginX;
		private SizeF _printableSize = new SizeF();
		private string _printerName;
		private bool _landscape;

        /// <summary>
        /// Keyed by paper name. Because it is sorted, ElementAt(0) in FindCompatiblePaperSize
        /// returns the first name in key order.
        /// </summary>
        private IDictionary<string, PaperSize> _paperSizes = new SortedDictionary<string, PaperSize>();

		public Margins Margins
		{
			get { return _margins; }
			set
			{
				_margins = value;
                RaisePropertyChanged("Margins");
			}
		}

		/// <summary>
		/// Writes straight into the shared Margins instance, so no "Margins" notification is
		/// raised. BottomMargin is raised as well so a bound view re-queries both vertical margins
		/// and their validation messages.
		/// </summary>
		[SetValidationRule(typeof (IPageMarginYValidation))]
		public int TopMargin
		{
			get { return Margins.Top; }
			set
			{
				Margins.Top = value;
                RaisePropertyChanged("TopMargin");
                RaisePropertyChanged("BottomMargin");
			}
		}

		[SetValidationRule(typeof (IPageMarginYValidation))]
		public int BottomMargin
		{
			get { return Margins.Bottom; }
			set
			{
				Margins.Bottom = value;
                RaisePropertyChanged("BottomMargin");
                RaisePropertyChanged("TopMargin");
			}
		}

		/// <summary>
		/// Same pattern as the vertical margins, for the left and right pair.
		/// </summary>
		[SetValidationRule(typeof (IPageMarginXValidation))]
		public int LeftMargin
		{
			get { return Margins.Left; }
			set
			{
				Margins.Left = value;
                RaisePropertyChanged("LeftMargin");
                RaisePropertyChanged("RightMargin");
			}
		}

		[SetValidationRule(typeof (IPageMarginXValidation))]
		public int RightMargin
		{
			get { return Margins.Right; }
			set
			{
				Margins.Right = value;
                RaisePropertyChanged("RightMargin");
                RaisePropertyChanged("LeftMargin");
			}
		}

		/// <summary>
		/// Reuses one SizeF field. SizeF is a struct, so callers get a copy of it.
		/// </summary>
		[XmlIgnore]
		public SizeF PrintableSize
		{
			get
			{
				_printableSize.Width = (float) PrintableWidth;
				_printableSize.Height = (float) PrintableHeight;
				return _printableSize;
			}
		}

		/// <summary>
		/// Example: Letter is 850 x 1100 with 100 on every side. In portrait the printable width is
		/// 850 - 100 - 100 = 650. In landscape it is 1100 - 200 = 900.
		/// </summary>
		[XmlIgnore]
		public double PrintableWidth
		{
            get { return EffectiveWidth - Margins.Left - Margins.Right; }
		}

		[XmlIgnore]
		public double PrintableHeight
		{
			get { return EffectiveHeight - Margins.Top - Margins.Bottom; }
		}

		/// <summary>
		/// Landscape swaps the paper's stored dimensions, so in landscape the width comes from
		/// PaperSize.Height.
		/// </summary>
		[XmlIgnore]
		public double EffectiveWidth
		{
			get { return (Landscape) ? PaperSize.Height : PaperSize.Width; }
		}

		[XmlIgnore]
		public double EffectiveHeight
		{
			get { return (Landscape) ? PaperSize.Width : PaperSize.Height; }
		}

		/// <summary>
		/// If no paper is set, reading creates Letter at 850 x 1100. That creation raises no
		/// notification.
		/// </summary>
		public PaperSize PaperSize
		{
			get
			{
				if (_paperSize == null)
				{
					_paperSize = new PaperSize("Letter", 850, 1100); 
				}
				return _paperSize;
			}
			set
			{
				_paperSize = value;
                RaisePropertyChanged("PaperSize");
			}
		}

		/// <summary>
		/// Only switches paper when the name is a key in PaperSizes. A null or unknown name keeps
		/// the current paper, but the notification still fires so a bound view rereads the actual
		/// name.
		/// </summary>
		[XmlIgnore]
		public string PaperName
		{
			get { return PaperSize.PaperName; }
			set
			{
                if (value != null && _paperSizes.ContainsKey(value))
				{
                    PaperSize = _paperSizes[value];
				}
                RaisePropertyChanged("PaperName");
			}
		}

		/// <summary>
		/// Overwritten from the printer's default page settings each time PrinterName is set.
		/// </summary>
		public float HardMarginY
		{
			get { return _hardMarginY; }
			set
			{
				_hardMarginY = value;
                RaisePropertyChanged("HardMarginY");
			}
		}

		public float HardMarginX
		{
			get { return _hardMarginX; }
			set
			{
				_hardMarginX = value;
                RaisePropertyChanged("HardMarginX");
			}
		}

		/// <summary>
		/// Order matters: the name is resolved first and then the printer state is rebuilt. The
		/// notifications for PaperSizes, PaperSize and the hard margins therefore fire before this
		/// one.
		/// </summary>
		public string PrinterName
		{
			get { return _printerName; }
			set
			{
				_printerName = ValidatePrinterName(value);
				ResetPrinterSettings(_printerName);

				RaisePropertyChanged("PrinterName");
			}
		}

		/// <summary>
		/// A null or empty name becomes the name that a fresh PageSettings reports, which is the
		/// system default printer.
		/// </summary>
		private string ValidatePrinterName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				var pageSettings = new PageSettings();
				return pageSettings.PrinterSettings.PrinterName;
			}

			return value;
		}


		/// <summary>
		/// The parameter has the same name as the field and hides it inside this method. At least
		/// one printer must be installed, because both fallbacks use InstalledPrinters[0].
		/// </summary>
		private void ResetPrinterSettings(string _printerName)
		{
			PrinterSettings ps = new PrinterSettings();

			if (string.IsNullOrEmpty(_printerName))
			{
				_printerName = PrinterSettings.InstalledPrinters[0];
			}

			// A name that is not among the installed printers falls back to the first installed
			// printer.
			var matchingPrinters =
				PrinterSettings.InstalledPrinters.Cast<string>().Where(aPrinter => aPrinter.Equals(_printerName)).Take(1);

			if (matchingPrinters.Count() == 0)
			{
				ps.PrinterName = PrinterSettings.InstalledPrinters[0];
			}
			else
			{
                ps.PrinterName = _printerName;
			}

			SortedDictionary<string, PaperSize> newDictionary = new SortedDictionary<string, PaperSize>();
			foreach (PaperSize aSize in ps.PaperSizes)
			{
                // When two paper sizes report the same name, the first one is kept.
                if (!newDictionary.ContainsKey(aSize.PaperName))
                {
                    newDictionary.Add(aSize.PaperName, aSize);
                }
			}

            // This has to be assigned before FindCompatiblePaperSize, because that method searches
            // the _paperSizes field.
            PaperSizes = newDictionary;
			// The PaperSize getter never returns null, so the current paper, or Letter by default,
			// is matched against the new printer's list.
			PaperSize aPaperSize = FindCompatiblePaperSize(ps, PaperSize);
			PaperSize = aPaperSize;

			PageSettings aPageSetting = ps.DefaultPageSettings;
			HardMarginX = aPageSetting.HardMarginX;
			HardMarginY = aPageSetting.HardMarginY;
		}

		[XmlIgnore]
        public IDictionary<string, PaperSize> PaperSizes
		{
			get { return _paperSizes; }
			private set
			{
                _paperSizes = value;
				RaisePropertyChanged("PaperSizes");
			}
		}

		/// <summary>
		/// Tries matches from strictest to loosest: same name, then same width and height, then
		/// same Kind, and finally the first entry. Example: a stored paper named differently but
		/// sized 850 x 1100 matches by size. The dictionary must hold at least one paper, or
		/// ElementAt(0) throws.
		/// </summary>
		private PaperSize FindCompatiblePaperSize(PrinterSettings ps, PaperSize aPaperSize)
		{
			if (aPaperSize == null)
			{
				return _paperSizes.Values.ElementAt(0);
			}
            if (_paperSizes.ContainsKey(aPaperSize.PaperName))
			{
                return _paperSizes[aPaperSize.PaperName];
			}

            var sameSize = _paperSizes.Values.Cast<PaperSize>().Where(aSize => (aSize.Height == aPaperSize.Height && aSize.Width == aPaperSize.Width)).Take(1);

			if (sameSize.Count() > 0)
			{
				return sameSize.First();
			}

            var sameKind =
                _paperSizes.Values.Cast<PaperSize>().Where(aSize => (aSize.Kind == aPaperSize.Kind)).Take(1);

            if (sameKind.Count() > 0)
			{
				return sameKind.First();
			}

            return _paperSizes.Values.ElementAt(0);
		}

		/// <summary>
		/// Orientation swaps the effective width and height. All four margins are re-raised so
		/// their validation runs again against the new dimensions.
		/// </summary>
		public bool Landscape
		{
			get { return _landscape; }
			set
			{
				_landscape = value;
				
                RaisePropertyChanged("Landscape");
                RaisePropertyChanged("TopMargin");
                RaisePropertyChanged("BottomMargin");
                RaisePropertyChanged("LeftMargin");
                RaisePropertyChanged("RightMargin");

                RaisePropertyChanged("EffectiveHeight");
                RaisePropertyChanged("EffectiveWidth");
			}
		}

		/// <summary>
		/// Always null. Errors are reported per property through the indexer.
		/// </summary>
		public string Error
		{
			get { return null; }
		}

		/// <summary>
		/// Resolves the validation service from the container on every call. Returns null when the
		/// named property is valid, otherwise the error content as text.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				var result =
					DomainRepository.Container.Resolve<IValidationRuleService>().Validate(this, columnName);
				return (!result.IsValid) ? result.ErrorContent.ToString() : null;
			}
		}
	}
}
