using System;

namespace IxvoTran.UI.Wpf.ColorSchemes
{
    /// <summary>
    /// The colour scheme the application's themed controls use.
    /// </summary>
    public static class ColorScheme
    {
        static Scheme scheme;

        /// <summary>
        /// Gets or sets the current scheme; a change raises <see cref="SchemeChanged"/>.
        /// </summary>
        public static Scheme Scheme
        {
            get { return scheme; }
            set
            {
                if (scheme == value)
                    return;
                scheme = value;
                if (SchemeChanged != null)
                    SchemeChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the current scheme changes.
        /// </summary>
        public static event EventHandler SchemeChanged;
    }
}
