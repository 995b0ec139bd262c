/*
 * Orders ListView rows for the list's sorter. The caller sets ColName to a subitem key and sets
 * Order, and then the list calls Compare for each pair of rows. Compare reads both rows' cell text
 * under that key and compares it as integers, latitudes, longitudes or joined names, depending on
 * the key. It negates the result for descending order. An empty key, any other key, or order None
 * makes every pair compare equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace IXRIMEX
{
    /// ----------------------------------------------------------------------
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Holds a subitem key, not a header caption, and it selects both the cell to read and the
        /// way that cell is compared.
        /// </summary>
        private string colName;     // Specifies the column to be sorted
        private SortOrder sortOrder;       // Specifies the order in which to sort (ie 'Ascending').
        /// <summary>
        /// Used only for the name columns, where it compares the joined strings ignoring case.
        /// </summary>
        private CaseInsensitiveComparer objectComparer;  // Case insensitive comparer object

        /* ------------------------------------------------------------------ */
        /// <summary>
        /// Class constructor. Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column name to empty
            this.colName = "";

            // Initialize the sort order to 'None'
            this.sortOrder = System.Windows.Forms.SortOrder.None;

            // Initialize the CaseInsensitiveComparer 
            this.objectComparer = new CaseInsensitiveComparer();

        }

        /// <summary>
        /// The ascending result is negative when a sorts before b. Both arguments must be
        /// ListViewItems whose subitems are keyed by colName.
        /// </summary>
        public int Compare(object a, object b)
        {
            // With no column chosen, every pair is equal, and no cell is read.
            if (colName == null ||
                colName.Equals(String.Empty))
                return 0;

            // Grab the text to sort on.
            string aInput = ((ListViewItem)a).SubItems[colName].Text;
            string bInput = ((ListViewItem)b).SubItems[colName].Text;

            // Convert to number or coordinate as appropriate.
            int result = 0;
            if (sortOrder != SortOrder.None)
            {
                if (colName.Equals("Symbol") ||
                    colName.Equals("Index") ||
                    colName.Equals("Altitude"))
                {
                    // int.Parse throws on text that is not a whole number, so every cell in these
                    // columns must hold an integer.
                    int aInt = int.Parse(aInput);
                    int bInt = int.Parse(bInput);
                    // Yields only -1, 0 or 1; for example, 3 against 7 gives -1.
                    result = aInt == bInt ? 0 : aInt < bInt ? -1 : 1;
                }
                else if (colName.Equals("Latitude"))
                {
                    Position aPos;
                    // The latitude cell gets a zero longitude appended so it parses as a whole
                    // position. If either cell fails to parse, the pair counts as equal.
                    if (!Position.TryParse(aInput + ";0.0", out aPos))
                        return 0;
                    Position bPos;
                    if (!Position.TryParse(bInput + ";0.0", out bPos))
                        return 0;
                    double aDeg = aPos.LatDeg();
                    double bDeg = bPos.LatDeg();
                    result = aDeg == bDeg ? 0 : (aDeg < bDeg ? -1 : 1);
                }
                else if (colName.Equals("Longitude"))
                {
                    Position aPos;
                    // Works like latitude, with the zero placed on the other side of the
                    // separator.
                    if (!Position.TryParse("0.0;" + aInput, out aPos))
                        return 0;
                    Position bPos;
                    if (!Position.TryParse("0.0;" + bInput, out bPos))
                        return 0;
                    double aDeg = aPos.LngDeg();
                    double bDeg = bPos.LngDeg();
                    result = aDeg == bDeg ? 0 : (aDeg < bDeg ? -1 : 1);
                }
                else if (colName.Equals("Name1") ||
                    colName.Equals("Name2"))
                {
                    // Sorting by either name column compares the two names joined, so Name1 "Ab"
                    // with Name2 "c" sorts before "A" with "bd", because "Abc" is less than "Abd".
                    aInput = ((ListViewItem)a).SubItems["Name1"].Text +
                        ((ListViewItem)a).SubItems["Name2"].Text;
                    bInput = ((ListViewItem)b).SubItems["Name1"].Text +
                        ((ListViewItem)b).SubItems["Name2"].Text;
                    result = objectComparer.Compare(aInput, bInput);
                }
            }

            // Descending flips the sign, and None returns 0 whatever was computed.
            if (sortOrder == SortOrder.Ascending)
                return result;
            else if (sortOrder == SortOrder.Descending)
                return (-result);
            else
                return 0;
        }


        /// <summary>
        /// Takes the key of the subitem to sort on, and a null or empty key turns sorting off.
        /// </summary>
        public string ColName
        {
            get {
                return colName;
            }
            set {
                colName = value;
            }
        }

        // Order of sorting to use
        public SortOrder Order
        {
            get {
                return sortOrder;
            }
            set {
                sortOrder = value;
            }
        }

    }

}
