using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    /// <summary>
    /// Defines the available themes.
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// Standard theme.
        /// </summary>
        Standard,
        /// <summary>
        /// Windows 2003 theme.
        /// </summary>
        Windows2003,
        /// <summary>
        /// Lila theme.
        /// </summary>
        Lila,
        /// <summary>
        /// Silver theme.
        /// </summary>
        Silver,
        /// <summary>
        /// Vista theme.
        /// </summary>
        Vista,
        /// <summary>
        /// Light theme.
        /// </summary>
        Light
    }
}
