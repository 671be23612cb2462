/*
 * Holds page layout settings for printing: title texts and position, legend and title toggles,
 * revision box, page breaks, sheet count and line spacing. It also owns a nested
 * PageSettingsWrapper and a title FontStyleOptions. Both children are created lazily on first
 * read. A PrinterName change inside the wrapper is raised again here as a "PageSettings" change,
 * so bindings that go through PageSettings refresh. Validation uses the same IDataErrorInfo
 * pattern as the wrapper, resolving IValidationRuleService from the container for each property
 * asked about.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml.Serialization;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;


namespace Drarotro.Look.Domain.GanttOptions
{
	public class PageSetupOptions : ChildAwareObservableObject, IDataErrorInfo
	{
		/// <summary>
		/// Defaults: page breaks adjusted, one horizontal sheet, line spacing 20, no title
		/// position, empty title texts, all legends and the main title shown, and no revision box
		/// or page-break display.
		/// </summary>
		private bool _AdjustPageBreaks = true;
		private SizeF _printableSize = new SizeF();
		private int _numberOfHorizontalSheets = 1;
		private float _lineSpacing = 20f;
		private TitlePositions _titlePosition = TitlePositions.None;
		private string _titleBlock = string.Empty;
		private string _revisionTitle = string.Empty;
		private string _subTitleBlock = string.Empty;
		private bool _showDateLegends = true;
		private bool _showBarLegends = true;
		private bool _showLineLegends = true;
		private bool _showMainTitle = true;
		private PageSettingsWrapper _pageSettings;
		private FontStyleOptions _titleFont = null;
		private bool _showRevisionBox = false;
		private bool _showPageBreaks = false;

		/// <summary>
		/// Both the lazy creation and the setter subscribe to the wrapper's PropertyChanged. An
		/// assigned value must not be null, because the setter subscribes on it right away.
		/// </summary>
		public PageSettingsWrapper PageSettings
		{
			get
			{
				if (_pageSettings == null)
				{
					_pageSettings = new PageSettingsWrapper();
					_pageSettings.PropertyChanged += _pageSettings_PropertyChanged;
				}

				return _pageSettings;
			}
			set
			{
				_pageSettings = value;
				_pageSettings.PropertyChanged += _pageSettings_PropertyChanged;
				RaisePropertyChanged("PageSettings");
			}
		}

		// Required for UI binding
		void _pageSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only PrinterName is passed on, because a printer change replaces the wrapper's paper
			// list, paper size and hard margins all at once. Other wrapper changes are not raised
			// again here.
			if (e.PropertyName.Equals("PrinterName"))
			{
				RaisePropertyChanged("PageSettings");
			}
		}

		public bool AdjustPageBreaks
		{
			get { return _AdjustPageBreaks; }
			set {
				_AdjustPageBreaks = value;
                RaisePropertyChanged("AdjustPageBreaks");
			}
		}

		/// <summary>
		/// The PageSettings getter creates the wrapper when needed, so this normally returns the
		/// wrapper's paper size minus margins.
		/// </summary>
		[XmlIgnore]
		public SizeF PrintableSize
		{
			get { return (PageSettings == null) ? _printableSize : PageSettings.PrintableSize; }
		}

		public int NumberOfHorizontalSheets
		{
			get { return _numberOfHorizontalSheets; }
			set
			{
				_numberOfHorizontalSheets = value;
				RaisePropertyChanged("NumberOfHorizontalSheets");
			}
		}

		public float LineSpacing
		{
			get { return _lineSpacing; }
			set
			{
				_lineSpacing = value;
				RaisePropertyChanged("LineSpacing");
			}
		}

		/// <summary>
		/// Builds a fresh sequence of four value and label pairs on each enumeration, in the order
		/// First, Last, All, None. It is excluded from XML.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<ValueAndText<TitlePositions>> TitlePositionValues
		{
			get
			{
				yield return new ValueAndText<TitlePositions>(TitlePositions.First, "First");
				yield return new ValueAndText<TitlePositions>(TitlePositions.Last, "Last");
				yield return new ValueAndText<TitlePositions>(TitlePositions.All, "All");
				yield return new ValueAndText<TitlePositions>(TitlePositions.None, "None");
			}
		}

		public TitlePositions TitlePosition
		{
			get { return _titlePosition; }
			set
			{ 
				_titlePosition = value;
				RaisePropertyChanged("TitlePosition");
			}
		}

		public string TitleBlock
		{
			get { return _titleBlock; }
			set
			{
				_titleBlock = value;
				RaisePropertyChanged("TitleBlock");
			}
		}

		public string RevisionTitle
		{
			get { return _revisionTitle; }
			set
			{
				_revisionTitle = value;
				RaisePropertyChanged("RevisionTitle");
			}
		}

		public string SubTitleBlock
		{
			get { return _subTitleBlock; }
			set
			{
				_subTitleBlock = value;
				RaisePropertyChanged("SubTitleBlock");
			}
		}

		/// <summary>
		/// The getter sets Parent on every read, so the font is attached to this object however it
		/// was assigned. The setter needs a non-null value.
		/// </summary>
		public FontStyleOptions TitleFont
		{
			get
			{
				if (_titleFont == null)
				{
					_titleFont = new FontStyleOptions();
				}
				_titleFont.Parent = this;
				return _titleFont;
			}
			set
			{
				_titleFont = value;
				_titleFont.Parent = this;
				RaisePropertyChanged("TitleFont");
			}
		}

		public bool ShowDateLegends
		{
			get { return _showDateLegends; }
			set
			{
				_showDateLegends = value;
				RaisePropertyChanged("ShowDateLegends");
			}
		}

		public bool ShowBarLegends
		{
			get { return _showBarLegends; }
			set
			{
				_showBarLegends = value;
				RaisePropertyChanged("ShowBarLegends");
			}
		}

		public bool ShowLineLegends
		{
			get { return _showLineLegends; }
			set
			{
				_showLineLegends = value;
				RaisePropertyChanged("ShowLineLegends");
			}
		}

		public bool ShowMainTitle
		{
			get { return _showMainTitle; }
			set
			{
				_showMainTitle = value;
				RaisePropertyChanged("ShowMainTitle");
			}
		}

		public bool ShowRevisionBox
		{
			get { return _showRevisionBox; }
			set
			{
				_showRevisionBox = value;
				RaisePropertyChanged("ShowRevisionBox");
			}
		}

		public bool ShowPageBreaks
		{
			get { return _showPageBreaks; }
			set
			{
				_showPageBreaks = value;
				RaisePropertyChanged("ShowPageBreaks");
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
		/// Returns null when the named property passes validation, otherwise the error content as
		/// text.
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
