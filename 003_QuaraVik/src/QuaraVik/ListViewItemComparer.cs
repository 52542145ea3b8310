/*
 * Orders ListView rows by the text of one sub-item column using String.Compare, and swaps the two
 * strings for any order other than ascending; the column and order can be changed through the
 * properties between sorts.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace QuaraVik
{
    class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder iSortOrder = SortOrder.Ascending;

        public ListViewItemComparer()
        {
            col = 0;
        }

        public ListViewItemComparer( int column )
        {
            col = column;
        }

        public ListViewItemComparer(int column, SortOrder sortorder)
        {
            col = column;
            iSortOrder = sortorder;
        }

        /// <summary>
        /// Both arguments must be ListViewItems with more than col sub-items, otherwise the cast or
        /// the SubItems index throws; SortOrder.None also takes the swapped branch.
        /// </summary>
        public int Compare( object x, object y )
        {
            string string1 = ((ListViewItem)x).SubItems[col].Text;
            string string2 = ((ListViewItem)y).SubItems[col].Text;

            if ( iSortOrder == SortOrder.Ascending )
            {
                return String.Compare(string1, string2);
            }
            else
            {
                return String.Compare(string2, string1);
            }
        }

        public SortOrder SortOrder
        {
            get
            {
                return iSortOrder;
            }
            set
            {
                iSortOrder = value;
            }
        }

        public int Column
        {
            get
            {
                return col;
            }
            set
            {
                col = value;
            }
        }

    }
}
