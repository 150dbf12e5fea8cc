/*
 * Saves selection box items to a text file and loads them back, one item per line as text, source
 * value and converted value separated by semicolons. Export writes every item of the list. Import
 * reads the file line by line and passes each line to GetSelectionBoxItem, which builds an item
 * attached to the given owning collection. Lines that do not split into two or three fields are
 * skipped. Numbers are written and parsed with the current culture, so the file reads back the
 * same only under the same culture settings.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace torneTec.Visualization.Instruments
{
    public static class SelectionBoxCSVAccess
    {
        #region Public methods

        public static bool Export(List<SelectionBoxItem> items, string path)
        {
            var result = false;

            // An empty list creates or touches no file and returns false.
            if (items.Count > 0)
            {
                // An existing file at path is overwritten rather than appended to.
                using (var sw = new StreamWriter(path))
                {
                    foreach (var item in items)
                    {
                        sw.WriteLine(item.Text + ";" + item.ValueSource + ";" + item.ValueConverted);
                    }
                }
                result = true;
            }
            return result;
        }

        public static List<SelectionBoxItem> Import(SelectionBoxItemCollection owningCollection, string fileName)
        {
            var tempList = new List<SelectionBoxItem>();

            using (var sr = new StreamReader(fileName))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    var item = GetSelectionBoxItem(line, owningCollection);

                    if (item != null)
                    {
                        tempList.Add(item);
                    }
                }
            }
            // Callers get null rather than an empty list when no line produced an item, which
            // includes an empty file.
            return tempList.Count > 0 ? tempList : null;
        }
        #endregion

        #region Private Methods

        #region Convert

        /// <summary>
        /// Converts the given string input to a SelectionBoxItem object. 
        /// Source value is mandatory, converted value is optional.
        /// If converted value is not available, converted value is set to source value.
        /// </summary>
        /// <returns>SelectionBoxItem object</returns>
        /// <param name="input">Semicolon separated string to parse: Text;Source value;Converted value</param>
        /// <param name="owningCollection">Owning collection of new item</param>
        static SelectionBoxItem GetSelectionBoxItem(string input, SelectionBoxItemCollection owningCollection)
        {
            SelectionBoxItem item = null;

            var substrings = input.Split(';');

            // A line such as "Low;1;" also has three fields, with an empty third one, so its
            // converted value falls back to 1.
            if (substrings.Length == 3)
            {
                item = new SelectionBoxItem(owningCollection);
                item.Text = substrings[0];
                // Non-numeric text throws a FormatException, which ends the whole Import rather
                // than skipping the line.
                item.ValueSource = Convert.ToDouble(substrings[1]);
                // A third field that parses to NaN is replaced by the source value, as an empty
                // one is.
                if (substrings[2].Length > 0 && !Double.IsNaN(Convert.ToDouble(substrings[2])))
                {
                    item.ValueConverted = Convert.ToDouble(substrings[2]);
                }
                else
                {
                    item.ValueConverted = Convert.ToDouble(substrings[1]);
                }
            }
            else if (substrings.Length == 2)
            {
                // With two fields, the converted value copies the source value, so "Off;0" gives 0
                // for both.
                item = new SelectionBoxItem(owningCollection);
                item.Text = substrings[0];
                item.ValueSource = Convert.ToDouble(substrings[1]);
                item.ValueConverted = Convert.ToDouble(substrings[1]);
            }

            return item;
        }
        #endregion
        
        #endregion
    }
}
