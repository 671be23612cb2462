/*
 * Turns comma-separated text into lists of strings or numbers, one list per string or one list per
 * ListBox item. The nested parsers pass each item of the ListBox collection to the flat parser of
 * the same kind and keep the results in item order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTran.Charting.WinForms;
using System.Drawing.Design;


namespace IxvoTran.Charting.WinForms.ChartWizard
{
    internal static class ChartWizardUtilities
    {
        /// <summary>
        /// Splits at every comma with no trimming, so "a, b" gives "a" and " b", and an empty
        /// string gives one empty entry.
        /// </summary>
        public static List<string> parseStringList(string list)
        {
            string[] templist = list.Split(new char[] { ',' });
            List<string> returnlist = new List<string>(templist);

            return returnlist;
        }

        public static List<double> parseDoubleList(string list)
        {
            string[] templist = list.Split(new char[] { ',' });
            List<double> returnList = new List<double>(templist.Length);

            // Entries that double.Parse rejects, such as blanks or text, are dropped, so "1,x,3"
            // gives 1 and 3; parsing uses the current culture.
            foreach (string temp in templist)
                try
                {
                    double doubleValue = double.Parse(temp);
                    returnList.Add(doubleValue);
                }
                catch (System.Exception)
                {
                    continue;
                }

            return returnList;
        }

        public static List<List<double>> parseNestedDoubleList(ListBox.ObjectCollection items)
        {
            List<List<double>> returnList = new List<List<double>>();

            // Each item is cast to string, so the ListBox must hold strings.
            foreach (string list in items)
            {
                List<double> tempList = parseDoubleList(list);
                if (tempList != null)
                    returnList.Add(tempList);
            }

            return returnList;
        }

        public static List<List<string>> parseNestedStringList(ListBox.ObjectCollection items)
        {
            List<List<string>> returnList = new List<List<string>>();
            foreach (string list in items)
            {
                List<string> tempList = parseStringList(list);
                if (tempList != null)
                    returnList.Add(tempList);
            }

            return returnList;
        }
    }
}
