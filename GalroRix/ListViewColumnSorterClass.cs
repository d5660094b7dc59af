/*
 * Compares two list rows by the text of column SortColumn, numerically when both cells parse as
 * decimals, and flips or zeroes the result according to Order.
 */
using System.Collections;
using System.Windows.Forms;

namespace GalroRix
{
    /// <summary>
    /// 列表按列排序(两边都是数字时按数值比较，否则按文本比较)
    /// </summary>
    public class ListViewColumnSorterClass : IComparer
    {
        public int SortColumn = 0;

        public SortOrder Order = SortOrder.None;

        public int Compare(object x, object y)
        {
            string textX = CellText((ListViewItem)x);
            string textY = CellText((ListViewItem)y);
            decimal numX, numY;
            // Both cells must parse: "10" vs "9" gives 1 as numbers, while "10" vs "abc" falls
            // back to text order.
            int result = decimal.TryParse(textX, out numX) && decimal.TryParse(textY, out numY) ? numX.CompareTo(numY) : string.Compare(textX, textY);
            switch (Order)
            {
                case SortOrder.Ascending:
                    return result;
                case SortOrder.Descending:
                    return -result;
                default:
                    // With SortOrder.None every pair compares equal.
                    return 0;
            }
        }

        private string CellText(ListViewItem item)
        {
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text : "";
        }
    }
}
