using System;

namespace ValmeZo
{
    /// <summary>
    /// Defines the html elements used in the tests.
    /// </summary>
    public enum HtmlElementNames
    {
        Html,
        Body,
        Head,
        Div,
        Style,
        Script,
        Table,
        Span,
        /// <summary>
        /// From here on, names are lowercase and match HTML tag text directly.
        /// </summary>
        ul,
        li,
        h1,
        h2,
        h3,
        h4,
        h5,
        h6
    }
}
