/*
 * Plain data holder for one sort key row: the book, sheet, cell and value text the sort editor
 * lists.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    class SortKeyListItem
    {
        public SortKeyListItem()
        {

        }

        public String Book { get; set; }
        public String Sheet { get; set; }
        public String Cell { get; set; }
        public String Value { get; set; }
    }
}
