using System;
using System.Linq;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Defines the parts of the list view elements.
  /// </summary>
  /// <remarks><para>The list view is divided in several sections - title, per cell sub header, 
  /// per list sub header etc. Each these sections can be shown or not. The <see cref="ListViewHeaderStyles" /> 
  /// enumerates these list view parts that can receive settings from the list view settings.</para></remarks>
  [Flags]
  public enum ListViewHeaderStyles
  {
    /// <summary>
    /// Indicates a header style has not been specified.
    /// </summary>
    Unspecified=-1,
    /// <summary>
    /// Displays no headers.
    /// </summary>
    None=0,
    /// <summary>
    /// Displays the header containing title information at top of list view.
    /// </summary>    
    Title=1,
    /// <summary>
    /// Displays per cell sub header of list view.
    /// </summary>
    SubheaderPerCell=2,
    /// <summary>
    /// Displays the combined sub header of the list view.
    /// </summary>
    Subheader=4,
    /// <summary>
    /// Displays the main header of the list view.
    /// </summary>   
    MainHeader=8,
    /// <summary>
    /// Displays the footer of the list view.
    /// </summary>   
    Footer=16
  }
}
