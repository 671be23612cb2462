/*
 * Holds PdfFont objects keyed by FontName on top of DictionaryBase. Adding a name that is already
 * present keeps the first font, and removal matches only by name. The indexer returns null for
 * unknown names and ignores sets for them, so new entries can only come in through AddFont.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Pdf
{
    internal class FontCollection : DictionaryBase
    {
        #region Methods

        public void AddFont(PdfFont nFont)
        {
            if (!Dictionary.Contains(nFont.FontName))
            {
                Dictionary.Add(nFont.FontName, nFont);
            }
        }

        public void RemoveFont(PdfFont nFont)
        {
            if (Dictionary.Contains(nFont.FontName))
            {
                Dictionary.Remove(nFont.FontName);
            }
        }

        #endregion

        #region Properties

        public PdfFont this[string Name]
        {
            get
            {
                if (!Dictionary.Contains(Name))
                    return null;
                else
                    return (Dictionary[Name] as PdfFont);
            }
            set
            {
                if (Dictionary.Contains(Name))
                    Dictionary[Name] = value;
            }
        }

        #endregion
    }
}
